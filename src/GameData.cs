/*
 * Holds static game-wide flags and per-level play state such as the win flag, score and
 * checkpoints. Only `shouldAttemptLogin` is persisted, as a 1 or 0 PlayerPrefs int without an
 * explicit Save.
 */
using UnityEngine;

public class GameData : MonoBehaviour
{
	public const string gameVersion = "1.5";
	public const string pnsID = "76";
	public const string pnsEnvironment = "production";
        public static string requestURL = "http://s01.game-init.example/games/init?game_id=hop_android_combined";
    public static int level = 1;
		
		public static bool shouldAttemptLogin {
		get {
			return PlayerPrefs.GetInt ("shouldAttemptLogin", 0) == 1;
		}
		set {
			PlayerPrefs.SetInt ("shouldAttemptLogin", value ? 1 : 0);
		}
	}
	public static bool isURLOpened;
	public static  bool isBadgeClicked;
	//Game play data

	public static int InterstitFreq;
	public static bool levelWon;
		public static bool canPark = true;
		public static int currentLevel;
		public static int score;
		public static int checkpoints;
		public static int mode;
		public static string reasonToLose;
		public static string currentScreen;
		void Awake ()
		{
				
				
		}

	
		/// <summary>
		/// Resets the win flag and turns parking off. Note that `canPark` starts as true, but after
		/// this call it stays false until something sets it again.
		/// </summary>
		public static void ClearLevelData ()
		{
				levelWon = false;
				canPark = false;


		}

	public static void LoadLevelData(){
		
	}

}
