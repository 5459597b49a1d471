// Stand-in for MiniJSON: decodes with System.Text.Json into Hashtable, ArrayList, string, double, bool and null.
using System.Collections;
using System.Text.Json;

public static class MiniJSON
{
	public static object jsonDecode (string json)
	{
		try {
			using (JsonDocument d = JsonDocument.Parse (json)) return Convert (d.RootElement);
		} catch (JsonException) {
			return null;
		}
	}

	static object Convert (JsonElement e)
	{
		switch (e.ValueKind) {
		case JsonValueKind.Object:
			Hashtable h = new Hashtable ();
			foreach (JsonProperty p in e.EnumerateObject ()) h[p.Name] = Convert (p.Value);
			return h;
		case JsonValueKind.Array:
			ArrayList a = new ArrayList ();
			foreach (JsonElement x in e.EnumerateArray ()) a.Add (Convert (x));
			return a;
		case JsonValueKind.String: return e.GetString ();
		case JsonValueKind.Number: return e.GetDouble ();
		case JsonValueKind.True: return true;
		case JsonValueKind.False: return false;
		default: return null;
		}
	}
}
