// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Transform,
// Behaviour and MonoBehaviour with their messages and coroutines. A real hierarchy of
// objects and components; the frame loop that calls the messages is in engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

	public class Object
	{
		string _name = "";
		internal bool destroyed;
		public virtual string name { get => _name; set => _name = value; }
		/// <summary>
		/// The ID is the runtime's identity hash, which two live objects can share; Unity gives
		/// each object a distinct ID.
		/// </summary>
		public int GetInstanceID() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		public override string ToString() => $"{name} ({GetType().Name})";

		static bool alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (ReferenceEquals(b, null)) return !alive(a);
			if (ReferenceEquals(a, null)) return !alive(b);
			return false;
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => alive(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && !alive(this);
		public override int GetHashCode() => GetInstanceID();

		public static void Destroy(Object o) => Destroy(o, 0);
		public static void Destroy(Object o, float t)
		{
			if (!alive(o)) return;
			Engine.destroylater(o, t);
		}

		public static T[] FindObjectsOfType<T>() where T : Object =>
			Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>()
				.Concat(Engine.objects.Where(g => g.activeInHierarchy).OfType<T>()).ToArray();

		public static T Instantiate<T>(T original) where T : Object => (T)Engine.instantiate(original, null, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.instantiate(original, null, null, parent);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.instantiate(original, position, rotation, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.instantiate(original, position, rotation, parent);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfactive = true;
		internal string scenename;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = new Transform();
			transform.attach(this);
			components.Add(transform);
			scenename = SceneManager.currentscene;
			Engine.objects.Add(this);
			foreach (var t in types) AddComponent(t);
		}

		public GameObject gameObject => this;
		public bool activeSelf => selfactive;
		public bool activeInHierarchy => selfactive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Scene scene => new Scene(scenename);
		/// <summary>
		/// An undefined tag simply gives false here, while Unity reports an error for it.
		/// </summary>
		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			if (selfactive == value) return;
			bool was = activeInHierarchy;
			selfactive = value;
			if (was != activeInHierarchy) Engine.activationchanged(this, !was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.attach(this);
			components.Add(c);
			Engine.componentadded(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type t) => components.FirstOrDefault(t.IsInstanceOfType);
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			collect(transform, includeInactive, list);
			return list.ToArray();
		}
		static void collect<T>(Transform t, bool inactive, List<T> list)
		{
			if (!inactive && !t.gameObject.activeInHierarchy) return;
			list.AddRange(t.gameObject.components.OfType<T>());
			foreach (var c in t.children.ToList()) collect(c, inactive, list);
		}
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null && !c.Equals(null)) return c;
			}
			return default;
		}

		// Active objects only, by name or by a path of names from a root.
		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				var parts = name.Trim('/').Split('/');
				foreach (var root in Engine.objects.Where(g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy).ToList())
				{
					var t = root.transform.Find(string.Join("/", parts.Skip(1)));
					if (parts.Length == 1) return root;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		GameObject _gameObject;
		internal virtual void attach(GameObject go) { _gameObject = go; }
		public GameObject gameObject => _gameObject;
		public Transform transform => _gameObject.transform;
		public override string name { get => _gameObject.name; set => _gameObject.name = value; }
		public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
		public bool CompareTag(string t) => _gameObject.tag == t;
		public T GetComponent<T>() => _gameObject.GetComponent<T>();
		public Component GetComponent(Type t) => _gameObject.GetComponent(t);
		public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get => _parent; set => SetParent(value, true); }
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _parent) return;
			bool was = gameObject.activeInHierarchy;
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
			if (p != null) gameObject.scenename = p.gameObject.scenename;
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				var ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(div(scale.x, ps.x), div(scale.y, ps.y), div(scale.z, ps.z));
			}
			if (was != gameObject.activeInHierarchy) Engine.activationchanged(gameObject, !was);
		}
		static float div(float a, float b) => Math.Abs(b) < 1e-8f ? a : a / b;

		public Vector3 position
		{
			get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
			set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => _parent == null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return _parent == null ? v : _parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (_parent != null) p = _parent.InverseTransformPoint(p);
			var v = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(div(v.x, localScale.x), div(v.y, localScale.y), div(v.z, localScale.z));
		}

		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Transform target, Vector3 up) => LookAt(target.position, up);
		public void LookAt(Vector3 point) => LookAt(point, Vector3.up);
		public void LookAt(Vector3 point, Vector3 up)
		{
			var d = point - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, up);
		}

		// A direct child by name, or a path of names a/b/c.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/'))
			{
				t = t.children.FirstOrDefault(c => !c.gameObject.destroyed && c.name == part);
				if (t == null) return null;
			}
			return t;
		}
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour m && gameObject.activeInHierarchy && m.awoken)
					Engine.send(m, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal object waiting;
		internal float until;
		internal bool done;
	}
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; } = true;
		/// <summary>
		/// progress is only 0 or 1 here, and a bare AsyncOperation counts as done from the start;
		/// Unity reports fractional progress while an operation runs.
		/// </summary>
		public float progress => isDone ? 1 : 0;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this };
			c.stack.Push(routine);
			coroutines.Add(c);
			Engine.step(c);
			return c;
		}
		public void StopCoroutine(Coroutine c)
		{
			if (c == null) throw new NullReferenceException("routine is null");
			c.done = true;
			coroutines.Remove(c);
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var c in coroutines.Where(c => c.stack.Contains(routine)).ToList()) StopCoroutine(c);
		}
		public void StopAllCoroutines() { foreach (var c in coroutines.ToList()) StopCoroutine(c); }
	}
}
