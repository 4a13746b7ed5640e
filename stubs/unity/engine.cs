// Stand-in for the Unity engine (UnityEngine): the player loop that calls the scripts'
// messages frame by frame, Time, Debug, Application, Input and JsonUtility.
// Engine is this stand-in's own entry for the host program (example/ and the tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		// While a scene is built, Awake and OnEnable wait until all its fields are set.
		internal static bool loading;
		public static float framestep = 1f / 30f;
		public static int frame;
		// Runs each frame after Update and the coroutines (DOTween's tweens hook in here).
		public static event Action onupdate;
		// Application.Quit ends the run: the host decides what that means.
		public static Action onquit = () => Environment.Exit(0);

		public static IEnumerable<GameObject> all => objects.Where(g => !g.destroyed);

		// Forgets every object and the time: a new player.
		public static void reset()
		{
			objects.Clear(); doomed.Clear(); onupdate = null; SceneManager.reset();
			Time.time = 0; Time.timeScale = 1; Time.deltaTime = 0; frame = 0;
			Input.clear();
		}

		public static void run(float seconds)
		{
			int n = Math.Max(1, (int)Math.Round(seconds / framestep));
			for (int i = 0; i < n; i++) tick();
		}

		public static void tick()
		{
			frame++;
			Time.unscaledDeltaTime = framestep;
			Time.deltaTime = framestep * Time.timeScale;
			Time.time += Time.deltaTime;
			SceneManager.loadpending();
			foreach (var m in behaviours().Where(m => !m.started).ToList())
				if (live(m)) { m.started = true; var r = send(m, "Start"); if (r is IEnumerator e) m.StartCoroutine(e); }
			// FixedUpdate runs once per tick here, and not at all while timeScale is zero; Unity
			// runs it on its own fixed timestep, which can mean zero or several calls in one
			// rendered frame.
			if (Time.timeScale > 0) foreach (var m in behaviours()) if (live(m) && m.started) send(m, "FixedUpdate");
			foreach (var m in behaviours()) if (live(m) && m.started) send(m, "Update");
			foreach (var c in coroutines()) if (!(c.waiting is WaitForEndOfFrame)) step(c);
			try { onupdate?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
			foreach (var m in behaviours()) if (live(m) && m.started) send(m, "LateUpdate");
			foreach (var c in coroutines()) if (c.waiting is WaitForEndOfFrame) step(c);
			foreach (var d in doomed.Where(d => d.at <= Time.time).ToList()) { doomed.Remove(d); destroynow(d.obj); }
			Input.clear();
		}

		static bool live(MonoBehaviour m) => !m.destroyed && m.enabled && m.gameObject.activeInHierarchy;
		static List<MonoBehaviour> behaviours() =>
			objects.Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => m.awoken).ToList();
		static List<Coroutine> coroutines() => behaviours().SelectMany(m => m.coroutines).ToList();

		// Calls a message (public or not) by name, logging what it throws, as Unity does.
		public static object send(Component c, string message, params object[] args)
		{
			var t = c.GetType();
			if (!methods.TryGetValue((t, message + args.Length), out var mi))
			{
				for (var b = t; b != null && mi == null; b = b.BaseType)
					mi = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
				methods[(t, message + args.Length)] = mi;
			}
			if (mi == null) return null;
			try { return mi.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return null;
		}

		// Runs a coroutine on to its next yield.
		internal static void step(Coroutine c)
		{
			if (c.done) return;
			var w = c.waiting;
			if (w is WaitForSeconds && Time.time < c.until) return;
			if (w is AsyncOperation op && !op.isDone) return;
			if (w is Coroutine inner && !inner.done) return;
			c.waiting = null;
			while (c.stack.Count > 0)
			{
				var e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); more = false; c.stack.Clear(); break; }
				if (!more) { c.stack.Pop(); continue; }
				var y = e.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waiting = y;
				if (y is WaitForSeconds s) c.until = Time.time + s.seconds;
				if (y is AsyncOperation a && a.isDone) c.waiting = null;
				return;
			}
			c.done = true;
			c.owner.coroutines.Remove(c);
		}

		internal static void componentadded(Component c)
		{
			if (loading || !(c is MonoBehaviour m) || !c.gameObject.activeInHierarchy) return;
			wake(m);
		}

		static void wake(MonoBehaviour m)
		{
			if (!m.awoken) { m.awoken = true; send(m, "Awake"); }
			if (m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) send(m, "OnEnable");
		}

		// Calls Awake/OnEnable or OnDisable on the hierarchy under go after it turned on or off.
		internal static void activationchanged(GameObject go, bool on)
		{
			if (loading) return;
			foreach (var m in go.GetComponentsInChildren<MonoBehaviour>(true).ToList())
			{
				if (on) { if (m.gameObject.activeInHierarchy) wake(m); }
				else if (m.awoken && m.enabled) { m.StopAllCoroutines(); send(m, "OnDisable"); }
			}
		}

		// After a scene is built: Awake and OnEnable for every active component in it.
		internal static void awakescene(string scene)
		{
			foreach (var m in objects.Where(g => g.scenename == scene && !g.destroyed).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
				if (m.gameObject.activeInHierarchy && !m.awoken) wake(m);
		}

		internal static void destroylater(Object o, float t) => doomed.Add((o, Time.time + t));

		internal static void destroynow(Object o)
		{
			if (o == null) return;
			if (o is GameObject go)
			{
				foreach (var t in go.transform.children.ToList()) destroynow(t.gameObject);
				foreach (var m in go.components.OfType<MonoBehaviour>())
					if (m.awoken && m.enabled && go.activeInHierarchy) { m.StopAllCoroutines(); send(m, "OnDisable"); }
				foreach (var m in go.components.OfType<MonoBehaviour>()) if (m.awoken) send(m, "OnDestroy");
				go.transform._parent?.children.Remove(go.transform);
				foreach (var c in go.components) c.destroyed = true;
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour m) { m.StopAllCoroutines(); if (m.awoken && m.enabled && m.gameObject.activeInHierarchy) send(m, "OnDisable"); }
				c.gameObject.components.Remove(c);
				c.destroyed = true;
			}
		}

		// A deep clone: children, components and their fields, references inside the clone
		// pointing into the clone.
		internal static Object instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			var source = original is Component oc ? oc.gameObject : (GameObject)original;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool was = loading;
			loading = true;
			var root = clone(source, map);
			root.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) copyfields(from, (Component)pair.Value, map);
			if (parent != null) root.transform.SetParent(parent, false);
			root.scenename = parent != null ? parent.gameObject.scenename : SceneManager.currentscene;
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			loading = was;
			if (!loading) foreach (var m in root.GetComponentsInChildren<MonoBehaviour>()) if (!m.awoken) wake(m);
			return original is Component ? (Object)map[original] : root;
		}

		static GameObject clone(GameObject g, Dictionary<object, object> map)
		{
			var n = new GameObject(g.name) { tag = g.tag };
			n.selfactive = g.selfactive;
			map[g] = n; map[g.transform] = n.transform;
			n.transform.localPosition = g.transform.localPosition;
			n.transform.localRotation = g.transform.localRotation;
			n.transform.localScale = g.transform.localScale;
			foreach (var c in g.components.Where(c => !(c is Transform)))
			{
				var k = (Component)Activator.CreateInstance(c.GetType(), true);
				k.attach(n);
				n.components.Add(k);
				map[c] = k;
			}
			foreach (var t in g.transform.children)
			{
				var child = clone(t.gameObject, map);
				child.transform._parent = n.transform;
				n.transform.children.Add(child.transform);
			}
			return n;
		}

		static void copyfields(Component from, Component to, Dictionary<object, object> map)
		{
			bool stub = from.GetType().Assembly == typeof(Engine).Assembly;
			for (var t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = f.IsPublic ? !f.IsNotSerialized : f.GetCustomAttribute<SerializeField>() != null;
					if (stub || serialized) f.SetValue(to, remap(f.GetValue(from), map));
				}
		}

		static object remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object && map.TryGetValue(v, out var m)) return m;
			if (v is Events.UnityEventBase ev) return ev.copy();
			if (v is Array a)
			{
				var b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(remap(a.GetValue(i), map), i);
				return b;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(v.GetType());
				foreach (var x in list) l.Add(remap(x, map));
				return l;
			}
			return v;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		/// <summary>
		/// fixedDeltaTime is read-only here and always equals framestep, one frame; in Unity it is
		/// a separate, settable value that need not match the frame time.
		/// </summary>
		public static float fixedDeltaTime => Engine.framestep;
		public static float timeScale { get; set; } = 1;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		public static void LogException(Exception e) => Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		/// <summary>
		/// The DrawRay overloads draw nothing in this stub, while Unity draws the line in the Scene
		/// view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class Application
	{
		/// <summary>
		/// The folder comes from an environment variable or a fixed folder under the user profile,
		/// and it is created on every read; Unity chooses a platform-specific path for the
		/// application.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".sentencegame");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		/// <summary>
		/// OpenURL only logs the address here instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		/// <summary>
		/// Unity ignores Quit in the editor; this stub logs and then always calls onquit, which by
		/// default ends the process at once.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); Engine.onquit(); }
	}

	public enum KeyCode { None, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, J, DownArrow, LeftArrow, RightArrow }

	// The host presses keys and the mouse for one frame.
	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<int> mousedown = new HashSet<int>();
		public static Vector3 mousePosition { get; set; }
		public static void press(KeyCode k) => down.Add(k);
		public static void pressmouse(int button) => mousedown.Add(button);
		internal static void clear() { down.Clear(); mousedown.Clear(); }
		/// <summary>
		/// GetKeyDown reports only keys the host passed to press during this frame, and tick clears
		/// them at its end; Unity reads the real keyboard.
		/// </summary>
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
		public static bool GetMouseButtonDown(int b) => mousedown.Contains(b);
	}

	public static class JsonUtility
	{
		// Public fields only, as Unity's serializer writes them.
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver
			{
				Modifiers = { ti => { if (ti.Kind == JsonTypeInfoKind.Object) foreach (var p in ti.Properties.Where(p => !(p.AttributeProvider is FieldInfo f) || f.IsNotSerialized).ToList()) ti.Properties.Remove(p); } }
			}
		};
		public static string ToJson(object o) => JsonSerializer.Serialize(o, o.GetType(), options);
		public static T FromJson<T>(string json) => string.IsNullOrWhiteSpace(json) ? default : JsonSerializer.Deserialize<T>(json, options);
	}
}
