// Stand-in for the Unity engine (object model): GameObject, Component, Transform, Object, in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.destroyed; }
		public static bool operator == (Object a, Object b)
		{
			if (IsNull (a) || IsNull (b)) return IsNull (a) && IsNull (b);
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public override bool Equals (object o) { return o is Object ? this == (Object)o : (o == null && IsNull (this)); }
		public override int GetHashCode () { return base.GetHashCode (); }
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }

		public static void Destroy (Object obj) { Host.QueueDestroy (obj, 0); }
		public static void Destroy (Object obj, float t) { Host.QueueDestroy (obj, t); }
		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// A child object here carries its whole root hierarchy into the kept scene, while
			// Unity honours DontDestroyOnLoad only for root objects and warns for others.
			if (go != null) go.transform.root.gameObject.scene = Host.dontDestroyScene;
		}

		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof (T)); }
		public static Object FindObjectOfType (Type type) { return Host.LiveObjects (type).FirstOrDefault (); }
		public static T[] FindObjectsOfType<T> () where T : Object { return Host.LiveObjects (typeof (T)).Cast<T> ().ToArray (); }
		public static Object[] FindObjectsOfType (Type type)
		{
			Object[] found = Host.LiveObjects (type).ToArray ();
			Array result = Array.CreateInstance (type, found.Length);
			Array.Copy (found, result, found.Length);
			return (Object[])result;
		}

		public static Object Instantiate (Object original) { return Host.Clone (original, null); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Host.Clone (original, null);
			Transform t = (o as GameObject)?.transform ?? (o as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static T Instantiate<T> (T original) where T : Object { return (T)Instantiate ((Object)original); }
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate ((Object)original, position, rotation); }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal Scene scene;
		bool _active = true;
		/// <summary>
		/// Tag and layer are plain fields here, so any string or number is kept, whereas Unity
		/// throws when a tag is not defined in the project and logs an error for a layer outside 0
		/// to 31.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name, params Type[] components)
		{
			this.name = name;
			scene = Host.SceneForNewObjects;
			Host.allObjects.Add (this);
			Transform t = components.Contains (typeof (RectTransform)) ? new RectTransform () : new Transform ();
			t.gameObject = this;
			this.components.Add (t);
			foreach (Type c in components)
				if (c != typeof (RectTransform) && c != typeof (Transform)) AddComponent (c);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }
		public bool activeInHierarchy { get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool isStatic;

		public void SetActive (bool value)
		{
			if (_active == value) return;
			List<GameObject> subtree = Subtree ().ToList ();
			Dictionary<GameObject, bool> before = subtree.ToDictionary (g => g, g => g.activeInHierarchy);
			_active = value;
			foreach (GameObject g in subtree)
				if (before[g] != g.activeInHierarchy) Host.ActiveChanged (g, g.activeInHierarchy);
		}

		internal IEnumerable<GameObject> Subtree ()
		{
			yield return this;
			foreach (Transform c in transform.children.ToList ())
				foreach (GameObject g in c.gameObject.Subtree ()) yield return g;
		}

		public Component AddComponent (Type type)
		{
			if (type == typeof (RectTransform) || type == typeof (Transform)) {
				if (!(components[0] is RectTransform) && type == typeof (RectTransform)) {
					Transform old = transform;
					RectTransform rt = new RectTransform ();
					rt.gameObject = this;
					rt.CopyPose (old);
					components[0] = rt;
				}
				return transform;
			}
			foreach (RequireComponent r in type.GetCustomAttributes (typeof (RequireComponent), true))
				if (GetComponent (r.type) == null) AddComponent (r.type);
			Component c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			c.name = name;
			components.Add (c);
			Host.ComponentAdded (c);
			return c;
		}
		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }

		public T GetComponent<T> () { return (T)(object)components.FirstOrDefault (c => c is T && !c.destroyed); }
		public Component GetComponent (Type t) { return components.FirstOrDefault (c => t.IsInstanceOfType (c) && !c.destroyed); }
		public T[] GetComponents<T> () { return components.Where (c => c is T && !c.destroyed).Cast<T> ().ToArray (); }
		public T GetComponentInChildren<T> () { return transform.GetComponentInChildren<T> (); }
		public T GetComponentInParent<T> () { return transform.GetComponentInParent<T> (); }
		public T[] GetComponentsInChildren<T> () { return transform.GetComponentsInChildren<T> (); }

		public void SendMessage (string methodName) { SendMessage (methodName, null); }
		public void SendMessage (string methodName, object value)
		{
			// A message that no behaviour handles is ignored here, while Unity's default
			// RequireReceiver option logs an error for it.
			foreach (Component c in components.ToList ())
				if (c is MonoBehaviour && !c.destroyed) Host.CallMessage ((MonoBehaviour)c, methodName, value == null ? new object[0] : new[] { value });
		}

		public bool CompareTag (string t) { return tag == t; }

		public static GameObject Find (string name)
		{
			if (name.Contains ("/")) {
				string[] parts = name.Trim ('/').Split ('/');
				foreach (GameObject root in Host.Live ().Where (g => g.transform.parent == null && g.name == parts[0] && g.activeInHierarchy)) {
					Transform t = root.transform;
					for (int i = 1; i < parts.Length && t != null; i++) t = t.Find (parts[i]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Host.Live ().FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindGameObjectWithTag (string tag) { return Host.Live ().FirstOrDefault (g => g.tag == tag && g.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Host.Live ().Where (g => g.tag == tag && g.activeInHierarchy).ToArray (); }
	}

	public class Component : Object
	{
		internal GameObject _gameObject;
		public GameObject gameObject { get { return _gameObject; } internal set { _gameObject = value; } }
		public Transform transform { get { return _gameObject == null ? null : _gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return _gameObject == null ? base.name : _gameObject.name; } set { if (_gameObject != null) _gameObject.name = value; else base.name = value; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public Component GetComponent (Type t) { return gameObject.GetComponent (t); }
		public T[] GetComponents<T> () { return gameObject.GetComponents<T> (); }
		public T GetComponentInChildren<T> () { return transform.GetComponentInChildren<T> (); }
		public T GetComponentInChildren<T> (bool includeInactive) { return includeInactive ? gameObject.Subtree ().Select (g => g.GetComponent<T> ()).FirstOrDefault (c => c != null) : GetComponentInChildren<T> (); }
		public T GetComponentInParent<T> () { return transform.GetComponentInParent<T> (); }
		public T[] GetComponentsInChildren<T> () { return transform.GetComponentsInChildren<T> (); }
		public void SendMessage (string methodName) { gameObject.SendMessage (methodName); }
		public bool CompareTag (string t) { return gameObject.tag == t; }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour && gameObject != null && gameObject.activeInHierarchy && ((MonoBehaviour)this).awoken)
					Host.CallMessage ((MonoBehaviour)this, value ? "OnEnable" : "OnDisable");
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void CopyPose (Transform old)
		{
			localPosition = old.localPosition; localRotation = old.localRotation; localScale = old.localScale;
			_parent = old._parent; children = old.children;
			if (_parent != null) _parent.children[_parent.children.IndexOf (old)] = this;
			foreach (Transform c in children) c._parent = this;
		}

		public Transform parent {
			get { return _parent; }
			set {
				Vector3 p = position; Quaternion r = rotation;
				if (_parent != null) _parent.children.Remove (this);
				_parent = value;
				if (value != null) { value.children.Add (this); gameObject.scene = value.gameObject.scene; }
				// World position and rotation are restored after the reparenting, but localScale
				// is left as it was, so the world scale can change; Unity also keeps the world
				// scale when the parent is set.
				position = p; rotation = r;
			}
		}
		public void SetParent (Transform p) { parent = p; }
		public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		public Transform Find (string n)
		{
			if (n.Contains ("/")) {
				Transform t = this;
				foreach (string p in n.Split ('/')) { t = t?.Find (p); }
				return t;
			}
			return children.FirstOrDefault (c => c.name == n && !c.destroyed);
		}
		public Transform FindChild (string n) { return Find (n); }
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }

		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale (_parent.lossyScale, localScale); } }
		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.TransformPoint (localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint (value); }
		}
		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse (_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation (value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * new Vector3 (1, 0, 0); } }

		public Vector3 TransformPoint (Vector3 p) { return position + rotation * Vector3.Scale (lossyScale, p); }
		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 l = Quaternion.Inverse (rotation) * (p - position);
			return new Vector3 (s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
		}
		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection (Vector3 d) { return Quaternion.Inverse (rotation) * d; }
		public void Translate (Vector3 t) { position = position + rotation * t; }
		public void Rotate (Vector3 e) { localRotation = localRotation * Quaternion.Euler (e); }
		public void Rotate (float x, float y, float z) { Rotate (new Vector3 (x, y, z)); }
		public void LookAt (Transform target) { LookAt (target.position); }
		public void LookAt (Vector3 p) { Vector3 d = p - position; if (d.magnitude > 1e-5f) rotation = Quaternion.LookRotation (d); }

		public new T GetComponentInChildren<T> ()
		{
			foreach (GameObject g in gameObject.Subtree ()) {
				if (g != gameObject && !g.activeInHierarchy) continue;
				T c = g.GetComponent<T> ();
				if (c != null) return c;
			}
			return default (T);
		}
		public new T GetComponentInParent<T> ()
		{
			for (Transform t = this; t != null; t = t._parent) {
				T c = t.gameObject.GetComponent<T> ();
				if (c != null) return c;
			}
			return default (T);
		}
		public new T[] GetComponentsInChildren<T> ()
		{
			return gameObject.Subtree ().Where (g => g == gameObject || g.activeInHierarchy).SelectMany (g => g.GetComponents<T> ()).ToArray ();
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta;
	}
}
