/*
 * Fetches remote tuning data once per app run and writes it into the static values on
 * RALVENIXGameConstants and into PlayerPrefs. A single persistent instance starts a coroutine that
 * waits for Caching.ready. If the network is reachable, the coroutine downloads JSON from
 * dynamicDataLink with WWW and decodes it with MiniJSON into nested Hashtables. Values come from
 * three places: "result" for the interstitial timer, "result.extras" for coin amounts, URLs, store
 * ordering and revive costs, and "result.prizes" for daily rewards. A numeric setting is
 * overwritten only when its text parses. With no network, a request error or a missing "result",
 * every value keeps what it held before.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RALVENIXDynamic : MonoBehaviour {

	private static RALVENIXDynamic instance;

	void Awake () 
	{
		
		// Standard persistent singleton: the first instance survives scene loads, and any later
		// copy destroys its own GameObject.
		if (instance == null) {
			DontDestroyOnLoad (this.gameObject);
			instance = this;
		} else if(instance != this){
			Destroy(gameObject);
		}
	}

	// Use this for initialization
	void Start() {
		// The download runs as a coroutine, so Start returns at once and the game keeps its
		// default values until the response has been applied.
		StartCoroutine(LoadDynamicData());
	}

	IEnumerator LoadDynamicData()
	{
		// Waits frame by frame until Unity's cache system reports ready before issuing the
		// request.
		while (!Caching.ready)
			yield return null;

        // With no connectivity the coroutine ends at once; nothing is logged and all values stay
        // as they were.
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            WWW req = new WWW (RALVENIXGameConstants.dynamicDataLink);
            // Yielding the WWW object suspends the coroutine until the download finishes or fails.
            yield return req;
            if (req.error == null) {

                // jsonDecode yields a Hashtable for a JSON object. The "as" cast gives null for
                // anything else, and the null check below handles that case.
                Hashtable resp = MiniJSON.jsonDecode (req.text) as Hashtable;

                Hashtable rsl = resp == null ? null : resp ["result"] as Hashtable;

                if (rsl != null) {
                    // Each local starts as the current constant. int.TryParse sets its out
                    // argument to 0 on failure, which is why every assignment back to
                    // RALVENIXGameConstants is guarded by isSuccess. For example, "abc" leaves the
                    // constant unchanged, while " 45 " trims to 45 and is stored.
                    int interstitial_timer = RALVENIXGameConstants.InterstitialTimer;
                    int coin_pack_1 = RALVENIXGameConstants.CoinPack_1;
                    int coin_pack_2 = RALVENIXGameConstants.CoinPack_2;
                    int coin_pack_3 = RALVENIXGameConstants.CoinPack_3;
                    int coin_pack_4 = RALVENIXGameConstants.CoinPack_4;
                    int coin_pack_5 = RALVENIXGameConstants.CoinPack_5;
                    int StarReward_3 = RALVENIXGameConstants.Star_3_CoinsReward;
                    int StarReward_2 = RALVENIXGameConstants.Star_2_CoinsReward;
                    int StarReward_1 = RALVENIXGameConstants.Star_1_CoinsReward;
                    int colorSliderUnlockCoins = RALVENIXGameConstants.colorsliderunlock_coins;
                    int availableCoins = RALVENIXGameConstants.AdditionalGiveAwayCoins;
                    int rewardVideoCoins = RALVENIXGameConstants.RewardVideo_Coins;
                    int unlocFreeDrive = RALVENIXGameConstants.UnlockFreeDrive_Coins;
                    int unlockChallenges = RALVENIXGameConstants.UnlockChallenges_Coins;
                    int unlockNight = RALVENIXGameConstants.UnlockNight_Coins;
                    int roadSignReward = RALVENIXGameConstants.RoadSignsCoinsReward;
                    int roadSignPenalty = RALVENIXGameConstants.RoadSignsCoinsPenalty;
                    int trafficSignalReward = RALVENIXGameConstants.TrafficSignalsCoinsReward;
                    int trafficSignalPanelty = RALVENIXGameConstants.TrafficSignalsCoinsPenalty;
                    int blinkersReward = RALVENIXGameConstants.BlinkersCoinsReward;
                    int blinkersPanelty = RALVENIXGameConstants.BlinkersCoinsPenalty;
                    int seatbeltsReward = RALVENIXGameConstants.PutSeatBeltCoinsReward;
                    int seatbeltsPanelty = RALVENIXGameConstants.PutSeatBeltCoinsPenalty;
                    int inGameBanner = RALVENIXGameConstants.IsInGameBannerOn;
                    int InGameBannerNight = RALVENIXGameConstants.IsInGameBannerNight;
                    int reviveCoins = RALVENIXGameConstants.revive_Coins;
                    int percent1 = RALVENIXGameConstants.percent1;
                    int percent2 = RALVENIXGameConstants.percent2;
                    int percent3 = RALVENIXGameConstants.percent3;
                    int percent4 = RALVENIXGameConstants.percent4;
                    int EngineStartReward = RALVENIXGameConstants.EngineStartReward;
                    int AssetBundleDownloadCarCount = RALVENIXGameConstants.AssetBundleDownloadCarCount;




                    // This is the only top-level key checked for null before ToString, so a
                    // response without interstitial_timer keeps the current timer.
                    if (rsl ["interstitial_timer"] != null) {
                    
                        bool isSuccess = int.TryParse (rsl ["interstitial_timer"].ToString ().Trim (), out interstitial_timer);
                        if (isSuccess) {
                            RALVENIXGameConstants.InterstitialTimer = interstitial_timer;
                        }

                    }

                    // .------extras--------------.//
                    Hashtable ext = rsl ["extras"] as Hashtable;
                    if (ext != null) {
                        // These extras keys are read without a null check. Hashtable returns null
                        // for a missing key, and ToString on it throws, which ends the coroutine.
                        // Every value after the missing key then stays unchanged.
                        bool isSuccess = int.TryParse (ext ["coin_pack_1"].ToString ().Trim (), out coin_pack_1);
                        if (isSuccess)
                            RALVENIXGameConstants.CoinPack_1 = coin_pack_1;
                        isSuccess = int.TryParse (ext ["coin_pack_2"].ToString ().Trim (), out coin_pack_2);
                        if (isSuccess)
                            RALVENIXGameConstants.CoinPack_2 = coin_pack_2;
                        isSuccess = int.TryParse (ext ["coin_pack_3"].ToString ().Trim (), out coin_pack_3);
                        if (isSuccess)
                            RALVENIXGameConstants.CoinPack_3 = coin_pack_3;
                        isSuccess = int.TryParse (ext ["coin_pack_4"].ToString ().Trim (), out coin_pack_4);
                        if (isSuccess)
                            RALVENIXGameConstants.CoinPack_4 = coin_pack_4;
                        isSuccess = int.TryParse (ext ["coin_pack_5"].ToString ().Trim (), out coin_pack_5);
                        if (isSuccess)
                            RALVENIXGameConstants.CoinPack_5 = coin_pack_5;
                        isSuccess = int.TryParse (ext ["threestar_coins"].ToString ().Trim (), out StarReward_3);
                        if (isSuccess)
                            RALVENIXGameConstants.Star_3_CoinsReward = StarReward_3;
                        isSuccess = int.TryParse (ext ["twostar_coins"].ToString ().Trim (), out StarReward_2);
                        if (isSuccess)
                            RALVENIXGameConstants.Star_2_CoinsReward = StarReward_2;
                        isSuccess = int.TryParse (ext ["onestar_coins"].ToString ().Trim (), out StarReward_1);
                        if (isSuccess)
                            RALVENIXGameConstants.Star_1_CoinsReward = StarReward_1;
                        isSuccess = int.TryParse (ext ["colorsliderunlock_coins"].ToString ().Trim (), out colorSliderUnlockCoins);
                        if (isSuccess)
                            RALVENIXGameConstants.colorsliderunlock_coins = colorSliderUnlockCoins;
                        // The server value can only raise AdditionalGiveAwayCoins, never lower it.
                        // With a current value of 500, a server value of 300 leaves it at 500, and
                        // 800 replaces it.
                        isSuccess = int.TryParse (ext ["DefaultCoins_balance"].ToString ().Trim (), out availableCoins);
                        if (isSuccess){
                            if (RALVENIXGameConstants.AdditionalGiveAwayCoins < availableCoins) {
                                RALVENIXGameConstants.AdditionalGiveAwayCoins = availableCoins;
                            }
                        }
                        isSuccess = int.TryParse (ext ["RewardVideo_coins"].ToString ().Trim (), out rewardVideoCoins);
                        if (isSuccess)
                            RALVENIXGameConstants.RewardVideo_Coins = rewardVideoCoins;
                        isSuccess = int.TryParse (ext ["UnlockFreeDrive_coins"].ToString ().Trim (), out unlocFreeDrive);
                        if (isSuccess)
                            RALVENIXGameConstants.UnlockFreeDrive_Coins = unlocFreeDrive;
                        isSuccess = int.TryParse (ext ["UnlockChallenges_coins"].ToString ().Trim (), out unlockChallenges);
                        if (isSuccess)
                            RALVENIXGameConstants.UnlockChallenges_Coins = unlockChallenges;
                        isSuccess = int.TryParse (ext ["UnlockNight_coins"].ToString ().Trim (), out unlockNight);
                        if (isSuccess)
                            RALVENIXGameConstants.UnlockNight_Coins = unlockNight;
                        isSuccess = int.TryParse (ext ["RoadSignsReward_coins"].ToString ().Trim (), out roadSignReward);
                        if (isSuccess)
                            RALVENIXGameConstants.RoadSignsCoinsReward = roadSignReward;
                        isSuccess = int.TryParse (ext ["RoadSignsPenalty_coins"].ToString ().Trim (), out roadSignPenalty);
                        if (isSuccess)
                            RALVENIXGameConstants.RoadSignsCoinsPenalty = roadSignPenalty;
                        isSuccess = int.TryParse (ext ["TrafficSignalReward_coins"].ToString ().Trim (), out trafficSignalReward);
                        if (isSuccess)
                            RALVENIXGameConstants.TrafficSignalsCoinsReward = trafficSignalReward;
                        isSuccess = int.TryParse (ext ["TrafficSignalPenalty_coins"].ToString ().Trim (), out trafficSignalPanelty);
                        if (isSuccess)
                            RALVENIXGameConstants.TrafficSignalsCoinsPenalty = trafficSignalPanelty;
                        isSuccess = int.TryParse (ext ["BlinkersReward_coins"].ToString ().Trim (), out blinkersReward);
                        if (isSuccess)
                            RALVENIXGameConstants.BlinkersCoinsReward = blinkersReward;
                        isSuccess = int.TryParse (ext ["BlinkersPenalty_coins"].ToString ().Trim (), out blinkersPanelty);
                        if (isSuccess)
                            RALVENIXGameConstants.BlinkersCoinsPenalty = blinkersPanelty;
                        isSuccess = int.TryParse (ext ["SeatBeltReward_coins"].ToString ().Trim (), out seatbeltsReward);
                        if (isSuccess)
                            RALVENIXGameConstants.PutSeatBeltCoinsReward = seatbeltsReward;
                        isSuccess = int.TryParse (ext ["SeatBeltPenalty_coins"].ToString ().Trim (), out seatbeltsPanelty);
                        if (isSuccess)
                            RALVENIXGameConstants.PutSeatBeltCoinsPenalty = seatbeltsPanelty;
                        isSuccess = int.TryParse (ext ["EngineStartReward_coins"].ToString ().Trim (), out EngineStartReward);
                        if (isSuccess)
                            RALVENIXGameConstants.EngineStartReward = EngineStartReward;
                        isSuccess = int.TryParse (ext ["InGameBanner"].ToString ().Trim (), out inGameBanner);
                        if (isSuccess)
                            RALVENIXGameConstants.IsInGameBannerOn = inGameBanner;
                        isSuccess = int.TryParse (ext ["InGameBannerNight"].ToString ().Trim (), out InGameBannerNight);
                        if (isSuccess) {
                            RALVENIXGameConstants.IsInGameBannerNight = InGameBannerNight;
                        }
                        isSuccess = int.TryParse (ext ["revive_coins"].ToString ().Trim (), out reviveCoins);
                        if (isSuccess)
                            RALVENIXGameConstants.revive_Coins = reviveCoins;
                        // URLs are stored exactly as received, without Trim.
                        string CityDrivingDynamicLevelDataURL = ext ["city_driving_dynamic_level_data_url"].ToString ();
                        if (CityDrivingDynamicLevelDataURL != null)
                            RALVENIXGameConstants.CityDrivingDynamicLevelDataURL = CityDrivingDynamicLevelDataURL;
                        string MissionDynamicLevelDataURL = ext ["mission_dynamic_level_data_url"].ToString ();
                        if (MissionDynamicLevelDataURL != null)
                            RALVENIXGameConstants.MissionDynamicLevelDataURL = MissionDynamicLevelDataURL;
                        string NightDynamicLevelDataURL = ext ["night_dynamic_level_data_url"].ToString ();
                        if (NightDynamicLevelDataURL != null)
                            RALVENIXGameConstants.NightDynamicLevelDataURL = NightDynamicLevelDataURL;
                        // Unlike the keys around it, grace_message is optional: if it is absent,
                        // the current message is kept.
                        if (ext ["grace_message"] != null) {
                            string message = ext ["grace_message"].ToString ();
                            if (message != null)
                                RALVENIXGameConstants.Grace_plays_message = message;
                        }

                        if (ext ["grace_plays"] != null) {
                            // int.Parse throws on non-numeric text instead of returning false, so
                            // a malformed grace_plays ends the coroutine and the settings below it
                            // are not applied.
                            int value = int.Parse (ext ["grace_plays"].ToString ());
                            RALVENIXGameConstants.Grace_plays = value;
                        }
                        isSuccess = int.TryParse (ext ["percent_1_store"].ToString ().Trim (), out percent1);
                        if (isSuccess)
                            RALVENIXGameConstants.percent1 = percent1;
                        isSuccess = int.TryParse (ext ["percent_2_store"].ToString ().Trim (), out percent2);
                        if (isSuccess)
                            RALVENIXGameConstants.percent2 = percent2;
                        isSuccess = int.TryParse (ext ["percent_3_store"].ToString ().Trim (), out percent3);
                        if (isSuccess)
                            RALVENIXGameConstants.percent3 = percent3;
                        isSuccess = int.TryParse (ext ["percent_4_store"].ToString ().Trim (), out percent4);
                        if (isSuccess)
                            RALVENIXGameConstants.percent4 = percent4;

                        // For each name in originalStoreOrder, the server's integer for that name
                        // is saved in PlayerPrefs under the name itself as the key. Names whose
                        // value does not parse keep their stored value.
                        Hashtable storeOrder = ext ["store_order"] as Hashtable;
                        if (storeOrder != null) {
                            int value = 0;
                            for (int i = 0; i < RALVENIXGameConstants.originalStoreOrder.Length; i++) {
                                isSuccess = int.TryParse (storeOrder [RALVENIXGameConstants.originalStoreOrder [i]].ToString ().Trim (), out value);
                                if (isSuccess)
                                    PlayerPrefs.SetInt (RALVENIXGameConstants.originalStoreOrder [i], value);
                            }
                        }

                        Hashtable interimScreenUpsellOrder = ext ["interim_store_order"] as Hashtable;
                        if (interimScreenUpsellOrder != null) {
                            // Inverts the server's name-to-position map into a position-to-name
                            // array. If the name in slot i maps to 2, it lands at value[2].
                            // Positions must be 0 to 6 and distinct: a value outside that range
                            // throws, and a repeat leaves some slot null.
                            string[] value = new string[7];
                            for (int i = 0; i < 7; i++) {
                                int order = int.Parse (interimScreenUpsellOrder [RALVENIXGameConstants.IntermScreenStoreUpsellOrder [i]].ToString ().Trim ());
                                value [order] = RALVENIXGameConstants.IntermScreenStoreUpsellOrder [i];
                            }
                            // The reordered array replaces the constant. Because the same seven
                            // names are only rearranged, the next run still finds each name as a
                            // key.
                            RALVENIXGameConstants.IntermScreenStoreUpsellOrder = value;
                            for (int i = 0; i < 7; i++) {
                                // Logs the resulting upsell order, one entry per line.
                                print ("Store upsell order - " + RALVENIXGameConstants.IntermScreenStoreUpsellOrder [i]);
                            }
                        }

                        //Store the intermscreen car price range.
                        int value1 = 2000;
                        // This reset is needed because TryParse writes 0 to value1 on failure. The
                        // price range is therefore always assigned: the parsed value, or 2000.
                        if (!int.TryParse (ext ["interim_price_range"].ToString ().Trim (), out value1))
                            value1 = 2000;
                        RALVENIXGameConstants.InterimScreenCarPriceRange = value1;

                        //to get the revive coins 
                        Hashtable revive_coins_exp = ext ["revive_coins_exp"] as Hashtable;
                        if (revive_coins_exp != null) {
                            // Reads keys revive_1 through revive_N, where N is the length of the
                            // existing revive_coins_exp array, and saves them under the
                            // PlayerPrefs key "ReviveCoins". Convert.ToInt16 throws on text that
                            // is non-numeric or outside the short range of -32768 to 32767.
                            int[] value = new int[RALVENIXGameConstants.revive_coins_exp.Length];
                            for (int i = 0; i < RALVENIXGameConstants.revive_coins_exp.Length; i++) {
                                string s = revive_coins_exp ["revive_" + (i + 1)].ToString ();
                                if (s != null)
                                    value [i] = System.Convert.ToInt16 (s);
                            }
                            // Only PlayerPrefs is written here;
                            // RALVENIXGameConstants.revive_coins_exp itself is left as it was.
                            PlayerPrefsX.SetIntArray ("ReviveCoins", value);
                        }

                        //To download car count.
                        isSuccess = int.TryParse (ext ["AssetBundleDownloadCarCount"].ToString ().Trim (), out AssetBundleDownloadCarCount);
                        // Applied last among the extras, so any throwing key above prevents this
                        // count from being updated.
                        if (isSuccess)
                            RALVENIXGameConstants.AssetBundleDownloadCarCount = AssetBundleDownloadCarCount;
                    }


                    //---- .-----daily rewards------.//
                    Hashtable prz = rsl ["prizes"] as Hashtable;
                    if (prz != null) {
                        Hashtable dailyreward = prz ["dailyrewards"] as Hashtable;
                        // Day keys run from day1 to dayN, with N taken from the length of the
                        // local dailyRewards array. Each entry is kept as a string and saved under
                        // "DailyRewards". If dailyrewards or any day key is missing, ToString on
                        // null throws.
                        string[] value = new string[RALVENIXGameConstants.dailyRewards.Length];
                        for (int i = 0; i < RALVENIXGameConstants.dailyRewards.Length; i++) {
                            string s = dailyreward ["day" + (i + 1)].ToString ();
                            if (s != null)
                                value [i] = s;
                        }
                        PlayerPrefsX.SetStringArray ("DailyRewards", value);

                        // Built the same way as the main table, sized from dailyRewards_alternate
                        // and saved under "DailyRewardsAlternate". It is written only if the main
                        // table was saved without throwing.
                        Hashtable dailyrewardAlternate = prz ["dailyrewards_alternate"] as Hashtable;
                        string[] value1 = new string[RALVENIXGameConstants.dailyRewards_alternate.Length];
                        for (int i = 0; i < RALVENIXGameConstants.dailyRewards_alternate.Length; i++) {
                            string s = dailyrewardAlternate ["day" + (i + 1)].ToString ();
                            if (s != null)
                                value1 [i] = s;
                        }
                        PlayerPrefsX.SetStringArray ("DailyRewardsAlternate", value1);
                    }
                }

            }
            else {
                // A failed request is only logged; no retry happens, and every value keeps its
                // current setting for this run.
                Debug.Log (req.error);
            }
        }
	}
}
