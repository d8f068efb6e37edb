// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour.
// Messages (Awake, Start, Update, ...) are found by name, private ones too; activation, deferred
// Destroy, Instantiate and Invoke follow Unity's rules as the scripts rely on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool _destroyed;
		string _name = "";
		public virtual string name { get => _name; set => _name = value; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a._destroyed, bn = b is null || b._destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object ob ? this == ob : (o == null && _destroyed);
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>Marks the object for destruction at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj is null || obj._destroyed) return;
			Player.DestroyLater(obj);
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Player.Clone(original);
	}

	public class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _prefab;
		public string tag { get; set; } = "Untagged";
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform._go = this;
			_components.Add(transform);
			Player.AddRoot(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy
		{
			get
			{
				if (!_activeSelf || _destroyed) return false;
				Transform p = transform.parent;
				return p == null ? !_prefab && Player.IsRoot(this) : p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			bool now = activeInHierarchy;
			if (!was && now) Player.Activated(this);
			else if (was && !now) Player.Deactivated(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c._go = this;
			_components.Add(c);
			if (activeInHierarchy) Player.Awaken(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in _components)
				if (c is T t && !c._destroyed) return t;
			return null;
		}

		public T GetComponentInChildren<T>() where T : class
		{
			if (!_activeSelf) return null;
			T t = GetComponent<T>();
			if (t != null) return t;
			foreach (Transform child in transform._children)
			{
				if (!child.gameObject._activeSelf) continue;
				t = child.gameObject.GetComponentInChildren<T>();
				if (t != null) return t;
			}
			return null;
		}

		public IEnumerable<Component> components => _components;
	}

	public class Component : Object
	{
		internal GameObject _go;
		public GameObject gameObject => _go;
		public override string name { get => _go.name; set => _go.name = value; }
		public Transform transform => _go.transform;
		public string tag { get => _go.tag; set => _go.tag = value; }
		public T GetComponent<T>() where T : class => _go.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : class => _go.GetComponentInChildren<T>();
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (_go != null && _go.activeInHierarchy) Player.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled => _enabled && _go != null && _go.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started;

		/// <summary>Calls the method by name after the delay, on game time; never at once.</summary>
		public void Invoke(string methodName, float time) => Player.AddInvoke(this, methodName, time);
		public void CancelInvoke(string methodName) => Player.CancelInvoke(this, methodName);
	}

	public class HideInInspector : Attribute { }

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class SerializeField : Attribute { }
}
