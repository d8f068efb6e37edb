using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The app's scene, built in code as the Unity player would load it: one object of each
/// one-of-a-kind class, Main's mode roots, and the serialized references filled by one generic
/// rule (Wire). What the rule cannot know (prefabs, tags, fields that start empty) is listed per
/// area in the Scene.*.cs files beside this one.
/// </summary>
public static partial class Scene
{
	/// <summary>Main._goMode's order: 0 monitor, 1-6 games, 7-9 simulations, 10 control, 11-15 smart devices.</summary>
	static readonly Type[] Modes =
	{
		typeof(UI_IOT), typeof(Game_Pong), typeof(Game_Fighter), typeof(Game_Shuriken), typeof(Game_Maze),
		typeof(Game_Pump), typeof(Game_Drone), typeof(Simulation_Maze), typeof(Simulation_Line),
		typeof(Simulation_Cliff), typeof(Control_Input), typeof(IOT_Gun), typeof(IOT_Drive), typeof(IOT_Hammer),
		typeof(IOT_Clock), typeof(IOT_Shoot),
	};

	/// <summary>The other one-of-a-kind classes and the object each sits under (null: the scene's root).</summary>
	static readonly (Type type, Type parent)[] Others =
	{
		(typeof(Main), null), (typeof(RobotConnector), null), (typeof(LockManager), typeof(Game_Drone)),
		(typeof(IOManager), typeof(Control_Input)), (typeof(Control_Board), typeof(Control_Input)),
		(typeof(Control_Drone), typeof(Control_Input)), (typeof(Control_Car), typeof(Control_Input)),
		(typeof(Control_Ball), typeof(Control_Input)),
	};

	/// <summary>
	/// NGUI's UIRoot scale (2 / manual height 1080). The 3D worlds sit under it, so the world
	/// distances that Translate moves are large steps in their local units.
	/// </summary>
	const float UIRootScale = 2f / 1080;

	static readonly Dictionary<Type, Component> _singles = new Dictionary<Type, Component>();
	static readonly HashSet<(Type, string)> _empty = new HashSet<(Type, string)>();

	static partial void Build_Board();
	static partial void Build_Control();
	static partial void Build_Games();
	static partial void Build_Simulations();
	static partial void Build_Iot();
	static partial void Tag_Board();
	static partial void Tag_Control();
	static partial void Tag_Games();
	static partial void Tag_Simulations();
	static partial void Tag_Iot();

	/// <summary>Loads the scene as the player does: build, Awake, then one frame so that Start has run.</summary>
	public static void Start()
	{
		Player.Reset();
		_singles.Clear();
		_empty.Clear();
		Build();
		Player.Load();
		Player.Frames(1);
	}

	public static T Get<T>() where T : Component => (T)_singles[typeof(T)];

	static void Build()
	{
		foreach (Type t in Modes)
			_singles[t] = new GameObject(t.Name).AddComponent(t);
		foreach (var (type, parent) in Others)
		{
			_singles[type] = new GameObject(type.Name).AddComponent(type);
			if (parent != null) _singles[type].transform.parent = _singles[parent].transform;
		}
		Main main = Get<Main>();
		for (int i = 0; i < Modes.Length; i++)
			main._goMode[i] = _singles[Modes[i]].gameObject;

		Build_Board();
		Build_Control();
		Build_Games();
		Build_Simulations();
		Build_Iot();
		foreach (Component c in _singles.Values.ToArray())
			Wire(c);
		Tag_Board();
		Tag_Control();
		Tag_Games();
		Tag_Simulations();
		Tag_Iot();

		// The scene is saved in monitor layout: Main.Start's Mode_Monitor returns early for it.
		for (int i = 1; i < main._goMode.Length; i++)
			main._goMode[i].SetActive(false);
		main._goGrp_Game.SetActive(false);
		main._goGrp_Simulation.SetActive(false);
		foreach (FieldInfo f in typeof(Main).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.Name.Contains("UI_")))
			((GameObject)f.GetValue(main)).SetActive(false);
	}

	/// <summary>A template outside the scene with these components, wired by the same rule.</summary>
	public static GameObject Prefab(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		Player.MakePrefab(go);
		foreach (Type t in components)
			go.AddComponent(t);
		foreach (Component c in go.components.ToArray())
			Wire(c);
		return go;
	}

	/// <summary>A scene object under parent with these components, for what the rule cannot place.</summary>
	public static GameObject Part(string name, Component parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	/// <summary>The rule leaves this field empty: the code fills it at run time.</summary>
	public static void KeepEmpty(Type type, string field) => _empty.Add((type, field));

	/// <summary>
	/// Fills each empty public field: a one-of-a-kind class gets that object; the type of an
	/// enclosing object gets the enclosing one; any other object, transform or component gets a new
	/// child named after the field; arrays sized by the code get each element filled.
	/// </summary>
	public static void Wire(Component c) => Wire(c, 0);

	static void Wire(Component c, int depth)
	{
		if (depth > 8 || !(c is MonoBehaviour))
			return;
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (_empty.Contains((f.DeclaringType, f.Name)) || f.IsInitOnly)
				continue;
			object value = f.GetValue(c);
			if (f.FieldType.IsArray && value is Array a && Wireable(f.FieldType.GetElementType()))
			{
				for (int i = 0; i < a.Length; i++)
					if (a.GetValue(i) as UnityEngine.Object == null)
						a.SetValue(Fill(f.FieldType.GetElementType(), $"{f.Name}[{i}]", c, depth), i);
			}
			else if (Wireable(f.FieldType) && value as UnityEngine.Object == null)
				f.SetValue(c, Fill(f.FieldType, f.Name, c, depth));
		}
	}

	static bool Wireable(Type t) => typeof(UnityEngine.Object).IsAssignableFrom(t) && !t.IsAbstract;

	static object Fill(Type t, string name, Component holder, int depth)
	{
		if (_singles.TryGetValue(t, out Component single))
			return single;
		if (t != typeof(Transform) && typeof(Component).IsAssignableFrom(t))
			for (Transform up = holder.transform; up != null; up = up.parent)
				if (up.gameObject.components.FirstOrDefault(t.IsInstanceOfType) is Component enclosing)
					return enclosing;
		if (!typeof(GameObject).IsAssignableFrom(t) && !typeof(Component).IsAssignableFrom(t))
			return Activator.CreateInstance(t, true);
		GameObject child = new GameObject(name);
		child.transform.parent = holder.transform;
		if (t == typeof(GameObject))
			return child;
		if (t == typeof(Transform))
			return child.transform;
		Component added = child.AddComponent(t);
		Wire(added, depth + 1);
		return added;
	}
}
