using UnityEngine;

// The game's ads: an interstitial at most once per InterstitialTimer seconds, none after no-ads or the mega pack;
// a rewarded video asked for from the store pays RewardVideo_Coins when the ad SDK reports it watched.
public static class RALVENIXAdHelper {

	static float lastInterstitialTime = float.MinValue;

	static RALVENIXAdHelper ()
	{
		MoPubManager.onRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedReward;
	}

	static void OnRewardedVideoReceivedReward (string adUnitId, string label, float amount)
	{
		if (!RALVENIXGameConstants.isRewardFromStore)
			return;
		RALVENIXGameConstants.isRewardFromStore = false;
		Prime31.P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance () + RALVENIXGameConstants.RewardVideo_Coins);
		PlayerPrefs.Save ();
	}

	public static void CheckForInterstitial ()
	{
		if (RALVENIXGameConstants.NoAdsPurchased || RALVENIXGameConstants.ComboPurchased)
			return;
		if (Application.internetReachability == NetworkReachability.NotReachable)
			return;
		if (Time.realtimeSinceStartup - lastInterstitialTime < RALVENIXGameConstants.InterstitialTimer)
			return;
		lastInterstitialTime = Time.realtimeSinceStartup;
		MoPub.showInterstitialAd (DeviceSize.isPhone () ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
	}

	public static void ShowRewardedVideo ()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			Prime31.EtceteraAndroid.showAlert ("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			return;
		}
		MoPub.showRewardedVideo (DeviceSize.isPhone () ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
	}
}
