// Stand-in for Unity's Transform: parent and children, local and world position, rotation and
// scale. Setting parent keeps the world pose; Translate and Rotate work in the object's own space.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// GetChild with an index out of range throws the list's ArgumentOutOfRangeException in this
	/// stub, where Unity throws a UnityException.
	/// </summary>
	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		Vector3 _localPosition = Vector3.zero;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;

		public Transform transform => this;
		public int childCount => _children.Count;
		public Transform GetChild(int i) => _children[i];

		public Transform parent
		{
			get => _parent;
			set
			{
				if (ReferenceEquals(_parent, value)) return;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				bool was = gameObject.activeInHierarchy;
				if (_parent is null) Player.RemoveRoot(gameObject);
				else _parent._children.Remove(this);
				_parent = value;
				if (value is null) Player.AddRoot(gameObject);
				else value._children.Add(this);
				position = pos;
				rotation = rot;
				Vector3 ps = value is null ? Vector3.one : value.lossyScale;
				_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				bool now = gameObject.activeInHierarchy;
				if (!was && now) Player.Activated(gameObject);
				else if (was && !now) Player.Deactivated(gameObject);
			}
		}

		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
		public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
		public Vector3 localScale { get => _localScale; set => _localScale = value; }

		public Vector3 lossyScale => _parent is null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

		public Quaternion rotation
		{
			get => _parent is null ? _localRotation : _parent.rotation * _localRotation;
			set => _localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}

		public Vector3 position
		{
			get => _parent is null ? _localPosition : _parent.TransformPoint(_localPosition);
			set => _localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
		}

		public Vector3 TransformPoint(Vector3 p) => rotation * Vector3.Scale(lossyScale, p) + position;

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => _localRotation.eulerAngles; set => _localRotation = Quaternion.Euler(value); }

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * new Vector3(1, 0, 0);

		/// <summary>Moves along the object's own axes by a world-space distance.</summary>
		public void Translate(Vector3 v) => position = position + rotation * v;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

		public void Rotate(float x, float y, float z) => _localRotation = _localRotation * Quaternion.Euler(new Vector3(x, y, z));
		public void Rotate(Vector3 e) => Rotate(e.x, e.y, e.z);

		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 point) => rotation = Quaternion.LookRotation(point - position, Vector3.up);
	}
}
