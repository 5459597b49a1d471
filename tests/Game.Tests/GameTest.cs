// Each test starts a fresh device: an empty save folder, no objects, offline, nothing recorded yet.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string saveFolder = Path.Combine (Path.GetTempPath (), "game-test-" + Guid.NewGuid ().ToString ("N"));

	protected GameTest ()
	{
		Application.persistentDataPath = saveFolder;
		Host.Reset ();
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
	/// <summary>Starts the game server's stand-in on this machine over a folder of the test's files.</summary>
	protected GameServer StartServer ()
	{
		Directory.CreateDirectory (Path.Combine (saveFolder, "server"));
		server = new GameServer (Path.Combine (saveFolder, "server"));
		Scenes.ServerUrl = server.Url;
		return server;
	}

	public void Dispose ()
	{
		if (server != null) server.Dispose ();
		Host.Reset ();
		if (Directory.Exists (saveFolder)) Directory.Delete (saveFolder, true);
	}

	protected static T Live<T> () where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T> (); }
	protected static void Press (string line) { Command.Run (line); }
	protected static bool Loaded (string scene) { return SceneManager.GetSceneByName (scene).isLoaded; }
	protected static void NoErrors () { Assert.Empty (Host.Errors); }
}
