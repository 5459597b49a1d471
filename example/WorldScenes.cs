// The world of the environment scenes around the player: AI traffic, gates, trains, weather, the map
// and its cameras, and the props; plus the device services of build index 0.
using UnityEngine;

public static partial class Scenes
{
	static void DeviceServices ()
	{
		// The camera is tagged MainCamera, the tag Unity's Camera.main looks for.
		World.Obj ("Main Camera", tag: "MainCamera").With<Camera> ();
		World.Obj ("BackButtonHelper").With<RALVENIXBackButtonHelper> ();
		World.Obj ("DeviceSize").With<DeviceSize> ();
	}

	/// <summary>
	/// Gives the object a MeshRenderer with the given number of materials, named "name 0" upward.
	/// The default is one material.
	/// </summary>
	static GameObject Body (string name, GameObject parent, int materials = 1)
	{
		GameObject body = World.Obj (name, parent);
		Material[] all = new Material[materials];
		for (int i = 0; i < materials; i++) all[i] = new Material { name = name + " " + i };
		body.With<MeshRenderer> ().materials = all;
		return body;
	}

	static void Traffic (GameObject world)
	{
		// A smart AI car on its waypoints, held by its front detector at an AI stop line or behind the player.
		GameObject smart = World.Obj ("SmartAiCar", world);
		smart.With<Rigidbody> ();
		SAICSmartAICar ai = smart.With<SAICSmartAICar> ();
		// The smart car's route runs along x = 0 from z = 100 to z = 200.
		ai.waypointsContainer = Route ("SmartAiRoute", world, new Vector3 (0, 0, 100), new Vector3 (0, 0, 200));
		// Both detectors carry AIBehaviour; only the front one is flagged isFrontDetector.
		Zone ("FrontDetector", smart).With<AIBehaviour> ().isFrontDetector = true;
		Zone ("RearDetector", smart).With<AIBehaviour> ();
		// The AI stop line and the traffic car's StopSensor below share the "AI_Stop" tag.
		Zone ("AiStopLine", world, "AI_Stop");
		AiColorSwitch colours = smart.With<AiColorSwitch> ();
		colours.body = Body ("AiBody", smart).GetComponent<MeshRenderer> ();
		// The three body materials are named by colour. The decal materials are an empty array,
		// not null.
		colours.myMaterials = new[] { new Material { name = "red" }, new Material { name = "blue" }, new Material { name = "grey" } };
		colours.myDecalMaterials = new Material[0];
		colours.HeadLight = World.Obj ("HeadLight", smart, false);

		// A traffic-kit car that stops at a stop sign its sensor reaches.
		GameObject trafficCar = World.Obj ("TrafficCar", world);
		trafficCar.With<Rigidbody> ();
		trafficCar.With<TSSimpleCar> ();
		TSAntiRollBar rollBar = trafficCar.With<TSAntiRollBar> ();
		// The anti-roll bar's two wheels are children of the traffic car.
		rollBar.wheel1 = World.Obj ("WheelLeft", trafficCar).With<TSSimpleCar_Wheel> ();
		rollBar.wheel2 = World.Obj ("WheelRight", trafficCar).With<TSSimpleCar_Wheel> ();
		// The sensor is nested as Front / Sensors / StopSensor under the car.
		Zone ("StopSensor", World.Obj ("Sensors", World.Obj ("Front", trafficCar)), "AI_Stop");
		Zone ("TrafficStopSign", world).With<AICarFollowSigns> ();
		World.Obj ("TrafficSpawner", world).With<TSTrafficSpawner> ().gameObject.With<DynamicRange> ();

		// A car on a curved path whose wheels turn as it goes.
		GameObject pathCar = World.Obj ("PathCar", world);
		pathCar.With<SWS.bezierMove> ();
		AIController controller = pathCar.With<AIController> ();
		// time is 2, and the four wheels each get an Animation.
		controller.time = 2;
		controller.wheels = new Transform[4];
		for (int i = 0; i < 4; i++) {
			GameObject wheel = World.Obj ("Wheel " + i, pathCar);
			wheel.With<Animation> ();
			controller.wheels[i] = wheel.transform;
		}

		// A parking-lot car that starts when the player passes, and waits while the player is in its way.
		GameObject lotCar = World.Obj ("LotCar", world);
		SWS.minimalMove move = lotCar.With<SWS.minimalMove> ();
		lotCar.With<SWS.AiBehave> ();
		World.Obj ("LotCarTyre", lotCar).With<SWS.Tirerotate> ().rotate = true;
		// The starter zone stands in the world, not on the car, and holds the lot car's
		// minimalMove.
		Zone ("LotCarStarter", world).With<SWS.TriggerVehicle> ().aicar = move;

		GameObject slot = World.Obj ("ParkedCarSlot", world);
		// The slot's myCar is an empty placeholder child.
		slot.With<GenerateRandomCars> ().myCar = World.Obj ("Placeholder", slot);
	}

	static void Props (GameObject world)
	{
		Gateentry left = World.Obj ("GateLeft", world).With<Gateentry> ();
		left.gameObject.With<Animator> ();
		Gateentry right = World.Obj ("GateRight", world).With<Gateentry> ();
		right.gameObject.With<Animator> ();
		// Only the right gate is flagged isRight. The sensor lists the gates left first, then
		// right.
		right.isRight = true;
		Zone ("GateSensor", world).With<ToggleGates> ().gates = new[] { left, right };
		GatePassScript exit = Zone ("ExitBarrierSensor", world).With<GatePassScript> ();
		exit.autoOpen = true;
		// The exit barrier is a sibling object, and the Animator goes on it, not on the sensor.
		exit.exitpass = World.Obj ("ExitBarrier", world);
		exit.exitpass.With<Animator> ();

		Train_Trigger crossing = Zone ("RailCrossing", world).With<Train_Trigger> ();
		crossing.allTrainAnimators = new[] { World.Obj ("Train", world).With<Animator> () };
		// The train's Animator starts disabled.
		crossing.allTrainAnimators[0].enabled = false;

		WeatherParticles weather = World.Obj ("Rain", world).With<WeatherParticles> ();
		weather.myParticles = new[] { World.Obj ("Drops", weather.gameObject).With<ParticleEmitter> () };
		// The tunnel is a trigger tagged "Stop", like the far kerb.
		Zone ("Tunnel", world, "Stop");
		Zone ("RainStops", world).With<StartStopParticles> ().stop = true;
		Zone ("RainStarts", world).With<StartStopParticles> ().start = true;

		Body ("Cone", world).gameObject.With<BoxCollider> ();
		// DisableOnTOuch is added to the object found by name through GameObject.Find, not through
		// the reference Body returned.
		GameObject.Find ("Cone").With<DisableOnTOuch> ();
		World.Obj ("Sign", world).With<AdjustPosition> ();
		Body ("River", world).With<AnimatedTextures> ();
		World.Obj ("TempCar", world).With<tempCar> ();
		ColorChanger changer = World.Obj ("ColourStand", world).With<ColorChanger> ();
		changer.myMaterial = new Material ();
		// The colour stand gets an unnamed material and two colours, red and green.
		changer.myColors = new[] { Color.red, Color.green };
		World.Obj ("Forklift", world).With<ForkliftBehaviour> ();
		World.Obj ("TrafficControl", world).With<TrafficContrll> ();
		// SceneMode goes on the world root itself.
		world.With<SceneMode> ();
		World.Obj ("Obstacles", world).With<ObstacleHider> ();

		Map map = World.Obj ("Map", world).With<Map> ();
		map.playerMark = World.Obj ("PlayerMark", map.gameObject).transform;
		// The map camera is a child of the map and carries Camera, minimap and CamFollw. The
		// player marker is a separate child.
		map.playerCam = World.Obj ("MapCamera", map.gameObject).transform;
		map.playerCam.gameObject.With<Camera> ();
		map.playerCam.gameObject.With<minimap> ();
		map.playerCam.gameObject.With<CamFollw> ();
		// The chase camera's Camera is disabled.
		World.Obj ("ChaseCamera", world).With<SmoothFollowCSharp> ().gameObject.With<Camera> ().enabled = false;
	}
}
