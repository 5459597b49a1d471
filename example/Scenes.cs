// The scenes of the game, built as their scene files would be: the objects the scripts look up or that
// the jobs touch, with their fields wired. Scene files and art are not here; this is the host's part.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// A scene's position in this list is its build index. Boot loads index 0, which is "Main". The
	/// list is built once, when the class is first used.
	/// </summary>
	public static readonly List<string> Build = BuildList ();

	static List<string> BuildList ()
	{
		// The 33 named scenes take indexes 0 to 32.
		List<string> list = new List<string> { "Main", "Intro", "ChapterSelect", "LevelSelect", "LevelSelect_missions", "LevelSelect_night",
			"LevelSelect_FreeMode", "LevelSelect_Seasons", "LevelSelect_fog", "LevelSelect_snow", "Loading", "DailyReward",
			"roadsigns", "roadsigns_dusk", "roadsigns_night", "Level_free", "HUD", "Pause", "Settings", "Store", "Garage",
			"Deals", "DealsCarsView", "CarUnlocked", "GameOver", "Offers", "GamePlay",
			"Chapters", "Parking Levels", "Racing Levels", "Time Trial", "Car Select Menu", "Loader" };
		// Level_1_1 to Level_1_50 take indexes 33 to 82.
		for (int i = 1; i <= 50; i++) list.Add ("Level_1_" + i);
		// Mission, Night, Fog and Snow add 25 scenes each: Mission_1_1 is 83, Night_1_1 is 108,
		// Fog_1_1 is 133 and Snow_1_25 is 182. That makes 183 entries in all.
		foreach (string chapter in new[] { "Mission_1_", "Night_1_", "Fog_1_", "Snow_1_" })
			for (int i = 1; i <= 25; i++) list.Add (chapter + i);
		return list;
	}

	/// <summary>Hands the engine stand-in its scene table and scene builder.</summary>
	public static void Install ()
	{
		Host.BuildScenes = Build;
		Host.SceneBuilder = Make;
		Host.PrefabBuilder = Prefab;
		// None of the bundle scene names are in Build; Make still builds them. The four "city..."
		// names go to OlderCity, "free", "free night" and "freeRoadSigns" reach Level through
		// StartsWith("free"), and HS_TunnelPart gets a single object.
		Host.BundleScenes["city"] = new[] { "cityday", "citynight", "free", "free night", "freeRoadSigns", "HS_TunnelPart" };
		Host.BundleScenes["snow"] = new[] { "citysnowday", "free snow" };
		Host.BundleScenes["rain"] = new[] { "citydayrain", "free rain" };
	}

	/// <summary>The shipped folder of the game server's stand-in (stubs/Server), found from where the program runs.</summary>
	public static string ServerFolder ()
	{
		// Searches upward from the current directory first, then from the program's base
		// directory. The first ancestor holding stubs/Server wins, and if there is none the result
		// is null and Main then sets no ServerUrl.
		foreach (string start in new[] { System.IO.Directory.GetCurrentDirectory (), System.AppContext.BaseDirectory })
			for (System.IO.DirectoryInfo d = new System.IO.DirectoryInfo (start); d != null; d = d.Parent)
				if (System.IO.Directory.Exists (System.IO.Path.Combine (d.FullName, "stubs", "Server")))
					return System.IO.Path.Combine (d.FullName, "stubs", "Server");
		return null;
	}

	/// <summary>Starts the game as the player would: build index 0, then one second of frames.</summary>
	public static void Boot ()
	{
		// Install must come first, so the scene table and builder are in place when index 0 loads.
		Install ();
		SceneManager.LoadScene (0);
		Host.Wait (1f);
	}

	static void Make (string scene)
	{
		// Names are matched exactly first; anything else falls through to the prefix tests, and a
		// name that matches none of them gets an empty scene. For example, "LevelSelect_fog" goes
		// to LevelSelect before the level test is reached, "Mission_1_3" reaches Level because it
		// contains "_1_", and "Level_free" needs its own test because it has no "_1_".
		switch (scene) {
		case "Main": MainScene (); break;
		case "Intro": Intro (); break;
		case "ChapterSelect": ChapterSelect (); break;
		case "Loading": Loading (); break;
		case "DailyReward": DailyReward (); break;
		case "roadsigns": case "roadsigns_dusk": case "roadsigns_night": Environment (scene); break;
		case "HUD": HUD (); break;
		case "Pause": Pause (); break;
		case "Settings": Settings (); break;
		case "GamePlay": GamePlay (); break;
		case "CarUnlocked": CarUnlocked (); break;
		case "GameOver": GameOver (); break;
		case "Garage": Garage (); break;
		case "Store": Store (); break;
		case "Deals": Deals (); break;
		case "DealsCarsView": DealsCarsView (); break;
		case "Chapters": OlderChapters (); break;
		case "Parking Levels": case "Racing Levels": case "Time Trial": OlderLevels (scene); break;
		case "Car Select Menu": OlderGarage (); break;
		case "cityday": case "citynight": case "citysnowday": case "citydayrain": OlderCity (); break;
		case "HS_TunnelPart": World.Obj ("HS_Tunnel_Part"); break;
		case "Loader": World.UI ("Loader"); break;
		// The offers canvas gets its EarnFreeStars fields filled by Wire instead of by hand.
		case "Offers": World.UI ("OffersCanvas").With<EarnFreeStars> ().Wire (); break;
		default:
			if (scene.StartsWith ("LevelSelect")) LevelSelect (scene);
			else if (scene == "Level_free" || scene.Contains ("_1_") || scene.StartsWith ("free")) Level (scene);
			break;
		}
	}

	// Build index 0: the boot controller and the services kept across scenes.
	static void MainScene ()
	{
		MainController main = World.Obj ("MainController").With<MainController> ();
		main.lockedBuild = true;
		World.Obj ("DateMaster").With<DateMaster> ();
		// The link is changed only when a server folder was found, and the RALVENIXDynamic
		// component is added only after that.
		if (ServerUrl != null) RALVENIXGameConstants.dynamicDataLink = ServerUrl + "dynamic_data.json";
		World.Obj ("RALVENIXDynamic").With<RALVENIXDynamic> ();
		World.Obj ("DynamicAlsoPlay").With<DynamicAlsoPlay> ();
		World.Obj ("DynamicAlsoPlayOld").With<DynamicAlsoPlayOld> ();
		World.Obj ("GameConstants").With<GameConstants> ();
		CarServices ();
		DeviceServices ();
		OlderMainMenu ();
		World.Obj ("LevelDataManager").With<LevelDataManager> ();
		World.Obj ("CarDynamicData").With<CarDynamicData> ();
		World.Obj ("LoadDynamicData").With<LoadDynamicData> ();
		AudioManager audio = World.Obj ("AudioManager").With<AudioManager> ();
		audio.honkAudio = new AudioClip { name = "honk" };
		audio.blipAudio = new AudioClip { name = "blip" };
		// There is one background clip, and it is also the clip of the AudioSource added on the
		// next line.
		audio.BGAudio = new[] { new AudioClip { name = "background" } };
		audio.gameObject.With<AudioSource> ().clip = audio.BGAudio[0];
		audio.gameObject.With<ControlMusic> ();
		Loading loader = World.UI ("Loader").With<Loading> ();
		// The percent text lives inside a hidden "Panel" under the loader.
		loader.loadingPercent = World.Text ("Percent", World.UI ("Panel", loader.gameObject, false));
	}

	static void Intro ()
	{
		GameObject canvas = World.UI ("Canvas");
		// EventSystem and dpi share one object.
		World.Obj ("EventSystem").With<UnityEngine.EventSystems.EventSystem> ().gameObject.With<dpi> ();
		Intro intro = World.Obj ("Intro").With<Intro> ();
		intro.exitGamePanel = World.UI ("ExitGamePanel", canvas, false);
		intro.CharacterSelectPanel = World.UI ("CharacterSelectPanel", canvas, false);
		SelectInstructor select = World.UI ("SelectInstructor", intro.CharacterSelectPanel).With<SelectInstructor> ();
		// Makes four hidden ticks, "Tick 0" to "Tick 3", under the instructor selector.
		select.Chosen_CharacterTick = World.Many ("Tick", select.gameObject, 4, false);
		select.ContinueCharacterSelection = World.Button ("Continue", select.gameObject);
		select.ContinueBtnText = World.Text ("Continue Text", select.ContinueCharacterSelection.gameObject);
	}

	static void ChapterSelect ()
	{
		GameObject canvas = World.UI ("Canvas");
		ChapterSelect chapters = World.Obj ("ChapterSelect").With<ChapterSelect> ();
		chapters.FreeDriveLockedPopUp = World.UI ("FreeDriveLockedPopUp", canvas, false);
		chapters.FreeDriveUnLockedPopUp = World.UI ("FreeDriveUnLockedPopUp", canvas, false);
		chapters.CongratsPopUp = World.UI ("CongratsPopUp", canvas, false);
		chapters.permissionPopup = World.UI ("PermissionPopup", canvas, false);
		// The required-coins text sits in the unlocked popup and the total-coins text in the
		// locked one, so each is hidden along with its popup.
		chapters.freeDriveRequiredCoinsText = World.Text ("Required", chapters.FreeDriveUnLockedPopUp);
		chapters.freeDriveTotalCoinsText = World.Text ("Total", chapters.FreeDriveLockedPopUp);
	}
}
