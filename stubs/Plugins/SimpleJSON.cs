// Stand-in for SimpleJSON: parsing is handed on to System.Text.Json; a missing key reads as an empty node.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse (string aJSON) { return new JSONNode (JsonDocument.Parse (aJSON).RootElement.Clone ()); }
	}

	public class JSONNode
	{
		readonly JsonElement element;
		readonly bool exists;
		internal JSONNode (JsonElement e) { element = e; exists = true; }
		JSONNode () { }

		public JSONNode this[string key] {
			get {
				JsonElement v;
				return exists && element.ValueKind == JsonValueKind.Object && element.TryGetProperty (key, out v) ? new JSONNode (v) : new JSONNode ();
			}
		}
		public JSONNode this[int index] {
			get {
				if (exists && element.ValueKind == JsonValueKind.Array && index >= 0 && index < element.GetArrayLength ()) return new JSONNode (element[index]);
				if (exists && element.ValueKind == JsonValueKind.Object) { var p = element.EnumerateObject ().Skip (index).FirstOrDefault (); if (p.Name != null) return new JSONNode (p.Value); }
				return new JSONNode ();
			}
		}
		public int Count {
			get {
				if (!exists) return 0;
				if (element.ValueKind == JsonValueKind.Array) return element.GetArrayLength ();
				if (element.ValueKind == JsonValueKind.Object) return element.EnumerateObject ().Count ();
				return 0;
			}
		}
		public string Value {
			get {
				if (!exists) return "";
				switch (element.ValueKind) {
				case JsonValueKind.String: return element.GetString ();
				case JsonValueKind.Number: return element.GetRawText ();
				case JsonValueKind.True: return "true";
				case JsonValueKind.False: return "false";
				// A JSON null reads as an empty string here, whereas SimpleJSON's null node gives
				// the text null.
				case JsonValueKind.Null: return "";
				// An object or array gives its raw JSON text here, unlike SimpleJSON, where such a
				// node's Value is empty.
				default: return element.GetRawText ();
				}
			}
		}
		public int AsInt { get { double d; return double.TryParse (Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0; } }
		public float AsFloat { get { float f; return float.TryParse (Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f; } }
		public bool AsBool { get { bool b; if (bool.TryParse (Value, out b)) return b; return AsInt != 0; } }

		public static implicit operator string (JSONNode d) { return ReferenceEquals (d, null) || !d.exists ? null : d.Value; }
		public static bool operator == (JSONNode a, object b)
		{
			bool aNull = ReferenceEquals (a, null) || !a.exists || a.element.ValueKind == JsonValueKind.Null;
			if (b == null) return aNull;
			return !aNull && a.Equals (b);
		}
		public static bool operator != (JSONNode a, object b) { return !(a == b); }
		public override bool Equals (object obj) { return ReferenceEquals (this, obj) || (obj is string && exists && Value == (string)obj); }
		public override int GetHashCode () { return Value.GetHashCode (); }
		public override string ToString () { return exists ? element.GetRawText () : ""; }
	}
}
