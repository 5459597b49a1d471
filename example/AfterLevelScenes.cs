// After the level: the interim screen on the level's end panel, the new-car popup, game over, and the
// feedback form; and the catalogue of cars that the screens' inspectors list.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The game's server stand-in on this machine, when one runs (its address ends with "/").</summary>
	public static string ServerUrl;

	static void Interim (UIManager ui)
	{
		InterimScreen interim = ui.levelEndPanel.With<InterimScreen> ();
		interim.feedbackPanel = Feedback (ui.levelEndPanel);
		ui.feedbackPanel = interim.feedbackPanel;
		interim.Wire (("comboPromoPopups", 7), ("comboInfoTexts", 7), ("star", 3), ("enoughCoinsUnlockChapterPopup", 3),
			("enoughCoinsPopupIconObjects", 2), ("chapterUnlockedPopupIconObjects", 2));
		foreach (GameObject star in interim.star) star.With<Image> ();
		interim.carCamera.With<Camera> ();
		interim.carCamera.SetActive (true);
		interim.mainCamera.SetActive (true);
		interim.dailyRewardButton.SetActive (true);
	}

	static GameObject Feedback (GameObject parent)
	{
		FeedbackScript form = World.UI ("FeedbackPanel", parent, false).With<FeedbackScript> ();
		if (ServerUrl != null) form.uploadurl = ServerUrl + "feedback/submit";
		form.Wire ();
		World.Text ("Label", form.age.gameObject);
		World.Text ("Label", form.gender.gameObject);
		return form.gameObject;
	}

	static void CarUnlocked ()
	{
		GameObject canvas = World.UI ("CarUnlockedCanvas");
		NewCarUnlocked popup = World.UI ("NewCarUnlocked", canvas).With<NewCarUnlocked> ().Wire ();
		LevelEnd end = World.UI ("LevelEndScreen", canvas).With<LevelEnd> ().Wire (("hideText", 2));
		end.rateus.With<RateUsButton> ();
		end.gameObject.With<rateuscount> ();
		DynamicRateUs rate = end.gameObject.With<DynamicRateUs> ();
		rate.puchaseButton = World.UI ("PurchaseButton", canvas, false);
		rate.rateUsButton = World.UI ("RateUsButton", canvas, false);
		CarCatalogue ();
	}

	static void GameOver ()
	{
		GameObject canvas = World.UI ("GameOverCanvas");
		GameOver over = World.UI ("GameOver", canvas).With<GameOver> ();
		over.FeedbackPanel = Feedback (canvas);
		over.Wire ();
		over.noAdsButton.SetActive (true);
		over.ComboButton.SetActive (true);
	}

	/// <summary>CarProperties as its inspector lists the cars: the catalogue's cars in garage order.</summary>
	static void CarCatalogue ()
	{
		CarProperties catalogue = World.Obj ("CarProperties").With<CarProperties> ();
		catalogue.Cars = CarDynamicData.carDynamicData.SortedDynamicCars.Select (c => new _CarProperties {
			_CarName = c._CarName, _CarNumbInGarage = c._CarNumbInGarage, _Health = c._Health, _Speed = c._Speed,
			_PalleteColor = new[] { c._PalleteColor_1, c._PalleteColor_2, c._PalleteColor_3, c._PalleteColor_4 },
			_IsCarUnlocked = c._IsCarUnlocked, _UnlockByCoin = c._UnlockByCoin, _UnlockByIAP = c._UnlockByIAP, CoinValue = c._CoinValue
		}).ToArray ();
	}
}
