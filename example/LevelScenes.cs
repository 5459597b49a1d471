// A level: the environment scene, then the level scene over it (Game Manager, UI, camera, parking spots,
// intro pages), the HUD with the controls, and the car prefabs the Game Manager spawns.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static GameObject Prefab (string path)
	{
		// "CarsPrefab/Beetle" becomes a prefab of Car("Beetle").
		if (path.StartsWith ("CarsPrefab/")) return Host.MakePrefab (() => Car (path.Substring ("CarsPrefab/".Length)));
		// The car pack's "all cars": the cars stacked in one container.
		if (path == "cars/all cars") return Host.MakePrefab (() => {
			AllCarsContainer all = World.Obj ("all cars").With<AllCarsContainer> ();
			// Three cars are parented under the container. Only the first is moved, to (3,0,3);
			// the other two stay where Car leaves them.
			all.allCars = new[] { "Beetle", "Shark", "Raptor" }.Select (c => { GameObject car = Car (c); car.transform.parent = all.transform; return car; }).ToArray ();
			all.allCars[0].transform.position = new Vector3 (3, 0, 3);
			return all.gameObject;
		});
		// A car kept in an asset bundle: "<bundle>/<car>".
		string[] parts = path.Split ('/');
		// Only a two-part path whose second part names a car in the catalogue gets a prefab. For
		// example, "snow/Shark" yields one if the catalogue holds "Shark". Without a loaded
		// catalogue it yields none.
		if (parts.Length == 2 && CarDynamicData.carDynamicData != null && CarDynamicData.carDynamicData.SortedDynamicCars.Exists (c => c._CarName == parts[1]))
			return Host.MakePrefab (() => Car (parts[1]));
		// Any other path has no prefab.
		return null;
	}

	/// <summary>A car as its prefab holds it: body, controller, colours, and the player's scripts.</summary>
	public static GameObject Car (string name)
	{
		GameObject car = World.Obj (name);
		car.With<Rigidbody> ();
		// The body collider sits under a "Colliders" child and is tagged "Car".
		World.Obj ("Body Collider", World.Obj ("Colliders", car), tag: "Car").With<BoxCollider> ();
		VehicleControl control = car.With<VehicleControl> ();
		control.leftBlinkerLights = World.Obj ("LeftBlinker", car, false);
		control.rightBlinkerLights = World.Obj ("RightBlinker", car, false);
		Cars cars = car.With<Cars> ();
		cars.carName = name;
		cars.body = World.Obj ("Body", car).With<MeshRenderer> ();
		// The body keeps a one-slot material array. Five colour materials are made, named for
		// example "Beetle colour 0" through "Beetle colour 4".
		cars.body.materials = new Material[1];
		cars.myMaterials = Enumerable.Range (0, 5).Select (i => new Material { name = name + " colour " + i }).ToArray ();
		cars.myDecalMaterials = new Material[0];
		cars.currentCamPos = Cars.allCamPos.normal;
		cars.interior = World.Obj ("Interior", car, false);
		car.With<CustomPlayerController> ();
		return car;
	}

	static void Environment (string scene)
	{
		World.Obj ("RoadSigns").With<RoadSigns> ();
		GameObject world = World.Obj ("World");
		Traffic (world);
		Props (world);
		// Sun intensity is 0.1 for "roadsigns_night", 0.5 for "roadsigns_dusk" and 1 for every
		// other scene.
		World.Obj ("Sun").With<Light> ().intensity = scene == "roadsigns_night" ? 0.1f : scene == "roadsigns_dusk" ? 0.5f : 1f;
		RoadCourse ();
	}

	/// <summary>A parking spot: MainParker with its four "park" triggers and the checkpoint arrow.</summary>
	public static MainParker ParkingSpot (string name, int number, Vector3 position, GameObject parent = null)
	{
		GameObject spot = World.Obj (name, parent);
		spot.transform.position = position;
		MainParker parker = spot.With<MainParker> ();
		parker.myParkingNumber = number;
		// Spot number 0 gets an empty notification.
		parker.notificationText = number == 0 ? "" : "Well parked! On to the next spot.";
		// Four trigger colliders tagged "park", each with a ParkCheck.
		for (int i = 0; i < 4; i++) {
			GameObject check = World.Obj ("ParkCheck " + i, spot, tag: "park");
			check.With<BoxCollider> ().isTrigger = true;
			check.With<ParkCheck> ();
		}
		World.Obj ("CheckPoint", spot).With<Animator> ();
		return parker;
	}

	static void Level (string scene)
	{
		int number;
		// The level number is whatever follows the last underscore: "Level_1_4" gives 4. For
		// "Level_free" the parse fails and number stays 0, so nextLevelNumber becomes 1.
		int.TryParse (scene.Substring (scene.LastIndexOf ('_') + 1), out number);

		GameObject camera = World.Obj ("Main Camera", tag: "MainCamera");
		camera.With<Camera> ();
		camera.With<CarCameras> ();
		camera.With<CamEffect> ().cam = camera;
		camera.With<BoxCollider> ().isTrigger = true;
		camera.With<CameraDuck> ();
		camera.With<Chaser> ();
		DisplayPointer pointer = World.Obj ("Pointer", camera).With<DisplayPointer> ();
		pointer.pointingArrows = World.Obj ("PointingArrows", pointer.gameObject);

		GameManager manager = World.Obj ("Game Manager").With<GameManager> ();
		manager.gameObject.With<AudioSource> ();
		manager.gameObject.With<ControlSFX> ();
		manager.thisLevelNumber = number;
		manager.nextLevelNumber = number + 1;
		// Free mode applies to "Level_free" and to any scene whose name starts with "free".
		manager.isFreeMode = scene == "Level_free" || scene.StartsWith ("free");
		if (scene.StartsWith ("free")) World.Obj ("free");
		GameObject start = World.Obj ("CarStart");
		World.Obj ("Wall").With<BoxCollider> ().transform.position = new Vector3 (5, 0, 20);
		// Only "Mission_1_10" is a time trial. There the car comes from the relay, and no spawn
		// point is set.
		if (scene == "Mission_1_10") {
			TimeTrial (manager, camera.GetComponent<CarCameras> ());
		} else {
			manager.carSpawnPoint = start.transform;
		}
		if (scene == "Level_1_2") {
			// A checkpoint chain: two checkpoints with tick marks, then the end spot.
			MainParker[] chain = new MainParker[3];
			for (int i = 0; i < 3; i++) {
				// The chain's spots stand at z = 30, 60 and 90. Only the third is the end spot,
				// and only the first two get tick marks.
				chain[i] = ParkingSpot ("Checkpoint " + i, i, new Vector3 (0, 0, 30 * (i + 1)));
				chain[i]._checkpoint = true;
				chain[i].isEndSpot = i == 2;
				if (i < 2) chain[i].tickMark = World.Obj ("TickMark", chain[i].gameObject, false);
				if (i < 2) chain[i].tickMark.With<TickmarkScript> ();
				if (i < 2) chain[i].tickMark.With<PlayAnim> ().isCheckpoint = true;
			}
			// The Game Manager's parkings are the three chain spots, in order.
			manager.allParkings = chain.Select (c => c.gameObject).ToArray ();
			World.Obj ("CheckpointArrow", camera);
			GameObject checkpoints = World.Obj ("Checkpoints");
			checkpoints.With<Checkpointer> ();
			for (int i = 0; i < 3; i++) {
				// Zones named "0", "1" and "2" are placed exactly on the chain's spots.
				GameObject point = Zone (i.ToString (), checkpoints);
				point.transform.position = chain[i].transform.position;
				point.With<CheckpointCollision> ();
			}
		} else {
			MainParker spot = ParkingSpot ("ParkingSpot", 0, new Vector3 (0, 0, 60));
			if (scene == "Level_1_4") {
				// Reverse parking only: the car must face the way it came in.
				spot.CheckDirection = true;
				// The allowed heading runs from 330 degrees up through 0 to 30 degrees, wrapping
				// past 360.
				spot.maxAngle = 30;
				spot.minAngle = 330;
			}
			// In every "Mission_1_" scene, each ParkCheck of the spot also checks for AI, and a
			// car tagged "Obstacles" is added.
			if (scene.StartsWith ("Mission_1_")) {
				foreach (ParkCheck check in spot.GetComponentsInChildren<ParkCheck> ()) check.checkForAi = true;
				World.Obj ("AiCar", tag: "Obstacles").With<BoxCollider> ();
			}
			manager.allParkings = new[] { spot.gameObject };
		}

		UI ();

		InGameHUD hud = World.UI ("InGameHUD").With<InGameHUD> ();
		hud.allPages = World.Many ("Page", hud.gameObject, 2);
		// The tutorial runs only when the level number is 1 in a "Level_1_" scene, for example
		// "Level_1_1".
		hud.isTutorial = number == 1 && scene.StartsWith ("Level_1_");

		GameObject compass = World.Obj ("Compass", camera);
		compass.With<Compass> ().cam = camera.GetComponent<CarCameras> ();

		if (manager.isFreeMode) {
			// Free mode gets key number 1, a star spawner that makes stars from the Star prefab,
			// and three star markers at x = 0, 10 and 20.
			World.Obj ("Key").With<Key> ().myNumber = 1;
			GameObject follower = World.Obj ("StarArea");
			StarSpawner spawner = World.Obj ("StarSpawner", follower).With<StarSpawner> ();
			spawner.stars = new System.Collections.Generic.List<GameObject> ();
			spawner.starToSpawn = Host.MakePrefab (Star);
			for (int i = 0; i < 3; i++) World.Obj ("StarMarker " + i, tag: "Star").transform.position = new Vector3 (10 * i, 2, 10);
		}
		if (scene.StartsWith ("Night_1_")) {
			NightTutorial night = World.UI ("NightTutorial").With<NightTutorial> ();
			night.panel1 = World.UI ("Panel1", night.gameObject, false);
			night.panel2 = World.UI ("Panel2", night.gameObject, false);
			night.instructorImage = World.Image ("Instructor", night.panel1);
			night.instructorImage2 = World.Image ("Instructor", night.panel2);
			night.instructionsText = World.Text ("Instructions", night.panel1);
			night.instructionsText2 = World.Text ("Instructions", night.panel2);
		}
	}

	// The time-trial relay: each car drives a leg with its own time, the camera glides to the next.
	static void TimeTrial (GameManager manager, CarCameras cam)
	{
		manager.isTimetrial = true;
		TimeTrail relay = World.Obj ("TimeTrail").With<TimeTrail> ();
		// Two relay cars. The first becomes the Game Manager's car, and the timers 40 and 30
		// belong to the cars in the same order.
		relay.cars = new[] { Car ("RelayCar 0"), Car ("RelayCar 1") };
		manager.myCar = relay.cars[0].GetComponent<VehicleControl> ();
		relay.timers = new[] { 40, 30 };
		relay.cam = cam;
		relay.tag = World.Obj ("CameraTag").With<Tag> ();
		relay.tag.cam = cam;
	}

	static GameObject Star ()
	{
		GameObject star = World.Obj ("Star");
		StarObj obj = star.With<StarObj> ();
		obj.myStar = World.Obj ("Visual", star);
		GameObject pickup = World.Obj ("Pickup", star);
		pickup.With<SphereCollider> ().isTrigger = true;
		pickup.With<StarPickup> ();
		return star;
	}

	// The level's canvas: notices, lives, the instructor, the on-screen panel and the level-end panel.
	static void UI ()
	{
		GameObject canvas = World.UI ("UI");
		UIManager ui = canvas.With<UIManager> ();
		ui.instructorFace = World.Image ("Instructor", canvas);
		// The instructor's two faces are empty sprites, told apart only by their names.
		ui.happyFace = new Sprite { name = "happy" };
		ui.angryFace = new Sprite { name = "angry" };
		ui.characterName = World.Text ("Character", canvas);
		ui.notificationPanel = World.UI ("NotificationPanel", canvas, false);
		ui.notificationText = World.Text ("Text", ui.notificationPanel);
		ui.rewardPenaltyPanel = World.UI ("RewardPenaltyPanel", canvas, false);
		ui.rewardPenaltyText = World.Text ("Coins", ui.rewardPenaltyPanel);
		ui.rewardPenaltyReason = World.Text ("Reason", ui.rewardPenaltyPanel);
		ui.blinkersNotification = World.UI ("BlinkersNotification", canvas, false);
		// Interim later replaces this panel on the UIManager with the feedback form built inside
		// the level-end panel.
		ui.feedbackPanel = World.UI ("FeedbackPanel", canvas, false);
		ui.lives = World.Many ("Life", canvas, 3);
		ui.onScreenUIPanel = World.UI ("OnScreenUI", canvas, false);
		ui.steeringControls = World.UI ("SteeringControls", ui.onScreenUIPanel);
		ui.buttonControls = World.UI ("ButtonControls", ui.onScreenUIPanel, false);
		ui.headlightsButton = World.UI ("HeadlightsButton", ui.onScreenUIPanel).With<Animator> ();
		ui.starsText = World.Text ("Stars", ui.onScreenUIPanel);
		ui.distanceText = World.Text ("Distance", ui.onScreenUIPanel);
		ui.brakeButton = World.Button ("Brake", ui.onScreenUIPanel);
		ui.camButton2 = World.Button ("CameraButton", ui.onScreenUIPanel);
		ui.camButton2.gameObject.With<Animator> ();
		ui.camButton2.gameObject.With<CamAutoStop> ();
		ControlSelect controls = World.UI ("ControlSelect", ui.onScreenUIPanel).With<ControlSelect> ();
		controls.LHC = World.Button ("LeftHand", controls.gameObject);
		controls.RHC = World.Button ("RightHand", controls.gameObject);
		ui.controlSelectPopup = controls.gameObject;
		// Must be set before Interim, which puts the InterimScreen on this panel.
		ui.levelEndPanel = World.UI ("InterimCanvas", canvas, false);
		Interim (ui);
	}

	// The on-screen controls, added over the level when the camera starts.
	static void HUD ()
	{
		GameObject canvas = World.UI ("HUDCanvas");
		World.UI ("SteeringWheel", canvas).With<Steering> ();
		Blinkers left = World.Button ("LeftBlinker", canvas).gameObject.With<Blinkers> ();
		Blinkers right = World.Button ("RightBlinker", canvas).gameObject.With<Blinkers> ();
		// The two blinkers point at each other, so each can act on the other.
		left.myType = Blinkers.BlinkerType.Left;
		right.myType = Blinkers.BlinkerType.Right;
		left.otherBlinker = right;
		right.otherBlinker = left;
		left.myChild = World.UI ("On", left.gameObject, false);
		right.myChild = World.UI ("On", right.gameObject, false);
		// Two pedal buttons. The flags mark the first as the accelerator and the second as the
		// brake.
		foreach (string pedal in new[] { "Accelerator", "Brake" }) {
			GameObject button = World.UI (pedal, canvas);
			button.With<Image> ();
			button.With<Animator> ();
			DrivingButtons driving = button.With<DrivingButtons> ();
			driving.isAcce = pedal == "Accelerator";
			driving.isBrake = pedal == "Brake";
		}
	}
}
