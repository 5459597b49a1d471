// Each test starts a fresh device: an empty save folder, no objects, offline, nothing recorded yet.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	static System.Collections.Generic.Dictionary<System.Reflection.FieldInfo, object> initialStatics;
	protected readonly string saveFolder = Path.Combine (Path.GetTempPath (), "game-test-" + Guid.NewGuid ().ToString ("N"));

	protected GameTest ()
	{
		Application.persistentDataPath = saveFolder;
		Host.Reset ();
		// A fresh start of the program: the game's statics back to the values they started with.
		if (initialStatics == null) {
			initialStatics = new System.Collections.Generic.Dictionary<System.Reflection.FieldInfo, object> ();
			foreach (Type t in typeof (RALVENIXGameConstants).Assembly.GetTypes ()) {
				if (t.IsGenericTypeDefinition) continue;
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor (t.TypeHandle);
				foreach (System.Reflection.FieldInfo f in t.GetFields (System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly) initialStatics[f] = f.GetValue (null);
			}
		}
		foreach (var f in initialStatics) f.Key.SetValue (null, f.Value is Array ? ((Array)f.Value).Clone () : f.Value);
		Host.EchoLog = false;
		Application.internetReachability = NetworkReachability.NotReachable;
		Prime31.EtceteraAndroid.Alerts.Clear ();
		Prime31.EtceteraAndroid.RequestedPermissions.Clear ();
		Prime31.IAP.androidPurchasedItems.Clear ();
		GameServicesHelper.SignInRequests = 0;
		GameServicesHelper.AchievementRequests.Clear ();
		MoPub.Banners.Clear ();
		Scenes.ServerUrl = null;
		Prime31.IAP.Billing = sku => false;
		Scenes.Install ();
	}

	protected GameServer server;
	/// <summary>Starts the game server's stand-in on this machine over a copy of its shipped files.</summary>
	protected GameServer StartServer ()
	{
		string folder = Path.Combine (saveFolder, "server");
		foreach (string file in Directory.GetFiles (Scenes.ServerFolder (), "*", SearchOption.AllDirectories)) {
			string copy = Path.Combine (folder, Path.GetRelativePath (Scenes.ServerFolder (), file));
			Directory.CreateDirectory (Path.GetDirectoryName (copy));
			File.Copy (file, copy);
		}
		server = new GameServer (folder);
		Scenes.ServerUrl = server.Url;
		return server;
	}

	public void Dispose ()
	{
		if (server != null) server.Dispose ();
		Host.Reset ();
		if (Directory.Exists (saveFolder)) Directory.Delete (saveFolder, true);
	}

	/// <summary>A returning player with a character and the chapters named unlocked, past the intro at chapter select.</summary>
	protected static void AtChapterSelect (params string[] unlocked)
	{
		PlayerPrefs.SetString ("CurrentlyChosenCharacter", "Katie");
		Prime31.P31Prefs.setBool ("YouAreOld", true);
		RALVENIXGameConstants.NightUnlocked = Array.IndexOf (unlocked, "NIGHT") >= 0;
		RALVENIXGameConstants.ChallengesUnlocked = Array.IndexOf (unlocked, "CHALLENGES") >= 0;
		RALVENIXGameConstants.FreeDriveUnlocked = Array.IndexOf (unlocked, "FREE") >= 0;
		Scenes.Boot ();
		Press ("Intro TapToContinue");
	}

	/// <summary>The same player with the daily rewards had, and the coins given, at the chapter's level select.</summary>
	protected static void AtLevelSelect (string chapter = "CAREER", int coins = 0)
	{
		PlayerPrefs.SetInt ("currentDay", 30);
		Prime31.P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, coins);
		AtChapterSelect (chapter);
		Press ("chapter " + chapter);
	}

	/// <summary>The same player past the intro pages of a level started from the level select.</summary>
	protected static GameManager Play (string chapter = "CAREER", string start = "LevelSelect StartLevel Level_1_3", int coins = 0)
	{
		AtLevelSelect (chapter, coins);
		Press (start);
		if (Live<InGameHUD> () != null) Press ("InGameHUD StartGame");
		return GameManager.gameManager;
	}

	protected static T Live<T> () where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T> (); }
	protected static void Press (string line) { Command.Run (line); }
	protected static bool Loaded (string scene) { return SceneManager.GetSceneByName (scene).isLoaded; }
	protected static void NoErrors () { Assert.Empty (Host.Errors); }
}
