// Starts the game (with --online, the device starts on the network, where the game server's stand-in
// on this machine answers) and reads typed presses from standard input, one a line:
//   <Class> <Method> [argument]   calls that public method on the live component, as a tap on its button
//   <Object> <Method> [argument]  the same on the named object's component that has that method
//   tick N                        runs N frames
//   key Escape                    holds a key down for one frame
//   enter|stay|exit|hit <Class|Object> [Class|Object]
//                                 the player car (or the second named) meets that component or object, as physics would
//   drive <km/h> | heading <deg>  the car's speed forward, or its heading (no physics is simulated)
//   online | offline              switches the device's network
//   load <Scene> [add]            a scene file's button that loads a scene (alone, or added)
//   chapter <MODE>                taps that chapter's button on chapter select (CAREER, CHALLENGES, NIGHT, FREE, SEASONS)
//   type <Object> <text>          types the text into the input field of that name
//   pick <Object> <N>             picks entry N of the dropdown of that name
//   alert <Button>                answers the native alert shown last
// After each line it runs a second of frames and prints the loaded scenes.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static int Main (string[] args)
	{
		GameServer server = Scenes.ServerFolder () == null ? null : new GameServer (Scenes.ServerFolder ());
		if (server != null) Scenes.ServerUrl = server.Url;
		if (Array.IndexOf (args, "--online") >= 0) Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Scenes.Boot ();
		PrintScenes ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			line = line.Trim ();
			if (line.Length == 0 || line.StartsWith ("#")) continue;
			Console.WriteLine ("> " + line);
			try {
				Command.Run (line);
			} catch (Exception e) {
				Console.WriteLine ("! " + (e.InnerException ?? e).Message);
			}
			PrintScenes ();
		}
		PlayerPrefs.Save ();
		return 0;
	}

	static void PrintScenes ()
	{
		string[] names = Enumerable.Range (0, SceneManager.sceneCount).Select (i => SceneManager.GetSceneAt (i).name).ToArray ();
		Console.WriteLine ("[scenes] " + string.Join (", ", names));
		GameManager level = GameManager.gameManager;
		if (level != null)
			Console.WriteLine ("[level] " + level.currentGameState + (GameManager.levelEnd ? (RALVENIXGameConstants.Level_win_lose ? ", won " + RALVENIXGameConstants.currentStarCount + " stars" : ", lost") : "")
				+ ", lives " + level.currentDamage + ", coins " + ScoreManager.GetCoinBalance ()
				+ (UIManager.ui != null && UIManager.ui.notificationPanel.activeSelf ? ", notice: " + UIManager.ui.notificationText.text : "")
				+ (UIManager.ui != null && UIManager.ui.rewardPenaltyPanel.activeSelf ? ", " + UIManager.ui.rewardPenaltyText.text + " " + UIManager.ui.rewardPenaltyReason.text : ""));
	}
}
