// Stand-in for Unity's physics, audio and rendering components. Physics is not rebuilt: these keep
// the values set on them; Rigidbody forces and CharacterController.Move move the object by plain
// integration; contacts come from the player's touch command; Physics.Raycast finds nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool _enabled = true;
		public bool isTrigger { get; set; }
		public bool enabled
		{
			get => _enabled;
			set => _enabled = value;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
	}

	public class WheelCollider : Collider
	{
		public Vector3 center { get; set; }
		public float steerAngle { get; set; }
		public float motorTorque { get; set; }
	}

	public class CharacterController : Collider
	{
		public void Move(Vector3 motion) => transform.position = transform.position + motion;
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	/// <summary>Forces change the velocity each fixed step; the velocity moves the object.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; }

		public void AddForce(Vector3 force) => velocity = velocity + force * (Time.fixedDeltaTime / mass);
		public void AddRelativeForce(Vector3 force) => AddForce(transform.rotation * force);
		public void AddTorque(Vector3 torque) => angularVelocity = angularVelocity + torque * (Time.fixedDeltaTime / mass);

		internal void Step(float dt)
		{
			if (isKinematic) return;
			velocity = velocity * System.Math.Max(0f, 1f - drag * dt);
			transform.position = transform.position + velocity * dt;
		}
	}

	public class Texture : Object { }

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
		public void SetTextureOffset(string propertyName, Vector2 offset) => _offsets[propertyName] = offset;
		public Vector2 GetTextureOffset(string propertyName) => _offsets.TryGetValue(propertyName, out Vector2 v) ? v : new Vector2(0, 0);
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; } = new Material();
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position)
		{
			if (index >= positions.Length) System.Array.Resize(ref positions, index + 1);
			positions[index] = position;
		}
		public void SetPositions(Vector3[] p) => positions = (Vector3[])p.Clone();
	}

	/// <summary>Plays nothing; a clip "plays" for clipLength seconds of game time.</summary>
	public class AudioSource : Behaviour
	{
		float _endTime = -1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public float clipLength { get; set; } = 1f;
		public bool isPlaying => loop ? _endTime >= 0 : _endTime > Time.time;
		public void Play() => _endTime = Time.time + clipLength;
		public void Stop() => _endTime = -1f;
	}

	public class Animation : Behaviour
	{
		public string lastPlayed { get; private set; }
		public bool Play(string animation)
		{
			lastPlayed = animation;
			return true;
		}
	}
}
