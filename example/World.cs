// Helpers for building scene objects the way a scene file holds them.
using UnityEngine;
using UnityEngine.UI;

public static class World
{
	public static GameObject Obj (string name, GameObject parent = null, bool active = true, string tag = null)
	{
		GameObject go = new GameObject (name);
		if (parent != null) go.transform.parent = parent.transform;
		if (tag != null) go.tag = tag;
		if (!active) go.SetActive (false);
		return go;
	}

	public static GameObject UI (string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject (name, typeof (RectTransform));
		if (parent != null) go.transform.parent = parent.transform;
		if (!active) go.SetActive (false);
		return go;
	}

	public static T With<T> (this GameObject go) where T : Component { return go.AddComponent<T> (); }

	public static Text Text (string name, GameObject parent) { return UI (name, parent).With<Text> (); }
	public static Image Image (string name, GameObject parent) { return UI (name, parent).With<Image> (); }
	public static Button Button (string name, GameObject parent)
	{
		GameObject go = UI (name, parent);
		go.With<Image> ();
		return go.With<Button> ();
	}
	public static Slider Slider (string name, GameObject parent, float max = 1)
	{
		Slider s = UI (name, parent).With<Slider> ();
		s.maxValue = max;
		return s;
	}
	public static GameObject[] Many (string name, GameObject parent, int count, bool active = true)
	{
		GameObject[] all = new GameObject[count];
		for (int i = 0; i < count; i++) all[i] = UI (name + " " + i, parent, active);
		return all;
	}
}
