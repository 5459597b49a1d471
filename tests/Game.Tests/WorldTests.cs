/*
 * World-object tests for a running level. Drive enters a level through Play and returns its
 * GameManager. Each test then fires named trigger events or moves the car and checks how AI cars,
 * gates, weather, parked cars and device settings respond.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
	/// <summary>
	/// Defaults to career level Level_1_3; the level name is added to the LevelSelect StartLevel
	/// button press.
	/// </summary>
	GameManager Drive (string chapter = "CAREER", string level = "Level_1_3")
	{
		return Play (chapter, "LevelSelect StartLevel " + level);
	}

	static GameObject Find (string name) { return GameObject.Find (name); }

	[Fact]
	public void AnAiCarStopsAtItsStopLineAndWaitsBehindThePlayer ()
	{
		Drive ();
		SAICSmartAICar ai = Find ("SmartAiCar").GetComponent<SAICSmartAICar> ();
		// At the stop line the AI car is disabled and its rigidbody position is frozen. Leaving
		// the line re-enables it.
		Press ("enter FrontDetector AiStopLine");
		Assert.False (ai.enabled);
		Assert.Equal (RigidbodyConstraints.FreezePosition, ai.GetComponent<Rigidbody> ().constraints);
		Press ("exit FrontDetector AiStopLine");
		Assert.True (ai.enabled);
		// A front-detector stay pauses the AI and a rear-detector enter resumes it.
		Press ("stay FrontDetector");
		Assert.False (ai.enabled);
		Press ("enter RearDetector");
		Assert.True (ai.enabled);
		// With two waypoints passed, one tick is enough to switch the AI off again.
		ai.totalWaypointPassed = 2;
		Host.Tick ();
		Assert.False (ai.enabled);
	}

	[Fact]
	public void TrafficStopsAtSignsAndParkingCarsWaitForThePlayer ()
	{
		Drive ();
		Press ("enter TrafficStopSign StopSensor");
		Assert.True (Find ("TrafficCar").GetComponent<TSSimpleCar> ().stopped);
		SWS.minimalMove lot = Find ("LotCar").GetComponent<SWS.minimalMove> ();
		Press ("enter LotCarStarter");
		Assert.True (lot.moving);
		// The starter trigger no longer exists once it has started the lot car, so it can fire
		// only once.
		Assert.Null (Find ("LotCarStarter"));
		// While the player overlaps the lot car its speed is 0 and rotation is stopped; on exit
		// the speed goes back to 5.
		Press ("enter LotCar");
		Assert.Equal (0f, lot.speed);
		Assert.True (SWS.AiBehave.stopRotation);
		Press ("exit LotCar");
		Assert.Equal (5f, lot.speed);
		Assert.False (SWS.AiBehave.stopRotation);
	}

	[Fact]
	public void GatesBarriersAndTrainsAnswerTheCar ()
	{
		Drive ();
		Assert.Equal ("closeleft", Find ("GateLeft").GetComponent<Animator> ().state);
		Press ("enter GateSensor");
		Assert.Equal ("openleft", Find ("GateLeft").GetComponent<Animator> ().state);
		Assert.Equal ("openright", Find ("GateRight").GetComponent<Animator> ().state);
		Press ("enter ExitBarrierSensor");
		Assert.Equal ("Exit_Stoper_Animation", Find ("ExitBarrier").GetComponent<Animator> ().state);
		Press ("exit ExitBarrierSensor");
		Assert.Equal ("idel", Find ("ExitBarrier").GetComponent<Animator> ().state);
		Press ("enter RailCrossing");
		Assert.True (Find ("Train").GetComponent<Animator> ().enabled);
		Press ("enter Cone");
		Assert.False (Find ("Cone").GetComponent<MeshRenderer> ().enabled);
	}

	[Fact]
	public void RainFollowsTheCarAndStopsUnderCover ()
	{
		GameManager level = Drive ();
		ParticleEmitter drops = Find ("Drops").GetComponent<ParticleEmitter> ();
		// Moving the car to (5, 0, 40) and ticking once must bring the rain to z = 40, checked to
		// three decimal places.
		level.myCar.transform.position = new Vector3 (5, 0, 40);
		Host.Tick ();
		Assert.Equal (40f, Find ("Rain").transform.position.z, 3);
		// Emission stops under the tunnel and at RainStops, and resumes on leaving the tunnel and
		// at RainStarts.
		Press ("enter Rain Tunnel");
		Assert.False (drops.emit);
		Press ("exit Rain Tunnel");
		Assert.True (drops.emit);
		Press ("enter RainStops");
		Assert.False (drops.emit);
		Press ("enter RainStarts");
		Assert.True (drops.emit);
		// The map camera still follows the car's x of 5 after all the trigger presses.
		Assert.Equal (5f, Find ("MapCamera").transform.position.x, 3);
	}

	[Fact]
	public void ThePathCarSlowsFromItsStartSpeed ()
	{
		Drive ();
		SWS.bezierMove path = Find ("PathCar").GetComponent<SWS.bezierMove> ();
		float first = path.speed;
		// After three simulated seconds the path car must be slower than its starting speed.
		Host.Wait (3f);
		Assert.True (path.speed < first);
	}

	[Fact]
	public void ParkedCarsComeFromTheContainerAndNightCarsLightUp ()
	{
		Drive ("NIGHT", "Night_1_2");
		Transform slot = Find ("ParkedCarSlot").transform;
		// The parked slot is filled from one of two clone prefabs, so either name is accepted.
		Assert.Contains (slot.GetChild (0).name, new[] { "Beetle(Clone)", "Nissan_Murano(Clone)" });
		Assert.True (Find ("SmartAiCar").transform.FindChild ("HeadLight").gameObject.activeSelf);
	}

	[Fact]
	public void DeviceSizeAndQualityFollowTheDevice ()
	{
		// A 2560 by 1600 screen at 200 dpi (12.8 by 8 inches) with 512 MB of memory must count as
		// a tablet, at quality level 0.
		DisplayMetricsAndroid.WidthPixels = 2560;
		DisplayMetricsAndroid.HeightPixels = 1600;
		DisplayMetricsAndroid.XDPI = DisplayMetricsAndroid.YDPI = 200;
		SystemInfo.systemMemorySize = 512;
		Scenes.Boot ();
		Assert.False (DeviceSize.isPhone ());
		Assert.False (GameConstants.isAndroidPhone);
		Assert.Equal (0, QualitySettings.level);
		Assert.Equal (DeviceSize.ScreenAspect.ASPECT_16_9, DeviceSize.m_curAspectRatio);
		Press ("key Escape");
		// On a tablet, Escape registers the tablet exit banner id rather than the phone one.
		Assert.True (MoPub.Banners.ContainsKey (RALVENIXGameConstants.mopubExitAdTabID));
		// These device values are static, so they are set back here; otherwise the tablet values
		// would stay in place for later tests.
		DisplayMetricsAndroid.WidthPixels = 1280;
		DisplayMetricsAndroid.HeightPixels = 720;
		DisplayMetricsAndroid.XDPI = DisplayMetricsAndroid.YDPI = 320;
		SystemInfo.systemMemorySize = 2048;
	}
}
