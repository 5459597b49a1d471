// Helpers for building scene objects the way a scene file holds them.
using UnityEngine;
using UnityEngine.UI;

public static class World
{
	/// <summary>
	/// Creates a plain GameObject, then parents it, tags it, and deactivates it when asked.
	/// Parenting sets transform.parent directly.
	/// </summary>
	public static GameObject Obj (string name, GameObject parent = null, bool active = true, string tag = null)
	{
		GameObject go = new GameObject (name);
		if (parent != null) go.transform.parent = parent.transform;
		if (tag != null) go.tag = tag;
		// Only this object is deactivated. Children added later are inactive in the hierarchy
		// through it, as the hidden panels' contents here are.
		if (!active) go.SetActive (false);
		return go;
	}

	public static GameObject UI (string name, GameObject parent = null, bool active = true)
	{
		// Same as Obj but with a RectTransform and no tag, for canvas content.
		GameObject go = new GameObject (name, typeof (RectTransform));
		if (parent != null) go.transform.parent = parent.transform;
		if (!active) go.SetActive (false);
		return go;
	}

	/// <summary>
	/// Always adds a new component and never looks for one already present. A second call for the
	/// same type adds a second component where the type allows it.
	/// </summary>
	public static T With<T> (this GameObject go) where T : Component { return go.AddComponent<T> (); }

	public static Text Text (string name, GameObject parent) { return UI (name, parent).With<Text> (); }
	public static Image Image (string name, GameObject parent) { return UI (name, parent).With<Image> (); }
	/// <summary>
	/// The Image is added before the Button, and the button gets no child text, unlike the buttons
	/// Wiring makes.
	/// </summary>
	public static Button Button (string name, GameObject parent)
	{
		GameObject go = UI (name, parent);
		go.With<Image> ();
		return go.With<Button> ();
	}
	/// <summary>
	/// When max is omitted it stays 1.
	/// </summary>
	public static Slider Slider (string name, GameObject parent, float max = 1)
	{
		Slider s = UI (name, parent).With<Slider> ();
		s.maxValue = max;
		return s;
	}
	/// <summary>
	/// Names the objects "name 0" to "name count-1". A count of 0 gives an empty array.
	/// </summary>
	public static GameObject[] Many (string name, GameObject parent, int count, bool active = true)
	{
		GameObject[] all = new GameObject[count];
		for (int i = 0; i < count; i++) all[i] = UI (name + " " + i, parent, active);
		return all;
	}
}

public static class Wiring
{
	static readonly System.Type[] parts = { typeof (GameObject), typeof (Transform), typeof (RectTransform), typeof (Sprite), typeof (Material), typeof (AudioClip), typeof (Texture2D) };

	/// <summary>Gives every unset public object field of the component a child object of that name, as the scene file wires it:
	/// panels and popups start hidden, arrays get the lengths given (else 4).</summary>
	public static T Wire<T> (this T component, params (string field, int length)[] lengths) where T : Component
	{
		// Type.GetFields with no arguments returns public fields, both instance and static. Static
		// fields, fields whose type (or array element type) is not a UnityEngine.Object, and
		// fields marked HideInInspector are then skipped.
		foreach (System.Reflection.FieldInfo f in component.GetType ().GetFields ()) {
			System.Type type = f.FieldType.IsArray ? f.FieldType.GetElementType () : f.FieldType;
			if (!typeof (Object).IsAssignableFrom (type) || f.IsStatic || f.IsDefined (typeof (HideInInspector), false)) continue;
			object value = f.GetValue (component);
			if (f.FieldType.IsArray) {
				// A non-empty array is kept as it is; a null or empty array is replaced. Its
				// length comes from the last pair whose name matches the field, or 4 otherwise.
				// For example, Wire(("stars", 3)) fills stars with "stars 0" to "stars 2".
				if (value != null && ((System.Array)value).Length > 0) continue;
				int n = 4;
				foreach (var l in lengths) if (l.field == f.Name) n = l.length;
				System.Array all = System.Array.CreateInstance (type, n);
				// Part can return null for element types it cannot make, so such arrays are filled
				// with nulls.
				for (int i = 0; i < n; i++) all.SetValue (Part (type, f.Name + " " + i, component.gameObject), i);
				f.SetValue (component, all);
			} else if (value == null || !(Object)value) {
				object part = Part (type, f.Name, component.gameObject);
				// Assigns only when Part made something, so fields of unsupported types keep their
				// value.
				if (part != null) f.SetValue (component, part);
			}
		}
		return component;
	}

	static object Part (System.Type type, string name, GameObject parent)
	{
		if (type == typeof (Sprite)) return new Sprite { name = name };
		if (type == typeof (Material)) return new Material { name = name };
		if (type == typeof (AudioClip)) return new AudioClip { name = name };
		if (type == typeof (Texture2D)) return new Texture2D (8, 8) { name = name };
		// A GameObject field gets a hidden child, which is why panels and popups start hidden.
		// Transform fields get an active child's transform.
		if (type == typeof (GameObject)) return World.UI (name, parent, false);
		if (type == typeof (Transform) || type == typeof (RectTransform)) return World.UI (name, parent).transform;
		// Because && binds tighter than ||, this rejects non-components, and MonoBehaviours
		// outside UnityEngine.UI. So a Text or Button field is built, while a field typed as a
		// game script stays unset.
		if (!typeof (Component).IsAssignableFrom (type) || typeof (MonoBehaviour).IsAssignableFrom (type) && type.Namespace != "UnityEngine.UI") return null;
		GameObject go = World.UI (name, parent);
		Component part = go.AddComponent (type);
		// A made Button also gets an Image and a child "Text".
		if (type == typeof (Button)) { go.With<Image> (); World.Text ("Text", go); }
		return part;
	}
}
