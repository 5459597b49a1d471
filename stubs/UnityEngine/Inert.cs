// Stand-in for the Unity engine (rendering, physics, audio, animation, network, asset bundles): inert parts that
// store what is set. Nothing is drawn, simulated or played. WWW reads file:// URLs and loopback servers only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, aspect = 16f / 9f, depth;
		public Color backgroundColor;
		public static Camera main {
			get {
				// Unity gives null when no enabled camera is tagged MainCamera; this stub falls
				// back to the first enabled camera of any tag.
				return (Camera)(Host.LiveObjects (typeof (Camera)).FirstOrDefault (c => ((Camera)c).enabled && ((Camera)c).tag == "MainCamera")
					?? Host.LiveObjects (typeof (Camera)).FirstOrDefault (c => ((Camera)c).enabled));
			}
		}
		/// <summary>
		/// Unlike Unity, fieldOfView and aspect are ignored: offsets from 0.5 are scaled by the
		/// depth p.z alone, so (1, 0.5, 10) lands 5 units to the camera's right and 10 ahead.
		/// </summary>
		public Vector3 ViewportToWorldPoint (Vector3 p) { return transform.position + transform.rotation * new Vector3 ((p.x - 0.5f) * p.z, (p.y - 0.5f) * p.z, p.z); }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2> ();
		public Material () { }
		/// <summary>
		/// Only color, texture and name are copied; texture offsets set on the source are not,
		/// unlike Unity's copy of every property.
		/// </summary>
		public Material (Material source) { color = source.color; mainTexture = source.mainTexture; name = source.name; }
		public void SetTextureOffset (string name, Vector2 value) { offsets[name] = value; }
		public Vector2 GetTextureOffset (string name) { Vector2 v; offsets.TryGetValue (name, out v); return v; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] _materials = { new Material () };
		/// <summary>
		/// Unity's material getter hands back a per-renderer copy; here material and sharedMaterial
		/// return the same object, so a change to it reaches every holder of that material.
		/// </summary>
		public Material material { get { return _materials[0]; } set { _materials[0] = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return _materials; } set { _materials = value; } }
		public Material[] sharedMaterials { get { return _materials; } set { _materials = value; } }
	}
	public class MeshRenderer : Renderer { }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		byte[] png;
		public Texture2D (int width, int height) { this.width = width; this.height = height; }
		/// <summary>A texture from PNG bytes: its size is read from the header; the pixels are not decoded.</summary>
		internal static Texture2D FromPng (byte[] data)
		{
			Texture2D t = new Texture2D (8, 8);
			if (data != null && data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G') {
				t.width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				t.height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				t.png = data;
			}
			return t;
		}
		/// <summary>
		/// Only PNG data is accepted here; Unity's LoadImage also takes JPG.
		/// </summary>
		public bool LoadImage (byte[] data) { Texture2D t = FromPng (data); width = t.width; height = t.height; png = t.png; return png != null; }
		public byte[] EncodeToPNG () { return png ?? BlankPng (width, height); }

		static byte[] BlankPng (int w, int h)
		{
			// A valid PNG header with the texture's size; a placeholder, not an image.
			byte[] b = new byte[33];
			byte[] sig = { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82 };
			Array.Copy (sig, b, sig.Length);
			b[16] = (byte)(w >> 24); b[17] = (byte)(w >> 16); b[18] = (byte)(w >> 8); b[19] = (byte)w;
			b[20] = (byte)(h >> 24); b[21] = (byte)(h >> 16); b[22] = (byte)(h >> 8); b[23] = (byte)h;
			b[24] = 8; b[25] = 6;
			return b;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name };
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public byte[] bytes { get { return Encoding.UTF8.GetBytes (text); } }
		public TextAsset (string text) { this.text = text; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, mute, playOnAwake;
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
		public void Pause () { isPlaying = false; }
		public void PlayOneShot (AudioClip c) { }
	}

	public struct AnimatorStateInfo
	{
		public int nameHash;
		public bool IsName (string name) { return nameHash == Animator.StringToHash (name); }
	}

	public class Animator : Behaviour
	{
		/// <summary>The state last given to Play, and the parameters set.</summary>
		public string state = "";
		public Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		public float speed = 1;
		/// <summary>
		/// This hash is not Unity's, so hash numbers taken from the engine will not match the ones
		/// made here.
		/// </summary>
		public static int StringToHash (string name) { int h = 17; foreach (char c in name) h = h * 31 + c; return h; }
		public void Play (string stateName) { state = stateName; }
		public void Play (string stateName, int layer, float normalizedTime) { state = stateName; }
		public void SetBool (string name, bool value) { bools[name] = value; }
		public bool GetBool (string name) { bool v; return bools.TryGetValue (name, out v) && v; }
		public void StopPlayback () { }
		/// <summary>
		/// There are no transitions: the state is the one last given to Play, so IsName matches
		/// only "Base." plus that name, whereas Unity also matches the bare state name.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) { return new AnimatorStateInfo { nameHash = StringToHash ("Base." + state) }; }
	}

	public class AnimationState { public float speed = 1; public string name; }
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState> ();
		public string playing;
		public AnimationState this[string name] {
			get { AnimationState s; if (!states.TryGetValue (name, out s)) states[name] = s = new AnimationState { name = name }; return s; }
		}
		public bool Play () { return true; }
		public bool Play (string name) { playing = name; return true; }
	}

	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool isKinematic, useGravity = true, freezeRotation;
		public RigidbodyConstraints constraints;
		/// <summary>No physics: the force is added to the velocity over one frame.</summary>
		public void AddForce (Vector3 force) { velocity = velocity + force * (Time.fixedDeltaTime / (mass <= 0 ? 1 : mass)); }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody> (); } }
	}
	public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
	public class SphereCollider : Collider { public float radius = 0.5f; }

	public class Collision
	{
		public Collider collider { get; private set; }
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		public Vector3 relativeVelocity;
		public Collision (Collider collider) { this.collider = collider; }
	}

	public class ParticleEmitter : Component { public bool emit = true; }
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}
	public class Light : Behaviour { public float intensity = 1, range = 10; public Color color = Color.white; }
	public class Canvas : Behaviour { public int sortingOrder; }

	/// <summary>The local cache of downloaded asset bundles, kept in memory by URL and version.</summary>
	public static class Caching
	{
		public static bool ready = true;
		internal static Dictionary<string, byte[]> store = new Dictionary<string, byte[]> ();
		public static bool IsVersionCached (string url, int version) { return store.ContainsKey (url + "#" + version); }
		public static bool CleanCache () { store.Clear (); return true; }
		public static bool ClearCache () { return CleanCache (); }
		public static long spaceOccupied { get { return store.Values.Sum (b => (long)b.Length); } }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	/// <summary>A bundle of named prefabs; its assets are made by Host.PrefabBuilder under "bundle/asset".</summary>
	public class AssetBundle : Object
	{
		public static List<AssetBundle> loaded = new List<AssetBundle> ();
		public AssetBundle (string name) { this.name = name; loaded.Add (this); }
		public Object LoadAsset (string assetName) { return LoadAsset (assetName, typeof (Object)); }
		public Object LoadAsset (string assetName, Type type)
		{
			return Host.PrefabBuilder == null ? null : Host.PrefabBuilder (name + "/" + assetName);
		}
		public T LoadAsset<T> (string assetName) where T : Object { return LoadAsset (assetName, typeof (T)) as T; }
		public AssetBundleRequest LoadAssetAsync (string assetName, Type type)
		{
			AssetBundleRequest r = new AssetBundleRequest { asset = LoadAsset (assetName, type) };
			r.Complete ();
			return r;
		}
		/// <summary>
		/// The argument is ignored, so unlike Unity given true, objects already loaded from the
		/// bundle stay alive.
		/// </summary>
		public void Unload (bool unloadAllLoadedObjects) { loaded.Remove (this); destroyed = true; }
	}

	public class WWWForm
	{
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>> ();
		public void AddField (string fieldName, string value) { fields.Add (new KeyValuePair<string, string> (fieldName, value ?? "")); }
		public void AddField (string fieldName, int value) { AddField (fieldName, value.ToString ()); }
	}

	/// <summary>A request to a URL, done at once: file:// URLs are read from disk, loopback http(s) servers are asked;
	/// any other address fails as an unreachable host would, since this machine has no network.</summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };
		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }
		bool disposed;
		/// <summary>Read after Dispose, a request's progress and bundle throw, as the engine's do.</summary>
		public float progress { get { Used (); return isDone ? 1 : 0; } }
		void Used () { if (disposed) throw new ObjectDisposedException ("WWW"); }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString (bytes); } }
		public string data { get { return text; } }
		public Texture2D texture { get { return Texture2D.FromPng (bytes); } }
		public AssetBundle assetBundle {
			get { Used (); return error == null && bytes != null ? new AssetBundle (Encoding.UTF8.GetString (bytes).Trim ()) : null; }
		}

		public WWW (string url) : this (url, (WWWForm)null) { }
		public WWW (string url, WWWForm form)
		{
			this.url = url;
			Fetch (form);
			isDone = true;
		}
		WWW () { }

		public static bool IsLocal (Uri u)
		{
			return u.IsFile || u.IsLoopback;
		}

		void Fetch (WWWForm form)
		{
			Uri u;
			if (!Uri.TryCreate (url ?? "", UriKind.Absolute, out u)) { error = "Malformed URL"; return; }
			if (!IsLocal (u)) { error = "Could not resolve host: " + u.Host; return; }
			try {
				if (u.IsFile) { bytes = File.ReadAllBytes (u.LocalPath); return; }
				HttpResponseMessage r = form == null ? client.GetAsync (u).Result
					: client.PostAsync (u, new FormUrlEncodedContent (form.fields)).Result;
				bytes = r.Content.ReadAsByteArrayAsync ().Result;
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			} catch (Exception e) {
				error = e.GetBaseException ().Message;
			}
		}

		public static WWW LoadFromCacheOrDownload (string url, int version)
		{
			string key = url + "#" + version;
			byte[] cached;
			if (Caching.store.TryGetValue (key, out cached)) return new WWW { url = url, bytes = cached, isDone = true };
			WWW w = new WWW (url);
			if (w.error == null) Caching.store[key] = w.bytes;
			return w;
		}

		public void Dispose () { disposed = true; }
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public Vector3 destination, desiredVelocity;
		/// <summary>The agent's own position: the transform's while it moves it, else only what the script sets.</summary>
		public Vector3 nextPosition;
		public bool updatePosition = true, updateRotation = true;
		public float speed = 3.5f, stoppingDistance, remainingDistance;
		/// <summary>
		/// No path is planned: remainingDistance is the straight-line gap and true comes back at
		/// once, where Unity plans a path over the navigation mesh asynchronously.
		/// </summary>
		public bool SetDestination (Vector3 target)
		{
			destination = target;
			Vector3 d = target - (updatePosition ? transform.position : nextPosition);
			remainingDistance = d.magnitude;
			desiredVelocity = remainingDistance > stoppingDistance ? d.normalized * speed : Vector3.zero;
			return true;
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction> ();
		public void AddListener (UnityAction call) { calls.Add (call); }
		public void RemoveListener (UnityAction call) { calls.Remove (call); }
		public void RemoveAllListeners () { calls.Clear (); }
		public void Invoke () { foreach (UnityAction a in calls.ToList ()) a (); }
	}

	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>> ();
		public void AddListener (UnityAction<T0> call) { calls.Add (call); }
		public void RemoveListener (UnityAction<T0> call) { calls.Remove (call); }
		public void RemoveAllListeners () { calls.Clear (); }
		public void Invoke (T0 arg) { foreach (UnityAction<T0> a in calls.ToList ()) a (arg); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public int pixelDragThreshold = 10;
		/// <summary>
		/// Found by a search on each read here, rather than being the system Unity has made
		/// current.
		/// </summary>
		public static EventSystem current { get { return Object.FindObjectOfType<EventSystem> (); } }
	}
}
