/*
 * Runs one level: spawns the saved car when none is assigned, shows the parking spots one at a
 * time, counts play time and ends the level once. Parked moves through allParkings in order and
 * calls EndLevel(true) at the last spot. Update calls EndLevel(false) when the state is GAMELOSE,
 * which a time trial sets itself when time runs out. EndLevel sets the static levelEnd flag, which
 * stops both paths, then scores stars from the elapsed seconds, pays coins, unlocks the next level
 * and opens the level-end panel.
 */
using UnityEngine;
using System;
using Prime31;

// The level's manager (on the object "Game Manager"): the player's car (the chosen car, spawned at the start), lives, the parking spots, the clock,
// and the end of the level, won by parking in the last spot or lost when the state turns to GAMELOSE.
public class GameManager : MonoBehaviour {

	public static GameManager gameManager;
	/// <summary>
	/// This is static and Awake resets it. Once it is true, Update and Parked return at once, so
	/// EndLevel runs once per level.
	/// </summary>
	public static bool levelEnd;

	public enum AllGameStates { INGAME, GAMELOSE, OTHER }
	public enum allDrives { LEFT_HAND, RIGHT_HAND, ACCELEROMETER }

	[Serializable]
	public class Companion
	{
		public bool justin;
	}

	public Transform carSpawnPoint;
	public VehicleControl myCar;
	public Rigidbody myCarRigidbody;
	/// <summary>
	/// Awake resets this to maxDamage, so the value set here or in the inspector is replaced.
	/// </summary>
	public int currentDamage = 3;
	public int maxDamage = 3;
	public AllGameStates currentGameState = AllGameStates.INGAME;
	public allDrives currentDrive;
	public allDrives currentDriveLocal;
	public Companion CompanionSelect = new Companion ();

	public int thisLevelNumber;
	public int nextLevelNumber;

	public GameObject[] allParkings;
	public GameObject currentParkingspot;
	public int currentParkingNumber;
	public bool multiParkingLevel;

	public bool isFreeMode;
	public bool isTimetrial;
	public int timer;
	public float timeRemaining;
	public int maxTimeInSeconds;

	public int notificationTime = 3;
	public bool ignoredRule;
	public bool gotHitwithAi;
	public int starCollectedInFreeDrive;
	public int totalCreditsEarned;
	public int totalCreditsDeducted;

	float clock;

	void Awake ()
	{
		gameManager = this;
		levelEnd = false;
		currentDamage = maxDamage;
		if (myCar == null && carSpawnPoint != null) {
			// The prefab name comes from the CurrentCar key, with Ford_Mustang as the default, and
			// is loaded from Resources under CarsPrefab.
			GameObject car = Instantiate (Resources.Load ("CarsPrefab/" + PlayerPrefs.GetString ("CurrentCar", "Ford_Mustang")), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
			myCar = car.GetComponent<VehicleControl> ();
		}
		if (myCar != null && myCarRigidbody == null)
			myCarRigidbody = myCar.GetComponent<Rigidbody> ();
		// A control setting of 2 means tilt. Otherwise a saved drive value of 2, the default,
		// means right-hand, and any other value means left-hand.
		if (RALVENIXGameConstants.CurrentControl == 2)
			currentDrive = allDrives.ACCELEROMETER;
		else
			currentDrive = PlayerPrefs.GetInt ("drive", 2) == 2 ? allDrives.RIGHT_HAND : allDrives.LEFT_HAND;
		currentDriveLocal = currentDrive;
		// justin is true only when the chosen character is Owen or Lucas.
		CompanionSelect.justin = RALVENIXGameConstants.CurrentlyChosenCharacter == "Owen" || RALVENIXGameConstants.CurrentlyChosenCharacter == "Lucas";
		if (allParkings != null && allParkings.Length > 0) {
			// Only the spot at currentParkingNumber starts active, which is the first spot with
			// the default of 0.
			for (int i = 0; i < allParkings.Length; i++)
				allParkings[i].SetActive (i == currentParkingNumber);
			currentParkingspot = allParkings[currentParkingNumber];
		}
	}

	void OnDestroy ()
	{
		if (gameManager == this)
			gameManager = null;
	}

	void Update ()
	{
		if (levelEnd)
			return;
		if (currentGameState == AllGameStates.GAMELOSE) {
			EndLevel (false);
			return;
		}
		if (currentGameState != AllGameStates.INGAME)
			return;
		// timer is public. If outside code changes it so that it no longer equals the whole
		// seconds of clock, clock restarts from timer and loses its fraction.
		if (timer != (int)clock)
			clock = timer;
		// For example, a clock of 4.98 plus a 0.05 s frame gives 5.03, so timer becomes 5.
		clock += Time.deltaTime;
		timer = (int)clock;
		// A limit of 0 or less means no countdown. timeRemaining is kept for any positive limit,
		// but the level is lost at zero only in a time trial.
		if (maxTimeInSeconds > 0) {
			timeRemaining = maxTimeInSeconds - clock;
			if (isTimetrial && timeRemaining <= 0)
				currentGameState = AllGameStates.GAMELOSE;
		}
	}

	// A parking spot (or checkpoint) reached at rest: the next spot comes up, and the last one wins the level.
	public void Parked (int parkingNumber, string notificationText, bool isCheckpoint)
	{
		// Spots must be reached in order. A report for any spot other than the current one is
		// ignored, and so is any report after the level ends.
		if (levelEnd || currentGameState != AllGameStates.INGAME || parkingNumber != currentParkingNumber)
			return;
		if (!string.IsNullOrEmpty (notificationText) && UIManager.ui != null)
			UIManager.ui.ShowNotificationPanel (notificationText, false);
		// Each spot except the last hides itself and shows the next one. With 3 spots, reaching
		// spots 0 and 1 advances and spot 2 wins. A null or empty array wins on the first park of
		// spot 0.
		if (allParkings != null && currentParkingNumber < allParkings.Length - 1) {
			allParkings[currentParkingNumber].SetActive (false);
			currentParkingNumber++;
			currentParkingspot = allParkings[currentParkingNumber];
			currentParkingspot.SetActive (true);
			return;
		}
		EndLevel (true);
	}

	public void chagecarfortimetrial (GameObject car)
	{
		// Points the level at another car and that car's Rigidbody, replacing the one spawned in
		// Awake.
		myCar = car.GetComponent<VehicleControl> ();
		myCarRigidbody = car.GetComponent<Rigidbody> ();
	}

	// Stars from the time taken against the level's star times (seconds) that LoadDynamicData keeps.
	public int StarsForTime (int seconds)
	{
		// The chapter picks the star table: Challenges use mission, Night uses night, and every
		// other mode uses city_driving.
		string table = "city_driving";
		if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.CHALLENGES)
			table = "mission";
		else if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.NIGHT)
			table = "night";
		int[] star2 = PlayerPrefsX.GetIntArray (table + "_star_2");
		int[] star3 = PlayerPrefsX.GetIntArray (table + "_star_3");
		// Level numbers start at 1, so level 4 reads entry 3. For example, star_3 = 40 and star_2
		// = 60 give 3 stars for 35 s, 2 stars for 50 s and 1 star for 70 s. A missing entry falls
		// through to 1 star.
		int i = thisLevelNumber - 1;
		if (i >= 0 && i < star3.Length && seconds <= star3[i])
			return 3;
		if (i >= 0 && i < star2.Length && seconds <= star2[i])
			return 2;
		return 1;
	}

	void EndLevel (bool won)
	{
		// This is set first, so Update and Parked stop before the rest of the end-of-level work
		// runs.
		levelEnd = true;
		currentGameState = AllGameStates.OTHER;
		RALVENIXGameConstants.Level_win_lose = won;
		GameData.levelWon = won;
		// A loss scores 0 stars, and a win is scored on the whole seconds held in timer.
		RALVENIXGameConstants.currentStarCount = won ? StarsForTime (timer) : 0;
		RALVENIXGameConstants.GamePlayCounter++;
		PlayerPrefs.SetInt ("First Time", 1);
		// A win in free mode pays no coins and unlocks nothing.
		if (won && !isFreeMode) {
			// For example, 2 stars with the default rewards pays 100 coins.
			int reward = RALVENIXGameConstants.currentStarCount == 3 ? RALVENIXGameConstants.Star_3_CoinsReward
				: RALVENIXGameConstants.currentStarCount == 2 ? RALVENIXGameConstants.Star_2_CoinsReward : RALVENIXGameConstants.Star_1_CoinsReward;
			P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance () + reward);
			totalCreditsEarned += reward;
			ScoreManager.SaveLevelResult ((short)thisLevelNumber, RALVENIXGameConstants.currentStarCount);
			if (RALVENIXGameConstants.currentStarCount == 3) {
				// The number of days since install picks which of the three 3-star tallies goes
				// up. Day 0 and days after day 3 count toward none of them.
				int day = DateMaster.instance.returnDays ();
				if (day == 1)
					RALVENIXGameConstants.RateUs_3_StarCountDay_1++;
				else if (day == 2)
					RALVENIXGameConstants.RateUs_3_StarCountDay_2++;
				else if (day == 3)
					RALVENIXGameConstants.RateUs_3_StarCountDay_3++;
			}
			if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.CHALLENGES) {
				// Math.Max keeps a replay of an earlier level from lowering the unlock, so winning
				// level 5 unlocks at least level 6.
				RALVENIXGameConstants.LastUnlockedLevelMission = Math.Max (RALVENIXGameConstants.LastUnlockedLevelMission, thisLevelNumber + 1);
			} else {
				RALVENIXGameConstants.LastUnlockedLevel = Math.Max (RALVENIXGameConstants.LastUnlockedLevel, thisLevelNumber + 1);
				RALVENIXGameConstants.lastUnlockedLevelGA = RALVENIXGameConstants.LastUnlockedLevel;
			}
		}
		// A single save writes the play counter, the First Time key and any reward or unlock made
		// above.
		PlayerPrefs.Save ();
		if (UIManager.ui != null) {
			UIManager.ui.bGameWon = won;
			UIManager.ui.onScreenUIPanel.SetActive (false);
			UIManager.ui.levelEndPanel.SetActive (true);
		}
	}
}
