using UnityEngine;

// The game's ads: an interstitial at most once per InterstitialTimer seconds, none after no-ads or the mega pack;
// a rewarded video pays RewardVideo_Coins when it has been watched.
public static class RALVENIXAdHelper {

	static float lastInterstitialTime = float.MinValue;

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
