/*
 * Holds the game's shared values as static members of three kinds: fixed keys and ids, values kept
 * in PlayerPrefs behind properties, and plain statics that start over on each launch. Each
 * PlayerPrefs property reads its key with a default on every get and writes on set without saving.
 * A change therefore lasts only once some caller runs PlayerPrefs.Save. Bool properties store 1 or
 * 0, and any other stored number reads as false. Array properties fall back to a default when the
 * stored array is empty, and a few helpers at the end handle daily rewards and chapter text.
 */
using UnityEngine;
using System;

// The game's global settings and state: PlayerPrefs keys, values kept in PlayerPrefs (with their defaults)
// for what must outlive a session, and plain statics for the state of this session.
public static class RALVENIXGameConstants
{
	/// <summary>
	/// In the code here, CHALLENGES and NIGHT each pick their own star table, and CHALLENGES keeps
	/// its own unlock counter. Every other mode shares the city_driving stars and
	/// LastUnlockedLevel.
	/// </summary>
	public enum ChapterMode
	{
		CITY,
		ACADEMY,
		CAREER,
		CHALLENGES,
		FREE,
		NIGHT,
		SEASONS,
		TRAFFIC
	}
	/// <summary>
	/// The current value is held in CurFreeDriveMode for this session only.
	/// </summary>
	public enum FreeDriveMode
	{
		DAY,
		DUSK,
		NIGHT
	}
	/// <summary>
	/// The current value is held in curSeason for this session only.
	/// </summary>
	public enum SeasonType
	{
		FOG,
		SNOW,
		SPRING
	}

	#region Keys and ids
	/// <summary>
	/// This is the coin balance key. Rewards and purchases change the balance by reading
	/// ScoreManager.GetCoinBalance and writing the new sum back under this key.
	/// </summary>
	public const string KEY_COINBALANCE = "CoinBalance";
	public const string KEY_COINSBALANCEPURCHASED = "CoinBalancePurchased";
	public const string KEY_ISLEVELUNLOCKED = "IsLevelUnlocked_";
	/// <summary>
	/// This is a plain static, so a change lasts only until the game closes.
	/// </summary>
	public static int DefaultCoinBalance = 500;
	public static string dynamicDataLink = "http://config.example/drivingacademy/dynamic_data.json";
	/// <summary>
	/// Ad unit ids come in phone and tablet pairs, and callers choose between them with
	/// DeviceSize.isPhone.
	/// </summary>
	public static string mopubBannerPhoneID = "banner-phone";
	public static string mopubBannerTabID = "banner-tablet";
	public static string mopubExitAdPhoneID = "exit-phone";
	public static string mopubExitAdTabID = "exit-tablet";
	/// <summary>
	/// Achievement ids, each one equal to its field name.
	/// </summary>
	public static string ACH_Collector = "ACH_Collector";
	public static string ACH_Color_It = "ACH_Color_It";
	public static string ACH_Owned_It = "ACH_Owned_It";
	public static string ACH_Quick_Learner = "ACH_Quick_Learner";
	/// <summary>
	/// The default for IntermScreenStoreUpsellOrder. Callers get a copy, so reordering what they
	/// receive leaves this array unchanged.
	/// </summary>
	public static string[] originalStoreOrder = { "budget", "steal", "bestBuy", "mustHave", "hotDeal", "essential", "bargain" };
	#endregion

	#region Store prices (localized by the billing service)
	/// <summary>
	/// These start empty. Deals puts Pack_of_4_cars_IAP straight into its price label, so the label
	/// is blank until a price has been set.
	/// </summary>
	public static string Coin_Pack_1_IAP = "";
	public static string Coin_Pack_2_IAP = "";
	public static string Coin_Pack_3_IAP = "";
	public static string Coin_Pack_4_IAP = "";
	public static string Coin_Pack_5_IAP = "";
	public static string Combo_Pack_IAP = "";
	public static string NOADS = "";
	public static string Pack_of_4_cars_IAP = "";
	public static string Pack_of_4_SUVs_IAP = "";
	public static string Pack_of_4_PoliceCars_IAP = "";
	public static string Dodge_Charger_IAP = "";
	public static string GMC_Yukov_IAP = "";
	public static string Jaguar_XJ_220_IAP = "";
	public static string Jeep_Compass_IAP = "";
	public static string Lamborghini_PoliceCar_IAP = "";
	public static string Mclaren_MP4_IAP = "";
	#endregion

	#region Car prices in coins
	/// <summary>
	/// Plain statics, so each launch starts from these prices and any change is not saved.
	/// </summary>
	public static int Zotye_E200_coins = 500;
	public static int Beetle_coins = 1500;
	public static int Nissan_Murano_coins = 2000;
	public static int Ford_Mustang_coins = 2500;
	public static int Jeep_Compass_coins = 3000;
	public static int Dodge_Charger_coins = 3500;
	public static int Raptor_coins = 4000;
	public static int Shark_coins = 4500;
	public static int Minibird_Bus_coins = 5000;
	public static int Topsy_Turvy_Bus_coins = 5500;
	public static int Monster_Bus_coins = 6000;
	public static int Fire_Truck_coins = 6500;
	public static int Food_Truck_coins = 7000;
	public static int GMC_Yukov_coins = 7500;
	public static int Gaz_Tiger_coins = 8000;
	public static int Jaguar_XJ_220_coins = 8500;
	public static int Mercedes_Sls_Amg_coins = 9000;
	public static int Aston_Martin_DB11_coins = 9500;
	public static int Aston_Martin_DP_100_coins = 10000;
	public static int Aston_Martin_Lagonda_coins = 10500;
	public static int Bmw_M6_GT3_coins = 11000;
	public static int Mclaren_MP4_coins = 11500;
	public static int Lambo_Hurracan_coins = 12000;
	public static int Ferrari_Enzo_coins = 12500;
	public static int Koenigsegg_Agera_R_coins = 13000;
	public static int Kahn_WB_12_Vengeance_coins = 13500;
	public static int Renault_Alpine_Vision_Gran_Turismo_coins = 14000;
	public static int Zonvord_Wraith_coins = 14500;
	public static int Dodge_Charger_Police_coins = 15000;
	public static int Ford_Mustang_1969_PoliceCar_coins = 15500;
	public static int GMC_Yukov_PoliceCar_coins = 16000;
	public static int Hummer_H3_PoliceCar_coins = 16500;
	public static int Lamborghini_PoliceCar_coins = 17000;
	public static int BMW_I8_coins = 17500;
	public static int Mercedese_Biome_coins = 18000;
	#endregion

	#region Kept in PlayerPrefs
	/// <summary>
	/// The minimum number of seconds between interstitials, which RALVENIXAdHelper measures with
	/// realtimeSinceStartup.
	/// </summary>
	public static int InterstitialTimer {
		get { return PlayerPrefs.GetInt ("InterstitialTimer", 60); }
		set { PlayerPrefs.SetInt ("InterstitialTimer", value); }
	}
	/// <summary>
	/// Coin amounts for the five packs, rising from 1000 to 40000 by default.
	/// </summary>
	public static int CoinPack_1 {
		get { return PlayerPrefs.GetInt ("CoinPack_1", 1000); }
		set { PlayerPrefs.SetInt ("CoinPack_1", value); }
	}
	public static int CoinPack_2 {
		get { return PlayerPrefs.GetInt ("CoinPack_2", 2500); }
		set { PlayerPrefs.SetInt ("CoinPack_2", value); }
	}
	public static int CoinPack_3 {
		get { return PlayerPrefs.GetInt ("CoinPack_3", 6000); }
		set { PlayerPrefs.SetInt ("CoinPack_3", value); }
	}
	public static int CoinPack_4 {
		get { return PlayerPrefs.GetInt ("CoinPack_4", 15000); }
		set { PlayerPrefs.SetInt ("CoinPack_4", value); }
	}
	public static int CoinPack_5 {
		get { return PlayerPrefs.GetInt ("CoinPack_5", 40000); }
		set { PlayerPrefs.SetInt ("CoinPack_5", value); }
	}
	/// <summary>
	/// EndLevel picks one of these three by star count, so a 3-star win pays 150 by default.
	/// </summary>
	public static int Star_1_CoinsReward {
		get { return PlayerPrefs.GetInt ("Star_1_CoinsReward", 50); }
		set { PlayerPrefs.SetInt ("Star_1_CoinsReward", value); }
	}
	public static int Star_2_CoinsReward {
		get { return PlayerPrefs.GetInt ("Star_2_CoinsReward", 100); }
		set { PlayerPrefs.SetInt ("Star_2_CoinsReward", value); }
	}
	public static int Star_3_CoinsReward {
		get { return PlayerPrefs.GetInt ("Star_3_CoinsReward", 150); }
		set { PlayerPrefs.SetInt ("Star_3_CoinsReward", value); }
	}
	public static int colorsliderunlock_coins {
		get { return PlayerPrefs.GetInt ("colorsliderunlock_coins", 500); }
		set { PlayerPrefs.SetInt ("colorsliderunlock_coins", value); }
	}
	public static int AdditionalGiveAwayCoins {
		get { return PlayerPrefs.GetInt ("AdditionalGiveAwayCoins", 500); }
		set { PlayerPrefs.SetInt ("AdditionalGiveAwayCoins", value); }
	}
	public static int RewardVideo_Coins {
		get { return PlayerPrefs.GetInt ("RewardVideo_Coins", 50); }
		set { PlayerPrefs.SetInt ("RewardVideo_Coins", value); }
	}
	/// <summary>
	/// ChapterSelect both compares the balance with this price and charges it, and uses the default
	/// of 1500 until a value is stored.
	/// </summary>
	public static int UnlockFreeDrive_Coins {
		get { return PlayerPrefs.GetInt ("UnlockFreeDrive_Coins", 1500); }
		set { PlayerPrefs.SetInt ("UnlockFreeDrive_Coins", value); }
	}
	public static int UnlockChallenges_Coins {
		get { return PlayerPrefs.GetInt ("UnlockChallenges_Coins", 2000); }
		set { PlayerPrefs.SetInt ("UnlockChallenges_Coins", value); }
	}
	public static int UnlockNight_Coins {
		get { return PlayerPrefs.GetInt ("UnlockNight_Coins", 2500); }
		set { PlayerPrefs.SetInt ("UnlockNight_Coins", value); }
	}
	public static int UnlockFog_Coins {
		get { return PlayerPrefs.GetInt ("UnlockFog_Coins", 3000); }
		set { PlayerPrefs.SetInt ("UnlockFog_Coins", value); }
	}
	public static int UnlockSnow_Coins {
		get { return PlayerPrefs.GetInt ("UnlockSnow_Coins", 3000); }
		set { PlayerPrefs.SetInt ("UnlockSnow_Coins", value); }
	}
	/// <summary>
	/// Reward and penalty pairs for each driving rule. The default penalties equal the rewards,
	/// except for traffic signals, where the penalty is 20 against a reward of 10.
	/// </summary>
	public static int RoadSignsCoinsReward {
		get { return PlayerPrefs.GetInt ("RoadSignsCoinsReward", 10); }
		set { PlayerPrefs.SetInt ("RoadSignsCoinsReward", value); }
	}
	public static int RoadSignsCoinsPenalty {
		get { return PlayerPrefs.GetInt ("RoadSignsCoinsPenalty", 10); }
		set { PlayerPrefs.SetInt ("RoadSignsCoinsPenalty", value); }
	}
	public static int TrafficSignalsCoinsReward {
		get { return PlayerPrefs.GetInt ("TrafficSignalsCoinsReward", 10); }
		set { PlayerPrefs.SetInt ("TrafficSignalsCoinsReward", value); }
	}
	public static int TrafficSignalsCoinsPenalty {
		get { return PlayerPrefs.GetInt ("TrafficSignalsCoinsPenalty", 20); }
		set { PlayerPrefs.SetInt ("TrafficSignalsCoinsPenalty", value); }
	}
	public static int BlinkersCoinsReward {
		get { return PlayerPrefs.GetInt ("BlinkersCoinsReward", 10); }
		set { PlayerPrefs.SetInt ("BlinkersCoinsReward", value); }
	}
	public static int BlinkersCoinsPenalty {
		get { return PlayerPrefs.GetInt ("BlinkersCoinsPenalty", 10); }
		set { PlayerPrefs.SetInt ("BlinkersCoinsPenalty", value); }
	}
	public static int PutSeatBeltCoinsReward {
		get { return PlayerPrefs.GetInt ("PutSeatBeltCoinsReward", 10); }
		set { PlayerPrefs.SetInt ("PutSeatBeltCoinsReward", value); }
	}
	public static int PutSeatBeltCoinsPenalty {
		get { return PlayerPrefs.GetInt ("PutSeatBeltCoinsPenalty", 10); }
		set { PlayerPrefs.SetInt ("PutSeatBeltCoinsPenalty", value); }
	}
	public static int EngineStartReward {
		get { return PlayerPrefs.GetInt ("EngineStartReward", 10); }
		set { PlayerPrefs.SetInt ("EngineStartReward", value); }
	}
	/// <summary>
	/// Ints used as switches, both 1 by default.
	/// </summary>
	public static int IsInGameBannerOn {
		get { return PlayerPrefs.GetInt ("IsInGameBannerOn", 1); }
		set { PlayerPrefs.SetInt ("IsInGameBannerOn", value); }
	}
	public static int IsInGameBannerNight {
		get { return PlayerPrefs.GetInt ("IsInGameBannerNight", 1); }
		set { PlayerPrefs.SetInt ("IsInGameBannerNight", value); }
	}
	public static int revive_Coins {
		get { return PlayerPrefs.GetInt ("revive_Coins", 100); }
		set { PlayerPrefs.SetInt ("revive_Coins", value); }
	}
	public static int Grace_plays {
		get { return PlayerPrefs.GetInt ("Grace_plays", 5); }
		set { PlayerPrefs.SetInt ("Grace_plays", value); }
	}
	/// <summary>
	/// Four values that default to 10, 20, 30 and 40.
	/// </summary>
	public static int percent1 {
		get { return PlayerPrefs.GetInt ("percent1", 10); }
		set { PlayerPrefs.SetInt ("percent1", value); }
	}
	public static int percent2 {
		get { return PlayerPrefs.GetInt ("percent2", 20); }
		set { PlayerPrefs.SetInt ("percent2", value); }
	}
	public static int percent3 {
		get { return PlayerPrefs.GetInt ("percent3", 30); }
		set { PlayerPrefs.SetInt ("percent3", value); }
	}
	public static int percent4 {
		get { return PlayerPrefs.GetInt ("percent4", 40); }
		set { PlayerPrefs.SetInt ("percent4", value); }
	}
	public static int InterimScreenCarPriceRange {
		get { return PlayerPrefs.GetInt ("InterimScreenCarPriceRange", 2000); }
		set { PlayerPrefs.SetInt ("InterimScreenCarPriceRange", value); }
	}
	public static int AssetBundleDownloadCarCount {
		get { return PlayerPrefs.GetInt ("AssetBundleDownloadCarCount", 3); }
		set { PlayerPrefs.SetInt ("AssetBundleDownloadCarCount", value); }
	}
	/// <summary>
	/// Counters start at 0 on a fresh install and change only when a caller writes them back.
	/// </summary>
	public static int SessionCounter {
		get { return PlayerPrefs.GetInt ("SessionCounter", 0); }
		set { PlayerPrefs.SetInt ("SessionCounter", value); }
	}
	/// <summary>
	/// EndLevel adds one for every finished level, win or loss, by reading this key and then
	/// writing it.
	/// </summary>
	public static int GamePlayCounter {
		get { return PlayerPrefs.GetInt ("GamePlayCounter", 0); }
		set { PlayerPrefs.SetInt ("GamePlayCounter", value); }
	}
	public static int NoOFAdsWatchedForCoins {
		get { return PlayerPrefs.GetInt ("NoOFAdsWatchedForCoins", 0); }
		set { PlayerPrefs.SetInt ("NoOFAdsWatchedForCoins", value); }
	}
	public static int Last_Current_Index {
		get { return PlayerPrefs.GetInt ("Last_Current_Index", 0); }
		set { PlayerPrefs.SetInt ("Last_Current_Index", value); }
	}
	/// <summary>
	/// This starts at 1, so the first level is open on a fresh install. EndLevel only ever raises
	/// it.
	/// </summary>
	public static int LastUnlockedLevel {
		get { return PlayerPrefs.GetInt ("LastUnlockedLevel", 1); }
		set { PlayerPrefs.SetInt ("LastUnlockedLevel", value); }
	}
	public static int LastUnlockedLevelMission {
		get { return PlayerPrefs.GetInt ("LastUnlockedLevelMission", 1); }
		set { PlayerPrefs.SetInt ("LastUnlockedLevelMission", value); }
	}
	/// <summary>
	/// EndLevel copies LastUnlockedLevel here after each win outside Challenges.
	/// </summary>
	public static int lastUnlockedLevelGA {
		get { return PlayerPrefs.GetInt ("lastUnlockedLevelGA", 1); }
		set { PlayerPrefs.SetInt ("lastUnlockedLevelGA", value); }
	}
	public static int CarUnlockPopUpNumber {
		get { return PlayerPrefs.GetInt ("CarUnlockPopUpNumber", 0); }
		set { PlayerPrefs.SetInt ("CarUnlockPopUpNumber", value); }
	}
	public static int InterimScreenGarageCarCounter {
		get { return PlayerPrefs.GetInt ("InterimScreenGarageCarCounter", 0); }
		set { PlayerPrefs.SetInt ("InterimScreenGarageCarCounter", value); }
	}
	public static int InterimScreenComboUpsellCounter {
		get { return PlayerPrefs.GetInt ("InterimScreenComboUpsellCounter", 0); }
		set { PlayerPrefs.SetInt ("InterimScreenComboUpsellCounter", value); }
	}
	public static int RateUsPopupCount {
		get { return PlayerPrefs.GetInt ("RateUsPopupCount", 0); }
		set { PlayerPrefs.SetInt ("RateUsPopupCount", value); }
	}
	/// <summary>
	/// After each 3-star win, EndLevel adds one to the tally for whichever of days 1 to 3 since
	/// install it is.
	/// </summary>
	public static int RateUs_3_StarCountDay_1 {
		get { return PlayerPrefs.GetInt ("RateUs_3_StarCountDay_1", 0); }
		set { PlayerPrefs.SetInt ("RateUs_3_StarCountDay_1", value); }
	}
	public static int RateUs_3_StarCountDay_2 {
		get { return PlayerPrefs.GetInt ("RateUs_3_StarCountDay_2", 0); }
		set { PlayerPrefs.SetInt ("RateUs_3_StarCountDay_2", value); }
	}
	public static int RateUs_3_StarCountDay_3 {
		get { return PlayerPrefs.GetInt ("RateUs_3_StarCountDay_3", 0); }
		set { PlayerPrefs.SetInt ("RateUs_3_StarCountDay_3", value); }
	}
	/// <summary>
	/// GameManager treats 2 as tilt steering, and any other value falls back to the saved drive
	/// side.
	/// </summary>
	public static int CurrentControl {
		get { return PlayerPrefs.GetInt ("CurrentControl", 0); }
		set { PlayerPrefs.SetInt ("CurrentControl", value); }
	}
	/// <summary>
	/// This is stored under the key Combo rather than under its own name.
	/// </summary>
	public static bool ComboPurchased {
		get { return PlayerPrefs.GetInt ("Combo", 0) == 1; }
		set { PlayerPrefs.SetInt ("Combo", value ? 1 : 0); }
	}
	/// <summary>
	/// Either this flag or ComboPurchased stops interstitials in RALVENIXAdHelper, and GameOver
	/// hides the matching offer buttons.
	/// </summary>
	public static bool NoAdsPurchased {
		get { return PlayerPrefs.GetInt ("NoAdsPurchased", 0) == 1; }
		set { PlayerPrefs.SetInt ("NoAdsPurchased", value ? 1 : 0); }
	}
	public static bool Deal1Purchased {
		get { return PlayerPrefs.GetInt ("Deal1Purchased", 0) == 1; }
		set { PlayerPrefs.SetInt ("Deal1Purchased", value ? 1 : 0); }
	}
	public static bool IsColorPickerPurchased {
		get { return PlayerPrefs.GetInt ("IsColorPickerPurchased", 0) == 1; }
		set { PlayerPrefs.SetInt ("IsColorPickerPurchased", value ? 1 : 0); }
	}
	/// <summary>
	/// The unlock flags are stored under keys that start with Is. ChapterSelect opens a chapter
	/// only when its flag reads 1.
	/// </summary>
	public static bool NightUnlocked {
		get { return PlayerPrefs.GetInt ("IsNightUnlocked", 0) == 1; }
		set { PlayerPrefs.SetInt ("IsNightUnlocked", value ? 1 : 0); }
	}
	public static bool ChallengesUnlocked {
		get { return PlayerPrefs.GetInt ("IsChallengesUnlocked", 0) == 1; }
		set { PlayerPrefs.SetInt ("IsChallengesUnlocked", value ? 1 : 0); }
	}
	public static bool FreeDriveUnlocked {
		get { return PlayerPrefs.GetInt ("IsFreeDriveUnlocked", 0) == 1; }
		set { PlayerPrefs.SetInt ("IsFreeDriveUnlocked", value ? 1 : 0); }
	}
	public static bool UnlockPopupShownNight {
		get { return PlayerPrefs.GetInt ("UnlockPopupShownNight", 0) == 1; }
		set { PlayerPrefs.SetInt ("UnlockPopupShownNight", value ? 1 : 0); }
	}
	public static bool UnlockPopupShownChallenges {
		get { return PlayerPrefs.GetInt ("UnlockPopupShownChallenges", 0) == 1; }
		set { PlayerPrefs.SetInt ("UnlockPopupShownChallenges", value ? 1 : 0); }
	}
	public static bool UnlockPopupShownFreeDrive {
		get { return PlayerPrefs.GetInt ("UnlockPopupShownFreeDrive", 0) == 1; }
		set { PlayerPrefs.SetInt ("UnlockPopupShownFreeDrive", value ? 1 : 0); }
	}
	public static bool RateUsDone {
		get { return PlayerPrefs.GetInt ("RateUsDone", 0) == 1; }
		set { PlayerPrefs.SetInt ("RateUsDone", value ? 1 : 0); }
	}
	public static bool RateUs_3_StarPopupShownDay_1 {
		get { return PlayerPrefs.GetInt ("RateUs_3_StarPopupShownDay_1", 0) == 1; }
		set { PlayerPrefs.SetInt ("RateUs_3_StarPopupShownDay_1", value ? 1 : 0); }
	}
	public static bool RateUs_3_StarPopupShownDay_2 {
		get { return PlayerPrefs.GetInt ("RateUs_3_StarPopupShownDay_2", 0) == 1; }
		set { PlayerPrefs.SetInt ("RateUs_3_StarPopupShownDay_2", value ? 1 : 0); }
	}
	public static bool RateUs_3_StarPopupShownDay_3 {
		get { return PlayerPrefs.GetInt ("RateUs_3_StarPopupShownDay_3", 0) == 1; }
		set { PlayerPrefs.SetInt ("RateUs_3_StarPopupShownDay_3", value ? 1 : 0); }
	}
	public static bool HasBeenAskedToLogin {
		get { return PlayerPrefs.GetInt ("HasBeenAskedToLogin", 0) == 1; }
		set { PlayerPrefs.SetInt ("HasBeenAskedToLogin", value ? 1 : 0); }
	}
	public static bool IsManualTransmission {
		get { return PlayerPrefs.GetInt ("IsManualTransmission", 0) == 1; }
		set { PlayerPrefs.SetInt ("IsManualTransmission", value ? 1 : 0); }
	}
	public static bool ControlsFlipped {
		get { return PlayerPrefs.GetInt ("ControlsFlipped", 0) == 1; }
		set { PlayerPrefs.SetInt ("ControlsFlipped", value ? 1 : 0); }
	}
	public static bool CarUnlockBlip {
		get { return PlayerPrefs.GetInt ("CarUnlockBlip", 0) == 1; }
		set { PlayerPrefs.SetInt ("CarUnlockBlip", value ? 1 : 0); }
	}
	public static bool PinkLamboAfterSlider {
		get { return PlayerPrefs.GetInt ("PinkLamboAfterSlider", 0) == 1; }
		set { PlayerPrefs.SetInt ("PinkLamboAfterSlider", value ? 1 : 0); }
	}
	public static bool UnlockEveryCar {
		get { return PlayerPrefs.GetInt ("UnlockEveryCar", 0) == 1; }
		set { PlayerPrefs.SetInt ("UnlockEveryCar", value ? 1 : 0); }
	}
	/// <summary>
	/// Both volumes default to 6 on a fresh install.
	/// </summary>
	public static float music {
		get { return PlayerPrefs.GetFloat ("music", 6f); }
		set { PlayerPrefs.SetFloat ("music", value); }
	}
	public static float sfx {
		get { return PlayerPrefs.GetFloat ("sfx", 6f); }
		set { PlayerPrefs.SetFloat ("sfx", value); }
	}
	/// <summary>
	/// Version numbers read as 0 until a value is stored.
	/// </summary>
	public static float dynamicVersionDynamicCars {
		get { return PlayerPrefs.GetFloat ("dynamicVersionDynamicCars", 0f); }
		set { PlayerPrefs.SetFloat ("dynamicVersionDynamicCars", value); }
	}
	public static float dynamicVersionCityDriving {
		get { return PlayerPrefs.GetFloat ("dynamicVersionCityDriving", 0f); }
		set { PlayerPrefs.SetFloat ("dynamicVersionCityDriving", value); }
	}
	public static float dynamicVersionMission {
		get { return PlayerPrefs.GetFloat ("dynamicVersionMission", 0f); }
		set { PlayerPrefs.SetFloat ("dynamicVersionMission", value); }
	}
	public static float dynamicVersionNight {
		get { return PlayerPrefs.GetFloat ("dynamicVersionNight", 0f); }
		set { PlayerPrefs.SetFloat ("dynamicVersionNight", value); }
	}
	/// <summary>
	/// Each of these addresses is empty until a value is stored.
	/// </summary>
	public static string CityDrivingDynamicLevelDataURL {
		get { return PlayerPrefs.GetString ("CityDrivingDynamicLevelDataURL", ""); }
		set { PlayerPrefs.SetString ("CityDrivingDynamicLevelDataURL", value); }
	}
	public static string MissionDynamicLevelDataURL {
		get { return PlayerPrefs.GetString ("MissionDynamicLevelDataURL", ""); }
		set { PlayerPrefs.SetString ("MissionDynamicLevelDataURL", value); }
	}
	public static string NightDynamicLevelDataURL {
		get { return PlayerPrefs.GetString ("NightDynamicLevelDataURL", ""); }
		set { PlayerPrefs.SetString ("NightDynamicLevelDataURL", value); }
	}
	public static string CarsDynamicDataURL {
		get { return PlayerPrefs.GetString ("CarsDynamicDataURL", ""); }
		set { PlayerPrefs.SetString ("CarsDynamicDataURL", value); }
	}
	public static string Grace_plays_message {
		get { return PlayerPrefs.GetString ("Grace_plays_message", "Please connect to the internet to play more levels."); }
		set { PlayerPrefs.SetString ("Grace_plays_message", value); }
	}
	public static string CurrentlyChosenCharacter {
		get { return PlayerPrefs.GetString ("CurrentlyChosenCharacter", ""); }
		set { PlayerPrefs.SetString ("CurrentlyChosenCharacter", value); }
	}
	public static bool[] isCarUnlockPopUpShown {
		// This property has no setter. If nothing is stored, it returns a fresh array of 37 false
		// values.
		get { bool[] shown = PlayerPrefsX.GetBoolArray ("isCarUnlockPopUpShown"); return shown.Length == 0 ? new bool[37] : shown; }
	}
	public static int[] CarWithinRangePopupShownForCar {
		// If nothing is stored, it returns a fresh array of 37 zeros. Changing that array saves
		// nothing until it is assigned back through the setter.
		get { int[] shown = PlayerPrefsX.GetIntArray ("CarWithinRangePopupShownForCar"); return shown.Length == 0 ? new int[37] : shown; }
		set { PlayerPrefsX.SetIntArray ("CarWithinRangePopupShownForCar", value); }
	}
	public static string[] IntermScreenStoreUpsellOrder {
		// A stored order replaces originalStoreOrder completely. If none is stored, callers get a
		// copy of the default.
		get { string[] order = PlayerPrefsX.GetStringArray ("IntermScreenStoreUpsellOrder"); return order.Length == 0 ? (string[])originalStoreOrder.Clone () : order; }
		set { PlayerPrefsX.SetStringArray ("IntermScreenStoreUpsellOrder", value); }
	}
	public static int[] revive_coins_exp {
		// Reads the key ReviveCoins, and defaults to 100, 200 and 300 when nothing is stored.
		get { int[] coins = PlayerPrefsX.GetIntArray ("ReviveCoins"); return coins.Length == 0 ? new int[] { 100, 200, 300 } : coins; }
	}
	public static string[] dailyRewards {
		get { string[] rewards = PlayerPrefsX.GetStringArray ("DailyRewards"); return rewards.Length == 0 ? (string[])defaultDailyRewards.Clone () : rewards; }
	}
	/// <summary>
	/// Thirty whole-number strings from 50 to 1500 in steps of 50. ClaimDailyReward parses them, so
	/// the first claim pays 50.
	/// </summary>
	static readonly string[] defaultDailyRewards = { "50", "100", "150", "200", "250", "300", "350", "400", "450", "500", "550", "600", "650", "700", "750",
		"800", "850", "900", "950", "1000", "1050", "1100", "1150", "1200", "1250", "1300", "1350", "1400", "1450", "1500" };
	public static string[] dailyRewards_alternate {
		// Unlike dailyRewards, the fallback here is 30 null entries.
		get { string[] rewards = PlayerPrefsX.GetStringArray ("DailyRewardsAlternate"); return rewards.Length == 0 ? new string[30] : rewards; }
	}
	#endregion

	#region This session
	/// <summary>
	/// Session state starts from these values on every launch and is never saved.
	/// </summary>
	public static ChapterMode curMode = ChapterMode.CAREER;
	public static SeasonType curSeason = SeasonType.FOG;
	public static FreeDriveMode CurFreeDriveMode = FreeDriveMode.DAY;
	public static GameStates gameState = GameStates.INTRO;
	public static bool isMissionMode;
	public static string freeDriveModeString = string.Empty;
	public static string DirectLevel_FromCarUnlock = string.Empty;
	public static string garageComingFrom = string.Empty;
	public static string storeComingFrom = string.Empty;
	public static bool GarageFromAcademy, GarageFromFreeDrive, GarageFromLevelEnd, GarageFromLevelSelect;
	public static bool isStoreLoaded, isStoreOpen, SettingsOpen, DailyRewardOpen, isRewardedScreenOpen, ShowingDailyRewardsFromFreeGift;
	public static bool isExitGamePopupActive, noInternetPopupShown;
	public static bool isCacheingFromGarage, isCarsDynamicDataLoaded, isLevelDynamicDataLoaded;
	/// <summary>
	/// Set when the class is first used, not when a level starts, unless some caller sets it again.
	/// </summary>
	public static DateTime levelStartTime = DateTime.Now;
	/// <summary>
	/// EndLevel sets this to the last level's result, and currentStarCount to its stars, which is 0
	/// after a loss.
	/// </summary>
	public static bool Level_win_lose;
	public static int currentStarCount;
	public static bool gameOverByPedestrian;
	public static bool GA_LastUnlockedLevelOFMission;
	/// <summary>
	/// When the ad helper's reward event fires, it pays only while this is true and clears it
	/// first, so one video pays once.
	/// </summary>
	public static bool isRewardFromStore;
	public static float tiltSensitivity = 1;
	#endregion

	// A daily reward can be claimed on each of the first 30 days ("currentDay" counts the days claimed).
	public static bool DailyRewardAvailable ()
	{
		// currentDay counts claims, so a reward is available while fewer than 30 have been
		// claimed.
		return PlayerPrefs.GetInt ("currentDay", 0) < 30;
	}

	// The daily reward's claim: the day's prize in coins, and one more day counted.
	public static void ClaimDailyReward ()
	{
		// Claim 0 pays dailyRewards[0], which is 50 coins by default, and moves currentDay to 1.
		// At 30 nothing is paid.
		int day = PlayerPrefs.GetInt ("currentDay", 0);
		if (day >= 30)
			return;
		// The day's prize is added to the balance from ScoreManager, so the entry must parse as a
		// whole number.
		PlayerPrefs.SetInt (KEY_COINBALANCE, ScoreManager.GetCoinBalance () + int.Parse (dailyRewards [day]));
		PlayerPrefs.SetInt ("currentDay", day + 1);
		PlayerPrefs.Save ();
	}

	public static bool isRewardAvailable {
		// Runs the same test as DailyRewardAvailable, exposed as a property.
		get { return DailyRewardAvailable (); }
	}

	public static int GetGameplays ()
	{
		return GamePlayCounter;
	}

	// The interim screen offers the garage's cars in garage order: entry i is the car with garage number i + 1.
	public static int GetInterimScreenGarageOrder (int i)
	{
		// For example, entry 0 is garage car 1 and entry 4 is garage car 5.
		return i + 1;
	}

	public static string GetCurrentChapterName ()
	{
		// Returns the enum name in capitals, as declared, for example NIGHT.
		return curMode.ToString ();
	}

	public static string GetCurrentChapterFormattedString ()
	{
		// For example, in Challenges with LastUnlockedLevelMission at 4 this gives "Chapter
		// CHALLENGES:4". Every other mode shows LastUnlockedLevel instead.
		return string.Format ("Chapter {0}:{1}", GetCurrentChapterName (), curMode == ChapterMode.CHALLENGES ? LastUnlockedLevelMission : LastUnlockedLevel);
	}
}
