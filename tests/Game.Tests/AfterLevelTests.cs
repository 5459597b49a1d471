/*
 * Plays a level to its end and checks the screens after it: stars and the car offer after a win;
 * chapter, rate-us and upsell offers; purchases; feedback; and the older LevelEnd buttons. Tests
 * that call Finish twice rely on the second round seeing the statics and saved flags the first
 * round left, which is how they check that an offer comes only once or alternates.
 */
using System;
using System.Globalization;
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AfterLevelTests : GameTest
{
	/// <summary>
	/// Starts the given career level with the given coin balance. It ends the level as a win
	/// through ParkCheck or as a loss by setting GAMELOSE, then lets 3.5 seconds pass through
	/// Host.Wait before the end screens are read.
	/// </summary>
	void Finish (bool win, int coins = 0, string level = "Level_1_3")
	{
		Play ("CAREER", "LevelSelect StartLevel " + level, coins);
		if (win) Press ("stay ParkCheck");
		else GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
		Host.Wait (3.5f);
	}

	InterimScreen Interim { get { return InterimScreen.instance; } }

	[Fact]
	public void AWonLevelShowsItsStarsAndOffersTheDearestCarTheCoinsBuy ()
	{
		// A three-star win adds Star_3_CoinsReward, so the balance reaches exactly 2000, the price
		// of the car the popup offers.
		Finish (true, 2000 - RALVENIXGameConstants.Star_3_CoinsReward);
		Assert.All (Interim.star, s => Assert.Equal ("StarON", s.GetComponent<Image> ().sprite.name));
		Assert.True (Loaded ("CarUnlocked"));
		_DynamicCarProperties offered = CarDynamicData.carDynamicData.SortedDynamicCars.Single (c => c._CarNumbInGarage == RALVENIXGameConstants.CarUnlockPopUpNumber);
		Assert.Equal (2000, offered._CoinValue);
		Assert.Equal ("Unlock this car with 2000 coins.", NewCarUnlocked.instance.NewCarCoinsText.text);
		// This saved flag is what keeps the popup from loading again after the same win below.
		Assert.True (PlayerPrefsX.GetBoolArray ("isCarUnlockPopUpShown")[offered._CarNumbInGarage]);
		// While the popup is up, InterimCanvas isn't found; after OK the interim screen is active
		// again.
		Assert.False (GameObject.Find ("InterimCanvas") != null);
		Press ("NewCarUnlocked OK");
		Assert.False (Loaded ("CarUnlocked"));
		Assert.True (RALVENIXGameConstants.CarUnlockBlip);
		Assert.True (Interim.gameObject.activeInHierarchy);
		Finish (true, 2000 - RALVENIXGameConstants.Star_3_CoinsReward);
		Assert.False (Loaded ("CarUnlocked"));
	}

	[Fact]
	public void DriveNowBuysTheCarAndStartsTheNextLevel ()
	{
		Finish (true, 2000 - RALVENIXGameConstants.Star_3_CoinsReward);
		string car = CarDynamicData.carDynamicData.SortedDynamicCars.Single (c => c._CarNumbInGarage == RALVENIXGameConstants.CarUnlockPopUpNumber)._CarName;
		Press ("NewCarUnlocked DriveNow");
		// DriveNow spends the whole 2000, leaving 0, makes the car current and starts the next
		// level, Level_1_4.
		Assert.Equal (0, ScoreManager.GetCoinBalance ());
		Assert.True (P31Prefs.getBool ("CarIsUnlock_" + car));
		Assert.Equal (car, PlayerPrefs.GetString ("CurrentCar"));
		Assert.True (Loaded ("Level_1_4"));
		Assert.Equal (car + "(Clone)", GameManager.gameManager.myCar.name);
	}

	[Fact]
	public void TheOlderLevelEndOfThePopupGoesHome ()
	{
		Finish (true, 2000 - RALVENIXGameConstants.Star_3_CoinsReward);
		LevelEnd end = Live<LevelEnd> ();
		Assert.True (end.winScreen.activeSelf && !end.loseScreen.activeSelf);
		Press ("NewCarUnlocked ForceDisplayCar");
		Assert.Equal (CarProperties._instance.Cars[0]._CarName + "(Clone)", UnityEngine.Object.FindObjectsOfType<Cars> ().Last ().name);
		Press ("NewCarUnlocked Home");
		Assert.True (GameConstants.homeFromLevelEnd);
		// GetInt gives the default 100 only when the key is missing or holds 100, so Home must not
		// set any other chapter.
		Assert.Equal (100, PlayerPrefs.GetInt ("DirectToChapter", 100));
		// Home loads Main on its own and then adds Garage to it.
		Assert.Contains ("load Main", SceneManager.History);
		Assert.Contains ("add Garage", SceneManager.History);
	}

	[Fact]
	public void ALostLevelOffersAChapterOnceAndDriveNowUnlocksIt ()
	{
		Finish (false, RALVENIXGameConstants.UnlockNight_Coins + 1);
		Assert.All (Interim.star, s => Assert.False (s.activeSelf));
		Assert.False (Loaded ("CarUnlocked"));
		Assert.True (Interim.enoughCoinsUnlockChapterPopup[0].activeSelf);
		Assert.Equal ("Unlock this mode with " + RALVENIXGameConstants.UnlockNight_Coins + " coins", Interim.chapterUnlockNightText.text);
		Press ("InterimScreen ChapterUnlockPopupLater");
		Assert.False (Interim.enoughCoinsUnlockChapterPopup[0].activeSelf);
		// The same loss again must not repeat offer 0 but shows offer 1. Its DriveNow unlocks the
		// challenges and charges UnlockChallenges_Coins, as the balance check below works out.
		Finish (false, RALVENIXGameConstants.UnlockNight_Coins + 1);
		Assert.False (Interim.enoughCoinsUnlockChapterPopup[0].activeSelf);
		Assert.True (Interim.enoughCoinsUnlockChapterPopup[1].activeSelf);
		Press ("InterimScreen ChapterUnlockPopupDriveNow");
		Assert.True (RALVENIXGameConstants.ChallengesUnlocked);
		Assert.True (RALVENIXGameConstants.isMissionMode);
		Assert.Equal (RALVENIXGameConstants.UnlockNight_Coins + 1 - RALVENIXGameConstants.UnlockChallenges_Coins, ScoreManager.GetCoinBalance ());
		Assert.True (Loaded ("LevelSelect_missions"));
	}

	[Fact]
	public void TheRateUsPopupComesOnTheFirstDaysAfterThreeStarredLevels ()
	{
		// An install date of yesterday, written as yyyy-MM-dd, puts the three wins into the
		// day-one rate-us count.
		PlayerPrefs.SetString ("InstallDate", DateTime.Today.AddDays (-1).ToString ("yyyy-MM-dd", CultureInfo.InvariantCulture));
		Finish (true);
		Finish (true);
		Assert.False (Interim.rateUsPanel.activeSelf);
		Finish (true);
		Assert.Equal (3, RALVENIXGameConstants.RateUs_3_StarCountDay_1);
		Assert.True (Interim.rateUsPanel.activeSelf);
		Assert.Equal (1, RALVENIXGameConstants.RateUsPopupCount);
		Press ("InterimScreen RateGame");
		Assert.True (RALVENIXGameConstants.RateUsDone);
		Assert.Single (Application.OpenedURLs);
		// With the shown flag cleared, the loss below checks that a lost level doesn't bring the
		// panel back.
		RALVENIXGameConstants.RateUs_3_StarPopupShownDay_1 = false;
		Finish (false);
		Assert.False (Interim.rateUsPanel.activeSelf);
	}

	[Fact]
	public void TheUpsellAlternatesBetweenAPackAndAGarageCar ()
	{
		Finish (false);
		Assert.True (Interim.comboPromoPopup.activeSelf);
		// The combo counter is 1 after the first loss, and the second loss shows the garage-car
		// offer instead, whose car at Last_Current_Index is one unlocked by IAP.
		Assert.Equal (1, RALVENIXGameConstants.InterimScreenComboUpsellCounter);
		Finish (false);
		Assert.True (Interim.randomGarageCarPopup.activeSelf);
		Assert.True (CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP);
	}

	[Fact]
	public void PurchasesNeedTheInternetAndTheUnpaidStoreGrantsNothing ()
	{
		Finish (false);
		Press ("InterimScreen BuyIAPInterimScreen");
		Press ("InterimScreen IAPPurchaseButton");
		// Offline, each of the two presses only raises an alert.
		Assert.Equal (2, EtceteraAndroid.Alerts.Count);
		Press ("online");
		Press ("InterimScreen BuyIAPInterimScreen");
		Press ("InterimScreen IAPPurchaseButton");
		// Online, but Billing still answers false for every sku, as GameTest sets it, so nothing
		// is granted.
		Assert.Empty (IAP.androidPurchasedItems);
		Assert.Equal (0, ScoreManager.GetCoinBalance ());
		Assert.False (RALVENIXGameConstants.NoAdsPurchased || RALVENIXGameConstants.ComboPurchased);
		// With Billing answering true, the same buy button credits CoinPack_1 to the empty
		// balance.
		IAP.Billing = sku => true;
		Press ("InterimScreen BuyIAPInterimScreen");
		Assert.Equal (RALVENIXGameConstants.CoinPack_1, ScoreManager.GetCoinBalance ());
	}

	[Fact]
	public void TheInterimButtonsOpenTheirScreens ()
	{
		Finish (false);
		Press ("InterimScreen FeedbackButton");
		Assert.Single (EtceteraAndroid.Alerts);
		Press ("online");
		Press ("InterimScreen FeedbackButton");
		Assert.True (Interim.feedbackPanel.activeSelf);
		Press ("InterimScreen DailyRewardButton");
		Assert.True (Loaded ("DailyReward"));
		Press ("InterimScreen OpenStore");
		Assert.True (Loaded ("Store"));
		// With the combo bought, GameOver hides its Combo button but keeps No Ads.
		RALVENIXGameConstants.ComboPurchased = true;
		Press ("InterimScreen ShowEndScreen");
		Assert.True (Loaded ("GameOver"));
		Assert.NotNull (GameOver._inst.FeedbackPanel);
		Assert.True (GameOver._inst.noAdsButton.activeSelf);
		Assert.False (GameOver._inst.ComboButton.activeSelf);
	}

	[Fact]
	public void FeedbackIsSentToTheServerWithTheFormsChoices ()
	{
		StartServer ();
		Finish (false);
		Press ("online");
		Press ("InterimScreen FeedbackButton");
		FeedbackScript form = Live<FeedbackScript> ();
		// Feedback of only spaces must leave Submit disabled.
		Press ("type feedbackText    ");
		Assert.False (form.submitButton.interactable);
		Press ("type feedbackText More levels please");
		// Age choice 2 and gender choice 1 are sent as age_group 13-16 and gender F, as the
		// asserts below expect.
		Press ("pick age 2");
		Press ("pick gender 1");
		Assert.True (form.submitButton.interactable);
		// Offline, submitting posts nothing, raises an alert and keeps the panel open.
		Press ("offline");
		Press ("FeedbackScript feedback");
		Assert.Empty (server.Posts);
		Assert.Equal ("NO INTERNET CONNECTION.", EtceteraAndroid.Alerts.Last ().Split ('|')[0]);
		Assert.True (Interim.feedbackPanel.activeSelf);
		Press ("online");
		Press ("FeedbackScript feedback");
		string post = server.Posts.Single ();
		Assert.StartsWith ("feedback/submit?", post);
		Assert.Contains ("feedback=More+levels+please", post);
		Assert.Contains ("age_group=13-16", post);
		Assert.Contains ("gender=F", post);
		Assert.False (Interim.feedbackPanel.activeSelf);
		Assert.Equal ("SUCCESS", EtceteraAndroid.Alerts.Last ().Split ('|')[0]);
	}

	[Fact]
	public void OlderRateButtonsHideByTheirSettings ()
	{
		// A saved rated of 1 hides LevelEnd's rate button.
		PlayerPrefs.SetInt ("rated", 1);
		Finish (true, 2000 - RALVENIXGameConstants.Star_3_CoinsReward);
		Assert.False (Live<LevelEnd> ().rateus.activeSelf);
		Assert.True (GameObject.Find ("PurchaseButton") != null);
		Assert.False (GameConstants.dynamic_rateus);
		// Five calls ask for a review just once and set OnceRatePopedUp.
		for (int i = 0; i < 5; i++) rateuscount.ShowRateUsPopUps ();
		Assert.Equal (1, EtceteraAndroid.ReviewRequests);
		Assert.Equal (1, PlayerPrefs.GetInt ("OnceRatePopedUp"));
		EtceteraAndroid.ReviewRequests = 0;
	}
}
