// The environment's road course: the signs and signals that penalise or reward the driver, and the
// pedestrians. Every object is a trigger zone or body the car meets; names say what each one is.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;

public static partial class Scenes
{
	/// <summary>
	/// Every sign or area in the course is built by this method: an empty object with a trigger
	/// BoxCollider, optionally tagged. The box keeps its default size, because nothing here sets
	/// one.
	/// </summary>
	static GameObject Zone (string name, GameObject parent = null, string tag = null)
	{
		GameObject zone = World.Obj (name, parent, tag: tag);
		zone.With<BoxCollider> ().isTrigger = true;
		return zone;
	}

	static void RoadCourse ()
	{
		GameObject course = World.Obj ("RoadCourse");
		GameObject signs = World.Obj ("FreeDriveSigns", course);
		signs.With<freeDriveRoadsignsDisable> ();

		GameObject noEntry = Zone ("NoEntryRoad", signs);
		noEntry.With<OneWay> ();
		// The gate is a child of the no-entry road zone, and both carry OneWay. Only the gate's
		// OneWay has isTrigger set.
		Zone ("NoEntryGate", noEntry).With<OneWay> ().isTrigger = true;

		// A turn ban takes three objects. The detector zone has isDetector set, its child exit
		// zone has isExitArea set, and a separate road zone has isTurnRestriction set. The road
		// zone's myTurnDetector points at the detector's component, which the GetComponent call
		// below finds because With added it here.
		GameObject turnDetector = Zone ("TurnBanDetector", signs);
		turnDetector.With<TurnRestriction> ().isDetector = true;
		Zone ("TurnBanExit", turnDetector).With<TurnRestriction> ().isExitArea = true;
		OneWay turnBan = Zone ("TurnBanRoad", signs).With<OneWay> ();
		turnBan.isTurnRestriction = true;
		turnBan.myTurnDetector = turnDetector.GetComponent<TurnRestriction> ();

		Zone ("NoOvertakingRoad", signs).With<OneWay> ().isDoNotPass = true;
		Zone ("NoUTurnRoad", signs).With<OneWay> ().isNoUTurn = true;
		// The stop road's zone is a child of a sign object that has no collider of its own.
		Zone ("StopRoad", World.Obj ("StopRoadSign", signs)).With<OneWay> ().isStopSign = true;
		Zone ("DeadEndRoad", signs).With<OneWay> ().instantGameOver = true;

		GameObject speedColliders = World.Obj ("SpeedColliders", course);
		// The switch gets the parent object "SpeedColliders", not the 50 km/h zone itself, so any
		// zone placed under that parent is covered as well.
		Zone ("SpeedLimitZone", speedColliders).With<SpeedLimits> ().speedLimit = 50;
		World.Obj ("SpeedColliderSwitch", course).With<SpeedCollider> ().SpeedColliders = speedColliders;
		Zone ("MinSpeedZone", course).With<MinSpeedLimit> ().speedLimit = 30;
		Zone ("DoubleLineMarking", signs).With<DoubleLine> ();
		Zone ("UTurnZone", signs).With<UTurn> ();
		Zone ("UTurnDeathZone", signs).With<UTurn> ().instantDeath = true;

		// The signal is a child of the traffic-light zone. The separate red-signal zone has detect
		// set and refers to that child through detector.
		TrafficDetector light = Zone ("TrafficLight", course).With<TrafficDetector> ();
		GameObject signal = World.Obj ("Signal", light.gameObject);
		TrafficDetector red = Zone ("RedSignalZone", course).With<TrafficDetector> ();
		red.detect = true;
		red.detector = signal;

		RestrictedArea restricted = Zone ("RestrictedZone", course).With<RestrictedArea> ();
		restricted.msg = "You cannot drive into this area.";
		// The barrier is a sibling under the course, not a child of the zone, and is the only
		// entry in relatedObj.
		restricted.relatedObj = new[] { World.Obj ("RestrictedBarrier", course) };
		Zone ("SignalDodgeZone", course).With<RestrictedArea> ().signalDodge = true;
		Zone ("WrongSideZone", course).With<WrongSide> ().msg = "You are driving on the wrong side of the road!";

		StopSign1 oldStop = Zone ("OldStopZone", course).With<StopSign1> ();
		// The older stop sign is built as a pair: an outer zone, and a child line that carries
		// both isStopper and instantGameOver.
		StopSign1 oldLine = Zone ("OldStopLine", oldStop.gameObject).With<StopSign1> ();
		oldLine.isStopper = true;
		oldLine.instantGameOver = true;

		GameObject stopPost = World.Obj ("StopSignPost", signs);
		StopSign stop = Zone ("StopSignZone", stopPost).With<StopSign> ();
		// myChild is set to the line's transform before the line gets its own StopSign, and only
		// that inner StopSign is marked isStopper.
		stop.myChild = Zone ("StopLine", stop.gameObject).transform;
		stop.myChild.gameObject.With<StopSign> ().isStopper = true;
		// The wrong-entry zone refers to the outer StopSign, not to the stop line.
		Zone ("StopWrongEntry", signs).With<CorrectEntryForStop> ().myStop = stop;
		Zone ("YieldSignZone", World.Obj ("YieldSignPost", signs)).With<StopSign> ().isYieldStopSign = true;

		GameObject crossroad = Zone ("Crossroad", course);
		crossroad.With<BlinkerReward> ();
		TurnSubColliders left = Zone ("CrossLeft", crossroad).With<TurnSubColliders> ();
		TurnSubColliders right = Zone ("CrossRight", crossroad).With<TurnSubColliders> ();
		TurnSubColliders straight = Zone ("CrossStraight", crossroad).With<TurnSubColliders> ();
		// The links are set only after all three sub-zones exist. Each one then knows all three
		// sides, itself included.
		foreach (TurnSubColliders side in new[] { left, right, straight }) {
			side.leftSide = left;
			side.rightSide = right;
			side.straightSide = straight;
		}

		Pedestrians (course);
	}

	/// <summary>
	/// Builds the pedestrian used by the crosswalk and as the route prefab below. It can start
	/// inactive, and MoveForward's speed is set to 1.2.
	/// </summary>
	static GameObject Walker (string name, GameObject parent, bool active = true)
	{
		GameObject walker = World.Obj (name, parent, active);
		walker.With<Animator> ();
		walker.With<MoveForward> ().speed = 1.2f;
		walker.With<SmartPedestrian> ();
		return walker;
	}

	/// <summary>
	/// Adds one child "Waypoint" per point, sets its world position, and appends its transform to
	/// the container's list in the order given. With no points, the container has no waypoints.
	/// </summary>
	static SAICWaypointsContainer Route (string name, GameObject parent, params Vector3[] points)
	{
		SAICWaypointsContainer route = World.Obj (name, parent).With<SAICWaypointsContainer> ();
		foreach (Vector3 p in points) {
			GameObject point = World.Obj ("Waypoint", route.gameObject);
			point.transform.position = p;
			route.waypoints.Add (point.transform);
		}
		return route;
	}

	static void Pedestrians (GameObject course)
	{
		// A pedestrian crossing the road on its path; touching it stops it.
		GameObject crossing = World.Obj ("CrossingPath", course);
		crossing.With<Rigidbody> ();
		crossing.With<SWS.minimalMove> ();
		GameObject walker = World.Obj ("CrossingWalker", crossing);
		walker.With<Rigidbody> ();
		walker.With<BoxCollider> ();
		walker.With<Animator> ();
		walker.With<TSTrafficAI> ();
		walker.With<PedestrianController> ().isPedestrian = true;

		// A pedestrian that starts to cross when the car reaches the crosswalk, and stops at the far kerb.
		GameObject crosswalk = World.Obj ("Crosswalk", course);
		// The crosswalk route runs from x = -4 to x = 4 at z = 40, eight units across the road.
		Route ("CrosswalkRoute", crosswalk, new Vector3 (-4, 0, 40), new Vector3 (4, 0, 40));
		GameObject signWalker = Walker ("CrosswalkWalker", crosswalk);
		signWalker.With<BoxCollider> ();
		PedestrianRoadSign roadSign = signWalker.With<PedestrianRoadSign> ();
		// MoveForward and SmartPedestrian, added by Walker, are switched off here. The trigger's
		// myPedestrian refers to the PedestrianRoadSign component instead.
		signWalker.GetComponent<MoveForward> ().enabled = false;
		signWalker.GetComponent<SmartPedestrian> ().enabled = false;
		Zone ("CrosswalkTrigger", crosswalk).With<PedestrianTrigger> ().myPedestrian = roadSign;
		// The far kerb is a plain trigger tagged "Stop", with no script of its own.
		Zone ("FarKerb", crosswalk, "Stop");

		// Pedestrians placed on their routes when the level starts.
		GameObject system = World.Obj ("PedestrianSystem", course);
		SmartPedestrianController controller = system.With<SmartPedestrianController> ();
		controller.pedestrianParent = World.Obj ("PedestrianRoutes", system);
		// Builds two inactive groups. "Route 0" runs from (0,0,0) to (0,0,10), and "Route 1" from
		// (20,0,0) to (20,0,10), since x = 20 * i.
		for (int i = 0; i < 2; i++) {
			GameObject group = World.Obj ("Route " + i, controller.pedestrianParent, false);
			Route ("Waypoints", group, new Vector3 (20 * i, 0, 0), new Vector3 (20 * i, 0, 10));
		}
		// The prefab list holds one entry, produced by Walker with no parent.
		controller.pedestrianPrefabs = new List<GameObject> { Host.MakePrefab (() => Walker ("Pedestrian", null)) };

		// A jogger pushed along its waypoints, and a walker that follows a target over the navigation mesh.
		pedestrianNew jogger = World.Obj ("Jogger", course).With<pedestrianNew> ();
		jogger.gameObject.With<Rigidbody> ();
		// The two waypoints are tagged "way". The first stays at the origin and the second is
		// moved to z = 30, giving a 30-unit leg.
		jogger.waypoints = new[] { World.Obj ("0", course, tag: "way").transform, World.Obj ("1", course, tag: "way").transform };
		jogger.waypoints[1].position = new Vector3 (0, 0, 30);
		AICharacterControl navWalker = World.Obj ("NavWalker", course).With<AICharacterControl> ();
		// The navigation target is a separate object at (10,0,10), not a child of the walker.
		navWalker.target = World.Obj ("NavTarget", course).transform;
		navWalker.target.position = new Vector3 (10, 0, 10);
	}
}
