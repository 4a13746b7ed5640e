// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are built in code by
// the builder that the host registered for a scene's name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct LoadSceneParameters
	{
		public LoadSceneMode loadSceneMode;
		public LoadSceneParameters(LoadSceneMode mode) { loadSceneMode = mode; }
	}

	public struct Scene
	{
		public string name { get; }
		internal Scene(string name) { this.name = name; }
		public bool isLoaded => name != null && SceneManager.loaded.Contains(name);
	}

	public static class SceneManager
	{
		// The host's builders, by scene name: each makes that scene's objects.
		public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static readonly List<string> loaded = new List<string>();
		static readonly List<(string name, LoadSceneMode mode)> pending = new List<(string, LoadSceneMode)>();
		internal static string currentscene;

		internal static void reset() { loaded.Clear(); pending.Clear(); currentscene = null; }

		// Builds a scene now: its objects are made, then get Awake and OnEnable.
		public static Scene build(string name, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (!builders.TryGetValue(name, out var builder)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return default; }
			if (mode == LoadSceneMode.Single)
			{
				foreach (var g in Engine.all.Where(g => g.transform.parent == null).ToList()) Engine.destroynow(g);
				loaded.Clear();
			}
			var before = currentscene;
			currentscene = name;
			loaded.Add(name);
			Engine.loading = true;
			try { builder(); }
			finally { Engine.loading = false; currentscene = before ?? name; }
			Engine.awakescene(name);
			return new Scene(name);
		}

		// As in Unity, the scene is there from the next frame on.
		public static Scene LoadScene(string name, LoadSceneParameters p)
		{
			pending.Add((name, p.loadSceneMode));
			return new Scene(name);
		}

		internal static void loadpending()
		{
			foreach (var p in pending.ToList()) { pending.Remove(p); build(p.name, p.mode); }
		}

		public static AsyncOperation UnloadSceneAsync(string name)
		{
			foreach (var g in Engine.all.Where(g => g.scenename == name && g.transform.parent == null).ToList()) Engine.destroynow(g);
			loaded.Remove(name);
			return new AsyncOperation();
		}
	}
}
