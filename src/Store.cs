/*
 * Runs the store screen. On start it shows a banner ad and moves the seven offer panels into saved
 * slots. It then fills the coin, price and percentage labels from RALVENIXGameConstants and
 * disables the buttons for offers already bought. Each buy button checks network reachability and
 * passes a product ID to the Prime31 IAP purchase call. The success callback logs GAHelper events,
 * credits coins or unlocks content, and refreshes the labels. OnEnable and OnDisable keep the
 * shared isStoreLoaded flag that BackButton reads to choose between unloading this additive scene
 * and loading a level select scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Prime31;
/// <summary>
/// Fields are assigned in the inspector, and Start dereferences most of them without null checks,
/// so an unassigned label or button throws there before any later setup runs.
/// </summary>
public class Store : MonoBehaviour {

    /// <summary>
    /// Shows the coins granted for one rewarded video as a plain ToString, while the five paid pack
    /// labels below go through ConvertNumber for digit grouping.
    /// </summary>
    public Text rewardedCoinPack;
    public Text coinPack_1;
    public Text coinPack_2;
    public Text coinPack_3;
    public Text coinPack_4;
    public Text coinPack_5;

    /// <summary>
    /// Price labels for the paid offers, filled from the *_IAP strings in Start; localizedCombo
    /// switches to "Purchased" when the combo is owned or bought here.
    /// </summary>
    public Text LocalizedCoinPack1;
    public Text LocalizedCoinPack2;
    public Text LocalizedCoinPack3;
    public Text localizedCombo;
    public Text LocalizedCoinPack4;
    public Text LocalizedCoinPack5;

    /// <summary>
    /// Update shows or hides this every frame from the shared CarUnlockBlip flag, so other scenes
    /// can change the flag and the store follows it.
    /// </summary>
    public GameObject CarUnlockBlip;

    /// <summary>
    /// Only Start can switch this on; Update can only switch it off, so once hidden it stays hidden
    /// until Start runs again.
    /// </summary>
    public GameObject dailyRewardBlip;


    /// <summary>
    /// Start hides this only when DateMaster reports 30 or more days and DailyRewardAvailable
    /// returns false; otherwise its inspector state is kept.
    /// </summary>
    public  GameObject dailyRewardButton;

    /// <summary>
    /// Update rewrites this every frame from ScoreManager, so the writes in the purchase callbacks
    /// matter only for the frame they happen in.
    /// </summary>
    public Text TotalCoins;
	/// <summary>
	/// Gets one of four sprites picked at random in Start through GetSpriteFromResources.
	/// </summary>
	public Image CarOnGarageBtn;

    public Button ComboButton;
    public GameObject dealsButton;

    /// <summary>
    /// Holds the no-ads price text, or "Purchased" once no-ads, the first deal or the combo is
    /// owned.
    /// </summary>
    public Text removeAdsValue;
    public Button removeAdsButton;

    /// <summary>
    /// Start hides this when the saved currentDay is past 29 or when the device has no network.
    /// </summary>
    public GameObject giftButton;

    //Text
    public Text percent1Text;
    public Text percent2Text;
    public Text percent3Text;
    public Text percent4Text;

    /// <summary>
    /// Shows the total number of cars in CarDynamicData, not the number unlocked.
    /// </summary>
    public Text carCountText;

    //Rect Transforms of the store items
    public RectTransform budget;
    public RectTransform steal;
    public RectTransform bestBuy;
    public RectTransform mustHave;
    public RectTransform hotDeal;
    public RectTransform essential;
    public RectTransform bargain;

    //For swap
    Vector2[] originalPositions;

    /// <summary>
    /// Sets the shared flag while this component is enabled; BackButton reads it to decide whether
    /// the store is an additive scene it can unload.
    /// </summary>
    void OnEnable()
    {
        RALVENIXGameConstants.isStoreLoaded = true;
    }

    /// <summary>
    /// Clears the flag when the component is disabled or destroyed, so code outside the store sees
    /// that the store is gone.
    /// </summary>
    void OnDisable()
    {
        RALVENIXGameConstants.isStoreLoaded = false;
    }



    /// <summary>
    /// Formats with digit grouping and no decimals, e.g. 12500 becomes "12,500" and 0 becomes "0";
    /// the separator follows the current culture.
    /// </summary>
    string ConvertNumber(int num)
    {
        return System.Convert.ToDecimal(num).ToString("#,##0");
    }


    void Start () {

        // Picks the phone or tablet banner ID by device size and passes false as the second
        // argument; BackButton passes false or true depending on the scene it returns to.
        MoPub.showBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, false);

        RALVENIXGameConstants.isStoreOpen = true;

        // Snapshots the inspector positions of the seven panels before any are moved, so every
        // saved index refers to an original layout slot and not to a position already swapped this
        // session.
        originalPositions = new Vector2[] {budget.anchoredPosition,steal.anchoredPosition, bestBuy.anchoredPosition, mustHave.anchoredPosition,hotDeal.anchoredPosition, essential.anchoredPosition, bargain.anchoredPosition };

        // The saved layout is applied only when the "budget" key exists. The other keys are read
        // with GetInt, which returns 0 when missing. Example: budget = 2 puts the budget panel
        // where bestBuy was laid out. Saved values must lie in 0 to 6, or indexing
        // originalPositions throws.
        if (PlayerPrefs.HasKey("budget"))
        {
            budget.anchoredPosition = originalPositions[PlayerPrefs.GetInt("budget")];
            steal.anchoredPosition = originalPositions[PlayerPrefs.GetInt("steal")];
            bestBuy.anchoredPosition = originalPositions[PlayerPrefs.GetInt("bestBuy")];
            mustHave.anchoredPosition = originalPositions[PlayerPrefs.GetInt("mustHave")];
            hotDeal.anchoredPosition = originalPositions[PlayerPrefs.GetInt("hotDeal")];
            essential.anchoredPosition = originalPositions[PlayerPrefs.GetInt("essential")];
            bargain.anchoredPosition = originalPositions[PlayerPrefs.GetInt("bargain")];
        }

        // With 25 cars in SortedDynamicCars this reads "ALL 25 CARS".
        carCountText.text = "ALL " + CarDynamicData.carDynamicData.SortedDynamicCars.Count + " CARS";

        print("is store loaded: " + RALVENIXGameConstants.isStoreLoaded);
        // Random.Range with int arguments excludes the upper bound, so the name is "1", "2", "3"
        // or "4"; a texture with each of these names must exist in a Resources folder.
        CarOnGarageBtn.sprite = GetSpriteFromResources(UnityEngine.Random.Range(1, 5).ToString());

        TotalCoins.text = ScoreManager.GetCoinBalance().ToString();
        // This value is overwritten just below by the no-ads and combo checks; it only stands when
        // neither branch changes it.
        removeAdsValue.text = RALVENIXGameConstants.NOADS;

        rewardedCoinPack.text = RALVENIXGameConstants.RewardVideo_Coins.ToString ();
        coinPack_1.text = ConvertNumber(RALVENIXGameConstants.CoinPack_1);
        coinPack_2.text = ConvertNumber(RALVENIXGameConstants.CoinPack_2);
        coinPack_3.text = ConvertNumber(RALVENIXGameConstants.CoinPack_3);
        coinPack_4.text = ConvertNumber(RALVENIXGameConstants.CoinPack_4);
        coinPack_5.text = ConvertNumber(RALVENIXGameConstants.CoinPack_5);

        // Appends a percent sign to each raw value, e.g. 30 becomes "30%".
        percent1Text.text = RALVENIXGameConstants.percent1+ "%";
        percent2Text.text = RALVENIXGameConstants.percent2 + "%";
        percent3Text.text = RALVENIXGameConstants.percent3 + "%";
        percent4Text.text = RALVENIXGameConstants.percent4 + "%";

        LocalizedCoinPack1.text = RALVENIXGameConstants.Coin_Pack_1_IAP;
        LocalizedCoinPack2.text = RALVENIXGameConstants.Coin_Pack_2_IAP;
        LocalizedCoinPack3.text = RALVENIXGameConstants.Coin_Pack_3_IAP;
        LocalizedCoinPack4.text = RALVENIXGameConstants.Coin_Pack_4_IAP;
        LocalizedCoinPack5.text = RALVENIXGameConstants.Coin_Pack_5_IAP;

        // Either the no-ads purchase or the first deal counts as owning ad removal, so both lock
        // the no-ads button.
        if (RALVENIXGameConstants.NoAdsPurchased || RALVENIXGameConstants.Deal1Purchased)
        {
            removeAdsValue.text = "Purchased";
            removeAdsButton.interactable = false;
        }
        else
        {
            removeAdsButton.interactable = true;
            removeAdsValue.text = RALVENIXGameConstants.NOADS;
        }

        // Runs after the no-ads check, so owning the combo forces the no-ads button to "Purchased"
        // and non-interactable even when the check above had enabled it.
        if (RALVENIXGameConstants.ComboPurchased) {
            localizedCombo.text = "Purchased";
            ComboButton.interactable = false;

            removeAdsValue.text = "Purchased";
            removeAdsButton.interactable = false;

        } else {
            localizedCombo.text = RALVENIXGameConstants.Combo_Pack_IAP;
            ComboButton.interactable = true;
        }

        // Day values 0 to 29 keep the gift button; 30 and above hide it. The reachability check
        // below can also hide it, and neither check ever shows it again.
        if (PlayerPrefs.GetInt ("currentDay") > 29) {
            giftButton.SetActive(false);
        }

        if (Application.internetReachability == NetworkReachability.NotReachable) {
            giftButton.SetActive(false);
        }

        // Both conditions must hold: before day 30 the daily reward button always stays as laid
        // out, whatever the reward state.
        if (DateMaster.instance.returnDays () >= 30) {
            if (!RALVENIXGameConstants.DailyRewardAvailable ()) {
                dailyRewardButton.SetActive (false);
            }
        }

        // Mirrors isRewardAvailable into the blip once at start; afterwards only Update can change
        // it, and only to off.
        if (RALVENIXGameConstants.isRewardAvailable)
        {
            dailyRewardBlip.SetActive(true);
        }
        else
        {
            dailyRewardBlip.SetActive(false);
        }


    }

    /// <summary>
    /// Logs the count of ads watched and the last unlocked level against the current coin balance,
    /// then requests a rewarded video.
    /// </summary>
    public void WatchVideoBtn() {
        GAHelper.LogEvent ("Get IAP 1", "VideoWatched", RALVENIXGameConstants.NoOFAdsWatchedForCoins.ToString(), 1);
        GAHelper.LogEvent ("Get IAP 1", RALVENIXGameConstants.lastUnlockedLevelGA.ToString (), ScoreManager.GetCoinBalance().ToString(), 1);
        GAHelper.LogRichEvent ("Get IAP 1");
        // Set before the video is requested, so the flag is already true when the ad helper runs
        // and after the video ends.
        RALVENIXGameConstants.isRewardFromStore = true;
        RALVENIXAdHelper.ShowRewardedVideo();
    }

    // TO COLLECT PAID COINS
    public void BuyCoinPack_1() {

            // Without network this shows a native alert through EtceteraAndroid and never calls
            // the store, so no GAHelper events are logged either.
            if (Application.internetReachability != NetworkReachability.NotReachable) {
                GAHelper.LogEvent("Get IAP Budget", "Tapped");
                GAHelper.LogRichEvent("Get IAP Budget");

                // The purchase result arrives later in this callback. The coin grant happens only
                // inside it, so closing the store before it fires leaves the callback writing to
                // labels of a disabled or unloaded scene.
                IAP.purchaseConsumableProduct ("com.ralnovan.da.pack1", (didSucceed, error) => {
                    Debug.Log ("Purchasing: com.ralnovan.da.pack1");

                    // The parenthesized test is true for every value of error (null, empty or
                    // not), so this branch is taken exactly when didSucceed is false; every other
                    // result goes to the grant path.
                    if (!didSucceed && (error != string.Empty || string.IsNullOrEmpty (error))) {
                        Debug.Log ("Purchase Error: " + error);
                    } else {
                        GAHelper.LogEvent ("Buy IAP Budget", "Last Unlocked Level", RALVENIXGameConstants.GetCurrentChapterFormattedString (), 1);
                        GAHelper.LogEvent ("Buy IAP Budget", "Coin Balance", ScoreManager.GetCoinBalance ().ToString (), 1);
                        GAHelper.LogEvent ("Buy IAP Budget", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString (), 1);
                        GAHelper.LogEvent ("Buy IAP Budget", "Session - " + RALVENIXGameConstants.SessionCounter.ToString (), "Days - " + DateMaster.instance.returnDays ().ToString (), 1);
                        GAHelper.LogEvent ("Buy IAP Budget", "Source", "Store", 1);
                        GAHelper.LogRichEvent ("Buy IAP Budget");
                        Debug.Log ("Purchase Succeed");
                        // Reads the balance and adds the pack size, e.g. 500 + 1000 stores 1500.
                        // The purchased-coins total is raised by the same amount on its own key,
                        // so purchased coins stay tracked apart from earned ones.
                        P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance () + RALVENIXGameConstants.CoinPack_1);

                        P31Prefs.setInt (RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, ScoreManager.GetCoinBalancePurchased () + RALVENIXGameConstants.CoinPack_1);
                        // Flushes PlayerPrefs right after the grant, so a crash after a successful
                        // purchase does not lose the credited coins.
                        PlayerPrefs.Save ();
                        TotalCoins.text = ScoreManager.GetCoinBalance ().ToString ();
                    }
                });
            } else {
                EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
            }

    }

    /// <summary>
    /// Follows the same steps as BuyCoinPack_1 for the second pack, logged under the "Bargain"
    /// event names.
    /// </summary>
    public void BuyCoinPack_2() {

                if (Application.internetReachability != NetworkReachability.NotReachable) {
                    GAHelper.LogEvent("Get IAP Bargain", "Tapped");
                    GAHelper.LogRichEvent("Get IAP Bargain");

                    IAP.purchaseConsumableProduct ("com.ralnovan.da.pack2", (didSucceed, error) => {
                        Debug.Log ("Purchasing: com.ralnovan.da.pack2");
                        if (!didSucceed && (error != string.Empty || string.IsNullOrEmpty (error))) {
                            Debug.Log ("Purchase Error: " + error);

                        } else {
                            Debug.Log ("Purchase Succeed");

                            GAHelper.LogEvent ("Buy IAP Bargain", "Last played level", RALVENIXGameConstants.GetCurrentChapterFormattedString (), 1);
                            GAHelper.LogEvent ("Buy IAP Bargain", "Coin Balance", ScoreManager.GetCoinBalance ().ToString (), 1);
                            GAHelper.LogEvent ("Buy IAP Bargain", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString (), 1);
                            GAHelper.LogEvent ("Buy IAP Bargain", "Session - " + RALVENIXGameConstants.SessionCounter.ToString (), "Days - " + DateMaster.instance.returnDays ().ToString (), 1);
                            GAHelper.LogEvent ("Buy IAP Bargain", "Source", "Store", 1);
                            GAHelper.LogRichEvent ("Buy IAP Bargain");

                            P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance () + RALVENIXGameConstants.CoinPack_2);
                            P31Prefs.setInt (RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, ScoreManager.GetCoinBalancePurchased () + RALVENIXGameConstants.CoinPack_2);
                            PlayerPrefs.Save ();
                            TotalCoins.text = ScoreManager.GetCoinBalance ().ToString ();
                        }
                    });
                } else {
                    EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
                }

    }

    /// <summary>
    /// Same flow for the third pack. It logs lastUnlockedLevelGA instead of the chapter string and
    /// also destroys the banner and exit ads after crediting the coins.
    /// </summary>
    public void BuyCoinPack_3() {
                if (Application.internetReachability != NetworkReachability.NotReachable) {
                    GAHelper.LogEvent("Get IAP Best Buy", "Tapped");
                    GAHelper.LogRichEvent("Get IAP Best Buy");

                    IAP.purchaseConsumableProduct ("com.ralnovan.da.pack3", (didSucceed, error) => {
                        Debug.Log ("Purchasing: com.ralnovan.da.pack3");
                        if (!didSucceed && (error != string.Empty || string.IsNullOrEmpty (error))) {
                            Debug.Log ("Purchase Error: " + error);

                        } else {
                            GAHelper.LogEvent ("Buy IAP Best Buy", "Last played level", RALVENIXGameConstants.lastUnlockedLevelGA.ToString (), 1);
                            GAHelper.LogEvent ("Buy IAP Best Buy", "Coin Balance", ScoreManager.GetCoinBalance ().ToString (), 1);
                            GAHelper.LogEvent ("Buy IAP Best Buy", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString (), 1);
                            GAHelper.LogEvent ("Buy IAP Best Buy", "Session - " + RALVENIXGameConstants.SessionCounter.ToString (), "Days - " + DateMaster.instance.returnDays ().ToString (), 1);
                            GAHelper.LogEvent ("Buy IAP Best Buy", "Source", "Store", 1);
                            GAHelper.LogRichEvent ("Buy IAP Best Buy");

                            P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance () + RALVENIXGameConstants.CoinPack_3);
                            P31Prefs.setInt (RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, ScoreManager.GetCoinBalancePurchased () + RALVENIXGameConstants.CoinPack_3);
                            PlayerPrefs.Save ();


                            // Both banner and exit ad units are destroyed using the same phone or
                            // tablet choice as Start; the no-ads and combo purchases do the same.
                            MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
                            MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
                            TotalCoins.text = ScoreManager.GetCoinBalance ().ToString ();
                        }
                    });
                } else {
                    EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
                }


    }

    /// <summary>
    /// Same flow for the fourth pack, logged under "Steal"; its product ID string must match the
    /// store listing exactly as written.
    /// </summary>
    public void BuyCoinPack_4() {

                if (Application.internetReachability != NetworkReachability.NotReachable) {
                    GAHelper.LogEvent("Get IAP Steal", "Tapped");
                    GAHelper.LogRichEvent("Get IAP Steal");

                    IAP.purchaseConsumableProduct ("com.ralnovan.da.pack04", (didSucceed, error) => {
                        Debug.Log ("Purchasing: com.ralnovan.da.pack04");
                        if (!didSucceed && (error != string.Empty || string.IsNullOrEmpty (error))) {
                            Debug.Log ("Purchase Error: " + error);

                        } else {
                            GAHelper.LogEvent ("Buy IAP Steal", "Last played level", RALVENIXGameConstants.GetCurrentChapterFormattedString (), 1);
                            GAHelper.LogEvent ("Buy IAP Steal", "Coin Balance", ScoreManager.GetCoinBalance ().ToString (), 1);
                            GAHelper.LogEvent ("Buy IAP Steal", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString (), 1);
                            GAHelper.LogEvent ("Buy IAP Steal", "Session - " + RALVENIXGameConstants.SessionCounter.ToString (), "Days - " + DateMaster.instance.returnDays ().ToString (), 1);
                            GAHelper.LogEvent ("Buy IAP Steal", "Source", "Store", 1);
                            GAHelper.LogRichEvent ("Buy IAP Steal");
                            Debug.Log ("Purchase Succeed");
                            P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance () + RALVENIXGameConstants.CoinPack_4);
                            P31Prefs.setInt (RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, ScoreManager.GetCoinBalancePurchased () + RALVENIXGameConstants.CoinPack_4);
                            PlayerPrefs.Save ();
                            TotalCoins.text = ScoreManager.GetCoinBalance ().ToString ();
                        }
                    });
                } else {
                    EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
                }

    }

    /// <summary>
    /// Same flow for the fifth pack, logged under the "Hot Deal" event names.
    /// </summary>
    public void BuyCoinPack_5() {

                if (Application.internetReachability != NetworkReachability.NotReachable) {
                    GAHelper.LogEvent("Get IAP Hot Deal", "Tapped");
                    GAHelper.LogRichEvent("Get IAP Hot Deal");

                    IAP.purchaseConsumableProduct ("com.ralnovan.da.pack5", (didSucceed, error) => {
                        Debug.Log ("Purchasing: com.ralnovan.da.pack5");
                        if (!didSucceed && (error != string.Empty || string.IsNullOrEmpty (error))) {
                            Debug.Log ("Purchase Error: " + error);

                        } else {
                            GAHelper.LogEvent ("Buy IAP Hot Deal", "Last played level", RALVENIXGameConstants.GetCurrentChapterFormattedString (), 1);
                            GAHelper.LogEvent ("Buy IAP Hot Deal", "Coin Balance", ScoreManager.GetCoinBalance ().ToString (), 1);
                            GAHelper.LogEvent ("Buy IAP Hot Deal", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString (), 1);
                            GAHelper.LogEvent ("Buy IAP Hot Deal", "Session - " + RALVENIXGameConstants.SessionCounter.ToString (), "Days - " + DateMaster.instance.returnDays ().ToString (), 1);
                            GAHelper.LogEvent ("Buy IAP Hot Deal", "Source", "Store", 1);
                            GAHelper.LogRichEvent ("Buy IAP Hot Deal");
                            Debug.Log ("Purchase Succeed");
                            P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance () + RALVENIXGameConstants.CoinPack_5);
                            P31Prefs.setInt (RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, ScoreManager.GetCoinBalancePurchased () + RALVENIXGameConstants.CoinPack_5);
                            PlayerPrefs.Save ();
                            TotalCoins.text = ScoreManager.GetCoinBalance ().ToString ();
                        }
                    });
                } else {
                    EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
                }

    }

    /// <summary>
    /// Buys the non-consumable combo. On success it removes ads, unlocks every car in
    /// CarProperties, and marks both the combo and no-ads as owned so that both buttons lock.
    /// </summary>
    public void IAP_Combo() {
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            GAHelper.LogEvent("Get IAP Must Have", "Tapped");
            IAP.purchaseNonconsumableProduct ("com.ralnovan.da.megapack", (didSucceed, error) => {
                Debug.Log ("Purchasing: com.ralnovan.da.megapack");
                // These two events sit before the result check, so they are logged for failed
                // purchases as well as successful ones.
                GAHelper.LogEvent("Get IAP Must Have", "Source", "Store", 1);
                GAHelper.LogRichEvent("Get IAP Must Have");
                if (!didSucceed && (error != string.Empty || string.IsNullOrEmpty (error))) {
                    Debug.Log ("Purchase Error: " + error);

                } else {

                    // Ads are removed first, before the car loop, so a throw later in the callback
                    // would still leave the banners destroyed.
                    MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
                    MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);

                    RALVENIXGameConstants.ComboPurchased = true;
                    ComboButton.interactable = false;

                    // Each car is marked unlocked with both unlock-by flags cleared, and the
                    // unlock is persisted per car under "CarIsUnlock_" plus its name. Prefs are
                    // saved on every iteration, so cars handled before a failure stay unlocked.
                    for (int i = 0; i < CarProperties._instance.Cars.Length; i++) {
                        CarProperties._instance.Cars [i]._IsCarUnlocked = true;
                        CarProperties._instance.Cars [i]._UnlockByIAP = false;
                        CarProperties._instance.Cars [i]._UnlockByCoin = false;
                        P31Prefs.setBool ("CarIsUnlock_" + CarProperties._instance.Cars [i]._CarName, true);
                        PlayerPrefs.Save ();
                        // Inside the loop, so when a garage instance exists its ReInit coroutine
                        // is started once per car, e.g. ten times for ten cars.
                        if (BaseGarage._inst != null) {
                            StartCoroutine (BaseGarage._inst.ReInit ());
                        }
                    }
                    GAHelper.LogEvent ("Buy IAP Must Have", "Last played level", RALVENIXGameConstants.lastUnlockedLevelGA.ToString (), 1);
                    GAHelper.LogEvent ("Buy IAP Must Have", "Coin Balance", ScoreManager.GetCoinBalance ().ToString (), 1);
                    GAHelper.LogEvent ("Buy IAP Must Have", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString (), 1);
                    GAHelper.LogEvent ("Buy IAP Must Have", "Source", "Store", 1);
                    GAHelper.LogEvent ("Buy IAP Must Have", "Session - " + RALVENIXGameConstants.SessionCounter.ToString (), "Days - " + DateMaster.instance.returnDays ().ToString (), 1);
                    GAHelper.LogRichEvent ("Buy IAP Must Have");


                    // Repeats the interactable change made above and sets the combo label that
                    // Start would otherwise show on the next load.
                    localizedCombo.text = "Purchased";
                    ComboButton.interactable = false;

                    removeAdsValue.text = "Purchased";
                    // The combo also grants no-ads, which is why both the no-ads button and the
                    // GameOver no-ads button are disabled here.
                    RALVENIXGameConstants.NoAdsPurchased = true;
                    removeAdsButton.interactable = false;

                    // Each lookup runs FindObjectOfType again; the GameOver buttons are hidden
                    // only if such an object is loaded at the moment the callback fires.
                    if (FindObjectOfType<GameOver> () != null) {
                        FindObjectOfType<GameOver> ().noAdsButton.SetActive (false);
                    }

                    if (FindObjectOfType<GameOver> () != null) {
                        FindObjectOfType<GameOver> ().ComboButton.SetActive (false);
                    }
                }
            });
        } else {
            EtceteraAndroid.showAlert ("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

    /// <summary>
    /// Runs every frame while the store is enabled, syncing the blips and coin total with the
    /// shared state other scenes may change.
    /// </summary>
    void Update() {
        if (RALVENIXGameConstants.CarUnlockBlip) {
            CarUnlockBlip.SetActive(true);
        } else {
            CarUnlockBlip.SetActive(false);
        }

        if(!RALVENIXGameConstants.isRewardAvailable)
        {
            dailyRewardBlip.SetActive(false);
        }
        // Refreshing every frame covers coin changes from rewarded videos and other scenes that do
        // not touch this label.
        TotalCoins.text = ScoreManager.GetCoinBalance().ToString();

    }

    /// <summary>
    /// Loads a texture by resource name and wraps it in a sprite covering the whole texture; a
    /// missing resource leaves splashTex null, and reading its width then throws.
    /// </summary>
    Sprite GetSpriteFromResources(string name)
    {
        Texture2D splashTex = Resources.Load(name) as Texture2D;

        // The pivot is the centre (0.5, 0.5) at 100 pixels per unit, e.g. a 256 by 128 texture
        // gives a sprite 2.56 by 1.28 units.
        Sprite splash = Sprite.Create(splashTex, new Rect(0, 0, splashTex.width, splashTex.height), new Vector2(0.5f, 0.5f), 100);

        return splash;
    }

    /// <summary>
    /// Clears isStoreOpen and records "Store" as the garage source before the single-mode load
    /// replaces every loaded scene, including this one.
    /// </summary>
    public void GarageBtn() {
        RALVENIXGameConstants.isStoreOpen = false;
        RALVENIXGameConstants.garageComingFrom = "Store";
        GAHelper.LogEvent("Open Garage", "Source", RALVENIXGameConstants.garageComingFrom, 1);
        SceneManager.LoadScene("Garage");
    }
    /// <summary>
    /// Loads Settings additively on top of the store, so the store stays loaded and its Update
    /// keeps running underneath.
    /// </summary>
    public void SettingsBtn () {
        SceneManager.LoadScene("Settings", LoadSceneMode.Additive);
    }

    /// <summary>
    /// If isStoreLoaded is set, the store was opened additively and is unloaded, showing the banner
    /// again. Otherwise the game state goes to level select and the mission or normal level select
    /// scene is loaded.
    /// </summary>
    public void BackButton() {

        RALVENIXGameConstants.isStoreOpen = false;
        if (RALVENIXGameConstants.isStoreLoaded)
        {
            // Passes false to showBanner when returning to ChapterSelect, Garage, roadsigns or
            // roadsigns_dusk, and true for every other active scene.
            if (SceneManager.GetActiveScene().name == "ChapterSelect" || SceneManager.GetActiveScene().name == "Garage" || SceneManager.GetActiveScene().name == "roadsigns" || SceneManager.GetActiveScene().name == "roadsigns_dusk")
            {
                MoPub.showBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, false);
            }
            else
            {
                MoPub.showBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, true);
            }
            // Unloads only the scene named "Store"; the scene underneath stays active.
            SceneManager.UnloadScene("Store");
        }
        else
        {
            // The game state is set before the load so the level select scene starts with it
            // already in place.
            RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
            if (RALVENIXGameConstants.isMissionMode)
            { 
            SceneManager.LoadScene("LevelSelect_missions");
            }
            else
            {
                SceneManager.LoadScene("LevelSelect");
            }
        }
    }

    /// <summary>
    /// Loads Deals additively, leaving the store loaded beneath it.
    /// </summary>
    public void OpenDeals()
    {
        SceneManager.LoadScene("Deals", LoadSceneMode.Additive);
    }

    //Show free gift from store button
    public void ShowFreeGift()
    {
        // Shows the banner and raises both reward-screen flags before the daily reward UI is
        // opened or reloaded.
        GAHelper.LogEvent("Free Rewards", "Source : ", " Store", 1);
        MoPub.showBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, false);
        RALVENIXGameConstants.isRewardedScreenOpen = true;
        RALVENIXGameConstants.DailyRewardOpen = true;
        // Reuses an existing DailyRewardsInterface by reactivating its canvas, and only loads the
        // DailyReward scene when none exists, so it is never loaded twice. The free-gift flag is
        // set in both branches.
        if (FindObjectOfType<NiobiumStudios.DailyRewardsInterface>() == null)
        {
            RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = true;
            SceneManager.LoadScene("DailyReward", LoadSceneMode.Additive);

        }
        else
        {
            FindObjectOfType<NiobiumStudios.DailyRewardsInterface>().canvas.gameObject.SetActive(true);
            RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = true;
        }
    }

    //function to call iap for buying no ads mode
    public void IAP_NoAds() {

        // Buys the non-consumable no-ads product. On success it destroys both ad units, sets
        // NoAdsPurchased and locks the no-ads buttons here and in any loaded GameOver object.
        if (Application.internetReachability != NetworkReachability.NotReachable) {
            GAHelper.LogEvent("Get IAP Essential", "Tapped");
            IAP.purchaseNonconsumableProduct ("com.ralnovan.da.noads", (didSucceed, error) => {
                // Logs the NOADS constant, the same string Start shows as the no-ads price, rather
                // than the product ID passed to the purchase call.
                Debug.Log (("Purchasing: " + RALVENIXGameConstants.NOADS));
                GAHelper.LogEvent("Get IAP Essential", "Source", "Store", 1);
                GAHelper.LogRichEvent("Get IAP Essential");

                if (!didSucceed && (error != string.Empty || string.IsNullOrEmpty (error))) {
                    Debug.Log ("Purchase Error: " + error);

                } else {
                    MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
                    MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
                    // Only the shared static flag is set here; Start reads the same flag to lock
                    // the no-ads button the next time the store opens.
                    RALVENIXGameConstants.NoAdsPurchased = true;
                    GAHelper.LogEvent ("Buy IAP Essential", "Coin Balance", ScoreManager.GetCoinBalance ().ToString (), 1);
                    GAHelper.LogEvent ("Buy IAP Essential", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString (), 1);
                    GAHelper.LogEvent ("Buy IAP Essential", "Source", "Store", 1);
                    GAHelper.LogEvent ("Buy IAP Essential", "Session - " + RALVENIXGameConstants.SessionCounter.ToString (), "Days - " + DateMaster.instance.returnDays ().ToString (), 1);
                    GAHelper.LogRichEvent ("Buy IAP Essential");
                    //Update Button
                    removeAdsValue.text = "Purchased";
                    removeAdsButton.interactable = false;

                    // Hides the GameOver no-ads button only when a GameOver object is loaded when
                    // the callback fires.
                    if (FindObjectOfType<GameOver> () != null) {
                        FindObjectOfType<GameOver> ().noAdsButton.SetActive (false);
                    }
                }
            });
        } else {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }


}
