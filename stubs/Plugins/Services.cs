// Stand-in for sign-in and achievements (Google Play Games, GameServicesHelper): never signed in; what is asked is logged.
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;
		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform ()); } }
		public static PlayGamesPlatform Activate () { return Instance; }
		public bool IsAuthenticated () { return false; }
	}
}

public static class GameServicesHelper
{
	public static bool shouldShowAchievement;
	public static int SignInRequests;
	/// <summary>Achievement ids asked to be unlocked, in order (none unlock: nobody is signed in).</summary>
	public static List<string> AchievementRequests = new List<string> ();
	public static void authenticate () { SignInRequests++; Debug.Log ("[games] sign-in asked: not available"); }
	public static bool isAuthenticated () { return false; }
	public static void showAchievements () { Debug.Log ("[games] achievements asked: not signed in"); }
	public static void UnlockAchievements (string achievementId) { AchievementRequests.Add (achievementId); Debug.Log ("[games] achievement " + achievementId); }
}
