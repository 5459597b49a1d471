// Stand-in for the Unity engine (platform): Application, PlayerPrefs saved to a file, Resources from src/Resources,
// Debug to standard output, and the device facts a host sets (network, screen, memory).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback (string condition, string stackTrace, LogType type);
		internal static LogCallback logCallback;
		/// <summary>
		/// These are writable fields with fixed starting values that a host sets, whereas in Unity
		/// they are read-only and report the running device.
		/// </summary>
		public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int targetFrameRate = -1;
		public static string version = "1.0";
		static string dataPath;
		/// <summary>URLs the game asked to open, in order.</summary>
		public static List<string> OpenedURLs = new List<string> ();
		public static bool QuitRequested;

		internal static void Reset () { OpenedURLs.Clear (); QuitRequested = false; logCallback = null; }

		public static string persistentDataPath {
			get {
				if (dataPath == null) {
					dataPath = Environment.GetEnvironmentVariable ("PERSISTENT_DATA_PATH");
					if (string.IsNullOrEmpty (dataPath))
						dataPath = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "DrivingGame");
				}
				Directory.CreateDirectory (dataPath);
				return dataPath;
			}
			// Unity gives this property no setter; here a new folder also drops the loaded
			// PlayerPrefs, so the next read comes from that folder's file.
			set { dataPath = value; PlayerPrefs.Unload (); }
		}

		public static int loadedLevel { get { return SceneManager.GetActiveScene ().buildIndex; } }
		public static string loadedLevelName { get { return SceneManager.GetActiveScene ().name; } }
		public static void LoadLevel (int index) { SceneManager.LoadScene (index); }
		public static void LoadLevel (string name) { SceneManager.LoadScene (name); }
		public static void LoadLevelAdditive (int index) { SceneManager.LoadScene (index, LoadSceneMode.Additive); }
		public static void LoadLevelAdditive (string name) { SceneManager.LoadScene (name, LoadSceneMode.Additive); }
		public static AsyncOperation LoadLevelAsync (int index) { return LoadLevelAsync (index < Host.BuildScenes.Count && index >= 0 ? Host.BuildScenes[index] : "#" + index); }
		public static AsyncOperation LoadLevelAsync (string levelName) { return SceneManager.LoadSceneAsync (levelName); }
		public static AsyncOperation LoadLevelAdditiveAsync (string levelName) { return SceneManager.LoadSceneAsync (levelName, LoadSceneMode.Additive); }
		/// <summary>
		/// Nothing is opened here: the address is recorded in OpenedURLs and logged, where Unity
		/// hands it to the system.
		/// </summary>
		public static void OpenURL (string url) { OpenedURLs.Add (url); Debug.Log ("OpenURL " + url); }
		/// <summary>
		/// Only a flag is set and a line logged, so the program keeps running, unlike a Unity
		/// build, which exits.
		/// </summary>
		public static void Quit () { QuitRequested = true; Debug.Log ("Application.Quit"); }
		public static void RegisterLogCallback (LogCallback handler) { logCallback = handler; }
	}

	public static class Debug
	{
		static string lastEchoed;
		static bool inCallback;
		static void Write (string text, LogType type)
		{
			Host.Log.Add (text);
			if (type == LogType.Error || type == LogType.Exception) Host.Errors.Add (text);
			if (Host.EchoLog && text != lastEchoed) Console.WriteLine (text);
			lastEchoed = text;
			// As the player does, a message logged by the log callback itself is not handed to it again.
			if (Application.logCallback != null && !inCallback) {
				inCallback = true;
				// The stack trace passed is always empty here, where Unity passes one.
				try { Application.logCallback (text, "", type); } finally { inCallback = false; }
			}
		}
		public static void Log (object message) { Write (message == null ? "Null" : message.ToString (), LogType.Log); }
		public static void Log (object message, Object context) { Log (message); }
		public static void LogWarning (object message) { Write (message == null ? "Null" : message.ToString (), LogType.Warning); }
		public static void LogError (object message) { Write (message == null ? "Null" : message.ToString (), LogType.Error); }
		public static void LogException (Exception e) { Write (e.ToString (), LogType.Exception); }
		/// <summary>
		/// Draws nothing, whereas Unity draws the line in the editor's Scene view.
		/// </summary>
		public static void DrawLine (Vector3 a, Vector3 b, Color c) { }
	}

	/// <summary>One store of keys, read from and saved to a file under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> store;
		static string FilePath { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Unload () { store = null; }

		static Dictionary<string, object> Store {
			get {
				if (store != null) return store;
				store = new Dictionary<string, object> ();
				if (File.Exists (FilePath))
					foreach (string line in File.ReadAllLines (FilePath)) {
						string[] p = line.Split ('\t');
						if (p.Length < 3) continue;
						string key = Uri.UnescapeDataString (p[1]), val = Uri.UnescapeDataString (p[2]);
						if (p[0] == "i") store[key] = int.Parse (val, CultureInfo.InvariantCulture);
						else if (p[0] == "f") store[key] = float.Parse (val, CultureInfo.InvariantCulture);
						else store[key] = val;
					}
				return store;
			}
		}

		public static int GetInt (string key) { return GetInt (key, 0); }
		public static int GetInt (string key, int defaultValue) { object v; return Store.TryGetValue (key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat (string key) { return GetFloat (key, 0); }
		public static float GetFloat (string key, float defaultValue) { object v; return Store.TryGetValue (key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString (string key) { return GetString (key, ""); }
		public static string GetString (string key, string defaultValue) { object v; return Store.TryGetValue (key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt (string key, int value) { Store[key] = value; }
		public static void SetFloat (string key, float value) { Store[key] = value; }
		public static void SetString (string key, string value) { Store[key] = value ?? ""; }
		public static bool HasKey (string key) { return Store.ContainsKey (key); }
		public static void DeleteKey (string key) { Store.Remove (key); }
		public static void DeleteAll () { Store.Clear (); }
		/// <summary>
		/// The file is written only by this call, while Unity also saves PlayerPrefs when the
		/// application quits.
		/// </summary>
		public static void Save ()
		{
			StringBuilder sb = new StringBuilder ();
			foreach (KeyValuePair<string, object> p in Store) {
				string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				string val = p.Value is float ? ((float)p.Value).ToString ("R", CultureInfo.InvariantCulture) : Convert.ToString (p.Value, CultureInfo.InvariantCulture);
				sb.Append (type).Append ('\t').Append (Uri.EscapeDataString (p.Key)).Append ('\t').Append (Uri.EscapeDataString (val)).Append ('\n');
			}
			File.WriteAllText (FilePath, sb.ToString ());
		}
	}

	public static class Resources
	{
		/// <summary>The folder that holds the game's Resources (src/Resources, copied beside the build).</summary>
		public static string root = Path.Combine (AppContext.BaseDirectory, "Resources");
		static readonly string[] textEndings = { ".json", ".txt", ".bytes", ".csv", ".xml" };

		public static Object Load (string path) { return Load (path, typeof (Object)); }
		public static Object Load (string path, Type systemTypeInstance)
		{
			string basePath = Path.Combine (root, path);
			if (systemTypeInstance != typeof (GameObject) && systemTypeInstance != typeof (TextAsset) && File.Exists (basePath + ".png")) {
				Texture2D t = Texture2D.FromPng (File.ReadAllBytes (basePath + ".png"));
				t.name = Path.GetFileName (path);
				if (systemTypeInstance == typeof (Sprite)) return Sprite.Create (t, new Rect (0, 0, t.width, t.height), Vector2.zero, 100);
				return t;
			}
			if (systemTypeInstance == typeof (TextAsset) || systemTypeInstance == typeof (Object))
				foreach (string e in textEndings)
					if (File.Exists (basePath + e)) return new TextAsset (File.ReadAllText (basePath + e)) { name = Path.GetFileName (path) };
			if (systemTypeInstance == typeof (TextAsset)) return null;
			GameObject prefab = Host.PrefabBuilder == null ? null : Host.PrefabBuilder (path);
			// An unknown path gives a new empty GameObject named after it, where Unity's
			// Resources.Load returns null.
			if (prefab == null) prefab = Host.MakePrefab (() => new GameObject (Path.GetFileName (path)));
			return prefab;
		}
		public static T Load<T> (string path) where T : Object { return (T)Load (path, typeof (T)); }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class SystemInfo
	{
		public static string deviceModel = "Host Device";
		public static string deviceUniqueIdentifier = "host-device-0001";
		public static int systemMemorySize = 2048;
	}

	public static class QualitySettings
	{
		public static int level;
		/// <summary>
		/// Only the index is kept: nothing changes in rendering, and the second argument is
		/// ignored.
		/// </summary>
		public static void SetQualityLevel (int index, bool applyExpensiveChanges) { level = index; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
		public static bool pause;
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere (Vector3 center, float radius) { }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Transform transform;
	}

	public static class Physics
	{
		/// <summary>No physics is simulated: a ray hits nothing.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance) { return false; }
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { hit = new RaycastHit (); return false; }
	}

	[AttributeUsage (AttributeTargets.All)] public class HideInInspector : Attribute { }
	[AttributeUsage (AttributeTargets.All)] public class SerializeField : Attribute { }
	[AttributeUsage (AttributeTargets.All)] public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
	[AttributeUsage (AttributeTargets.All)] public class TooltipAttribute : Attribute { public TooltipAttribute (string tooltip) { } }
	[AttributeUsage (AttributeTargets.All)] public class RangeAttribute : Attribute { public RangeAttribute (float min, float max) { } }
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public Type type; public RequireComponent (Type t) { type = t; } }
	[AttributeUsage (AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) { } }
}
