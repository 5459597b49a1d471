/*
 * Holds the driving game's shared settings and persisted player data in one MonoBehaviour that
 * lives across scene loads. On the first Awake the component registers itself as `constants`,
 * tunes frame rate and quality, and measures the screen. Most values are static properties backed
 * by PlayerPrefs keys, and each setter saves to disk right away. Helper methods classify the
 * Android device by screen size, check connectivity, and open the notification and review pop-ups.
 */
using UnityEngine;


public class GameConstants : MonoBehaviour
{
	public static int gamesPlayed = 0;
	public static int InterstitFreq = 3;
	/// <summary>
	/// `Parking` reuses the value of `Parking_garage`, so numbering carries on from there.
	/// Licence_test is 0, Parking_garage and Parking are both 1, and Car_test is 2.
	/// </summary>
	public enum Modes
	{
		Licence_test,
		Parking_garage,
		Parking = Parking_garage,
		Car_test,
		City_test,
		Snow,
		Rain,
		Road_Signs,
		Free,
		New_City1,
		New_City2,
		New_City3
	}
	public static bool isAndroidPhone = false;

	public static int themeNumber = 0;
	public static int totalStars = 0;
	public static string AppId = "YOUR_APP_ID";
	public static string fromScreen = string.Empty;
	public static bool showtick = false;
	public static string curentmode = string.Empty;
	public Modes currentMode;
	public FreeMode.modes freeMode;

	public enum Scenes
	{
		MAIN_MENU,
		LEVEL_SELECT,
		CAR_SELECT,
		MODE_SELECT,
		FREE,
		INTRO
	}
	public static float tiltSensitivity = 1;

	public static bool comingFromCarUnlockPopUp = false;
	public static int carCounterOverride = 0;

	public Scenes currentScene;

	public enum Scenario
	{
		Night,
		Day,
		open,
		None
	}
	public Scenario currentScenario;

	public static GameConstants constants;

	public static bool isIntroStarted;

	public static bool isURLOpened;
	public static bool isBadgeClcked;
	bool isIPhone4;
	AsyncOperation loadLevl;
	public static int money;

	//player stats
	[HideInInspector]
	public Vector3 playerPos;
	[HideInInspector]
	public Vector3 playerRot;
	[HideInInspector]
	public bool keepPlayerStats;
	[HideInInspector]
	public Vector3 cameraPos;
	[HideInInspector]
	public Vector3 cameraRot;
	[HideInInspector]
	public Vector3 playerVelocity;
	public static int popupNumber;
	public string _currentMode = string.Empty;
	
	//CARS<SPECS>
	[HideInInspector]
	public int[] starsRequiredToUnlockCars;
	[HideInInspector]
	public int[] speeds;
	[HideInInspector]
	public int[] healths;
	public static string feedback_string = string.Empty;
	public int isReviveOnFromServer = 1;
	//CARS</SPECS>
	public static bool isReviveOn;

	/// <summary>
	/// Only the first instance survives a scene change. A later copy destroys its own GameObject
	/// and returns early, so the session count is not bumped twice and the quality settings are not
	/// applied twice.
	/// </summary>
	void Awake ()
	{

		if (constants == null) {
			DontDestroyOnLoad (gameObject);
			constants = this;
		} else if (constants != this) {
			Destroy (gameObject);
			return;
		}
		
		// Sensitivity falls back to 1 when no value has been stored yet.
		tiltSensitivity = PlayerPrefs.GetFloat ("sensitivity", 1);
		Application.targetFrameRate = 30;
		// Counts app sessions. On the first launch the stored count goes from the default 0 to 1.
		int _sessioncount = PlayerPrefs.GetInt ("sessioncount", 0);
		PlayerPrefs.SetInt ("sessioncount", _sessioncount + 1);
		//CARS
		speeds = new int[] {
			2,
			2,
			3,
			2,
			4,
			3,
			4,
			4,
			3,
			3,
			3,
			2,
			2,
			3,
			5,
			5,
			4,
			3,
			3,
			3,
			4,
			3,
			4,
			3,
			5,
			4,
			5,
			5,
			3,
			5,
			5,
			5,
			5,
			5
		};

		isAndroidPhone = IsAndroidPhone ();
		print ("degrading quality settings... --------------------------------------------->>>>>");

		// `systemMemorySize` is in megabytes. Devices with more than 1025 MB get quality level 5,
		// and all others get level 0. The second argument also applies the expensive settings.
		if (SystemInfo.systemMemorySize > 1025) {
			QualitySettings.SetQualityLevel (5, true);

		} else {
			QualitySettings.SetQualityLevel (0, true);
		}
		// Pixels divided by DPI gives inches per side, and the diagonal follows by Pythagoras. For
		// example, 1080/400 = 2.7 and 1920/400 = 4.8 give sqrt(7.29 + 23.04) ≈ 5.51 inches.
		screenWidth = DisplayMetricsAndroid.WidthPixels / DisplayMetricsAndroid.XDPI;
		screenHeight = DisplayMetricsAndroid.HeightPixels / DisplayMetricsAndroid.YDPI;
		androidDevSize = Mathf.Sqrt (Mathf.Pow (screenWidth, 2) + Mathf.Pow (screenHeight, 2));

	}






	/*
	 * STATS AND STATS RELATED EVENTS/CALLBACKS
	 */
	public static int collectedStars {
		get {
			return PlayerPrefs.GetInt ("coll stars", 0);
		}
		set {
			PlayerPrefs.SetInt ("coll stars", value);
			PlayerPrefs.Save ();
		}
	}

	public static int OfferwallStars {
		get {
			return PlayerPrefs.GetInt ("offerwall stars", 0);
		}
		set {
			PlayerPrefs.SetInt ("offerwall stars", value);
			PlayerPrefs.Save ();
		}
	}

	/// <summary>
	/// Reads the stored count, defaulting to 0, and copies it into the static `gameplayCount`. It
	/// then writes the same value back unchanged and returns it.
	/// </summary>
	public int _gamePlayCount {
		get {			
			int n = PlayerPrefs.GetInt ("gameplaycount");
			gameplayCount = n;
			PlayerPrefs.SetInt ("gameplaycount", gameplayCount);
			return gameplayCount;
		}
	}


	// Use this for initialization
	void Start ()
	{
		authenticated = false;

		PlayerPrefs.SetString ("userid", SystemInfo.deviceUniqueIdentifier);
	}


	void OnDisable ()
	{
	}

	/// Monovar: dyanamic_ads-1 and static_ads-0
	public static int dynamic_ads = 0;

	void playerAuthenticated ()
	{
		if (!authenticated) {
			authenticated = true;
		}
	}
	void OnEnable ()
	{
		externalLinkclicked = false;
	}
	/// <summary>
	/// Losing focus sets `externalLinkclicked` to true, and regaining focus clears it. OnEnable
	/// also resets it to false.
	/// </summary>
	void OnApplicationFocus (bool focus)
	{
		if (!focus) {
			externalLinkclicked = true;
		} else {
			externalLinkclicked = false;
		}
	}

	public static int camCounter{
		get{
			return PlayerPrefs.GetInt ("cam", 0);
		}
		set{
			PlayerPrefs.SetInt("cam",value);
			PlayerPrefs.Save();
			}
		}
	public static int RewardedStars {
		get {
			return PlayerPrefs.GetInt ("rewardedStars", 5);
		}
		set {
			PlayerPrefs.SetInt ("rewardedStars", value);
			PlayerPrefs.Save ();
		}
	}

		public static string feedbackstring{
			get {
				return PlayerPrefs.GetString ("feedbacktext", "LIKE THE GAME?\nTELL US MORE!");
			}
			set{
				PlayerPrefs.SetString("feedbacktext",value);
				PlayerPrefs.Save();
			}
		}

	/// <summary>
	/// Recomputes the screen diagonal and stores it in the shared static fields. A diagonal of 6
	/// inches or less counts as a phone, so the 5.51-inch example returns true.
	/// </summary>
	public static bool IsAndroidPhone ()
	{
		screenWidth = DisplayMetricsAndroid.WidthPixels / DisplayMetricsAndroid.XDPI;
		screenHeight = DisplayMetricsAndroid.HeightPixels / DisplayMetricsAndroid.YDPI;
		androidDevSize = Mathf.Sqrt (Mathf.Pow (screenWidth, 2) + Mathf.Pow (screenHeight, 2));
		if (androidDevSize > 6)
			return false;

		return true;
	}

	public static int StarsRespawnTime{
		get{
			return PlayerPrefs.GetInt("starRespawn",5);
		}
		set{
			PlayerPrefs.SetInt("starRespawn",value);
			PlayerPrefs.Save();
		}
	}

	public static int StarSelfDestructTime{
		get{
			return PlayerPrefs.GetInt ("starSelfDestruct",15);
		}
		set{
			PlayerPrefs.SetInt("starSelfDestruct",value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Reads the diagonal last stored by IsAndroidPhone or Awake. Every comparison is strict, so a
	/// diagonal of exactly 6 or 8, or of 11 and above, falls through to the last return.
	/// </summary>
	public static string androidDevType(){
		if (androidDevSize > 6 && androidDevSize < 8)
			return "androidTAB7inches";

		if (androidDevSize > 8 && androidDevSize < 11)
			return "androidTAB10inches";

		if (androidDevSize < 6)
			return "androidPhone";


		return "checkforkindle";
	}
	public static int instructor{
		get{
			return PlayerPrefs.GetInt ("instructor", -1);
		}
		set{
			PlayerPrefs.SetInt ("instructor", value);
			PlayerPrefs.Save ();
		}
		}
	/// <summary>
	/// Any reachability other than NotReachable, whether Wi-Fi or carrier data, counts as
	/// connected. When offline, the user sees a native alert before false is returned, so callers
	/// need not show their own message.
	/// </summary>
	public static bool isNetConnected ()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
			return true;

		Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
		return false;
	}
	public static int citydamage = 0;
	public static int signaldemage = 0;
	public static int gameplayCount = 0;
	/// <summary>
	/// This and the following bool properties are stored as 1 or 0 ints. The defaults are true here
	/// and for `isBannerOnFromBack` and `ShowNewChapterBlip`, and false for `ShowNewxCarBlip` and
	/// `ComboPurchased`.
	/// </summary>
	public static bool dynamic_rateus{
		get{
			return PlayerPrefs.GetInt("dynamic_rateus",1)==1;
		}
		set{
			PlayerPrefs.SetInt("dynamic_rateus",value?1:0);
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Marks that the rate prompt has been shown before asking for a review. This key is set
	/// without an explicit Save.
	/// </summary>
	public static void ShowRateUsPopUp(){
		PlayerPrefs.SetInt("OnceRatePopedUp",1);
		Debug.Log("rate is pop up cam,e hehehehehe");
		Prime31.EtceteraAndroid.askForReview(0,1,24,"Enjoyed Playing High School Driving Test ?","Please rate us!",false);
	}
	public static int dynamicRateUs = 0;
	public static bool isBannerOnFromBack{
		get{
			return PlayerPrefs.GetInt("BannerOnBack",1)==1;
		}
		set{
			PlayerPrefs.SetInt("BannerOnBack",value?1:0);
			PlayerPrefs.Save();
		}
	}

	public static bool ShowNewxCarBlip{
		get{
			return PlayerPrefs.GetInt("ShowNewxCarBlip",0)==1;
		}
		set{
			PlayerPrefs.SetInt("ShowNewxCarBlip",value?1:0);
			PlayerPrefs.Save();
		}
	}
	public static bool ShowNewChapterBlip{
		get{
			return PlayerPrefs.GetInt("ShowNewChapterBlip",1)==1;
		}
		set{
			PlayerPrefs.SetInt("ShowNewChapterBlip",value?1:0);
			PlayerPrefs.Save();
		}
	}
		public static bool ComboPurchased{
				get{
				return PlayerPrefs.GetInt("Combo",0)==1?true:false;
				}
				set{
				PlayerPrefs.SetInt("Combo",value==true?1:0);
				PlayerPrefs.Save();
				}
				}
	
			public static bool isRestoring = false;
			public void RestorePurchases(){
			}

//fail callBacks
void OnRestorePurchasesFailed( string errMessage ) {
		}
		void OnRestorePurchasesComplete() {
				Debug.Log("Store Kit : Restoring complete1" );
}
	private void ComboPurchaseSuccess(){

				ComboPurchased =true;
				
}

	/*
	 * NOTIFICATION
	 */
	public static string currentNotificationText = string.Empty;
	public static string newCarAvailable = "You have unlocked a new car!";
	public static string newChapterAvailabel = "You have unlocked a new chapter!";
	public static bool homeFromLevelEnd = false;

	/// <summary>
	/// Loads the notification scene on top of the current one and stores the message in the static
	/// `currentNotificationText`. The message stays there until it is overwritten.
	/// </summary>
	public void ShowNotification (string str)
	{
		Application.LoadLevelAdditive ("CarUnlocked");
		currentNotificationText = str;
	}

	public void ShowNotificationChapter (string str)
	{
		Application.LoadLevelAdditive ("ChapterUnlocked");
		currentNotificationText = str;
	}

	public void OnGameCenter ()
	{
		if (isNetConnected ()) {
		}
	}

	/// <summary>
	/// These multipliers are indexed by car. The reverse table matches the forward one except at a
	/// few indices; for example, index 13 is 1 forward and 1.4 in reverse, and index 18 is 1.1
	/// forward and 1.5 in reverse.
	/// </summary>
	[HideInInspector]
	//CARS<SPECS>
	public static float[] carSpeeds ={1,1,1.3f,1,1.7f,1.3f,1.6f,1.6f,1.1f,1.4f,1.3f,1,1,1,2,2,1.5f,1.1f,1.1f,1.3f,1.2f,1.3f,1.9f,1,2,1.9f,2.1f,2.1f,1.2f,2.5f,2.5f,2.5f,2.5f};
	
	[HideInInspector]
	public static float[] carSpeedsReverse ={1,1f,1.3f,1,1.7f,1.3f,1.6f,1.6f,1.1f,1.4f,1.3f,1,1,1.4f,2,2,1.5f,1.1f,1.5f,1.3f,1.2f,1.3f,1.9f,1,2,1.9f,2.1f,2.1f,1.2f,2.5f,2.5f,2.5f,2.5f};
	public static int restartCount=0;
	public static int maxRestartForNextEnable=1;
	/// <summary>
	/// These plain statics use the same numbers as the defaults of the PlayerPrefs-backed
	/// `StarsRespawnTime`, `StarSelfDestructTime` and `RewardedStars`, but they are separate values
	/// and are never persisted.
	/// </summary>
	public static int starRespawnTime=5; //total star respawn time
	public static int starSelfDestructTime=15; //total star self destruct time
	public static int rewardedStars=5; //stars get on full completion
	public static bool lowEnd=true;
	public static bool highEnd=true;
	private bool authenticated;
	private bool externalLinkclicked;
	private static float screenWidth;
	private static float screenHeight;
	public static double androidDevSize;
	private bool restoredItem;
	public int isBannerFromServer = 1;
}
