// The older front end, where the program still has a place for it: build index 0 holds the older main menu
// (its mode pages, chapter level pages and pack downloads) beside MainController, which moves on to "Intro"
// as soon as it wakes; "Chapters" and the chapter scenes it loads; "Car Select Menu", the older garage.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Each entry is also the name of a public MainMenu field that is set by reflection below. An
	/// entry with no matching field makes GetField return null and SetValue fail.
	/// </summary>
	static readonly string[] chapterPages = { "drivingTest", "basementParking", "carTest", "cityTest", "snowLevel", "rainLevel", "roadSignsLevel", "newCity1", "newCity2", "newCity3" };

	static LevelSelection LevelPages (string name, GameObject parent, int firstLevel)
	{
		LevelSelection pages = World.UI (name, parent, false).With<LevelSelection> ();
		// The animator's two panels become the selection's panels, and the first starts active.
		pages.gameObject.With<LevelSelectionAnim> ().Wire (("panels", 2));
		pages.panels = pages.GetComponent<LevelSelectionAnim> ().panels;
		foreach (GameObject panel in pages.panels) panel.With<Animator> ();
		pages.panels[0].SetActive (true);
		pages.Wire ();
		// Takes the shared pack manager, which is null unless CarServices ran first.
		pages.levelPackManager = packManager;
		// Only the first panel gets level buttons.
		LevelButtons (pages.panels[0], firstLevel);
		return pages;
	}

	static void LevelButtons (GameObject page, int firstLevel)
	{
		// Four buttons, named from firstLevel up to firstLevel + 3.
		for (int i = 0; i < 4; i++) {
			GameObject button = World.UI ((firstLevel + i).ToString (), page);
			button.With<Image> ();
			button.With<Button> ();
			button.With<Animator> ();
			button.With<SelectLevelButtons> ().Wire ();
		}
	}

	static void OlderMainMenu ()
	{
		GameObject canvas = World.UI ("MainMenuCanvas");
		MainMenu menu = World.UI ("MainMenu", canvas).With<MainMenu> ();
		menu.gameObject.With<AudioSource> ();
		menu.lockedBuild = true;
		menu.levelPackManager = packManager;
		menu.modeselctionscreen = World.UI ("ModeSelection", canvas, false);
		menu.modeselctionscreen.With<ModeselectionScript> ().Wire (("pages", 2));
		for (int i = 0; i < chapterPages.Length; i++)
			typeof (MainMenu).GetField (chapterPages[i]).SetValue (menu, LevelPages (chapterPages[i], canvas, 1 + 20 * i).gameObject);
		menu.carSelect = World.UI ("CarSelect", canvas).With<Canvas> ();
		menu.Wire ();
		menu.mainMenu.SetActive (true);
		ChapterStatus chapter = World.UI ("CityChapter", menu.modeselctionscreen).With<ChapterStatus> ().Wire (("lockcondition", 2));
		chapter.playerprefs_name = "unlockCity";
		// The level scroller snaps to two points, 0 and 500.
		World.UI ("LevelScroller", canvas).With<Snap> ().Wire ().snapPoints = new[] { 0f, 500f };
		World.UI ("AnimatedLevels", canvas).With<AnimatedLevels> ();
		DownloadManager downloads = World.UI ("DownloadManager", canvas).With<DownloadManager> ().Wire ();
		downloads.levelPackManager = packManager;
		FreeMode free = World.UI ("FreeMode", canvas).With<FreeMode> ().Wire ();
		free.levelPackManager = packManager;
		free.downloadManager = downloads;
		CarAndLevelUnlockManager unlocks = World.Obj ("CarAndLevelUnlockManager").With<CarAndLevelUnlockManager> ().Wire ();
		// One car's unlock stats and one star range, (10, 20, 0), are given.
		unlocks.carStats = new[] { new carUnlockStats { minPlayerPrefs = "unlock_car_1", maxPlayerPrefs = "unlock_car_2", carNumber = 1 } };
		unlocks.minMaxStarForCars = new[] { new Vector3 (10, 20, 0) };
	}

	// A city of the older free roam (from the city pack): gates that stream the next part in and out.
	static void OlderCity ()
	{
		GameObject city = World.Obj ("City");
		CityGate gate = Zone ("TunnelGate", city).With<CityGate> ();
		// Passing through the tunnel gate streams in "HS_TunnelPart".
		gate.levelToLoad = "HS_TunnelPart";
		Zone ("RoadSignsGate", city).With<SeamlessLevelManager> ().createRoadSigns = true;
	}

	static void OlderChapters ()
	{
		World.Obj ("Chapters").With<Chapters> ();
	}

	// A chapter scene of the older flow: its level buttons.
	static void OlderLevels (string scene)
	{
		// A chapter scene's own buttons always start at level 1.
		LevelButtons (World.UI (scene, World.UI ("Canvas")), 1);
	}

	static void OlderGarage ()
	{
		GameObject camera = World.Obj ("Main Camera", tag: "MainCamera");
		camera.With<Camera> ();
		DragMouseOrbit orbit = camera.With<DragMouseOrbit> ();
		orbit.cam = camera.transform;
		GarageManager garage = World.Obj ("GarageManager").With<GarageManager> ();
		// Prefabs of the first three catalogue cars in garage order. Each prefab reads the
		// catalogue when it is built, so the catalogue must hold at least three cars by then.
		garage.allCars = Enumerable.Range (0, 3).Select (i => Host.MakePrefab (() => Car (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName))).ToArray ();
		garage.Wire ();
		// The car changer shares the garage's array of prefabs.
		World.Obj ("CarChanger").With<CarChanger> ().cars = garage.allCars;
		GameObject canvas = World.UI ("GarageCanvas");
		GameObject frame = World.Button ("GarageButtonFrame", canvas).gameObject;
		GameObject button = World.Button ("GarageButton", frame).gameObject;
		button.With<GarageButtons> ().Wire ();
		StarsRequired stars = World.UI ("StarsRequired", canvas).With<StarsRequired> ();
		// The stars-required panel is set to car number 1.
		stars.myCarNumber = 1;
		World.Text ("Stars", stars.gameObject);
		World.UI ("PurchaseButtons", canvas).With<PurchaseButtons> ();
		World.UI ("TitleBar", canvas).With<TitleBar> ().Wire ();
		World.Obj ("PaletteMananger").With<PaletteMananger> ().Wire ();
	}
}
