/*
 * Checks what the game takes from its remote data at boot: configuration values, level star times,
 * the car catalogue and promotion images. BootOnline starts the local test server, marks the
 * device online, boots and waits a second so the fetches can complete. Other tests boot offline,
 * point at a failing local address, raise the stored version or delete a server file to cover the
 * fallbacks.
 */
using System.IO;
using System.Linq;
using Prime31;
using UnityEngine;
using Xunit;

public class RemoteDataTests : GameTest
{
	void BootOnline ()
	{
		StartServer ();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Scenes.Boot ();
		Host.Wait (1f);
	}

	[Fact]
	public void TheRemoteConfigurationSetsTheGamesValues ()
	{
		BootOnline ();
		// Each value here is read from the served configuration, including arrays stored through
		// PlayerPrefsX and a level data URL rooted at the test server.
		Assert.Equal (45, RALVENIXGameConstants.InterstitialTimer);
		Assert.Equal (1200, RALVENIXGameConstants.CoinPack_1);
		Assert.Equal (200, RALVENIXGameConstants.Star_3_CoinsReward);
		Assert.Equal (2400, RALVENIXGameConstants.UnlockNight_Coins);
		Assert.Equal (12, RALVENIXGameConstants.RoadSignsCoinsPenalty);
		Assert.Equal (0, RALVENIXGameConstants.IsInGameBannerNight);
		Assert.Equal (8, RALVENIXGameConstants.Grace_plays);
		Assert.Equal (750, RALVENIXGameConstants.AdditionalGiveAwayCoins);
		Assert.Equal (6, PlayerPrefs.GetInt ("budget"));
		Assert.Equal ("mustHave", RALVENIXGameConstants.IntermScreenStoreUpsellOrder[0]);
		Assert.Equal (new[] { 120, 240, 360 }, PlayerPrefsX.GetIntArray ("ReviveCoins"));
		Assert.Equal ("1500", PlayerPrefsX.GetStringArray ("DailyRewards")[29]);
		Assert.EndsWith ("levels/Academy_Level_Data.json", RALVENIXGameConstants.CityDrivingDynamicLevelDataURL);
		Assert.StartsWith (server.Url, RALVENIXGameConstants.CityDrivingDynamicLevelDataURL);
	}

	[Fact]
	public void OfflineNothingChangesAndAFetchErrorIsLogged ()
	{
		// Offline, the interstitial timer keeps its default of 60. After Host.Reset, the server
		// URL points at a local address where the fetch fails. That logs an ERROR line, leaves the
		// value at 60 and still marks the car data as loaded.
		Scenes.Boot ();
		Host.Wait (1f);
		Assert.Equal (60, RALVENIXGameConstants.InterstitialTimer);
		Host.Reset ();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Scenes.ServerUrl = "http://127.0.0.1:9/";
		Scenes.Boot ();
		Host.Wait (1f);
		Assert.Equal (60, RALVENIXGameConstants.InterstitialTimer);
		Assert.Contains (Host.Log, l => l.StartsWith ("ERROR: "));
		Assert.True (RALVENIXGameConstants.isCarsDynamicDataLoaded);
	}

	[Fact]
	public void LevelStarTimesComeFromTheServerWhenNewer ()
	{
		BootOnline ();
		Assert.Equal (1.6f, RALVENIXGameConstants.dynamicVersionCityDriving);
		Assert.Equal (55, PlayerPrefsX.GetIntArray ("city_driving_star_3")[0]);
		Assert.Equal (55, PlayerPrefsX.GetIntArray ("mission_star_3")[0]);
		Assert.Equal (55, PlayerPrefsX.GetIntArray ("night_star_3")[0]);
		// A local version of 2, above the served 1.6, plus a marker array of {1} makes the next
		// boot skip the server's star times, so the marker survives.
		RALVENIXGameConstants.dynamicVersionCityDriving = 2f;
		PlayerPrefsX.SetIntArray ("city_driving_star_3", new[] { 1 });
		Host.Reset ();
		Scenes.ServerUrl = server.Url;
		Scenes.Boot ();
		Host.Wait (1f);
		Assert.Equal (new[] { 1 }, PlayerPrefsX.GetIntArray ("city_driving_star_3"));
	}

	[Fact]
	public void AMissingLevelFileFallsBackToTheShippedOne ()
	{
		StartServer ();
		// With the mission file removed from the server, mission star times fall back to the
		// shipped file's 65, while city driving still takes the server's 55.
		File.Delete (Path.Combine (saveFolder, "server", "levels", "Mission_Level_Data.json"));
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Scenes.Boot ();
		Host.Wait (1f);
		Assert.Equal (55, PlayerPrefsX.GetIntArray ("city_driving_star_3")[0]);
		Assert.Equal (65, PlayerPrefsX.GetIntArray ("mission_star_3")[0]);
	}

	[Fact]
	public void ANewerCarCatalogueReplacesTheShippedOne ()
	{
		BootOnline ();
		Assert.Equal (1.6f, RALVENIXGameConstants.dynamicVersionDynamicCars);
		// The served catalogue at version 1.6 replaces the shipped one, giving the named car a
		// coin value of 1200.
		Assert.Equal (1200, CarDynamicData.carDynamicData.SortedDynamicCars.Single (c => c._CarName == "Beetle")._CoinValue);
		Assert.True (RALVENIXGameConstants.isCarsDynamicDataLoaded);
	}

	[Fact]
	public void PromotionImagesAreSavedWithTheirLinks ()
	{
		BootOnline ();
		// Both promotion images are written under persistentDataPath with the .alsoplay extension,
		// and their click and image URLs are kept in PlayerPrefs.
		Assert.True (File.Exists (Path.Combine (Application.persistentDataPath, "alsoPlayImg_1.alsoplay")));
		Assert.True (File.Exists (Path.Combine (Application.persistentDataPath, "alsoPlayImg_2.alsoplay")));
		Assert.Equal ("https://games.example/two", PlayerPrefs.GetString ("also_play_click_url_2"));
		Assert.StartsWith (server.Url, PlayerPrefs.GetString ("also_play_image_url_1"));
		Assert.True (DynamicAlsoPlayOld.AlsoPlay_1_Loaded);
	}
}
