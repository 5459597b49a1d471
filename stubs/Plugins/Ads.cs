// Stand-in for the MoPub ad SDK: no ads are shown, so no video is ever reported watched; the banners asked for are recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum MoPubAdPosition { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }

public static class MoPub
{
	/// <summary>Banner ids and whether each is showing.</summary>
	public static Dictionary<string, bool> Banners = new Dictionary<string, bool> ();
	public static void createBanner (string adUnitId, MoPubAdPosition position) { Banners[adUnitId ?? ""] = true; Debug.Log ("[ads] banner " + adUnitId + " at " + position); }
	public static void showBanner (string adUnitId, bool shouldShow) { if (Banners.ContainsKey (adUnitId ?? "")) Banners[adUnitId ?? ""] = shouldShow; }
	public static void destroyBanner (string adUnitId) { Banners.Remove (adUnitId ?? ""); }
	public static void showInterstitialAd (string adUnitId) { Debug.Log ("[ads] interstitial " + adUnitId); }
	public static void showRewardedVideo (string adUnitId) { Debug.Log ("[ads] rewarded video " + adUnitId); }
}

public static class MoPubManager
{
	/// <summary>A rewarded video watched to its end: ad unit, reward label and amount.</summary>
	public static event Action<string, string, float> onRewardedVideoReceivedRewardEvent;
}
