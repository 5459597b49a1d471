// Stand-in for the Unity engine (player loop): MonoBehaviour messages, coroutines, Invoke, Time, Input,
// and Host, the part a host program (the example, the tests) drives: frames, keys, scene builders, prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		public MonoBehaviour () { }
		public static void print (object message) { Debug.Log (message); }

		public Coroutine StartCoroutine (IEnumerator routine) { return Host.StartCoroutine (this, routine, null); }
		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }
		public Coroutine StartCoroutine (string methodName, object value)
		{
			MethodInfo m = Host.FindMethod (GetType (), methodName, value == null ? 0 : 1);
			if (m == null) { Debug.LogError ("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Host.StartCoroutine (this, (IEnumerator)m.Invoke (this, value == null ? new object[0] : new[] { value }), methodName);
		}
		public void StopCoroutine (string methodName)
		{
			foreach (Coroutine c in Host.coroutines.Where (c => c.owner == this && c.methodName == methodName)) c.done = true;
		}
		public void StopCoroutine (Coroutine routine) { if (routine != null) routine.done = true; }

		public void Invoke (string methodName, float time) { Host.invokes.Add (new Host.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = -1 }); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { Host.invokes.Add (new Host.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = repeatRate }); }
		public void CancelInvoke (string methodName) { Host.invokes.RemoveAll (i => i.owner == this && i.method == methodName); }
		public void CancelInvoke () { Host.invokes.RemoveAll (i => i.owner == this); }
	}

	public class YieldInstruction { }
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal bool done;
		internal object waitingFor;
		internal float resumeAt;
		internal int resumeFrame;
	}
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
	/// <summary>
	/// This is treated as a wait for the next frame, whereas Unity resumes the coroutine at the end
	/// of the same frame.
	/// </summary>
	public class WaitForEndOfFrame : YieldInstruction { }

	public static class Time
	{
		public static float frameDelta = 1f / 30f;
		internal static float levelLoadTime;
		public static float time { get; internal set; }
		public static float timeScale = 1;
		public static float deltaTime { get { return frameDelta * timeScale; } }
		/// <summary>
		/// FixedUpdate runs exactly once per frame with this same step, whereas Unity runs it on
		/// its own fixed timestep, zero or more times per frame.
		/// </summary>
		public static float fixedDeltaTime { get { return frameDelta; } }
		public static float unscaledDeltaTime { get { return frameDelta; } }
		/// <summary>
		/// This advances by frameDelta each frame instead of reading a clock as Unity does, so it
		/// measures simulated frames, not wall time.
		/// </summary>
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		public static int frameCount { get; internal set; }
	}

	/// <summary>
	/// Only these keys exist, and their numbers differ from Unity's KeyCode values, so casts to or
	/// from int do not match Unity.
	/// </summary>
	public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Escape, Space, Return }

	public static class Input
	{
		internal static HashSet<KeyCode> down = new HashSet<KeyCode> (), up = new HashSet<KeyCode> ();
		internal static HashSet<string> buttons = new HashSet<string> ();
		internal static bool[] mouse = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		public static Vector3 mousePosition;
		public static int touchCount;
		public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }
		public static bool GetKeyUp (KeyCode key) { return up.Contains (key); }
		/// <summary>
		/// This is the same as GetKeyDown here: true only in the frame a key is pressed, while
		/// Unity's GetKey stays true as long as the key is held.
		/// </summary>
		public static bool GetKey (KeyCode key) { return down.Contains (key); }
		public static bool GetButtonDown (string buttonName) { return buttons.Contains (buttonName); }
		public static bool GetMouseButton (int button) { return mouse[button]; }
		public static bool GetMouseButtonDown (int button) { return mouseDown[button]; }
		public static bool GetMouseButtonUp (int button) { return mouseUp[button]; }
	}

	/// <summary>The host's side of the engine stand-in: what Unity's player does around the scripts.</summary>
	public static class Host
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }
		internal static List<GameObject> allObjects = new List<GameObject> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static List<Invocation> invokes = new List<Invocation> ();
		static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>> ();
		static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour> ();
		static int deferDepth;
		internal static Scene dontDestroyScene;
		internal static Scene buildingScene;

		/// <summary>Called with a scene's name when it loads; creates that scene's objects as the scene file would.</summary>
		public static Action<string> SceneBuilder;
		/// <summary>Scene names in build order (build index = position).</summary>
		public static List<string> BuildScenes = new List<string> ();
		/// <summary>The scenes each asset bundle holds, by the bundle's name: loadable while that bundle is loaded.</summary>
		public static Dictionary<string, string[]> BundleScenes = new Dictionary<string, string[]> ();
		/// <summary>Makes the prefab that Resources.Load asks for by path, or returns null.</summary>
		public static Func<string, GameObject> PrefabBuilder;
		/// <summary>Every message logged, and the errors (exceptions in scripts and Debug.LogError).</summary>
		public static List<string> Log = new List<string> (), Errors = new List<string> ();
		public static bool EchoLog = true;

		internal static Scene SceneForNewObjects { get { return buildingScene ?? SceneManager.activeScene; } }

		/// <summary>Clears every object, scene, timer and key: a fresh player start (PlayerPrefs stay on disk).</summary>
		public static void Reset ()
		{
			foreach (GameObject g in allObjects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
			allObjects.Clear (); coroutines.Clear (); invokes.Clear (); destroyQueue.Clear (); pendingAwake.Clear ();
			deferDepth = 0; buildingScene = null;
			Time.time = 0; Time.realtimeSinceStartup = 0; Time.levelLoadTime = 0; Time.timeScale = 1; Time.frameCount = 0;
			Input.down.Clear (); Input.up.Clear (); Input.buttons.Clear ();
			SceneManager.ResetScenes ();
			dontDestroyScene = new Scene ("DontDestroyOnLoad", -1);
			Log.Clear (); Errors.Clear ();
			Application.Reset ();
			AssetBundle.loaded.Clear ();
			AudioListener.volume = 1;
		}

		public static void PressKey (KeyCode key) { Input.down.Add (key); }
		public static void ReleaseKey (KeyCode key) { Input.up.Add (key); }
		public static void PressButton (string name) { Input.buttons.Add (name); }
		public static void PressMouse (int button) { Input.mouse[button] = Input.mouseDown[button] = true; }

		/// <summary>Runs n frames of the player loop.</summary>
		public static void Tick (int frames = 1)
		{
			for (int f = 0; f < frames; f++) Frame ();
		}

		/// <summary>Runs frames until the given game time has passed.</summary>
		public static void Wait (float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds;
			while (Time.realtimeSinceStartup < end - 1e-4f) Frame ();
		}

		static void Frame ()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += Time.frameDelta;
			foreach (MonoBehaviour b in Behaviours ().ToList ())
				if (!b.started && b.awoken && b.isActiveAndEnabled && !b.destroyed) { b.started = true; CallMessage (b, "Start"); }
			foreach (string msg in new[] { "FixedUpdate", "Update" })
				foreach (MonoBehaviour b in Behaviours ().ToList ())
					if (b.started && b.isActiveAndEnabled && !b.destroyed) CallMessage (b, msg);
			foreach (Invocation i in invokes.ToList ()) {
				if (!invokes.Contains (i) || Time.time < i.at - 1e-5f) continue;
				if (i.owner.destroyed) { invokes.Remove (i); continue; }
				if (i.repeat >= 0) i.at += Math.Max (i.repeat, Time.frameDelta); else invokes.Remove (i);
				CallMessage (i.owner, i.method);
			}
			foreach (Coroutine c in coroutines.ToList ()) {
				if (c.done || c.owner.destroyed) { c.done = true; continue; }
				if (!c.owner.gameObject.activeInHierarchy) continue;
				if (Ready (c)) Step (c);
			}
			coroutines.RemoveAll (c => c.done);
			foreach (MonoBehaviour b in Behaviours ().ToList ())
				if (b.started && b.isActiveAndEnabled && !b.destroyed) CallMessage (b, "LateUpdate");
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToList ())
				if (Time.time >= d.Value - 1e-5f) { destroyQueue.Remove (d); DestroyNow (d.Key); }
			SceneManager.ProcessPending ();
			Input.down.Clear (); Input.up.Clear (); Input.buttons.Clear ();
			for (int i = 0; i < 3; i++) { Input.mouseDown[i] = false; Input.mouseUp[i] = false; }
		}

		internal static IEnumerable<GameObject> Live () { return allObjects.Where (g => !g.destroyed); }
		internal static IEnumerable<MonoBehaviour> Behaviours () { return Live ().SelectMany (g => g.components.OfType<MonoBehaviour> ()); }
		internal static IEnumerable<Object> LiveObjects (Type type)
		{
			if (type == typeof (GameObject)) return Live ().Where (g => g.activeInHierarchy);
			return Live ().Where (g => g.activeInHierarchy).SelectMany (g => g.components).Where (c => type.IsInstanceOfType (c) && !c.destroyed);
		}

		/// <summary>Builds objects without waking them, then wakes them (Awake, OnEnable) as a loaded scene does.</summary>
		public static void Build (Action build)
		{
			deferDepth++;
			try { build (); } finally { deferDepth--; }
			if (deferDepth == 0) FlushAwake ();
		}

		/// <summary>Builds a prefab: an object kept outside every scene, for Resources.Load and Instantiate.</summary>
		public static GameObject MakePrefab (Func<GameObject> build)
		{
			GameObject go = null;
			deferDepth++;
			try { go = build (); } finally { deferDepth--; }
			foreach (GameObject g in go.Subtree ()) { allObjects.Remove (g); pendingAwake.RemoveAll (b => b.gameObject == g); }
			return go;
		}

		internal static void ComponentAdded (Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			if (deferDepth > 0) { pendingAwake.Add (b); return; }
			if (b.gameObject.activeInHierarchy && allObjects.Contains (b.gameObject)) Wake (b);
		}

		static void FlushAwake ()
		{
			List<MonoBehaviour> list = pendingAwake.ToList ();
			pendingAwake.Clear ();
			foreach (MonoBehaviour b in list)
				if (!b.destroyed && !b.awoken && b.gameObject.activeInHierarchy) Wake (b);
		}

		static void Wake (MonoBehaviour b)
		{
			b.awoken = true;
			CallMessage (b, "Awake");
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) CallMessage (b, "OnEnable");
		}

		internal static void ActiveChanged (GameObject g, bool nowActive)
		{
			if (deferDepth > 0 || !allObjects.Contains (g)) return;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour> ().ToList ()) {
				if (b.destroyed) continue;
				if (nowActive) {
					if (!b.awoken) Wake (b);
					else if (b.enabled) CallMessage (b, "OnEnable");
				} else if (b.awoken) {
					if (b.enabled) CallMessage (b, "OnDisable");
					foreach (Coroutine c in coroutines.Where (c => c.owner == b)) c.done = true;
				}
			}
		}

		internal static void QueueDestroy (Object o, float t) { if (!ReferenceEquals (o, null)) destroyQueue.Add (new KeyValuePair<Object, float> (o, Time.time + t)); }

		internal static void DestroyNow (Object o)
		{
			if (ReferenceEquals (o, null) || o.destroyed) return;
			if (o is Component && !(o is Transform)) {
				Component c = (Component)o;
				if (c is MonoBehaviour) Finish ((MonoBehaviour)c);
				c.destroyed = true;
				c.gameObject.components.Remove (c);
				return;
			}
			// A Transform passed here destroys its whole object, where Unity refuses to destroy a
			// Transform component and logs an error.
			GameObject go = o as GameObject ?? (o as Transform)?.gameObject;
			if (go == null) { o.destroyed = true; return; }
			List<GameObject> subtree = go.Subtree ().ToList ();
			foreach (GameObject g in subtree)
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour> ().ToList ()) Finish (b);
			if (go.transform._parent != null) go.transform._parent.children.Remove (go.transform);
			foreach (GameObject g in subtree) {
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
				allObjects.Remove (g);
			}
		}

		static void Finish (MonoBehaviour b)
		{
			if (b.destroyed) return;
			if (b.awoken) {
				if (b.enabled && b.gameObject.activeInHierarchy) CallMessage (b, "OnDisable");
				CallMessage (b, "OnDestroy");
			}
			foreach (Coroutine c in coroutines.Where (c => c.owner == b)) c.done = true;
			invokes.RemoveAll (i => i.owner == b);
		}

		static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo> ();
		internal static MethodInfo FindMethod (Type t, string name, int args)
		{
			string key = t.FullName + "." + name + "/" + args;
			MethodInfo m;
			if (methodCache.TryGetValue (key, out m)) return m;
			for (Type x = t; x != null && m == null; x = x.BaseType)
				m = x.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault (mi => mi.Name == name && mi.GetParameters ().Length == args);
			methodCache[key] = m;
			return m;
		}

		/// <summary>Calls a message on a behaviour by name, as Unity does (private ones too); an IEnumerator runs as a coroutine.</summary>
		public static void CallMessage (MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = FindMethod (b.GetType (), name, args.Length);
			if (m == null && args.Length > 0) { m = FindMethod (b.GetType (), name, 0); args = new object[0]; }
			if (m == null) return;
			try {
				object r = m.Invoke (b, args);
				if (r is IEnumerator) StartCoroutine (b, (IEnumerator)r, name);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
			}
		}

		/// <summary>Delivers a trigger or collision message to every behaviour of an object, as physics would.</summary>
		public static void Deliver (GameObject target, string message, object arg)
		{
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour> ().ToList ())
				if (!b.destroyed && b.isActiveAndEnabled) CallMessage (b, message, arg);
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, methodName = name };
			if (routine == null) return c;
			c.stack.Push (routine);
			coroutines.Add (c);
			Step (c);
			return c;
		}

		static bool Ready (Coroutine c)
		{
			object w = c.waitingFor;
			if (Time.frameCount < c.resumeFrame) return false;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt - 1e-5f;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			return true;
		}

		static void Step (Coroutine c)
		{
			while (!c.done) {
				IEnumerator top = c.stack.Peek ();
				bool moved;
				try { moved = top.MoveNext (); } catch (Exception e) { Debug.LogException (e); c.done = true; return; }
				if (!moved) {
					c.stack.Pop ();
					if (c.stack.Count == 0) { c.done = true; return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator && !(y is Coroutine)) { c.stack.Push ((IEnumerator)y); continue; }
				c.waitingFor = y;
				c.resumeFrame = Time.frameCount + 1;
				if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		internal static Object Clone (Object original, Transform parent)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return original;
			Dictionary<object, object> map = new Dictionary<object, object> ();
			GameObject copy = null;
			deferDepth++;
			try {
				copy = CloneTree (src, map);
				copy.name = src.name + "(Clone)";
				foreach (KeyValuePair<object, object> p in map.ToList ())
					if (p.Key is Component && !(p.Key is Transform)) CopyFields (p.Key, p.Value, map);
			} finally { deferDepth--; }
			if (deferDepth == 0) FlushAwake ();
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CloneTree (GameObject src, Dictionary<object, object> map)
		{
			GameObject g = new GameObject (src.name, src.transform is RectTransform ? new[] { typeof (RectTransform) } : new Type[0]);
			g.tag = src.tag; g.layer = src.layer;
			if (!src.activeSelf) g.SetActive (false);
			map[src] = g; map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			if (src.transform is RectTransform) {
				((RectTransform)g.transform).anchoredPosition = ((RectTransform)src.transform).anchoredPosition;
				((RectTransform)g.transform).sizeDelta = ((RectTransform)src.transform).sizeDelta;
			}
			foreach (Component c in src.components.Skip (1)) {
				Component n = (Component)Activator.CreateInstance (c.GetType (), true);
				n.gameObject = g;
				g.components.Add (n);
				map[c] = n;
				if (n is Behaviour) ((Behaviour)n).enabled = ((Behaviour)c).enabled;
				ComponentAdded (n);
			}
			foreach (Transform child in src.transform.children) {
				GameObject cg = CloneTree (child.gameObject, map);
				cg.transform._parent = g.transform;
				g.transform.children.Add (cg.transform);
			}
			return g;
		}

		static void CopyFields (object from, object to, Dictionary<object, object> map)
		{
			// Every instance field is copied, private and unserialized ones included, whereas
			// Unity's Instantiate copies only serialized fields and leaves the rest at their
			// defaults.
			for (Type t = from.GetType (); t != null && t != typeof (MonoBehaviour) && t != typeof (Behaviour) && t != typeof (Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue (to, Remap (f.GetValue (from), map));
		}

		static object Remap (object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (map.TryGetValue (v, out m)) return m;
			if (v is Array && typeof (Object).IsAssignableFrom (v.GetType ().GetElementType ())) {
				Array a = (Array)((Array)v).Clone ();
				for (int i = 0; i < a.Length; i++) a.SetValue (Remap (a.GetValue (i), map), i);
				return a;
			}
			// Any other reference, such as a List, is shared between the original and the copy,
			// whereas Unity's serialization gives the copy its own list.
			return v;
		}
	}
}
