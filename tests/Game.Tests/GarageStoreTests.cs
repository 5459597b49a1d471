/*
 * Exercises the garage, the car catalogue, the coin and real-money store and the deals screen
 * through the shared GameTest helpers. Each test first sets saved prefs or fake store state. It
 * then enters a scene with AtLevelSelect or Scenes.Boot, fires named commands with Press, and
 * checks prefs, the coin balance and live components. Real-money buttons raise an alert until
 * "online" is pressed, and they grant nothing until IAP.Billing is replaced with a function that
 * approves every SKU. Shown reads whichever Cars component is live, so it follows the car the
 * garage is displaying.
 */
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GarageStoreTests : GameTest
{
	/// <summary>
	/// Every garage and store test starts from the career level select with the given saved coin
	/// balance, which is zero unless passed.
	/// </summary>
	void Start (int coins = 0)
	{
		AtLevelSelect ("CAREER", coins);
	}

	/// <summary>
	/// CurrentCar must be written before the level select loads, because the garage opens on the
	/// car that pref names. The method returns the static instance rather than searching the scene.
	/// </summary>
	BaseGarage Garage (string car = "Ford_Mustang", int coins = 0)
	{
		PlayerPrefs.SetString ("CurrentCar", car);
		Start (coins);
		Press ("LevelSelect GarageBtn");
		return BaseGarage._inst;
	}

	/// <summary>
	/// Name of the live Cars component, i.e. the model on display after the last step.
	/// </summary>
	string Shown { get { return Live<Cars> ().carName; } }

	[Fact]
	public void TheCatalogueLoadsTheShippedCarsInGarageOrder ()
	{
		Scenes.Boot ();
		CarDynamicData data = CarDynamicData.carDynamicData;
		Assert.Equal (35, data.DynamicCars.Length);
		// SortedDynamicCars is ordered by garage slot 0 to 34, so index 3 is slot 3, the Mustang,
		// which is unlocked from the start and painted pure red in palette slot 1.
		Assert.Equal (Enumerable.Range (0, 35), data.SortedDynamicCars.Select (c => c._CarNumbInGarage));
		Assert.Equal ("Ford_Mustang", data.SortedDynamicCars[3]._CarName);
		Assert.True (data.SortedDynamicCars[3]._IsCarUnlocked);
		Assert.Equal (new Color (1, 0, 0, 1), data.SortedDynamicCars[3]._PalleteColor_1);
		Assert.Equal (1.5f, RALVENIXGameConstants.dynamicVersionDynamicCars);
		Assert.Contains ("Zonvord_Wraith", LevelPackManager.Instance.packNames);
	}

	[Fact]
	public void OnlineTheStoreListsPricesAndRestoresWhatWasBought ()
	{
		// The price is seeded before boot so the boot-time price lookup can copy it into
		// Coin_Pack_1_IAP.
		IAP.Prices["com.ralnovan.da.pack1"] = "1.49";
		// A purchased record in the fake Android store; booting online should restore it as the
		// Jaguar's CarIsUnlock_ pref.
		IAP.androidPurchasedItems.Add (new GooglePurchase { productId = "com.ralnovan.jaguar_xj_220", purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
		StartServer ();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Scenes.Boot ();
		Assert.Equal ("1.49", RALVENIXGameConstants.Coin_Pack_1_IAP);
		Assert.True (P31Prefs.getBool ("CarIsUnlock_Jaguar_XJ_220"));
		// Only owned products unlock: Ferrari_Enzo has no record and stays locked, and the combo
		// flag stays false.
		Assert.False (P31Prefs.getBool ("CarIsUnlock_Ferrari_Enzo"));
		Assert.False (RALVENIXGameConstants.ComboPurchased);
		// Prices is static, so it is cleared to keep this price from reaching later tests.
		IAP.Prices.Clear ();
	}

	[Fact]
	public void CarPropertiesTakesItsPricesAndUnlocksFromTheSave ()
	{
		// One car is unlocked through the pref and one only through a purchase record; loading
		// CarUnlocked must honour both.
		P31Prefs.setBool ("CarIsUnlock_Beetle", true);
		IAP.androidPurchasedItems.Add (new GooglePurchase { productId = "com.ralnovan.ferrari_enzo", purchaseState = GooglePurchase.GooglePurchaseState.Purchased });
		Start ();
		// Loads the CarUnlocked scene additively so CarProperties builds its table from the save.
		Press ("load CarUnlocked add");
		_CarProperties[] cars = CarProperties._instance.Cars;
		Assert.Equal (RALVENIXGameConstants.Beetle_coins, cars.Single (c => c._CarName == "Beetle").CoinValue);
		Assert.True (cars.Single (c => c._CarName == "Beetle")._IsCarUnlocked);
		Assert.True (cars.Single (c => c._CarName == "Ferrari_Enzo")._IsCarUnlocked);
		// An unlock that came from a purchase record is also written back to the pref.
		Assert.True (P31Prefs.getBool ("CarIsUnlock_Ferrari_Enzo"));
	}

	[Fact]
	public void TheGarageOpensOnTheCurrentCarAndStepsThroughTheCars ()
	{
		BaseGarage garage = Garage ("Beetle");
		// Beetle sits at index 1, so the garage index starts there.
		Assert.Equal (1, RALVENIXGameConstants.Last_Current_Index);
		Assert.Equal ("Beetle", Shown);
		Press ("BaseGarage _Next");
		Assert.Equal ("Nissan_Murano", Shown);
		// From index 1, Next reaches index 2 (Nissan_Murano), and the label reads "3": the number
		// shown is the index plus one.
		Assert.Equal ("3", garage.CarNumber.text);
		Assert.True (garage.CoinsButton.gameObject.activeSelf);
		// A locked coin car shows the coin button with its price from the constants.
		Assert.Equal (RALVENIXGameConstants.Nissan_Murano_coins.ToString (), garage.CoinButtonText.text);
		Press ("BaseGarage _Previous");
		Press ("BaseGarage _Previous");
		// Two Previous steps from index 2 land on index 0, Zotye_E200.
		Assert.Equal ("Zotye_E200", Shown);
		// With the blip set and popup number 7, the reloaded garage opens on Shark and clears the
		// blip, so it happens once.
		RALVENIXGameConstants.CarUnlockBlip = true;
		RALVENIXGameConstants.CarUnlockPopUpNumber = 7;
		Press ("load Garage");
		Assert.Equal ("Shark", Shown);
		Assert.False (RALVENIXGameConstants.CarUnlockBlip);
	}

	[Fact]
	public void BuyingACarWithCoinsUnlocksAndChoosesIt ()
	{
		// One coin short of the Jeep's price, so the first purchase attempt must fail.
		BaseGarage garage = Garage ("Ford_Mustang", RALVENIXGameConstants.Jeep_Compass_coins - 1);
		Press ("BaseGarage _Next");
		Assert.Equal ("Jeep_Compass", Shown);
		// Too few coins opens the locked popup instead of buying; LaterCar closes it.
		Press ("BaseGarage CoinPurchaseButton");
		Assert.True (garage.CarLockedPopUp.activeSelf);
		Press ("BaseGarage LaterCar");
		Assert.False (garage.CarLockedPopUp.activeSelf);
		// Raising the balance to price + 5 means a successful purchase leaves exactly 5.
		P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, RALVENIXGameConstants.Jeep_Compass_coins + 5);
		Press ("BaseGarage CoinPurchaseButton");
		// The purchase deducts the price, unlocks and selects the car, and requests the Collector
		// achievement.
		Assert.Equal (5, ScoreManager.GetCoinBalance ());
		Assert.True (P31Prefs.getBool ("CarIsUnlock_Jeep_Compass"));
		Assert.Equal ("Jeep_Compass", PlayerPrefs.GetString ("CurrentCar"));
		Assert.Contains (RALVENIXGameConstants.ACH_Collector, GameServicesHelper.AchievementRequests);
		// Pressing buy again on an owned car costs nothing, so the balance is still 5.
		Press ("BaseGarage CoinPurchaseButton");
		Assert.Equal (5, ScoreManager.GetCoinBalance ());
	}

	[Fact]
	public void RealMoneyCarsNeedTheInternetAndTheUnpaidStoreGrantsNothing ()
	{
		BaseGarage garage = Garage ();
		Press ("BaseGarage _Next");
		Press ("BaseGarage _Next");
		// Two steps on from the Mustang at slot 3 reach Dodge_Charger, a real-money car.
		Assert.Equal ("Dodge_Charger", Shown);
		Press ("BaseGarage IAPPurchaseButton");
		// Offline, the purchase button raises exactly one alert.
		Assert.Single (EtceteraAndroid.Alerts);
		Press ("online");
		// Once online, the default billing refuses, so neither the car nor the combo is granted.
		Press ("BaseGarage IAPPurchaseButton");
		Press ("BaseGarage IAP_Combo");
		Assert.False (P31Prefs.getBool ("CarIsUnlock_Dodge_Charger"));
		Assert.False (RALVENIXGameConstants.ComboPurchased);
		// Billing now approves every SKU, and the same button unlocks the car.
		IAP.Billing = sku => true;
		Press ("BaseGarage IAPPurchaseButton");
		Assert.True (P31Prefs.getBool ("CarIsUnlock_Dodge_Charger"));
	}

	[Fact]
	public void PaintingUsesThePaletteAndTheBoughtColourPicker ()
	{
		// The coins exactly cover the colour picker, so buying it leaves 0.
		BaseGarage garage = Garage ("Ford_Mustang", RALVENIXGameConstants.colorsliderunlock_coins);
		Press ("BaseGarage ColorButton_MultipleColor_func 2");
		Assert.Equal (2, PlayerPrefs.GetInt ("CurrentColorOf_Ford_Mustang"));
		Cars car = Live<Cars> ();
		// Palette slot 2 saves index 2 and puts that same material instance (Assert.Same) on body
		// slot 0.
		Assert.Same (car.myMaterials[2], car.body.materials[0]);
		Press ("BaseGarage ColorButton_MultipleColor_func 4");
		// Slot 4 is the picker; while it is unbought, choosing it opens the purchase panel.
		Assert.True (garage.ColorSliderPurchase.activeSelf);
		Press ("BaseGarage ColorSliderPurchaseButton");
		Assert.True (RALVENIXGameConstants.IsColorPickerPurchased);
		Assert.Equal (0, ScoreManager.GetCoinBalance ());
		Assert.Contains (RALVENIXGameConstants.ACH_Color_It, GameServicesHelper.AchievementRequests);
		// The slider value is set directly and then the change handler runs. It saves the value
		// under "<car>ColoSliderVal" and keeps colour index 4.
		garage.ColorSlider.value = 0.5f;
		Press ("BaseGarage ColorSliderValueChange");
		Assert.Equal (0.5f, PlayerPrefs.GetFloat ("Ford_MustangColoSliderVal"));
		Assert.Equal (4, PlayerPrefs.GetInt ("CurrentColorOf_Ford_Mustang"));
		Press ("BaseGarage SelectCar");
		Press ("BaseGarage BackToChapterSelectButton");
		// Drives Level_1_2 to check that the car in play takes its fifth material's red channel
		// from the saved pref.
		Press ("LevelSelect StartLevel Level_1_2");
		Cars driven = GameManager.gameManager.myCar.GetComponent<Cars> ();
		Assert.Equal (PlayerPrefs.GetFloat ("ColorCodeOf5thMat_red_Ford_Mustang"), driven.myMaterials[4].color.r);
	}

	[Fact]
	public void TheColourPickerNeedsEnoughCoins ()
	{
		// One coin below the picker price leaves it unbought and opens the not-enough-coins panel,
		// which LaterColorSlider closes.
		BaseGarage garage = Garage ("Ford_Mustang", RALVENIXGameConstants.colorsliderunlock_coins - 1);
		Press ("BaseGarage ColorSliderPurchaseButton");
		Assert.False (RALVENIXGameConstants.IsColorPickerPurchased);
		Assert.True (garage.NotEnoughCoinsSlider.activeSelf);
		Press ("BaseGarage LaterColorSlider");
		Assert.False (garage.NotEnoughCoinsSlider.activeSelf);
	}

	[Fact]
	public void LeavingTheGarageReturnsWhereThePlayerCameFrom ()
	{
		Garage ();
		Press ("BaseGarage SelectCar");
		// A garage opened from the level select goes back to the level select.
		Press ("BaseGarage BackToChapterSelectButton");
		Assert.True (Loaded ("LevelSelect"));
		// A garage loaded straight by name goes back to ChapterSelect instead.
		Press ("load Garage");
		Press ("BaseGarage BackToChapterSelectButton");
		Assert.True (Loaded ("ChapterSelect"));
		Press ("load Garage");
		Press ("BaseGarage OpenStore");
		// The store opens additively over the garage, so both stay loaded.
		Assert.True (Loaded ("Store") && Loaded ("Garage"));
	}

	[Fact]
	public void APackedCarIsDownloadedOnlineAndStepsBackOffline ()
	{
		StartServer ();
		BaseGarage garage = Garage ("Koenigsegg_Agera_R");
		Press ("BaseGarage _Next");
		// Next moves the index to 24, a packed car, even while offline, and the no-internet popup
		// opens.
		Assert.Equal (24, RALVENIXGameConstants.Last_Current_Index);
		Assert.True (garage.NoInternetPopup.activeSelf);
		// Dismissing the popup steps the garage back, so a second Next is pressed once online to
		// download and show the car.
		Press ("BaseGarage NoInternetPopupOk");
		Press ("online");
		Press ("BaseGarage _Next");
		LevelPackManager packs = LevelPackManager.Instance;
		int pack = packs.packNames.IndexOf ("Kahn_WB_12_Vengeance");
		Assert.Equal (packs.IS_LOADED_IN_MEMORY, packs.GetPackStatus (pack));
		Assert.Equal ("Kahn_WB_12_Vengeance", Shown);
		// Pack status passes through three stages: in memory after loading, downloaded after
		// unloading the bundle, and not downloaded after the cache is cleared.
		packs.UnloadAB_bundle ("Kahn_WB_12_Vengeance");
		Assert.Equal (packs.IS_DOWNLOADED, packs.GetPackStatus (pack));
		packs.ClearCache ();
		Assert.Equal (packs.NOT_DOWNLOADED, packs.GetPackStatus (pack));
	}

	[Fact]
	public void TheGarageOpenedOnAPackedCarDownloadsItAndClosesTheProgress ()
	{
		StartServer ();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		BaseGarage garage = Garage ("Kahn_WB_12_Vengeance");
		// Eleven simulated seconds give the download time to finish before the panels are checked.
		Host.Wait (11f);
		Assert.Equal ("Kahn_WB_12_Vengeance", Shown);
		Assert.False (garage.DownloadingPanel.activeSelf);
		Assert.False (garage.NoInternetPopup.activeSelf);
	}

	[Fact]
	public void TheStoreSellsCoinPacksOnlyWhenPaid ()
	{
		Start ();
		Press ("LevelSelect OpenStore");
		Store store = Live<Store> ();
		// Opening from the level select sets the store-open flag.
		Assert.True (RALVENIXGameConstants.isStoreOpen);
		Press ("Store BuyCoinPack_2");
		Assert.Single (EtceteraAndroid.Alerts);
		Press ("online");
		Press ("Store BuyCoinPack_2");
		// Online with the default billing, the coin pack grants nothing.
		Assert.Equal (0, ScoreManager.GetCoinBalance ());
		IAP.Billing = sku => true;
		Press ("Store BuyCoinPack_2");
		// Starting from 0, the balance and the purchased-coins total both equal the pack amount.
		Assert.Equal (RALVENIXGameConstants.CoinPack_2, ScoreManager.GetCoinBalance ());
		Assert.Equal (RALVENIXGameConstants.CoinPack_2, ScoreManager.GetCoinBalancePurchased ());
		// Billing still approves, so NoAds is granted straight away.
		Press ("Store IAP_NoAds");
		Assert.True (RALVENIXGameConstants.NoAdsPurchased);
	}

	[Fact]
	public void TheStoreButtonsOpenTheirScreens ()
	{
		Start ();
		Press ("LevelSelect OpenStore");
		Press ("online");
		Press ("Store WatchVideoBtn");
		// Pressing the video button alone grants no coins; only the reward event does.
		Assert.Equal (0, ScoreManager.GetCoinBalance ());
		((System.Action<string, string, float>)typeof (MoPubManager).GetField ("onRewardedVideoReceivedRewardEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue (null)) ("video", "coins", 1);
		Assert.Equal (RALVENIXGameConstants.RewardVideo_Coins, ScoreManager.GetCoinBalance ());
		Press ("Store ShowFreeGift");
		Assert.True (RALVENIXGameConstants.ShowingDailyRewardsFromFreeGift);
		Press ("Store OpenDeals");
		Assert.True (Loaded ("Deals"));
		Press ("Deals BackFromDeals");
		// Deals is additive, and its back button unloads it; the store's back button then unloads
		// the store.
		Assert.False (Loaded ("Deals"));
		Press ("Store BackButton");
		Assert.False (Loaded ("Store"));
		Press ("LevelSelect OpenStore");
		Press ("Store GarageBtn");
		Assert.True (Loaded ("Garage"));
	}

	[Fact]
	public void TheDealsViewShowsThePackCarToPaint ()
	{
		Garage ();
		Press ("BaseGarage OpenPoliceCarPack");
		// The police car pack opens as deals pack 3.
		Assert.Equal (3, Deals.LastOpenPack);
		Press ("Deals ViewCarIn3D Lamborghini_PoliceCar");
		Assert.Equal ("Lamborghini_PoliceCar", Shown);
		Press ("DealsCarView BackToDeals");
		Assert.True (Loaded ("Deals"));
		Press ("Deals BackFromDeals");
		// Deals opened from the garage returns to the garage, and the from-garage flag is reset
		// afterwards.
		Assert.True (Loaded ("Garage"));
		Assert.True (BaseGarage.DealsFromGarage == false);
	}

	[Fact]
	public void TheFourCarDealNeedsTheInternetAndIsGrantedOnlyWhenPaid ()
	{
		Start ();
		Press ("LevelSelect OpenStore");
		Press ("Store OpenDeals");
		Press ("Deals BuyPackOf4Cars");
		// Offline raises one alert; online with the default billing grants nothing.
		Assert.Single (EtceteraAndroid.Alerts);
		Press ("online");
		Press ("Deals BuyPackOf4Cars");
		Assert.False (RALVENIXGameConstants.Deal1Purchased);
		// A banner is created before the approved purchase so the test can check that buying the
		// deal removes every banner.
		MoPub.createBanner (RALVENIXGameConstants.mopubBannerPhoneID, MoPubAdPosition.BottomCenter);
		IAP.Billing = sku => true;
		Press ("Deals BuyPackOf4Cars");
		Assert.True (RALVENIXGameConstants.Deal1Purchased);
		// The deal unlocks Gaz_Tiger among its cars.
		Assert.True (P31Prefs.getBool ("CarIsUnlock_Gaz_Tiger"));
		Assert.Empty (MoPub.Banners);
	}

	[Fact]
	public void TheOlderBundleManagerDownloadsTheSeasonAndCarPacks ()
	{
		StartServer ();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Scenes.Boot ();
		// The older manager downloads the snow bundle at version 1; one tick is enough for it to
		// set snowDownloaded.
		AssetBundleManagerNew.instance.DownloadAssets (AssetBundleManagerNew.snowUrl, 1);
		Host.Tick ();
		Assert.Equal (1, PlayerPrefs.GetInt ("snowDownloaded"));
		Assert.Equal ("snow", AssetBundleManagerNew.getAssetBundle (AssetBundleManagerNew.snowUrl, 1).name);
		AssetBundleManagerNew.instance.DownloadCarAssets (AssetBundleManagerNew.carsUrl, 1);
		// The car pack needs two ticks; afterwards cars 0 and 2 sit at the same x.
		Host.Tick (2);
		NoErrors ();
		Assert.True (AssetBundleManagerNew.isCarPackDownloaded);
		AllCarsContainer all = AllCarsContainer.instance;
		Assert.Equal (all.allCars[0].transform.position.x, all.allCars[2].transform.position.x);
		// Unloading with false leaves no bundle registered under that URL and version.
		AssetBundleManagerNew.Unload (AssetBundleManagerNew.snowUrl, 1, false);
		Assert.Null (AssetBundleManagerNew.getAssetBundle (AssetBundleManagerNew.snowUrl, 1));
	}
}
