// Stand-in for the Unity engine (scenes): loads are queued and done at the end of the frame, as Unity does;
// a scene's objects are made by Host.SceneBuilder, since the scene files are not here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Keeps loaded scenes in a shared list and logs loads and unloads in History. A Single load
	/// clears that list and destroys root objects outside Host.dontDestroyScene before the host
	/// builds the scene, and only then sends OnLevelWasLoaded.
	/// </summary>
	public enum LoadSceneMode { Single, Additive }

	/// <summary>
	/// A class here, unlike Unity's struct Scene, so scenes compare by reference.
	/// </summary>
	public class Scene
	{
		public string name { get; private set; }
		public int buildIndex { get; private set; }
		public bool isLoaded { get; internal set; }
		internal Scene (string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
		public bool IsValid () { return isLoaded; }
		public override string ToString () { return name; }
	}

	public static class SceneManager
	{
		internal static List<Scene> loaded = new List<Scene> ();
		internal static Scene activeScene;
		static List<Action> pending = new List<Action> ();
		/// <summary>Every scene load and unload, in order, as "load X", "add X", "unload X".</summary>
		public static List<string> History = new List<string> ();

		internal static void ResetScenes ()
		{
			loaded.Clear (); pending.Clear (); History.Clear ();
			activeScene = new Scene ("", -1);
		}

		public static int sceneCount { get { return loaded.Count; } }
		public static Scene GetActiveScene () { return activeScene; }
		public static Scene GetSceneAt (int index) { return loaded[index]; }
		public static Scene GetSceneByName (string name) { return loaded.FirstOrDefault (s => s.name == name) ?? new Scene (name, -1); }
		public static bool SetActiveScene (Scene scene) { if (!scene.isLoaded) return false; activeScene = scene; return true; }
		public static bool IsLoaded (string name) { return loaded.Any (s => s.name == name); }

		public static void LoadScene (int sceneBuildIndex) { LoadScene (sceneBuildIndex, LoadSceneMode.Single); }
		public static void LoadScene (int sceneBuildIndex, LoadSceneMode mode)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= Host.BuildScenes.Count) { NotInBuild ("#" + sceneBuildIndex); return; }
			LoadScene (Host.BuildScenes[sceneBuildIndex], mode);
		}
		public static void LoadScene (string sceneName) { LoadScene (sceneName, LoadSceneMode.Single); }
		public static void LoadScene (string sceneName, LoadSceneMode mode) { Queue (sceneName, mode, null); }
		public static AsyncOperation LoadSceneAsync (string sceneName) { return LoadSceneAsync (sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync (string sceneName, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation ();
			Queue (sceneName, mode, op);
			return op;
		}
		public static bool UnloadScene (string sceneName)
		{
			Scene s = loaded.FirstOrDefault (x => x.name == sceneName);
			if (s == null) return false;
			Unload (s);
			return true;
		}
		public static AsyncOperation UnloadSceneAsync (string sceneName)
		{
			AsyncOperation op = new AsyncOperation ();
			pending.Add (() => { UnloadScene (sceneName); op.Complete (); });
			return op;
		}

		static void NotInBuild (string name)
		{
			Debug.LogError ("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
		}

		static void Queue (string name, LoadSceneMode mode, AsyncOperation op)
		{
			if (!Host.BuildScenes.Contains (name) && !AssetBundle.loaded.Any (b => Host.BundleScenes.ContainsKey (b.name) && Host.BundleScenes[b.name].Contains (name))) { NotInBuild (name); return; }
			Action load = () => { Load (name, mode); if (op != null) op.Complete (); };
			// An asynchronous load is done a frame later than one asked for at once in the same frame.
			pending.Add (op == null ? load : () => pending.Add (load));
		}

		/// <summary>Does the loads asked for before this point; a load asked for while a scene loads waits for the next frame.</summary>
		internal static void ProcessPending ()
		{
			List<Action> now = pending.ToList ();
			pending.RemoveRange (0, now.Count);
			foreach (Action a in now) a ();
		}

		static void Unload (Scene s)
		{
			History.Add ("unload " + s.name);
			foreach (GameObject g in Host.Live ().Where (g => g.scene == s && g.transform.parent == null).ToList ()) Host.DestroyNow (g);
			loaded.Remove (s);
			s.isLoaded = false;
			if (activeScene == s) activeScene = loaded.FirstOrDefault () ?? new Scene ("", -1);
		}

		static void Load (string name, LoadSceneMode mode)
		{
			Scene s = new Scene (name, Host.BuildScenes.IndexOf (name));
			if (mode == LoadSceneMode.Single) {
				History.Add ("load " + name);
				foreach (GameObject g in Host.Live ().Where (g => g.scene != Host.dontDestroyScene && g.transform.parent == null).ToList ()) Host.DestroyNow (g);
				foreach (Scene old in loaded) old.isLoaded = false;
				loaded.Clear ();
				activeScene = s;
				Time.levelLoadTime = Time.time;
			} else {
				History.Add ("add " + name);
			}
			loaded.Add (s);
			s.isLoaded = true;
			Host.buildingScene = s;
			try {
				Host.Build (() => { if (Host.SceneBuilder != null) Host.SceneBuilder (name); });
			} finally { Host.buildingScene = null; }
			if (mode == LoadSceneMode.Single)
				foreach (MonoBehaviour b in Host.Behaviours ().ToList ())
					if (b.awoken && !b.destroyed) Host.CallMessage (b, "OnLevelWasLoaded", s.buildIndex);
		}
	}
}

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		/// <summary>
		/// Never read in this stub, so loads finish even when it is false, unlike Unity, which then
		/// holds them at 0.9 progress.
		/// </summary>
		public bool allowSceneActivation = true;
		internal void Complete () { isDone = true; }
	}
}
