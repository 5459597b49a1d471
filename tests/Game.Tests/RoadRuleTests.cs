/*
 * Checks the road-rule zones during a level: which triggers charge or award coins, which end the
 * level, the notice shown, and the exceptions for gates, free drive and the combo purchase. Drive
 * starts either career level Level_1_3 or free drive 1 with a given coin balance. Coins and Notice
 * read the balance and the reward or penalty text. Zones are driven by enter, stay and exit
 * command strings, with drive and heading commands setting speed and direction first, so the order
 * of presses in each test forms the scenario.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class RoadRuleTests : GameTest
{
	GameManager Drive (int coins = 100, bool free = false)
	{
		return free ? Play ("FREE", "LevelSelect OpenFreeDrive 1", coins) : Play ("CAREER", "LevelSelect StartLevel Level_1_3", coins);
	}

	int Coins { get { return ScoreManager.GetCoinBalance (); } }
	string Notice { get { return UIManager.ui.rewardPenaltyReason.text; } }

	[Fact]
	public void EnteringARestrictedRoadCostsCoinsUnlessEnteredThroughItsGate ()
	{
		GameManager level = Drive ();
		// Entering the restricted road straight after its gate is free. After leaving both, a
		// direct entry costs RoadSignsCoinsPenalty once, sets ignoredRule and shows the angry
		// face. Leaving and re-entering charges nothing more.
		Press ("enter NoEntryGate");
		Press ("enter NoEntryRoad");
		Assert.Equal (100, Coins);
		Press ("exit NoEntryGate");
		Press ("exit NoEntryRoad");
		Press ("enter NoEntryRoad");
		Assert.Equal (100 - RALVENIXGameConstants.RoadSignsCoinsPenalty, Coins);
		Assert.Equal ("Entry restricted on this road!", Notice);
		Assert.True (level.ignoredRule);
		Assert.Equal (UIManager.ui.angryFace, UIManager.ui.instructorFace.sprite);
		Press ("exit NoEntryRoad");
		Press ("enter NoEntryRoad");
		Assert.Equal (100 - RALVENIXGameConstants.RoadSignsCoinsPenalty, Coins);
	}

	[Fact]
	public void EachOneWayVariantTellsItsReason ()
	{
		Drive (1000);
		// The turn-ban road charges only once its detector has been entered. The four variants
		// then cost one penalty each, 1000 − 4 × penalty in all, and the stop road's sign is
		// removed.
		Press ("enter TurnBanRoad");
		Assert.Equal (1000, Coins);
		Press ("enter TurnBanDetector");
		Press ("exit TurnBanRoad");
		Press ("enter TurnBanRoad");
		Assert.Equal ("Turn restrictions not followed!", Notice);
		Press ("enter NoOvertakingRoad");
		Assert.Equal ("Overtaking not allowed on this road!", Notice);
		Press ("enter NoUTurnRoad");
		Assert.Equal ("U-Turn not allowed here!", Notice);
		Press ("enter StopRoad");
		Assert.Equal ("Road Sign not followed!", Notice);
		Assert.False (GameObject.Find ("StopRoadSign") != null);
		Assert.Equal (1000 - 4 * RALVENIXGameConstants.RoadSignsCoinsPenalty, Coins);
	}

	[Fact]
	public void ADeadEndRoadEndsTheLevelAndCoinsNeverGoBelowZero ()
	{
		Drive (5);
		// Starting with only 5 coins, the dead end leaves the balance at 0, not negative, and ends
		// the level as a loss.
		Press ("enter DeadEndRoad");
		Assert.Equal (0, Coins);
		Assert.True (GameManager.levelEnd);
		Assert.False (RALVENIXGameConstants.Level_win_lose);
	}

	[Fact]
	public void SpeedingInALimitZoneCostsCoinsOncePerEntry ()
	{
		GameManager level = Drive ();
		// At speed 20 the zone charges nothing. At 30, two stays charge only once. After an exit,
		// one stay charges again.
		Press ("drive 20");
		Press ("stay SpeedLimitZone");
		Assert.Equal (100, Coins);
		Press ("drive 30");
		Press ("stay SpeedLimitZone");
		Press ("stay SpeedLimitZone");
		Assert.Equal (100 - RALVENIXGameConstants.RoadSignsCoinsPenalty, Coins);
		Assert.Equal ("Speed limit exceeded!", Notice);
		Press ("exit SpeedLimitZone");
		Press ("stay SpeedLimitZone");
		Assert.Equal (100 - 2 * RALVENIXGameConstants.RoadSignsCoinsPenalty, Coins);
	}

	[Fact]
	public void FreeDriveSkipsTheCoinsOfMostSignsButNotTheMinimumSpeed ()
	{
		// In free drive the FreeDriveSigns object is removed and speeding at 80 costs nothing, but
		// driving at 5 in the minimum-speed zone still charges the penalty.
		GameManager level = Drive (100, true);
		Assert.True (level.isFreeMode);
		Assert.False (GameObject.Find ("FreeDriveSigns") != null);
		Press ("drive 80");
		Press ("stay SpeedLimitZone");
		Assert.Equal (100, Coins);
		Press ("drive 5");
		Press ("stay MinSpeedZone");
		Assert.Equal (100 - RALVENIXGameConstants.RoadSignsCoinsPenalty, Coins);
	}

	[Fact]
	public void TheMegaPackSkipsSignPenalties ()
	{
		Drive ();
		// ComboPurchased is static, so it is set only around these presses and cleared before the
		// checks; with it set, none of the four zones charges or ends the level.
		GameConstants.ComboPurchased = true;
		Press ("enter NoEntryRoad");
		Press ("enter RedSignalZone");
		Press ("enter TrafficLight");
		Press ("enter UTurnDeathZone");
		GameConstants.ComboPurchased = false;
		Assert.Equal (100, Coins);
		Assert.False (GameManager.levelEnd);
	}

	[Fact]
	public void CrossingADoubleLineCostsCoinsOnce ()
	{
		Drive ();
		// The marking charges once and is then removed, so it cannot charge again.
		Press ("enter DoubleLineMarking");
		Assert.Equal (100 - RALVENIXGameConstants.RoadSignsCoinsPenalty, Coins);
		Assert.Equal ("Double line crossed!", Notice);
		Assert.Null (GameObject.Find ("DoubleLineMarking"));
	}

	[Fact]
	public void AnIllegalUTurnWarnsAndTheDeadlyOneEndsTheLevel ()
	{
		GameManager level = Drive ();
		// A plain U-turn zone shows a notification, marks the rule ignored and leaves
		// currentDamage at 3; the death zone ends the level.
		Press ("enter UTurnZone");
		Assert.True (level.ignoredRule);
		Assert.True (UIManager.ui.notificationPanel.activeSelf);
		Assert.Equal (3, level.currentDamage);
		Press ("enter UTurnDeathZone");
		Assert.True (GameManager.levelEnd);
	}

	[Fact]
	public void RunningARedLightCostsTheSignalPenalty ()
	{
		Drive ();
		// A traffic light on its own costs nothing; after entering the red signal zone, passing it
		// charges TrafficSignalsCoinsPenalty.
		Press ("enter TrafficLight");
		Assert.Equal (100, Coins);
		Press ("enter RedSignalZone");
		Press ("enter TrafficLight");
		Assert.Equal (100 - RALVENIXGameConstants.TrafficSignalsCoinsPenalty, Coins);
		Assert.Equal ("Don't break the traffic signal!", Notice);
	}

	[Fact]
	public void RestrictedAreasWarnAndDodgingASignalCostsALife ()
	{
		GameManager level = Drive ();
		// The restricted zone shows its notice and removes its barrier, and dodging a signal drops
		// currentDamage to 2. The wrong-side notice depends on heading: 270 gives none and 90
		// gives it.
		Press ("enter RestrictedZone");
		Assert.Equal ("You cannot drive into this area.", UIManager.ui.notificationText.text);
		Assert.Null (GameObject.Find ("RestrictedBarrier"));
		Press ("enter SignalDodgeZone");
		Assert.Equal (2, level.currentDamage);
		Press ("heading 270");
		Press ("enter WrongSideZone");
		Assert.NotEqual ("You are driving on the wrong side of the road!", UIManager.ui.notificationText.text);
		Press ("heading 90");
		Press ("enter WrongSideZone");
		Assert.Equal ("You are driving on the wrong side of the road!", UIManager.ui.notificationText.text);
	}

	[Fact]
	public void TheOlderStopSignEndsTheLevelWhenRunButNotAfterStopping ()
	{
		GameManager level = Drive ();
		// Picks the StopSign1 that is not the stopper and gives it the player's car directly
		// before the presses.
		StopSign1 zone = UnityEngine.Object.FindObjectsOfType<StopSign1> ().Single (s => !s.isStopper);
		zone.playerCar = level.myCar;
		Press ("stay OldStopZone");
		Assert.Null (GameObject.Find ("OldStopLine"));
		Press ("exit OldStopZone");
		Press ("enter OldStopLine");
		Assert.True (level.ignoredRule);
		Assert.True (GameManager.levelEnd);
	}

	[Fact]
	public void StoppingOrYieldingAtASignEarnsCoinsUnlessEnteredFromTheWrongSide ()
	{
		GameManager level = Drive ();
		// Entering through the wrong-side trigger first voids the stop reward. After an exit,
		// entering at speed 10 pays nothing until speed 0, which pays RoadSignsCoinsReward and
		// removes the post.
		Press ("enter StopWrongEntry");
		Press ("enter StopSignZone");
		Press ("stay StopSignZone");
		Assert.Equal (100, Coins);
		Press ("exit StopSignZone");
		Press ("drive 10");
		Press ("enter StopSignZone");
		Press ("stay StopSignZone");
		Assert.Equal (100, Coins);
		Press ("drive 0");
		Press ("stay StopSignZone");
		Assert.Equal (100 + RALVENIXGameConstants.RoadSignsCoinsReward, Coins);
		Assert.Equal ("Stop sign followed!", Notice);
		Assert.Null (GameObject.Find ("StopSignPost"));
		Press ("drive 15");
		// The yield sign at speed 15 pays a second reward, so totalCreditsEarned equals 2 ×
		// reward.
		Press ("enter YieldSignZone");
		Press ("stay YieldSignZone");
		Assert.Equal (100 + 2 * RALVENIXGameConstants.RoadSignsCoinsReward, Coins);
		Assert.Equal ("Yield sign followed!", Notice);
		Assert.Equal (2 * RALVENIXGameConstants.RoadSignsCoinsReward, level.totalCreditsEarned);
	}

	[Fact]
	public void TheRightBlinkerAtACrossroadEarnsCoinsAndTheAchievement ()
	{
		GameManager level = Drive ();
		// CrossRight and then the crossroad show the blinker hint and complete the blinker
		// tutorial. With the left blinker on, CrossLeft pays BlinkersCoinsReward and requests the
		// Quick Learner achievement.
		Press ("enter CrossRight");
		Press ("enter Crossroad");
		Assert.True (UIManager.ui.blinkersNotification.activeSelf);
		Assert.True (BlinkerReward.blinkerTutorialComplete);
		level.myCar.StartLeftBlinker (true);
		Press ("enter CrossLeft");
		Assert.Equal (100 + RALVENIXGameConstants.BlinkersCoinsReward, Coins);
		Assert.Equal ("Blinkers used correctly!", Notice);
		Assert.Contains (RALVENIXGameConstants.ACH_Quick_Learner, GameServicesHelper.AchievementRequests);
	}

	[Fact]
	public void ASignAndTheStarSpawnerStartWithNoLevelOrCar ()
	{
		Scenes.Boot ();
		// A speed-limit sign and a star spawner added after boot, with no level or car present,
		// must run two frames without errors.
		World.Obj ("Sign").With<SpeedLimits> ();
		World.Obj ("StarSpawner", World.Obj ("StarArea")).With<StarSpawner> ();
		Host.Tick (2);
		NoErrors ();
	}

	[Fact]
	public void HittingACrossingPedestrianCostsALifeAndFreezesIt ()
	{
		GameManager level = Drive ();
		GameObject walker = GameObject.Find ("CrossingWalker");
		Collider car = level.myCar.GetComponentInChildren<Collider> ();
		// A collision with the car drops currentDamage to 2 and freezes the walker's body. While
		// the car stays in the trigger, the route mover is off. When the car leaves, the mover
		// resumes and the mass is 1.
		Host.Deliver (walker, "OnCollisionEnter", new Collision (car));
		Assert.Equal (2, level.currentDamage);
		Assert.Equal (RigidbodyConstraints.FreezeAll, walker.GetComponent<Rigidbody> ().constraints);
		Host.Deliver (walker, "OnTriggerStay", car);
		Assert.False (walker.transform.parent.GetComponent<SWS.minimalMove> ().enabled);
		Host.Deliver (walker, "OnCollisionExit", new Collision (car));
		Assert.True (walker.transform.parent.GetComponent<SWS.minimalMove> ().enabled);
		Assert.Equal (1f, walker.GetComponent<Rigidbody> ().mass);
	}

	[Fact]
	public void ACrosswalkStartsItsPedestrianWhoStopsAtTheKerb ()
	{
		Drive ();
		PedestrianRoadSign walker = Live<PedestrianRoadSign> ();
		// The crosswalk trigger starts the walking animation and MoveForward. A second later the
		// walker has moved, and touching the far kerb stops both.
		Press ("enter CrosswalkTrigger");
		Assert.True (walker.GetComponent<Animator> ().GetBool ("walking"));
		Assert.True (walker.GetComponent<MoveForward> ().enabled);
		Vector3 before = walker.transform.position;
		Host.Wait (1f);
		Assert.NotEqual (before, walker.transform.position);
		Host.Deliver (walker.gameObject, "OnTriggerEnter", GameObject.Find ("FarKerb").GetComponent<Collider> ());
		Assert.False (walker.GetComponent<Animator> ().GetBool ("walking"));
		Assert.False (walker.GetComponent<MoveForward> ().enabled);
	}

	[Fact]
	public void PedestriansArePlacedOnTheirRoutesAndFollowThem ()
	{
		Drive ();
		GameObject route = GameObject.Find ("Route 1");
		Assert.NotNull (route);
		SmartPedestrian walker = route.GetComponentInChildren<SmartPedestrian> ();
		// The route's pedestrian is in the Walk state and moves along z within a second.
		Assert.Equal ("Walk", walker.GetComponent<Animator> ().state);
		float z = walker.transform.position.z;
		Host.Wait (1f);
		Assert.NotEqual (z, walker.transform.position.z);
		UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter nav = Live<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter> ();
		Assert.True (nav.lastMove.magnitude > 0);
		// Moving the ThirdPersonCharacter to (10,0,0) leaves its agent's desired x velocity at
		// about 0 after a tick.
		nav.transform.position = new Vector3 (10, 0, 0);
		Host.Tick ();
		Assert.Equal (0f, nav.GetComponent<UnityEngine.AI.NavMeshAgent> ().desiredVelocity.x, 3);
		GameObject crossing = GameObject.Find ("CrossingWalker");
		// Turned 180° and moving at (0,0,−2), the walker reports speed 2 from UpdateCarSpeed, so
		// the speed is measured along its facing direction and is not the raw z value.
		crossing.transform.rotation = Quaternion.Euler (0, 180, 0);
		crossing.GetComponent<Rigidbody> ().velocity = new Vector3 (0, 0, -2);
		float speed;
		crossing.GetComponent<TSTrafficAI> ().UpdateCarSpeed (out speed);
		Assert.Equal (2f, speed, 3);
	}
}
