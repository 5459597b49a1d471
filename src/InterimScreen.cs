/*
 * Runs the screen shown after a level ends. Start copies per-car popup flags and sets up the daily
 * reward button. It then tries, in turn, a coin car-unlock scene, a chapter-unlock popup and a
 * rate-us panel. Separately, it alternates between a store-pack upsell and an IAP garage-car
 * upsell, driven by a persisted option value. Both upsell rotations keep their position in
 * counters on the shared game constants, so each visit moves on to the next offer. Button handlers
 * buy the offered pack or car through IAP, credit coins or unlock flags in P31Prefs and
 * PlayerPrefs, log GAHelper events, or load other scenes. storeComboName, Last_Current_Index,
 * nearestCarAvailableNum and chapterToUnlock carry the offer chosen at display time to its later
 * button handler, so the display step must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using Prime31;
using NiobiumStudios;

public class InterimScreen : MonoBehaviour {

    [Header("Gameobjects")]
    public GameObject carWithinRangePopup;
    public GameObject comboPromoPopup;
    [Tooltip("Keep order same as Combo info text Order")]
    public GameObject[] comboPromoPopups;
    public GameObject randomGarageCarPopup;
    public Transform carSpawnPoint;
    /// <summary>
    /// Three star images, indices 0 to 2. SetStars enables all three only after a win and picks
    /// each one's sprite from the current star count.
    /// </summary>
    public GameObject[] star;
    public GameObject carCamera;
    public GameObject feedbackPanel;
    public GameObject carUnlockBlip;
    /// <summary>
    /// Indexed 0 for night, 1 for challenges and 2 for free drive by ShowChapterUnlockPopup and
    /// ChapterUnlockPopupLater, so it needs three entries in that order.
    /// </summary>
    public GameObject[] enoughCoinsUnlockChapterPopup;
    /// <summary>
    /// Start turns off only entries 0 and 1 here and in chapterUnlockedPopupIconObjects, so each of
    /// these arrays needs at least two elements.
    /// </summary>
    public GameObject[] enoughCoinsPopupIconObjects;
    public GameObject dailyRewardButton;
    public GameObject dailyRewardBlip;
    public GameObject mainCamera;
    public GameObject chapterUnlockedPopup;
    public GameObject[] chapterUnlockedPopupIconObjects;
    public GameObject rateUsPanel;

    [Header("UI")]
    public Text carWithinRangeText;
    public Text coinBalanceText;
    public Text chapterUnlockNightText;
    public Text chapterUnlockChallengesText;
    public Text chapterUnlockFreeText;
    public Image chapterUnlockPopupIcon;
    public Image chapterUnlockedPopupIcon;
    public Text chapterUnlockedInfoText;
    public Text captionText;
    [Tooltip("Keep order same as Combo Promo Popup Order")]
    public Text[] comboInfoTexts;
    public Text randomCarPromoText;
    public Text randomPopupBtnText;
    public Button randomPopupBtn;
    public Text comboBtnText;
    public Button storePurchaseBtn;
     
    [Header("Sprites")]
    public Sprite StarON;
    public Sprite StarOff;
    public Sprite academyModeSprite;
    public Sprite freeDriveModeSprite;

    //Script Specification
    int priceRange;
    /// <summary>
    /// An index into DynamicCars, the unsorted list. CheckCarAvailableWithinRange sets it and
    /// ShowCarWithinRangePopup reads it, so that check must return true before the popup is shown.
    /// </summary>
    int nearestCarAvailableNum;
    int randomCarAvailableNum;
    bool carAvailableWithinRange;
    /// <summary>
    /// The price minus the balance at the moment of the check. For example, 10000 minus 8500 stores
    /// 1500, and the within-range caption prints that figure.
    /// </summary>
    int coinsRequiredToUnlockCar;
    /// <summary>
    /// Holds "night", "challenge" or "free" once ShowChapterUnlockPopup picks a mode. While it
    /// stays empty, the later and drive-now handlers change no chapter popup.
    /// </summary>
    string chapterToUnlock = string.Empty;
    /// <summary>
    /// Per-car flags aligned by index with SortedDynamicCars and filled in Start.
    /// ShowingCarUnlockPoupup marks one entry, saves the whole list under isCarUnlockPopUpShown and
    /// then empties it.
    /// </summary>
    public List<bool> _CarPopUpshown = new List<bool>();

    /// <summary>
    /// Static, so it keeps its value across the scene load done by OpenGarage.
    /// </summary>
    public static bool comingFromInterimScreenPopup = false;

    public static InterimScreen instance;
    public static bool GarageFromInterimScreen;

    /// <summary>
    /// The pack name picked by ShowComboUpsellPopup. BuyIAPInterimScreen and LogStoreIAPUpsellEvent
    /// branch on or log this value.
    /// </summary>
    string storeComboName = string.Empty;

    /// <summary>
    /// Every car loop here indexes the car lists and the popup-flag arrays up to this count, so
    /// each must hold at least 35 entries.
    /// </summary>
    int totalCarsInResources = 35;

    void Start()
    {
        // Reassigned each time a screen instance starts, so the static points at the newest one.
        instance = this;

        for (int i = 0; i < 2; i++)
        {
            enoughCoinsPopupIconObjects[i].SetActive(false);
            chapterUnlockedPopupIconObjects[i].SetActive(false);
        }      

        // Copies the within-range window from the shared constants. CheckCarAvailableWithinRange
        // subtracts it from car prices.
        priceRange = RALVENIXGameConstants.InterimScreenCarPriceRange;
        Debug.Log("Interim screen price range: " + RALVENIXGameConstants.InterimScreenCarPriceRange);

        // When the combo pack is owned, every car's popup flag is forced true in the shared array,
        // so ShowingCarUnlockPoupup can never pick a car. Otherwise the saved flags are copied
        // unchanged.
        if (!RALVENIXGameConstants.ComboPurchased)
        {
            for (int i = 0; i < totalCarsInResources; i++)
            {
                _CarPopUpshown.Add(RALVENIXGameConstants.isCarUnlockPopUpShown[i]);
            }
        }
        else
        {
            for (int i = 0; i < totalCarsInResources; i++)
            {
                RALVENIXGameConstants.isCarUnlockPopUpShown[i] = true;
                _CarPopUpshown.Add(RALVENIXGameConstants.isCarUnlockPopUpShown[i]);
            }
        }

        // The button is hidden only when 30 or more days have passed and no reward is ready. In
        // every other case it stays, and the blip mirrors isRewardAvailable.
        if (DateMaster.instance.returnDays() >= 30 && !RALVENIXGameConstants.DailyRewardAvailable())
        {
            dailyRewardButton.SetActive(false);
        }
        else
        {
            if (RALVENIXGameConstants.isRewardAvailable)
            {
                dailyRewardBlip.SetActive(true);
            }
            else
            {
                dailyRewardBlip.SetActive(false);
            }
        }


        coinBalanceText.text = ScoreManager.GetCoinBalance().ToString();
        // The three checks run in order and stop at the first that returns true. Each called
        // method opens its own popup as a side effect, which is why the bodies are empty. The
        // rate-us check runs only when neither the car unlock nor a chapter popup applies.
        if (ShowingCarUnlockPoupup())
        {
        }
        else if (ShouldShowChapterUnlockPopup())
        {
            ShowChapterUnlockPopup();
        }
        else if (ShowingRateUsPopup())
        {
        }

        // The blip shows or hides from the shared CarUnlockBlip flag on every start.
        if (RALVENIXGameConstants.CarUnlockBlip)
        {
            carUnlockBlip.SetActive(true);
        }
        else
        {
            carUnlockBlip.SetActive(false);
        }

        // desired interim screen flow
        if (InterimOption == 2)
        {
            InterimOption = 3;
            ShowComboUpsellPopup();
        }
        else if (InterimOption == 3)
        {
            if (IsRandomCarAvailable())
            {
                InterimOption = 2;
                ShowRandomGarageCars();
            }
            else
            {
                InterimOption = 3;
                ShowComboUpsellPopup();
            }

        }

        // Runs last, after the popups. Besides setting the stars it logs the level timing.
        SetStars();
    }

    /// <summary>
    /// Opens the rate-us panel on day 1, 2 or 3 when that day's star counter is at least 3, that
    /// day's prompt has not been shown and rating is not yet done. It then marks the day shown and
    /// bumps the prompt count. It returns true for days 1 to 3 whether or not the panel opened. It
    /// returns false on other days, or once RateUsPopupCount is above 3; a count of exactly 3 still
    /// passes.
    /// </summary>
    bool ShowingRateUsPopup()
    {
        if (RALVENIXGameConstants.RateUsPopupCount <= 3)
        {
            Debug.Log("ReturnDays " + DateMaster.instance.returnDays());

            switch (DateMaster.instance.returnDays())
            {
                // day 1
                case 1:
                    if (RALVENIXGameConstants.RateUs_3_StarCountDay_1 >= 3 && !RALVENIXGameConstants.RateUs_3_StarPopupShownDay_1 && !RALVENIXGameConstants.RateUsDone)
                    {
                        rateUsPanel.SetActive(true);

                        // The car camera is turned off while the panel is open. RateUsPopupLater
                        // and RateGame turn it back on.
                        if (carCamera.activeInHierarchy)
                        {
                            carCamera.SetActive(false);
                        }
                        RALVENIXGameConstants.RateUs_3_StarPopupShownDay_1 = true;
                        RALVENIXGameConstants.RateUsPopupCount += 1;
                    }
                    return true;

                case 2:
                    // day 2
                    if (RALVENIXGameConstants.RateUs_3_StarCountDay_2 >= 3 && !RALVENIXGameConstants.RateUs_3_StarPopupShownDay_2 && !RALVENIXGameConstants.RateUsDone)
                    {
                        rateUsPanel.SetActive(true);

                        if (carCamera.activeInHierarchy)
                        {
                            carCamera.SetActive(false);
                        }
                        RALVENIXGameConstants.RateUs_3_StarPopupShownDay_2 = true;
                        RALVENIXGameConstants.RateUsPopupCount += 1;
                    }
                    return true;

                case (3):
                    // day 3
                    if (RALVENIXGameConstants.RateUs_3_StarCountDay_3 >= 3 && !RALVENIXGameConstants.RateUs_3_StarPopupShownDay_3 && !RALVENIXGameConstants.RateUsDone)
                    {
                        rateUsPanel.SetActive(true);

                        if (carCamera.activeInHierarchy)
                        {
                            carCamera.SetActive(false);
                        }
                        RALVENIXGameConstants.RateUs_3_StarPopupShownDay_3 = true;
                        RALVENIXGameConstants.RateUsPopupCount += 1;
                    }
                    return true;
                default:
                    break;
            }
        }
        return false;
    }

    /// <summary>
    /// Closes the panel and restores the car camera. The day's shown flag was already set when the
    /// panel opened, so the same day will not prompt again.
    /// </summary>
    public void RateUsPopupLater()
    {
        rateUsPanel.SetActive(false);
        carCamera.SetActive(true);
    }

    /// <summary>
    /// Setting RateUsDone makes every day's condition in ShowingRateUsPopup false, so no rate-us
    /// prompt opens after this. The store page opens after the panel closes.
    /// </summary>
    public void RateGame()
    {
        rateUsPanel.SetActive(false);
        RALVENIXGameConstants.RateUsDone = true;
        carCamera.SetActive(true);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ralnovan.drivingacademy&hl=en");
    }

    /// <summary>
    /// Only after a won level, it looks for one coin-unlockable car the player can now afford and
    /// loads the CarUnlocked scene for it. It returns true only when that scene was started.
    /// </summary>
    bool ShowingCarUnlockPoupup()
    {
        if (RALVENIXGameConstants.Level_win_lose)
        {
            // The first pass finds the highest price among cars the balance covers that lack a
            // CarIsUnlock_ pref, whatever their unlock method. It stays 0 when no such car exists.
            int maxCarCoins = 0;

            // to get maximum coin value of not unlocked cars

            for (int i = 0; i < totalCarsInResources; i++)
            {
                if (ScoreManager.GetCoinBalance() >= CarDynamicData.carDynamicData.SortedDynamicCars[i]._CoinValue)
                {
                    if (!Prime31.P31Prefs.getBool("CarIsUnlock_" + CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName))
                    {
                        if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CoinValue >= maxCarCoins)
                        {
                            maxCarCoins = CarDynamicData.carDynamicData.SortedDynamicCars[i]._CoinValue;
                        }
                    }
                }
            }

            // The second pass picks the car whose price equals that maximum and that is also not
            // the current car, unlocks by coin, has a nonzero price, is still locked, is
            // affordable and has not shown its popup. Example: a balance of 5000 with locked coin
            // cars at 3000, 4500 and 6000 gives maxCarCoins 4500, so only the 4500 car qualifies.
            // If that car's popup was already shown, nothing opens, even though the 3000 car was
            // never offered.
            for (int i = 0; i < totalCarsInResources; i++)
            {
                if (PlayerPrefs.GetString("CurrentCar") != CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName)
                {
                    if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._UnlockByCoin)
                    {
                        if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CoinValue != 0)
                        {
                            if (!Prime31.P31Prefs.getBool("CarIsUnlock_" + CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName))
                            {
                                // if car is unlocked by coin
                                // car not already unlocked
                                if (ScoreManager.GetCoinBalance() >= CarDynamicData.carDynamicData.SortedDynamicCars[i]._CoinValue && !_CarPopUpshown[i])
                                {
                                    if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CoinValue == maxCarCoins)
                                    {
                                        // The flag is saved before the scene loads so the same car
                                        // is not offered again. The list is cleared, and the
                                        // method returns at once, so the emptied list is not
                                        // indexed again in this call.
                                        _CarPopUpshown[i] = true;
                                        PlayerPrefsX.SetBoolArray("isCarUnlockPopUpShown", _CarPopUpshown.ToArray());
                                        PlayerPrefs.Save();
                                        _CarPopUpshown.Clear();
                                        // Stores the chosen car's garage number in the shared
                                        // constants before the car camera goes off. CarUnlocked is
                                        // then loaded additively, so this screen stays loaded
                                        // beneath it.
                                        RALVENIXGameConstants.CarUnlockPopUpNumber = CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarNumbInGarage;

                                        carCamera.SetActive(false);
                                        SceneManager.LoadScene("CarUnlocked", LoadSceneMode.Additive);
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        return false;
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Scans DynamicCars in list order and takes the first car that is locked, coin-unlockable and
    /// flagged 0, and whose price exceeds the balance by at most priceRange. Example: price 10000,
    /// range 2000, balance 8500 gives 8500 ≥ 8000 and 8500 &lt; 10000, so it qualifies and needs
    /// 1500 coins. The car's flag becomes 1 and the array is written back, so that car is skipped
    /// while the flag stays set.
    /// </summary>
    bool CheckCarAvailableWithinRange()
    {
        int[] carShowScreenPopup = RALVENIXGameConstants.CarWithinRangePopupShownForCar;

        for (int i = 0; i < totalCarsInResources; i++)
        {
            Debug.Log("Car within range " + CarDynamicData.carDynamicData.DynamicCars[i]._CoinValue);
            if (!CarDynamicData.carDynamicData.DynamicCars[i]._IsCarUnlocked)
            {
                if (CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByCoin && (carShowScreenPopup[i] == 0))
                {
                    if ((ScoreManager.GetCoinBalance() >= CarDynamicData.carDynamicData.DynamicCars[i]._CoinValue - priceRange) &&
                      ScoreManager.GetCoinBalance() < CarDynamicData.carDynamicData.DynamicCars[i]._CoinValue)
                    {
                        coinsRequiredToUnlockCar = (CarDynamicData.carDynamicData.DynamicCars[i]._CoinValue - ScoreManager.GetCoinBalance());
                        Debug.Log("Nearest Car " + CarDynamicData.carDynamicData.DynamicCars[i]._CarName + " coind req: " + CarDynamicData.carDynamicData.DynamicCars[i]._CoinValue + " coin bal: " + ScoreManager.GetCoinBalance() + " price " + priceRange + " nearestCarAvailableNum: " + i);
                        nearestCarAvailableNum = i;
                        carShowScreenPopup[i] = 1;
                        RALVENIXGameConstants.CarWithinRangePopupShownForCar = carShowScreenPopup;
                        return true;
                    }
                }
            }
        }
        return false;
    }


    /// <summary>
    /// Shows the car found by CheckCarAvailableWithinRange: it spawns a scaled-down copy at
    /// carSpawnPoint and fills the caption with the coins still needed. Last_Current_Index receives
    /// the same DynamicCars index.
    /// </summary>
    void ShowCarWithinRangePopup()
    {
        carWithinRangePopup.SetActive(true);

        string carName = CarDynamicData.carDynamicData.DynamicCars[nearestCarAvailableNum]._CarName.ToString();

        // The prefab path is CarsPrefab/ plus the car name, so every car name must match a prefab
        // in a Resources folder.
        GameObject car = Instantiate(Resources.Load("CarsPrefab/" + carName), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
        car.transform.FindChild("Interior").gameObject.SetActive(false);

        car.transform.localScale = new Vector3(.3f, .3f, .3f);                      // show small car

        SetCamera(carName);

        // One named prefab sets the garage vehicle type to BUS. Every other car sets CAR.
        if (carName == "AecRm1954")
        {
            BaseGarage.curVehicleType = BaseGarage.VehicleTypes.BUS;

        }
        else
        {
            BaseGarage.curVehicleType = BaseGarage.VehicleTypes.CAR;
        }
        captionText.text = "Good Job!";
        carWithinRangeText.text = string.Format("Rule the roads with this super car!\n Own it for {0} more coins.", coinsRequiredToUnlockCar);
        RALVENIXGameConstants.Last_Current_Index = nearestCarAvailableNum;

    }


    /// <summary>
    /// Both branches put the camera at the same position; only the field of view differs. It is 56
    /// for the Fire_Truck prefab and 40 for the rest.
    /// </summary>
    void SetCamera(string carName)
    {
        if (carName == "Fire_Truck")
        {
            carCamera.transform.position = new Vector3(97.88f, 103.26f, 107.89f);
            carCamera.GetComponent<Camera>().fieldOfView = 56;
        }
        else
        {
            carCamera.transform.position = new Vector3(97.88f, 103.26f, 107.89f);
            carCamera.GetComponent<Camera>().fieldOfView = 40;
        }
    }
    /// <summary>
    /// Picks the pack at InterimScreenComboUpsellCounter in IntermScreenStoreUpsellOrder and skips
    /// offers already owned. Essential is skipped when no-ads is owned, and must-have when the
    /// combo is owned. Each skip advances the counter and rereads the order. Example: an order
    /// starting essential, mustHave, budget, counter 0, both owned: skip to 1, skip to 2, show
    /// budget, leave the counter at 3.
    /// </summary>
    void ShowComboUpsellPopup()
    {
        Debug.Log("InterimScreenComboUpsellCounter " + RALVENIXGameConstants.InterimScreenComboUpsellCounter);
        comboPromoPopup.SetActive(true);
        storeComboName = RALVENIXGameConstants.IntermScreenStoreUpsellOrder[RALVENIXGameConstants.InterimScreenComboUpsellCounter];

        if (storeComboName == "essential" && RALVENIXGameConstants.NoAdsPurchased)
        {
            IncrementComboCounter();
            storeComboName = RALVENIXGameConstants.IntermScreenStoreUpsellOrder[RALVENIXGameConstants.InterimScreenComboUpsellCounter];
            if (storeComboName == "mustHave" && RALVENIXGameConstants.ComboPurchased)
            {
                IncrementComboCounter();
                storeComboName = RALVENIXGameConstants.IntermScreenStoreUpsellOrder[RALVENIXGameConstants.InterimScreenComboUpsellCounter];
            }
        }
        if (storeComboName == "mustHave" && RALVENIXGameConstants.ComboPurchased)
        {
            IncrementComboCounter();
            storeComboName = RALVENIXGameConstants.IntermScreenStoreUpsellOrder[RALVENIXGameConstants.InterimScreenComboUpsellCounter];
            if (storeComboName == "essential" && RALVENIXGameConstants.NoAdsPurchased)
            {
                IncrementComboCounter();
                storeComboName = RALVENIXGameConstants.IntermScreenStoreUpsellOrder[RALVENIXGameConstants.InterimScreenComboUpsellCounter];
            }
        }

        // The image and texts are chosen from the same name. A name matching none of the seven
        // handled strings opens the outer popup with no pack image inside.
        ShowCorrectStorePopupImage(storeComboName);
        SetComboTexts(storeComboName);
        // Advancing after display means the next visit starts at the following entry in the order.
        IncrementComboCounter();

        GAHelper.LogEvent("Upsell IAP - Popup Shown", string.Format("Chapter {0}:{1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), storeComboName);

    }

    /// <summary>
    /// Buys the offer chosen by the last ShowComboUpsellPopup call, branching on storeComboName.
    /// Each branch first checks reachability and shows an alert when offline. Essential and
    /// must-have are non-consumable. The five coin packs are consumable and credit coins on
    /// success. A failed purchase only logs the error.
    /// </summary>
    public void BuyIAPInterimScreen()
    {
        if (storeComboName == "essential")
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                // This branch logs its tap analytics inside the callback, after the store
                // responds. The coin-pack branches log theirs before the purchase call.
                IAP.purchaseNonconsumableProduct("com.ralnovan.da.noads", (didSucceed, error) =>
                {
                    Debug.Log("Purchasing: " + RALVENIXGameConstants.NOADS);
                    GAHelper.LogEvent("Get IAP Essential", "Tapped");
                    GAHelper.LogEvent("Get IAP Essential", "Source", "Store");
                    GAHelper.LogRichEvent("Get IAP Essential");
                    if (didSucceed)
                    {
                        // everything flowed smoothly and you can now provide the content to the user
                        MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
                        MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
                        // Set after both ad placements are destroyed. The purchase button is then
                        // disabled, and GameOver's no-ads button is hidden when a GameOver object
                        // exists in the loaded scenes.
                        RALVENIXGameConstants.NoAdsPurchased = true;
                        GAHelper.LogEvent("Buy IAP Essential", "Coin Balance", ScoreManager.GetCoinBalance().ToString());
                        GAHelper.LogEvent("Buy IAP Essential", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString());
                        GAHelper.LogEvent("Buy IAP Essential", "Source", "Interim Screen");
                        GAHelper.LogEvent("Buy IAP Essential", "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString());
                        GAHelper.LogRichEvent("Buy IAP Essential");

                        // Disabling the Button component stops it from handling further clicks
                        // while its label reads Purchased.
                        comboBtnText.text = "Purchased";
                        storePurchaseBtn.enabled = false;

                        if (UnityEngine.Object.FindObjectOfType<GameOver>() != null)
                        {
                            UnityEngine.Object.FindObjectOfType<GameOver>().noAdsButton.SetActive(false);
                        }
                    }
                    else
                    {
                        Debug.Log("Purchase Error: " + error);
                    }
                });
            }
            else
            {
                EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
            }
        }
        else if (storeComboName == "mustHave")
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                IAP.purchaseNonconsumableProduct("com.ralnovan.da.megapack", (didSucceed, error) =>
                {
                    Debug.Log("Purchasing: com.ralnovan.da.megapack");
                    GAHelper.LogEvent("Get IAP Must Have", "Tapped");
                    GAHelper.LogEvent("Get IAP Must Have", "Source", "Store");
                    GAHelper.LogRichEvent("Get IAP Must Have");

                    if (didSucceed)
                    {
                        // everything flowed smoothly and you can now provide the content to the user
                        MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
                        MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
                        RALVENIXGameConstants.ComboPurchased = true;

                        // Marks every sorted car as unlocked and as sold by neither coin nor IAP,
                        // saving a CarIsUnlock_ pref per car. The garage's ReInit coroutine is
                        // started once per car when a garage instance exists. The array is
                        // assigned back to SortedDynamicCars after the loop.
                        _DynamicCarProperties[] _SortedDynamicCars = CarDynamicData.carDynamicData.SortedDynamicCars.ToArray();

                        for (int i = 0; i < _SortedDynamicCars.Length; i++)
                        {
                            _SortedDynamicCars[i]._IsCarUnlocked = true;
                            _SortedDynamicCars[i]._UnlockByIAP = false;
                            _SortedDynamicCars[i]._UnlockByCoin = false;
                            Prime31.P31Prefs.setBool("CarIsUnlock_" + _SortedDynamicCars[i]._CarName, true);
                            PlayerPrefs.Save();

                            if (BaseGarage._inst != null)
                            {
                                StartCoroutine(BaseGarage._inst.ReInit());
                            }
                        }

                        CarDynamicData.carDynamicData.SortedDynamicCars = _SortedDynamicCars.ToList<_DynamicCarProperties>();

                        GAHelper.LogEvent("Buy IAP Must Have", "Last played level", RALVENIXGameConstants.lastUnlockedLevelGA.ToString());
                        GAHelper.LogEvent("Buy IAP Must Have", "Coin Balance", ScoreManager.GetCoinBalance().ToString());
                        GAHelper.LogEvent("Buy IAP Must Have", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString());
                        GAHelper.LogEvent("Buy IAP Must Have", "Source", "Interim Screen");
                        GAHelper.LogEvent("Buy IAP Must Have", "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString());
                        GAHelper.LogRichEvent("Buy IAP Must Have");

                        comboBtnText.text = "Purchased";
                        storePurchaseBtn.enabled = false;

                        // Must-have also grants no-ads ownership, so the essential offer is
                        // skipped afterwards as well.
                        RALVENIXGameConstants.NoAdsPurchased = true;

                        // Both GameOver buttons are hidden only when a GameOver object is found.
                        if (UnityEngine.Object.FindObjectOfType<GameOver>() != null)
                        {
                            UnityEngine.Object.FindObjectOfType<GameOver>().noAdsButton.SetActive(false);
                        }
                        if (UnityEngine.Object.FindObjectOfType<GameOver>() != null)
                        {
                            UnityEngine.Object.FindObjectOfType<GameOver>().ComboButton.SetActive(false);
                        }
                    }
                    else
                    {
                        Debug.Log("Purchase Error: " + error);
                    }
                });
            }
            else
            {
                EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
            }
        }
        else if (storeComboName == "budget")
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                GAHelper.LogEvent("Get IAP Budget", "Tapped");
                GAHelper.LogRichEvent("Get IAP Budget");

                IAP.purchaseConsumableProduct("com.ralnovan.da.pack1", (didSucceed, error) =>
                {
                    Debug.Log("Purchasing: com.ralnovan.da.pack1");
                    if (didSucceed)
                    {

                        GAHelper.LogEvent("Buy IAP Budget", "Last Unlocked Level", RALVENIXGameConstants.GetCurrentChapterFormattedString());
                        GAHelper.LogEvent("Buy IAP Budget", "Coin Balance", ScoreManager.GetCoinBalance().ToString());
                        GAHelper.LogEvent("Buy IAP Budget", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString());
                        GAHelper.LogEvent("Buy IAP Budget", "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString());
                        GAHelper.LogRichEvent("Buy IAP Budget");

                        // everything flowed smoothly and you can now provide the content to the user
                        Debug.Log("Purchase Succeed");

                        // Coins are credited by adding the pack size to both the spendable and the
                        // purchased balance. For example, a balance of 1200 plus a 5000 pack
                        // stores 6200. The label is then refreshed from the stored value.
                        Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, (ScoreManager.GetCoinBalance() + RALVENIXGameConstants.CoinPack_1));

                        Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, (ScoreManager.GetCoinBalancePurchased() + RALVENIXGameConstants.CoinPack_1));

                        PlayerPrefs.Save();
                        coinBalanceText.text = ScoreManager.GetCoinBalance().ToString();
                    }
                    else
                    {
                        Debug.Log("Purchase Error: " + error);
                    }
                });
            }
            else
            {
                EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
            }
        }
        else if (storeComboName == "bargain")
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                GAHelper.LogEvent("Get IAP Bargain", "Tapped");
                GAHelper.LogRichEvent("Get IAP Bargain");

                IAP.purchaseConsumableProduct("com.ralnovan.da.pack2", (didSucceed, error) =>
                {
                    Debug.Log("Purchasing: com.ralnovan.da.pack2");

                    if (didSucceed)
                    {
                        // everything flowed smoothly and you can now provide the content to the user
                        Debug.Log("Purchase Succeed");

                        GAHelper.LogEvent("Buy IAP Bargain", "Last played level", RALVENIXGameConstants.GetCurrentChapterFormattedString());
                        GAHelper.LogEvent("Buy IAP Bargain", "Coin Balance", ScoreManager.GetCoinBalance().ToString());
                        GAHelper.LogEvent("Buy IAP Bargain", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString());
                        GAHelper.LogEvent("Buy IAP Bargain", "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString());
                        GAHelper.LogRichEvent("Buy IAP Bargain");

                        // The bargain pack credits CoinPack_2 the same way as the budget branch.
                        Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, (ScoreManager.GetCoinBalance() + RALVENIXGameConstants.CoinPack_2));

                        Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, (ScoreManager.GetCoinBalancePurchased() + RALVENIXGameConstants.CoinPack_2));

                        PlayerPrefs.Save();
                        coinBalanceText.text = ScoreManager.GetCoinBalance().ToString();
                    }
                    else
                    {
                        Debug.Log("Purchase Error: " + error);
                    }
                });
            }
            else
            {
                EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
            }
        }
        else if (storeComboName == "steal")
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                GAHelper.LogEvent("Get IAP Steal", "Tapped");
                GAHelper.LogRichEvent("Get IAP Steal");

                IAP.purchaseConsumableProduct("com.ralnovan.da.pack3", (didSucceed, error) =>
                {
                    Debug.Log("Purchasing: com.ralnovan.da.pack3");

                    if (didSucceed)
                    {
                        // everything flowed smoothly and you can now provide the content to the user
                        GAHelper.LogEvent("Buy Steal", "Last played level", RALVENIXGameConstants.lastUnlockedLevelGA.ToString());
                        GAHelper.LogEvent("Buy Steal", "Coin Balance", ScoreManager.GetCoinBalance().ToString());
                        GAHelper.LogEvent("Buy Steal", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString());
                        GAHelper.LogEvent("Buy Steal", "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString());
                        GAHelper.LogRichEvent("Buy Steal");

                        // The steal pack credits CoinPack_3, then also destroys both ad
                        // placements, without setting NoAdsPurchased.
                        Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, (ScoreManager.GetCoinBalance() + RALVENIXGameConstants.CoinPack_3));

                        Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, (ScoreManager.GetCoinBalancePurchased() + RALVENIXGameConstants.CoinPack_3));

                        PlayerPrefs.Save();

                        MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
                        MoPub.destroyBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
                        coinBalanceText.text = ScoreManager.GetCoinBalance().ToString();
                    }
                    else
                    {
                        Debug.Log("Purchase Error: " + error);
                    }
                });
            }
            else
            {
                EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
            }
        }
        else if (storeComboName == "hotDeal")
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                GAHelper.LogEvent("Get IAP Hot Deal", "Tapped");
                GAHelper.LogRichEvent("Get IAP Hot Deal");

                IAP.purchaseConsumableProduct("com.ralnovan.da.pack04", (didSucceed, error) =>
                {
                    Debug.Log("Purchasing: com.ralnovan.da.pack04");

                    if (didSucceed)
                    {
                        GAHelper.LogEvent("Buy IAP Hot Deal", "Last played level", RALVENIXGameConstants.GetCurrentChapterFormattedString());
                        GAHelper.LogEvent("Buy IAP Hot Deal", "Coin Balance", ScoreManager.GetCoinBalance().ToString());
                        GAHelper.LogEvent("Buy IAP Hot Deal", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString());
                        GAHelper.LogEvent("Buy IAP Hot Deal", "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString());
                        GAHelper.LogRichEvent("Buy IAP Hot Deal");

                        // everything flowed smoothly and you can now provide the content to the user
                        Debug.Log("Purchase Succeed");

                        // The hot deal branch credits CoinPack_4, matching the amount
                        // SetComboTexts shows for it.
                        Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, (ScoreManager.GetCoinBalance() + RALVENIXGameConstants.CoinPack_4));

                        Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, (ScoreManager.GetCoinBalancePurchased() + RALVENIXGameConstants.CoinPack_4));
                        PlayerPrefs.Save();
                        coinBalanceText.text = ScoreManager.GetCoinBalance().ToString();
                    }
                    else
                    {
                        Debug.Log("Purchase Error: " + error);
                    }
                });
            }
            else
            {
                EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
            }
        }
        else if (storeComboName == "bestBuy")
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                GAHelper.LogEvent("Get IAP Best Buy", "Tapped");
                GAHelper.LogRichEvent("Get IAP Best Buy");

                IAP.purchaseConsumableProduct("com.ralnovan.da.pack5", (didSucceed, error) =>
                {
                    Debug.Log("Purchasing: com.ralnovan.da.pack5");

                    if (didSucceed)
                    {
                        // everything flowed smoothly and you can now provide the content to the user
                        GAHelper.LogEvent("Buy IAP Best Buy", "Last played level", RALVENIXGameConstants.GetCurrentChapterFormattedString());
                        GAHelper.LogEvent("Buy IAP Best Buy", "Coin Balance", ScoreManager.GetCoinBalance().ToString());
                        GAHelper.LogEvent("Buy IAP Best Buy", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString());
                        GAHelper.LogEvent("Buy IAP Best Buy", "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString());
                        GAHelper.LogRichEvent("Buy IAP Best Buy");
                        Debug.Log("Purchase Succeed");

                        // The best buy branch credits CoinPack_5, matching the amount
                        // SetComboTexts shows for it.
                        Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, (ScoreManager.GetCoinBalance() + RALVENIXGameConstants.CoinPack_5));

                        Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, (ScoreManager.GetCoinBalancePurchased() + RALVENIXGameConstants.CoinPack_5));

                        PlayerPrefs.Save();
                        coinBalanceText.text = ScoreManager.GetCoinBalance().ToString();
                    }
                    else
                    {
                        Debug.Log("Purchase Error: " + error);
                    }
                });
            }
            else
            {
                EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
            }
        }

    }

    /// <summary>
    /// The counter cycles through 0 to 6: a 6 becomes 7 and resets to 0.
    /// IntermScreenStoreUpsellOrder therefore needs at least seven entries.
    /// </summary>
    void IncrementComboCounter()
    {
        RALVENIXGameConstants.InterimScreenComboUpsellCounter++;
        if (RALVENIXGameConstants.InterimScreenComboUpsellCounter > 6)
        {
            RALVENIXGameConstants.InterimScreenComboUpsellCounter = 0;
        }
    }

    /// <summary>
    /// Activates the inner image for the pack. Bargain and steal share index 2, and best buy and
    /// hot deal share index 3.
    /// </summary>
    void ShowCorrectStorePopupImage(string name)
    {
        if (name == "essential")
        {
            comboPromoPopups[0].SetActive(true);
        }
        else if (name == "mustHave")
        {
            comboPromoPopups[4].SetActive(true);
        }
        else if (name == "budget")
        {
            comboPromoPopups[1].SetActive(true);
        }
        else if (name == "bargain")
        {
            comboPromoPopups[2].SetActive(true);
        }
        else if (name == "steal")
        {
            comboPromoPopups[2].SetActive(true);
        }
        else if (name == "bestBuy")
        {
            comboPromoPopups[3].SetActive(true);
        }
        else if (name == "hotDeal")
        {
            comboPromoPopups[3].SetActive(true);
        }
    }

    /// <summary>
    /// Sets the caption and the info text at the same index the image uses. The "#,##0" format
    /// groups thousands, so 25000 prints as 25,000 under a comma-grouping culture.
    /// </summary>
    void SetComboTexts(string name)
    {
        if (name == "essential")
        {
            captionText.text = "That was great!";
            comboInfoTexts[0].text = "Ads bothering you too much?\nTake this deal and get rid of all the ads!";
        }
        else if (name == "mustHave")
        {
            captionText.text = "Awesome!";
            // Must-have shows the price string Combo_Pack_IAP rather than a coin amount.
            comboInfoTexts[4].text = string.Format("Why wait? Drive any car you want \nwithout any ads.\nGet it all for {0}", RALVENIXGameConstants.Combo_Pack_IAP);
        }
        else if (name == "budget")
        {
            captionText.text = "Superb!";
            comboInfoTexts[1].text = string.Format("Don’t miss out!\nBuy {0} coin pack.", RALVENIXGameConstants.CoinPack_1.ToString("#,##0"));
        }
        else if (name == "bargain")
        {
            captionText.text = "Superb!";
            comboInfoTexts[2].text = string.Format("Don’t miss out!\nBuy {0} coin pack.", RALVENIXGameConstants.CoinPack_2.ToString("#,##0"));

        }
        else if (name == "steal")
        {
            captionText.text = "Superb!";
            comboInfoTexts[2].text = string.Format("Don’t miss out!\nBuy {0} coin pack.", RALVENIXGameConstants.CoinPack_3.ToString("#,##0"));

        }
        else if (name == "bestBuy")
        {
            captionText.text = "Superb!";
            comboInfoTexts[3].text = string.Format("Don’t miss out!\nBuy {0} coin pack.", RALVENIXGameConstants.CoinPack_5.ToString("#,##0"));
        }
        else if (name == "hotDeal")
        {
            captionText.text = "Superb!";
            comboInfoTexts[3].text = string.Format("Don’t miss out!\nBuy {0} coin pack.", RALVENIXGameConstants.CoinPack_4.ToString("#,##0"));
        }
    }

    /// <summary>
    /// Counts IAP-sold cars that still lack their CarIsUnlock_ pref and returns true when at least
    /// one remains. Start uses this to choose between the car and the pack upsell.
    /// </summary>
    bool IsRandomCarAvailable()
    {
        int remainingItems = 0;

        for (int i = 0; i < totalCarsInResources; i++)
        {
            if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._UnlockByIAP)
            {
                if (!Prime31.P31Prefs.getBool("CarIsUnlock_" + CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName))
                {
                    remainingItems++;
                }
            }
        }

        if (remainingItems > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Walks the interim garage order from the saved counter up to slot 20, shows the first
    /// IAP-sold car that is still locked, and advances the counter. When the walk runs past slot 20
    /// it falls back to the first locked IAP car in sorted order.
    /// </summary>
    void ShowRandomGarageCars()
    {
        randomGarageCarPopup.SetActive(true);
        for (int i = RALVENIXGameConstants.InterimScreenGarageCarCounter; i <= 20; i++)
        {
            // The order value is a 1-based position into SortedDynamicCars, hence the minus 1 on
            // each lookup below.
            int tempInterimGarageOrder = RALVENIXGameConstants.GetInterimScreenGarageOrder(i);

            if (CarDynamicData.carDynamicData.SortedDynamicCars[tempInterimGarageOrder - 1]._UnlockByIAP)
            {
                if (!Prime31.P31Prefs.getBool("CarIsUnlock_" + CarDynamicData.carDynamicData.SortedDynamicCars[tempInterimGarageOrder - 1]._CarName))
                {
                    Debug.Log("Interim garage counter " + RALVENIXGameConstants.InterimScreenGarageCarCounter);
                    string carName = string.Empty;

                    Debug.Log("Cars name i " + CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName);
                    carName = CarDynamicData.carDynamicData.SortedDynamicCars[tempInterimGarageOrder - 1]._CarName;
                    Debug.Log("Cars name " + carName);

                    Debug.Log("Car popup random - " + carName + " Purchased - " + CarDynamicData.carDynamicData.SortedDynamicCars[tempInterimGarageOrder - 1]._IsCarUnlocked);

                    // Spawns the car and sets the promo price text. Last_Current_Index then
                    // records its sorted index for IAPPurchaseButton and LogRandomCarUpsellEvent.
                    InstantiateCar(carName);

                    RALVENIXGameConstants.Last_Current_Index = tempInterimGarageOrder - 1;
                    // The counter moves one past the shown slot and wraps to 0 after 20, so the
                    // next visit starts at the following slot. The break skips the per-slot
                    // increment below.
                    RALVENIXGameConstants.InterimScreenGarageCarCounter++;

                    if (RALVENIXGameConstants.InterimScreenGarageCarCounter > 20)
                    {
                        RALVENIXGameConstants.InterimScreenGarageCarCounter = 0;
                    }
                    GAHelper.LogEvent("Upsell Car IAP - Popup Shown", string.Format("Chapter {0}:{1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), string.Format("Car Num {0}", CarDynamicData.carDynamicData.SortedDynamicCars[tempInterimGarageOrder - 1]._CarNumbInGarage));
                    GAHelper.LogEvent("Upsell Car IAP - Popup Shown", string.Format("Chapter {0}:{1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), string.Format("Car Name {0}", CarDynamicData.carDynamicData.SortedDynamicCars[tempInterimGarageOrder - 1]._CarName));
                    break;
                }
            }

            // Each skipped slot advances the counter in step with i. Once it passes 20 it resets
            // to 0, and the sorted list is scanned for the first locked IAP car. Example: counter
            // 19, slots 19 and 20 both owned, gives counter 21, then reset and fallback. If the
            // fallback finds nothing, the loop ends with i past 20 and no car is spawned.
            RALVENIXGameConstants.InterimScreenGarageCarCounter++;
            if (RALVENIXGameConstants.InterimScreenGarageCarCounter > 20)
            {
                RALVENIXGameConstants.InterimScreenGarageCarCounter = 0;
                Debug.Log("Interim garage counter 2" + RALVENIXGameConstants.InterimScreenGarageCarCounter);
                for (int j = 0; j < 35; j++)
                {
                    if (!Prime31.P31Prefs.getBool("CarIsUnlock_" + CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarName))
                    {
                        if (CarDynamicData.carDynamicData.SortedDynamicCars[j]._UnlockByIAP)
                        {

                            InstantiateCar(CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarName);

                            RALVENIXGameConstants.InterimScreenGarageCarCounter = 0;
                            // The fallback derives the index from the garage number minus 1. The
                            // log lines, IAPPurchaseButton and LogRandomCarUpsellEvent then use it
                            // as a SortedDynamicCars index.
                            RALVENIXGameConstants.Last_Current_Index = CarDynamicData.carDynamicData.SortedDynamicCars[j]._CarNumbInGarage - 1;
                            GAHelper.LogEvent("Upsell Car IAP - Popup Shown", string.Format("Chapter {0}:{1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), string.Format("Car Num {0}", CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.Last_Current_Index]._CarNumbInGarage));
                            GAHelper.LogEvent("Upsell Car IAP - Popup Shown", string.Format("Chapter {0}:{1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), string.Format("Car Name {0}", CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.Last_Current_Index]._CarName));

                            Debug.Log("Interim garage counter 3" + RALVENIXGameConstants.InterimScreenGarageCarCounter);
                            return;
                        }
                    }
                }

            }
            Debug.Log("Interim garage counter 4" + RALVENIXGameConstants.InterimScreenGarageCarCounter);
        }
    }

    /// <summary>
    /// Buys the car at Last_Current_Index, which the random-car popup set. The tap events are
    /// logged first, keyed by index plus 1; for example, index 4 logs under Get Car 5.
    /// </summary>
    public void IAPPurchaseButton()
    {
        GAHelper.LogEvent("Get Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "GamePlayCount", RALVENIXGameConstants.GetGameplays().ToString());
        GAHelper.LogEvent("Get Car" + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Car Name", FindObjectOfType<Cars>().carName);
        GAHelper.LogEvent("Get Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "AID", PlayerPrefs.GetString("adid", string.Empty));
        GAHelper.LogRichEvent("Get Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString());
        GAHelper.LogEvent("Get Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Source", "Upsell Popup");

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // A purchase starts only when the car is IAP-sold and has a product id. Otherwise
            // nothing follows the logs and no alert is shown.
            if (CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP)
            {
                if (CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.Last_Current_Index]._IAP_id != null)
                {
                    IAP.purchaseNonconsumableProduct(CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.Last_Current_Index]._IAP_id, (didSucceed, error) =>
                    {
                        if (didSucceed)
                        {

                            // On success the unlock pref and the current car are saved before
                            // achievements and logs. The Buy Car level detail comes from the
                            // mission or the academy counter, depending on
                            // GA_LastUnlockedLevelOFMission.
                            Prime31.P31Prefs.setBool("CarIsUnlock_" + CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.Last_Current_Index]._CarName, true);
                            PlayerPrefs.SetString("CurrentCar", CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.Last_Current_Index]._CarName);
                            PlayerPrefs.Save();
                            GAHelper.LogEvent("Unlock Car - Cumulative", "Tapped");
                            Debug.Log("purchased car" + CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.Last_Current_Index]._IAP_id);
                            GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Collector);
                            GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Owned_It);

                            if (RALVENIXGameConstants.GA_LastUnlockedLevelOFMission)
                            {
                                GAHelper.LogEvent("Buy Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "GamePlayCount", RALVENIXGameConstants.GetGameplays().ToString());
                                GAHelper.LogEvent("Buy Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Last Unlocked Level", "Mission-" + RALVENIXGameConstants.LastUnlockedLevelMission.ToString());
                                GAHelper.LogEvent("Buy Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Coin Balance", ScoreManager.GetCoinBalance().ToString());
                                GAHelper.LogEvent("Buy Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString());
                            }
                            else
                            {
                                GAHelper.LogEvent("Buy Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "GamePlayCount", RALVENIXGameConstants.GetGameplays().ToString());
                                GAHelper.LogEvent("Buy Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Last Unlocked Level", "Academy-" + RALVENIXGameConstants.LastUnlockedLevel.ToString());
                                GAHelper.LogEvent("Buy Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Coin Balance", ScoreManager.GetCoinBalance().ToString());
                                GAHelper.LogEvent("Buy Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString());
                            }

                            GAHelper.LogEvent("Buy Car" + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Car Name", PlayerPrefs.GetString("CurrentCar"));
                            GAHelper.LogRichEvent("Buy Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString());
                            GAHelper.LogEvent("Buy Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Source", "Upsell Popup");
                            // The random popup's button is then disabled so the owned car cannot
                            // be bought again from it.
                            randomPopupBtnText.text = "PURCHASED";
                            randomPopupBtn.enabled = false;
                        }
                        else
                        {
                            Debug.Log("purchase error: " + error);
                        }
                    });
                }
            }
        }
        else
        {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }
    }

    /// <summary>
    /// Spawns the random popup's car. Unlike ShowCarWithinRangePopup, it handles a prefab with no
    /// Interior child and fills randomCarPromoText with a store price string instead of a coin
    /// count.
    /// </summary>
    void InstantiateCar(string carName)
    {
        GameObject car = Instantiate(Resources.Load("CarsPrefab/" + carName), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
        if (carName == "AecRm1954")
        {
            BaseGarage.curVehicleType = BaseGarage.VehicleTypes.BUS;
        }
        else
        {
            BaseGarage.curVehicleType = BaseGarage.VehicleTypes.CAR;
        }

        captionText.text = "Good Job!";
        string carPrice = GetCarPrice(carName);
        randomCarPromoText.text = string.Format("Rule the roads with this super car!\n Own it for {0}", carPrice);

        Transform interior = car.transform.FindChild("Interior");
        if (interior != null)
        {
            interior.gameObject.SetActive(false);
        }

        car.transform.localScale = new Vector3(.3f, .3f, .3f);                      //show small car

        SetCamera(carName);
    }

    /// <summary>
    /// Returns the price string held in the shared constants for six prefab names. Any other name
    /// gets a fixed fallback string, so an IAP car without a case here shows that fallback.
    /// </summary>
    string GetCarPrice(string name)
    {
        switch (name)
        {
            case "Dodge_Charger":
                return RALVENIXGameConstants.Dodge_Charger_IAP;

            case "GMC_Yukov":
                return RALVENIXGameConstants.GMC_Yukov_IAP;

            case "Jaguar_XJ_220":
                return RALVENIXGameConstants.Jaguar_XJ_220_IAP;

            case "Jeep_Compass":
                return RALVENIXGameConstants.Jeep_Compass_IAP;

            case "Lamborghini_PoliceCar":
                return RALVENIXGameConstants.Lamborghini_PoliceCar_IAP;

            case "Mclaren_MP4":
                return RALVENIXGameConstants.Mclaren_MP4_IAP;

            default:
                return "$0.99";
        }
    }

    /// <summary>
    /// Taps in the first 3 seconds after the scene loaded are ignored. The static flags set here
    /// keep their values across the single-mode load that replaces this screen.
    /// </summary>
    public void OpenGarage(bool comingFromPopup)
    {
        if (Time.timeSinceLevelLoad > 3)
        {
            comingFromInterimScreenPopup = comingFromPopup;
            GarageFromInterimScreen = true;
            RALVENIXGameConstants.garageComingFrom = "Interim Screen";
            GAHelper.LogEvent("Open Garage", "Source", RALVENIXGameConstants.garageComingFrom);
            SceneManager.LoadScene("Garage");
        }
    }
    /// <summary>
    /// Loaded additively, so this screen and its state stay loaded under the store.
    /// </summary>
    public void OpenStore()
    {
        RALVENIXGameConstants.storeComingFrom = "Interim Screen";
        SceneManager.LoadScene("Store", LoadSceneMode.Additive);
    }

    /// <summary>
    /// Logs the pack name stored by ShowComboUpsellPopup, so it gives a meaningful value only after
    /// that popup has been shown.
    /// </summary>
    public void LogStoreIAPUpsellEvent()
    {
        GAHelper.LogEvent("Upsell IAP - Popup Tap", string.Format("Chapter {0}:{1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), storeComboName);
    }

    public void LogCarWithinRangeEvent()
    {

    }

    /// <summary>
    /// Reads the car at Last_Current_Index. This relies on ShowRandomGarageCars having set it for
    /// the car on display.
    /// </summary>
    public void LogRandomCarUpsellEvent()
    {

        GAHelper.LogEvent("Upsell Car IAP - Popup Tap", string.Format("Chapter {0}:{1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), "Car Num " + CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.Last_Current_Index]._CarNumbInGarage);
        GAHelper.LogEvent("Upsell Car IAP - Popup Tap", string.Format("Chapter {0}:{1}", RALVENIXGameConstants.GetCurrentChapterName(), GameManager.gameManager.thisLevelNumber), "Car Name " + CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.Last_Current_Index]._CarName);

    }

    public void ShowEndScreen()
    {
        // A single-mode load, so this screen is unloaded.
        SceneManager.LoadScene("GameOver");
    }

    /// <summary>
    /// Stored in PlayerPrefs so the alternation in Start survives restarts. An unset key reads as
    /// 2, and each write is saved immediately.
    /// </summary>
    private static int InterimOption
    {
        get { return PlayerPrefs.GetInt("InterimOption", 2); }
        set
        {
            PlayerPrefs.SetInt("InterimOption", value);
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// The star blocks are cumulative. With a count of 2, the first block sets ON, OFF, OFF, the
    /// second sets ON, ON, OFF, and the third is skipped. A count of 0 or less leaves the sprites
    /// as they were. A GAHelper timing event follows.
    /// </summary>
    void SetStars()
    {
        if (RALVENIXGameConstants.Level_win_lose == true)
        {
            star[0].SetActive(true);
            star[1].SetActive(true);
            star[2].SetActive(true);
        }
        else
        {
            star[0].SetActive(false);
            star[1].SetActive(false);
            star[2].SetActive(false);
        }
        if (RALVENIXGameConstants.currentStarCount >= 1)
        {
            star[0].GetComponent<Image>().sprite = StarON;
            star[1].GetComponent<Image>().sprite = StarOff;
            star[2].GetComponent<Image>().sprite = StarOff;
        }
        if (RALVENIXGameConstants.currentStarCount >= 2)
        {
            star[0].GetComponent<Image>().sprite = StarON;
            star[1].GetComponent<Image>().sprite = StarON;
            star[2].GetComponent<Image>().sprite = StarOff;
        }
        if (RALVENIXGameConstants.currentStarCount >= 3)
        {
            star[0].GetComponent<Image>().sprite = StarON;
            star[1].GetComponent<Image>().sprite = StarON;
            star[2].GetComponent<Image>().sprite = StarON;
        }

        string gaWin = string.Empty;

        if (RALVENIXGameConstants.Level_win_lose)
        {
            gaWin = "win";
        }

        // Milliseconds since the level started; for example, 95.5 seconds gives 95500. gaWin stays
        // empty on a loss. Timing is logged only for career, challenges and night modes.
        long s = (long)(DateTime.Now - RALVENIXGameConstants.levelStartTime).TotalMilliseconds;

        if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.CAREER)
        {
            GAHelper.LogTiming("Academy ", gaWin, GameManager.gameManager.thisLevelNumber.ToString(), s, GameManager.gameManager.thisLevelNumber.ToString());
        }
        if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.CHALLENGES)
        {
            GAHelper.LogTiming("Challenges ", gaWin, GameManager.gameManager.thisLevelNumber.ToString(), s, GameManager.gameManager.thisLevelNumber.ToString());
        }
        if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.NIGHT)
        {
            GAHelper.LogTiming("Night ", gaWin, GameManager.gameManager.thisLevelNumber.ToString(), s, GameManager.gameManager.thisLevelNumber.ToString());
        }
    }

    /// <summary>
    /// Ignores taps in the first 3 seconds. When online, it opens the feedback panel and turns the
    /// car camera off; when offline, it shows an alert.
    /// </summary>
    public void FeedbackButton()
    {
        if (Time.timeSinceLevelLoad > 3)
        {
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                GAHelper.LogEvent("Open Feedback", "Tapped");
                feedbackPanel.SetActive(true);
                carCamera.SetActive(false);
            }
            else
            {
                EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
            }
        }
    }

    /// <summary>
    /// Shows the banner and sets the reward-screen flags. It then either loads the DailyReward
    /// scene additively when no DailyRewardsInterface exists, or reactivates that interface's
    /// canvas.
    /// </summary>
    public void DailyRewardButton()
    {
        GAHelper.LogEvent("Select Daily Reward", "Source", "Interim Screen");
        MoPub.showBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID, false);
        RALVENIXGameConstants.isRewardedScreenOpen = true;
        RALVENIXGameConstants.DailyRewardOpen = true;
        if (FindObjectOfType<DailyRewardsInterface>() == null)
        {
            RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = true;
            SceneManager.LoadScene("DailyReward", LoadSceneMode.Additive);
        }
        else
        {

            FindObjectOfType<DailyRewardsInterface>().canvas.gameObject.SetActive(true);
            RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift = true;
        }
    }

    /// <summary>
    /// Checks night, then challenges, then free drive. A mode qualifies when the balance is
    /// strictly above its cost, its popup was never shown and it is still locked. For example, a
    /// cost of 5000 and a balance of 5000 does not qualify.
    /// </summary>
    bool ShouldShowChapterUnlockPopup()
    {
        if (ScoreManager.GetCoinBalance() > RALVENIXGameConstants.UnlockNight_Coins && !RALVENIXGameConstants.UnlockPopupShownNight && !RALVENIXGameConstants.NightUnlocked)
        {
            return true;
        }
        else if (ScoreManager.GetCoinBalance() > RALVENIXGameConstants.UnlockChallenges_Coins && !RALVENIXGameConstants.UnlockPopupShownChallenges && !RALVENIXGameConstants.ChallengesUnlocked)
        {
            return true;
        }
        else if (ScoreManager.GetCoinBalance() > RALVENIXGameConstants.UnlockFreeDrive_Coins && !RALVENIXGameConstants.UnlockPopupShownFreeDrive && !RALVENIXGameConstants.FreeDriveUnlocked)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the same conditions in the same order as ShouldShowChapterUnlockPopup, so it opens the
    /// mode that check found. It sets that mode's shown flag, so each mode's popup appears only
    /// once.
    /// </summary>
    void ShowChapterUnlockPopup()
    {
        if (ScoreManager.GetCoinBalance() > RALVENIXGameConstants.UnlockNight_Coins && !RALVENIXGameConstants.UnlockPopupShownNight && !RALVENIXGameConstants.NightUnlocked)
        {
            RALVENIXGameConstants.UnlockPopupShownNight = true;
            chapterToUnlock = "night";
            enoughCoinsUnlockChapterPopup[0].SetActive(true);
            chapterUnlockNightText.text = "Unlock this mode with " + RALVENIXGameConstants.UnlockNight_Coins + " coins";
            carCamera.SetActive(false);
        }
        else if (ScoreManager.GetCoinBalance() > RALVENIXGameConstants.UnlockChallenges_Coins && !RALVENIXGameConstants.UnlockPopupShownChallenges && !RALVENIXGameConstants.ChallengesUnlocked)
        {
            RALVENIXGameConstants.UnlockPopupShownChallenges = true;
            chapterToUnlock = "challenge";
            enoughCoinsUnlockChapterPopup[1].SetActive(true);
            chapterUnlockChallengesText.text = "Unlock this mode with " + RALVENIXGameConstants.UnlockChallenges_Coins + " coins";
            carCamera.SetActive(false);
        }
        else if (ScoreManager.GetCoinBalance() > RALVENIXGameConstants.UnlockFreeDrive_Coins && !RALVENIXGameConstants.UnlockPopupShownFreeDrive && !RALVENIXGameConstants.FreeDriveUnlocked)
        {
            RALVENIXGameConstants.UnlockPopupShownFreeDrive = true;
            chapterToUnlock = "free";
            enoughCoinsUnlockChapterPopup[2].SetActive(true);
            chapterUnlockFreeText.text = "Unlock this mode with " + RALVENIXGameConstants.UnlockFreeDrive_Coins + " coins";
            carCamera.SetActive(false);
        }
    }

    /// <summary>
    /// Hides whichever mode popup chapterToUnlock names and turns the car camera back on.
    /// </summary>
    public void ChapterUnlockPopupLater()
    {
        if (chapterToUnlock == "night")
        {
            enoughCoinsUnlockChapterPopup[0].SetActive(false);
        }
        else if (chapterToUnlock == "challenge")
        {
            enoughCoinsUnlockChapterPopup[1].SetActive(false);
        }
        else if (chapterToUnlock == "free")
        {
            enoughCoinsUnlockChapterPopup[2].SetActive(false);
        }
        carCamera.SetActive(true);
    }

    /// <summary>
    /// Deducts the mode's cost from the stored balance, unlocks the mode and loads its level select
    /// scene, replacing this screen. For example, a balance of 7000 and a night cost of 5000 stores
    /// 2000. An empty chapterToUnlock changes only gameState.
    /// </summary>
    public void ChapterUnlockPopupDriveNow()
    {
        RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
        if (chapterToUnlock == "night")
        {
            RALVENIXGameConstants.curMode = RALVENIXGameConstants.ChapterMode.NIGHT;
            RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
            RALVENIXGameConstants.NightUnlocked = true;
            Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, (ScoreManager.GetCoinBalance() - RALVENIXGameConstants.UnlockNight_Coins));
            SceneManager.LoadScene("LevelSelect_night");
        }
        else if (chapterToUnlock == "free")
        {
            RALVENIXGameConstants.curMode = RALVENIXGameConstants.ChapterMode.FREE;
            RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
            RALVENIXGameConstants.FreeDriveUnlocked = true;
            Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, (ScoreManager.GetCoinBalance() - RALVENIXGameConstants.UnlockFreeDrive_Coins));
            SceneManager.LoadScene("LevelSelect_FreeMode");
        }
        else if (chapterToUnlock == "challenge")
        {
            RALVENIXGameConstants.curMode = RALVENIXGameConstants.ChapterMode.CHALLENGES;
            RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
            RALVENIXGameConstants.ChallengesUnlocked = true;
            // Challenges mode also turns on the mission flag before its level select loads.
            RALVENIXGameConstants.isMissionMode = true;
            Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, (ScoreManager.GetCoinBalance() - RALVENIXGameConstants.UnlockChallenges_Coins));
            SceneManager.LoadScene("LevelSelect_missions");
        }
    }

    /// <summary>
    /// Hides the blip on any frame where no reward is available. Nothing here turns it back on;
    /// only Start does.
    /// </summary>
    void Update()
    {
        if (!RALVENIXGameConstants.isRewardAvailable)
        {
            dailyRewardBlip.SetActive(false);
        }
    }

    /// <summary>
    /// Deactivates and reactivates the main camera object in the same frame, which runs its
    /// components' OnDisable and OnEnable handlers.
    /// </summary>
    void HandleDailyRewardsClaim()
    {
        mainCamera.SetActive(false);
        mainCamera.SetActive(true);
    }

    /// <summary>
    /// Maps a mode string to its level select scene. Only License and Academy set gameState, and
    /// only Academy logs an event. Any other string does nothing.
    /// </summary>
    void OpenChapter(string mode)
    {
        if (mode == "License")
        {
            RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
            SceneManager.LoadScene("LevelSelectLicenseTest");
        }
        else if (mode == "Academy")
        {
            GAHelper.LogEvent("Select Academy", "Tapped");
            RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
            SceneManager.LoadScene("LevelSelect");
        }
        else if (mode == "FreeDrive")
        {
            SceneManager.LoadScene("LevelSelectFreeDrive");
        }
    }
}
