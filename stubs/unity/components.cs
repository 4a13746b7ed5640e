// Stand-in for the Unity engine (UnityEngine): physics, rendering, sound and animation
// components. No simulation: they keep the values they are given. A raycast hits nothing;
// triggers and collisions come only from the host's input.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public RigidbodyConstraints constraints;
		// The forces handed in, kept as they were given.
		public readonly List<(Vector3 force, ForceMode mode)> forces = new List<(Vector3, ForceMode)>();
		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
		public void AddForce(Vector3 force, ForceMode mode) => forces.Add((force, mode));
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force;
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents => size * 0.5f;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}
	public class BoxCollider : Collider { }
	public class SphereCollider : Collider { }
	public class CapsuleCollider : Collider { }

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject => collider?.gameObject;
		public Transform transform => collider?.transform;
		public Collision(Collider c) { collider = c; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider?.transform;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public static bool Raycast(Ray ray, out RaycastHit hit) { hit = default; return false; }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { hit = default; return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { hit = default; return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { hit = default; return false; }
	}

	public class Camera : Behaviour
	{
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
		public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position, transform.forward);
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static float fogDensity;
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string property, Color c) => colors[property] = c;
		public Color GetColor(string property) => colors.TryGetValue(property, out var c) ? c : Color.white;
	}

	public class Renderer : Component
	{
		Material _material;
		public bool enabled = true;
		public Material material { get => _material ??= new Material(); set => _material = value; }
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}
	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Pause() => isPlaying = false;
	}

	public class Animator : Behaviour
	{
		public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public readonly HashSet<string> triggers = new HashSet<string>();
		public void SetFloat(string name, float value) => floats[name] = value;
		public void SetTrigger(string name) => triggers.Add(name);
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void PlayDelayed(float delay) => isPlaying = true;
		public void Pause() => isPlaying = false;
		public void Stop() => isPlaying = false;
	}

	// Stand-in for Unity's Android bridge: no Android here. An object keeps the action, type and
	// extras it is handed; a started activity is logged with the intent it was handed.
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string classname;
		string action, type, title;
		AndroidJavaObject intent;
		readonly Dictionary<string, object> extras = new Dictionary<string, object>();
		public AndroidJavaObject(string name, params object[] args) { classname = name; }
		public void Call(string method, params object[] args)
		{
			if (method == "startActivity") Debug.Log("Android startActivity: " + args[0]);
		}
		public T Call<T>(string method, params object[] args)
		{
			if (method == "setAction") action = (string)args[0];
			else if (method == "setType") type = (string)args[0];
			else if (method == "putExtra") extras[(string)args[0]] = args[1];
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)this : default;
		}
		public T CallStatic<T>(string method, params object[] args)
		{
			if (method == "createChooser") return (T)(object)new AndroidJavaObject(classname) { intent = (AndroidJavaObject)args[0], title = (string)args[1] };
			return default;
		}
		// A static field: its name stands for its value.
		public T GetStatic<T>(string field) => typeof(T) == typeof(string) ? (T)(object)field : (T)(object)new AndroidJavaObject(classname + "." + field);
		public void Dispose() { }
		public override string ToString() => intent != null ? $"chooser \"{title}\" of {intent}"
			: $"{classname} action={action} type={type} extras={{{string.Join(", ", extras.Select(e => e.Key + "=" + e.Value))}}}";
	}
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string name) : base(name) { }
	}
}
