// Stand-in for PlayerPrefsX (arrays and bools over PlayerPrefs): each array is one string key, items escaped and joined.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
	static string[] Items (string key)
	{
		if (!PlayerPrefs.HasKey (key)) return new string[0];
		string s = PlayerPrefs.GetString (key);
		return s.Length == 0 ? new string[0] : s.Split ('|').Select (Uri.UnescapeDataString).ToArray ();
	}
	/// <summary>
	/// Items are URI-escaped and joined by '|', unlike PlayerPrefsX, which stores each array as a
	/// Base64 byte string, so saves from one do not read in the other.
	/// </summary>
	static void Store (string key, string[] items) { PlayerPrefs.SetString (key, string.Join ("|", (items ?? new string[0]).Select (i => Uri.EscapeDataString (i ?? "")))); }

	public static bool SetBool (string name, bool value) { PlayerPrefs.SetInt (name, value ? 1 : 0); return true; }
	public static bool GetBool (string name) { return PlayerPrefs.GetInt (name, 0) == 1; }
	public static bool GetBool (string name, bool defaultValue) { return PlayerPrefs.HasKey (name) ? GetBool (name) : defaultValue; }

	public static bool SetStringArray (string key, string[] value) { Store (key, value); return true; }
	public static string[] GetStringArray (string key) { return Items (key); }
	public static bool SetIntArray (string key, int[] value) { Store (key, value.Select (v => v.ToString (CultureInfo.InvariantCulture)).ToArray ()); return true; }
	public static int[] GetIntArray (string key) { return Items (key).Select (s => int.Parse (s, CultureInfo.InvariantCulture)).ToArray (); }
	public static bool SetBoolArray (string key, bool[] value) { Store (key, value.Select (v => v ? "1" : "0").ToArray ()); return true; }
	public static bool[] GetBoolArray (string key) { return Items (key).Select (s => s == "1").ToArray (); }
}
