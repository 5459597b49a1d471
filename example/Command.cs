// One typed press: what a player's tap, key or the physics engine would deliver to the game.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Command
{
	public static void Run (string line)
	{
		// Splits into at most three parts, so the third part keeps any spaces in the rest of the
		// line. For example, "type Name hello world" gives "type", "Name" and "hello world". Runs
		// of spaces make no empty parts. An empty line leaves no parts, and reading parts[0] then
		// throws.
		string[] parts = line.Split (new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		switch (parts[0]) {
		// "tick" returns here, so it skips the one-second wait after the switch that every other
		// command gets.
		case "tick": Host.Tick (int.Parse (parts[1])); return;
		case "key": Host.PressKey ((KeyCode)Enum.Parse (typeof (KeyCode), parts[1])); break;
		case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
		case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
		case "enter": Touch ("OnTriggerEnter", parts); break;
		case "stay": Touch ("OnTriggerStay", parts); break;
		case "exit": Touch ("OnTriggerExit", parts); break;
		case "hit": Touch ("OnCollisionEnter", parts); break;
		// The speed is taken in km/h and divided by 3.6 to give m/s along the car's forward axis.
		// For example, "drive 36" sets 10 m/s. One tick then runs. Invariant culture makes "12.5"
		// parse the same in any locale.
		case "drive": Car ().GetComponent<Rigidbody> ().velocity = Car ().transform.forward * (float.Parse (parts[1], CultureInfo.InvariantCulture) / 3.6f); Host.Tick (); break;
		// Sets the yaw only; pitch and roll become zero.
		case "heading": Car ().transform.eulerAngles = new Vector3 (0, float.Parse (parts[1], CultureInfo.InvariantCulture), 0); break;
		case "load":
			// Works on the raw line rather than parts, so scene names with spaces survive. For
			// "load Level_1_2 add" (18 characters), Substring(5, 18 - 5 - 4) gives "Level_1_2".
			bool add = line.EndsWith (" add");
			string scene = line.Substring (5, line.Length - 5 - (add ? 4 : 0)).Trim ();
			UnityEngine.SceneManagement.SceneManager.LoadScene (scene, add ? UnityEngine.SceneManagement.LoadSceneMode.Additive : UnityEngine.SceneManagement.LoadSceneMode.Single);
			break;
		// The chapter name picks the ChapterSelect method to call. A name missing from
		// ChapterButtons throws KeyNotFoundException.
		case "chapter": Call ("ChapterSelect", ChapterButtons[parts[1]], null); break;
		// With no text given, the field is set to the empty string.
		case "type": Named<UnityEngine.UI.InputField> (parts[1]).text = parts.Length > 2 ? parts[2] : ""; break;
		case "pick": Named<UnityEngine.UI.Dropdown> (parts[1]).value = int.Parse (parts[2]); break;
		// Rejoins the second and third parts with a space, so a button label of several words
		// arrives whole.
		case "alert": Prime31.EtceteraAndroidManager.RaiseAlertButtonClicked (parts.Length > 2 ? parts[1] + " " + parts[2] : parts[1]); break;
		// Any other first word is read as a class or object name. For example, "Garage NextCar"
		// calls Call("Garage", "NextCar", null).
		default: Call (parts[0], parts.Length > 1 ? parts[1] : null, parts.Length > 2 ? parts[2] : null); break;
		}
		Host.Wait (1f);
	}

	/// <summary>Chapter select's button for each chapter.</summary>
	static readonly System.Collections.Generic.Dictionary<string, string> ChapterButtons = new System.Collections.Generic.Dictionary<string, string> {
		{ "CAREER", "OpenCareer" }, { "CHALLENGES", "OpenChallenges" }, { "NIGHT", "OpenNight" }, { "FREE", "OpenFreeDrive" }, { "SEASONS", "OpenSeasons" } };

	/// <summary>The player's car: the one the level's Game Manager drives.</summary>
	public static GameObject Car ()
	{
		// Throws rather than returning null when there is no GameManager or it has no car.
		if (GameManager.gameManager == null || GameManager.gameManager.myCar == null) throw new ArgumentException ("no car in play");
		return GameManager.gameManager.myCar.gameObject;
	}

	/// <summary>A component's object by its class, or an object by its name.</summary>
	public static GameObject Thing (string name)
	{
		// Looks in every loaded assembly for a type of exactly this name that derives from
		// Component. The first match wins. GetType needs the namespace-qualified name.
		Type t = AppDomain.CurrentDomain.GetAssemblies ().Select (a => a.GetType (name)).FirstOrDefault (x => x != null && typeof (Component).IsAssignableFrom (x));
		// If a component type matched, the result is the object of a live instance of it.
		// Otherwise GameObject.Find looks the name up among active objects.
		GameObject go = t != null ? (UnityEngine.Object.FindObjectOfType (t) as Component)?.gameObject : GameObject.Find (name);
		if (go == null) throw new ArgumentException ("nothing live called " + name);
		return go;
	}

	/// <summary>The live component of that kind on the object of that name.</summary>
	static T Named<T> (string name) where T : Component
	{
		// Returns the first active component of type T whose object has exactly this name, in
		// whatever order FindObjectsOfType returns them.
		T c = UnityEngine.Object.FindObjectsOfType<T> ().FirstOrDefault (x => x.gameObject.name == name);
		if (c == null) throw new ArgumentException ("no live " + typeof (T).Name + " called " + name);
		return c;
	}

	/// <summary>
	/// Falls back in order: a collider on the object, then one in its children, then a new
	/// BoxCollider. This gives Touch a collider to pass.
	/// </summary>
	static Collider ColliderOf (GameObject go) { return go.GetComponent<Collider> () ?? go.GetComponentInChildren<Collider> () ?? go.AddComponent<BoxCollider> (); }

	/// <summary>Physics: the two colliders meet (the car, or the object named third, with the one named second).</summary>
	static void Touch (string message, string[] parts)
	{
		// The second part names the target. The third part, if present, names the source;
		// otherwise the source is the player's car. For example, "enter ParkCheck" makes the car's
		// collider enter ParkCheck's.
		GameObject target = Thing (parts[1]);
		GameObject source = parts.Length > 2 ? Thing (parts[2]) : Car ();
		Collider a = ColliderOf (source), b = ColliderOf (target);
		bool collision = message == "OnCollisionEnter";
		// Each side is sent the other's collider, as physics would message both objects. For
		// OnCollisionEnter the collider is first wrapped in a Collision.
		Host.Deliver (target, message, collision ? (object)new Collision (a) : a);
		Host.Deliver (source, message, collision ? (object)new Collision (b) : b);
	}

	public static Type Find (string className)
	{
		// Takes the first type of that name in any loaded assembly, of any kind, and throws if
		// there is none.
		Type t = AppDomain.CurrentDomain.GetAssemblies ().Select (a => a.GetType (className)).FirstOrDefault (x => x != null);
		if (t == null) throw new ArgumentException ("no class " + className);
		return t;
	}

	public static MonoBehaviour Live (string className)
	{
		// The result is null, and an exception is thrown, when no active instance exists or the
		// type is not a MonoBehaviour.
		MonoBehaviour b = UnityEngine.Object.FindObjectOfType (Find (className)) as MonoBehaviour;
		if (b == null) throw new ArgumentException ("no live " + className);
		return b;
	}

	static MethodInfo Method (MonoBehaviour target, string method, string argument)
	{
		// Matches on name and parameter count only: zero parameters without an argument, one with
		// it. The first overload found wins, so overloads that differ only in parameter type are
		// not told apart.
		return target.GetType ().GetMethods (BindingFlags.Public | BindingFlags.Instance)
			.FirstOrDefault (x => x.Name == method && x.GetParameters ().Length == (argument == null ? 0 : 1));
	}

	/// <summary>Calls a public method of the live component (named by its class, or by the button's object), as a button wired to it would.</summary>
	public static object Call (string className, string method, string argument)
	{
		// If the name is a class, the target is that class's live instance. Otherwise the name is
		// taken as an object name, and the first MonoBehaviour on such an object that has the
		// method is chosen.
		bool isClass = AppDomain.CurrentDomain.GetAssemblies ().Any (a => a.GetType (className) != null);
		MonoBehaviour target = isClass ? Live (className)
			: UnityEngine.Object.FindObjectsOfType<MonoBehaviour> ().FirstOrDefault (b => b.gameObject.name == className && Method (b, method, argument) != null);
		MethodInfo m = target == null ? null : Method (target, method, argument);
		if (m == null) throw new ArgumentException ("no method " + className + "." + method);
		// The text argument is converted to the method's single parameter type.
		object[] args = argument == null ? new object[0] : new[] { Convert (argument, m.GetParameters ()[0].ParameterType) };
		object result = m.Invoke (target, args);
		// A method that returns an IEnumerator is started as a coroutine on the target, so its
		// body runs rather than only creating the iterator.
		if (result is IEnumerator) target.StartCoroutine ((IEnumerator)result);
		return result;
	}

	static object Convert (string text, Type type)
	{
		// Strings pass through unchanged. Enums are parsed by member name, for example "Left".
		// Everything else goes through ChangeType with invariant culture, so "1.5" becomes 1.5f.
		// Text that cannot be converted throws.
		if (type == typeof (string)) return text;
		if (type.IsEnum) return Enum.Parse (type, text);
		return System.Convert.ChangeType (text, type, CultureInfo.InvariantCulture);
	}
}
