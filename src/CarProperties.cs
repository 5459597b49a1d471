/*
 * Holds the inspector-filled list of every car and, at startup, settles each car's coin price and
 * its locked or unlocked state. Awake publishes the first instance through the static _instance
 * and, when RALVENIXGameConstants.UnlockEveryCar is set, unlocks the whole list. Start then runs
 * three passes in order. The first overwrites each car's CoinValue from the constants by name. The
 * second restores unlocks saved under "CarIsUnlock_" plus the car name. The third replays the
 * store's purchased-item list to unlock bought cars, remove banners and apply bundle purchases.
 * Other scripts read the resulting Cars array through _instance.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Prime31;

/// <summary>
/// Cars properties details script includes car buying coins and buying or unlocking details
/// </summary>

public class CarProperties : MonoBehaviour
{
    //Array of Cars , container to have all vehicles in game
    public _CarProperties[] Cars;
    /// <summary>
    /// Set by the first CarProperties to run Awake; later instances leave it unchanged, so anything
    /// that goes through _instance acts on that first object's Cars array.
    /// </summary>
    public static CarProperties _instance;
    private static Dictionary<string, int> carCoinLookup;

    /// <summary>
    /// Awake runs before any Start in the scene, so the unlock-everything override is in place
    /// before Start reads saved state; it only raises unlocks and never locks a car.
    /// </summary>
    private void Awake()
    {
        //Singleton object created
        if (_instance == null)
        {
            _instance = this;
        }
        // A global switch that marks each car unlocked and clears both unlock-route flags, so no
        // car needs coins or a purchase while it is set.
        if (RALVENIXGameConstants.UnlockEveryCar)
        {
            // Only the in-memory flags change here; nothing is written to saved preferences.
            for (int i = 0; i < Cars.Length; i++)
            {
                Cars[i]._IsCarUnlocked = true;
                Cars[i]._UnlockByCoin = false;
                Cars[i]._UnlockByIAP = false;
            }
        }
    }

    /// <summary>
    /// Tomanage all Cars instance at startup 
    /// </summary>
    void Start()
    {
        for (int k = 0; k < Cars.Length; k++)
        {
            // The lookup key is the car name with "_coins" appended; e.g. a car named "Beetle"
            // gives "Beetle_coins" and takes RALVENIXGameConstants.Beetle_coins. A name with no
            // matching case falls through the switch, which has no default, and keeps the
            // CoinValue it already had from the inspector.
            switch (Cars[k]._CarName + "_coins")
            {
                case "Zotye_E200_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Zotye_E200_coins;
                    break;

                case "Ford_Mustang_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Ford_Mustang_coins;
                    break;

                case "Zonvord_Wraith_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Zonvord_Wraith_coins;
                    break;

                case "Jeep_Compass_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Jeep_Compass_coins;
                    break;

                case "Dodge_Charger_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Dodge_Charger_coins;
                    break;

                case "Mclaren_MP4_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Mclaren_MP4_coins;
                    break;

                case "Kahn_WB_12_Vengeance_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Kahn_WB_12_Vengeance_coins;
                    break;

                case "GMC_Yukov_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.GMC_Yukov_coins;
                    break;

                case "Koenigsegg_Agera_R_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Koenigsegg_Agera_R_coins;
                    break;

                case "Raptor_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Raptor_coins;
                    break;

                case "Bmw_M6_GT3_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Bmw_M6_GT3_coins;
                    break;

                case "Aston_Martin_DB11_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Aston_Martin_DB11_coins;
                    break;

                case "Ferrari_Enzo_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Ferrari_Enzo_coins;
                    break;

                case "Jaguar_XJ_220_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Jaguar_XJ_220_coins;
                    break;

                case "Dodge_Charger_Police_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Dodge_Charger_Police_coins;
                    break;

                case "Nissan_Murano_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Nissan_Murano_coins;
                    break;

                case "Topsy_Turvy_Bus_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Topsy_Turvy_Bus_coins;
                    break;

                case "Gaz_Tiger_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Gaz_Tiger_coins;
                    break;

                case "Beetle_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Beetle_coins;
                    break;

                case "Minibird_Bus_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Minibird_Bus_coins;
                    break;

                case "Monster_Bus_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Monster_Bus_coins;
                    break;

                case "Ford_Mustang_1969_PoliceCar_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Ford_Mustang_1969_PoliceCar_coins;
                    break;

                case "GMC_Yukov_PoliceCar_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.GMC_Yukov_PoliceCar_coins;
                    break;

                case "Hummer_H3_PoliceCar_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Hummer_H3_PoliceCar_coins;
                    break;

                case "Lamborghini_PoliceCar_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Lamborghini_PoliceCar_coins;
                    break;

                // The case label, not the constant's name, must match _CarName exactly: here the
                // key uses "BMW_i8" while the constant is spelled BMW_I8_coins.
                case "BMW_i8_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.BMW_I8_coins;
                    break;

                case "Mersedes_biome_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Mercedese_Biome_coins;
                    break;

                case "Aston_Martin_DP_100_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Aston_Martin_DP_100_coins;
                    break;

                case "Mercedes_Sls_Amg_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Mercedes_Sls_Amg_coins;
                    break;

                case "Renault_Alpine_Vision_Gran_Turismo_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Renault_Alpine_Vision_Gran_Turismo_coins;
                    break;

                case "Lambo_Hurracan_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Lambo_Hurracan_coins;
                    break;

                case "Aston_Martin_Lagonda_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Aston_Martin_Lagonda_coins;
                    break;

                case "Shark_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Shark_coins;
                    break;

                case "Fire_Truck_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Fire_Truck_coins;
                    break;

                case "Food_Truck_coins":
                    Cars[k].CoinValue = RALVENIXGameConstants.Food_Truck_coins;
                    break;
            }
        }

        // The second pass restores unlocks saved on earlier runs: a true flag under a key such as
        // "CarIsUnlock_Beetle" marks that car unlocked and clears its coin and purchase flags. A
        // false result leaves the car as Awake and the inspector left it, so this pass can unlock
        // but never relock.
        for (int k = 0; k < _instance.Cars.Length; k++)
        {									

            if (P31Prefs.getBool("CarIsUnlock_" + _instance.Cars[k]._CarName) == true)
            {				
                _instance.Cars[k]._IsCarUnlocked = true;
                _instance.Cars[k]._UnlockByCoin = false;
                _instance.Cars[k]._UnlockByIAP = false;
            }
        }

        // The third pass walks the store's list of owned products and compares each entry against
        // every product-ID branch below, so several owned products are all applied in one run. An
        // empty list skips the whole pass, including the bundle check at the end of the loop body.
        for (int i = 0; i < IAP.androidPurchasedItems.Count; i++)
        {
            print("The purchased item are as follows.... " + IAP.androidPurchasedItems[i].productId);

            // Each single-car product maps to one car name. The car is found by a linear scan of
            // Cars, its unlock is saved under "CarIsUnlock_" plus its name and flushed, then its
            // in-memory flags are set to match. If no car carries that name, nothing is written.
            if (IAP.androidPurchasedItems[i].productId == "com.ralnovan.jaguar_xj_220")
            {
                for (int k = 0; k < _instance.Cars.Length; k++)
                {
                    if (_instance.Cars[k]._CarName == "Jaguar_XJ_220")
                    {
                        P31Prefs.setBool("CarIsUnlock_" + _instance.Cars[k]._CarName, true);
                        // PlayerPrefs.Save writes pending preference changes to disk at once, so
                        // the unlock survives a crash and the second pass finds it on the next
                        // launch.
                        PlayerPrefs.Save();
                        _instance.Cars[k]._IsCarUnlocked = true;
                        _instance.Cars[k]._UnlockByCoin = false;
                        _instance.Cars[k]._UnlockByIAP = false;
                    }
                }
            }

            // Same pattern as above for another product and car; the scan does not stop at the
            // first match, so every entry with that name is unlocked.
            if (IAP.androidPurchasedItems[i].productId == "com.ralnovan.ferrari_enzo")
            {
                for (int k = 0; k < _instance.Cars.Length; k++)
                {

                    if (_instance.Cars[k]._CarName == "Ferrari_Enzo")
                    {
                        P31Prefs.setBool("CarIsUnlock_" + _instance.Cars[k]._CarName, true);
                        PlayerPrefs.Save();
                        _instance.Cars[k]._IsCarUnlocked = true;
                        _instance.Cars[k]._UnlockByCoin = false;
                        _instance.Cars[k]._UnlockByIAP = false;
                    }
                }
            }
            if (IAP.androidPurchasedItems[i].productId == "com.ralnovan.dodge_charger_police")
            {
                for (int k = 0; k < _instance.Cars.Length; k++)
                {

                    if (_instance.Cars[k]._CarName == "Dodge_Charger_Police")
                    {
                        P31Prefs.setBool("CarIsUnlock_" + _instance.Cars[k]._CarName, true);
                        PlayerPrefs.Save();
                        _instance.Cars[k]._IsCarUnlocked = true;
                        _instance.Cars[k]._UnlockByCoin = false;
                        _instance.Cars[k]._UnlockByIAP = false;
                    }
                }
            }
            if (IAP.androidPurchasedItems[i].productId == "com.ralnovan.gaz_tiger")
            {
                for (int k = 0; k < _instance.Cars.Length; k++)
                {

                    if (_instance.Cars[k]._CarName == "Gaz_Tiger")
                    {
                        P31Prefs.setBool("CarIsUnlock_" + _instance.Cars[k]._CarName, true);
                        PlayerPrefs.Save();
                        _instance.Cars[k]._IsCarUnlocked = true;
                        _instance.Cars[k]._UnlockByCoin = false;
                        _instance.Cars[k]._UnlockByIAP = false;
                    }
                }
            }
            if (IAP.androidPurchasedItems[i].productId == "com.ralnovan.topsy_turvy_bus")
            {
                for (int k = 0; k < _instance.Cars.Length; k++)
                {

                    if (_instance.Cars[k]._CarName == "Topsy_Turvy_Bus")
                    {
                        P31Prefs.setBool("CarIsUnlock_" + _instance.Cars[k]._CarName, true);
                        PlayerPrefs.Save();
                        _instance.Cars[k]._IsCarUnlocked = true;
                        _instance.Cars[k]._UnlockByCoin = false;
                        _instance.Cars[k]._UnlockByIAP = false;
                    }
                }
            }
            if (IAP.androidPurchasedItems[i].productId == "com.ralnovan.minibird_bus")
            {
                for (int k = 0; k < _instance.Cars.Length; k++)
                {
                    if (_instance.Cars[k]._CarName == "Minibird_Bus")
                    {
                        P31Prefs.setBool("CarIsUnlock_" + _instance.Cars[k]._CarName, true);
                        PlayerPrefs.Save();
                        _instance.Cars[k]._IsCarUnlocked = true;
                        _instance.Cars[k]._UnlockByCoin = false;
                        _instance.Cars[k]._UnlockByIAP = false;
                    }
                }
            }
            if (IAP.androidPurchasedItems[i].productId == "com.ralnovan.monster_bus")
            {
                for (int k = 0; k < _instance.Cars.Length; k++)
                {

                    if (_instance.Cars[k]._CarName == "Monster_Bus")
                    {
                        P31Prefs.setBool("CarIsUnlock_" + _instance.Cars[k]._CarName, true);
                        PlayerPrefs.Save();
                        _instance.Cars[k]._IsCarUnlocked = true;
                        _instance.Cars[k]._UnlockByCoin = false;
                        _instance.Cars[k]._UnlockByIAP = false;
                    }
                }
            }

            // The comparison is an exact, case-sensitive string match, so each ID here must match
            // the product ID exactly as the store reports it.
            if (IAP.androidPurchasedItems[i].productId == "com.ralnovan.da.ford_mustang_1969_policecar")
            {

                for (int k = 0; k < _instance.Cars.Length; k++)
                {

                    if (_instance.Cars[k]._CarName == "Ford_Mustang_1969_PoliceCar")
                    {
                        P31Prefs.setBool("CarIsUnlock_" + _instance.Cars[k]._CarName, true);
                        PlayerPrefs.Save();
                        _instance.Cars[k]._IsCarUnlocked = true;
                        _instance.Cars[k]._UnlockByCoin = false;
                        _instance.Cars[k]._UnlockByIAP = false;
                    }
                }
            }

            if (IAP.androidPurchasedItems[i].productId == "com.ralnovan.da.gmc_yukov_policecar")
            {

                for (int k = 0; k < _instance.Cars.Length; k++)
                {
                    if (_instance.Cars[k]._CarName == "GMC_Yukov_PoliceCar")
                    {
                        P31Prefs.setBool("CarIsUnlock_" + _instance.Cars[k]._CarName, true);
                        PlayerPrefs.Save();
                        _instance.Cars[k]._IsCarUnlocked = true;
                        _instance.Cars[k]._UnlockByCoin = false;
                        _instance.Cars[k]._UnlockByIAP = false;
                    }
                }
            }

            if (IAP.androidPurchasedItems[i].productId == "com.ralnovan.da.hummer_h3_policecar")
            {

                for (int k = 0; k < _instance.Cars.Length; k++)
                {

                    if (_instance.Cars[k]._CarName == "Hummer_H3_PoliceCar")
                    {
                        P31Prefs.setBool("CarIsUnlock_" + _instance.Cars[k]._CarName, true);
                        PlayerPrefs.Save();
                        _instance.Cars[k]._IsCarUnlocked = true;
                        _instance.Cars[k]._UnlockByCoin = false;
                        _instance.Cars[k]._UnlockByIAP = false;
                    }
                }
            }

            if (IAP.androidPurchasedItems[i].productId == "com.ralnovan.da.lamborghini_policecar")
            {

                for (int k = 0; k < _instance.Cars.Length; k++)
                {

                    if (_instance.Cars[k]._CarName == "Lamborghini_PoliceCar")
                    {
                        P31Prefs.setBool("CarIsUnlock_" + _instance.Cars[k]._CarName, true);
                        PlayerPrefs.Save();
                        _instance.Cars[k]._IsCarUnlocked = true;
                        _instance.Cars[k]._UnlockByCoin = false;
                        _instance.Cars[k]._UnlockByIAP = false;
                    }
                }
            }
            // The ad-removal product sets NoAdsPurchased and destroys both banner placements. For
            // each it picks the phone or tablet ID with DeviceSize.isPhone(), the same choice used
            // when the banner is shown.
            if (IAP.androidPurchasedItems[i].productId == "com.ralnovan.da.noads")
            {
                RALVENIXGameConstants.NoAdsPurchased = true;
                MoPub.destroyBanner(DeviceSize.isPhone() ?
                         RALVENIXGameConstants.mopubBannerPhoneID :
                         RALVENIXGameConstants.mopubBannerTabID);
                MoPub.destroyBanner(DeviceSize.isPhone() ?
                        RALVENIXGameConstants.mopubExitAdPhoneID :
                        RALVENIXGameConstants.mopubExitAdTabID);
            }

            // The four-car bundle removes the same banners and sets Deal1Purchased, but does not
            // set NoAdsPurchased. It unlocks four named cars in one scan; unlike the single-car
            // branches, it sets the in-memory flags before writing each saved flag.
            if (IAP.androidPurchasedItems[i].productId == "com.ralnovan.packof4cars")
            {
                MoPub.destroyBanner(DeviceSize.isPhone() ?
                         RALVENIXGameConstants.mopubBannerPhoneID :
                         RALVENIXGameConstants.mopubBannerTabID);
                MoPub.destroyBanner(DeviceSize.isPhone() ?
                        RALVENIXGameConstants.mopubExitAdPhoneID :
                        RALVENIXGameConstants.mopubExitAdTabID);

                RALVENIXGameConstants.Deal1Purchased = true;
                for (int k = 0; k < _instance.Cars.Length; k++)
                {

                    if (_instance.Cars[k]._CarName == "Beetle")
                    {
                        _instance.Cars[k]._IsCarUnlocked = true;
                        _instance.Cars[k]._UnlockByIAP = false;
                        _instance.Cars[k]._UnlockByCoin = false;
                        P31Prefs.setBool("CarIsUnlock_" + _instance.Cars[k]._CarName, true);
                    }
                    if (_instance.Cars[k]._CarName == "Topsy_Turvy_Bus")
                    {
                        _instance.Cars[k]._IsCarUnlocked = true;
                        _instance.Cars[k]._UnlockByIAP = false;
                        _instance.Cars[k]._UnlockByCoin = false;
                        P31Prefs.setBool("CarIsUnlock_" + _instance.Cars[k]._CarName, true);
                    }
                    if (_instance.Cars[k]._CarName == "Gaz_Tiger")
                    {
                        _instance.Cars[k]._IsCarUnlocked = true;
                        _instance.Cars[k]._UnlockByIAP = false;
                        _instance.Cars[k]._UnlockByCoin = false;
                        P31Prefs.setBool("CarIsUnlock_" + _instance.Cars[k]._CarName, true);
                    }
                    if (_instance.Cars[k]._CarName == "Nissan_Murano")
                    {
                        _instance.Cars[k]._IsCarUnlocked = true;
                        _instance.Cars[k]._UnlockByIAP = false;
                        _instance.Cars[k]._UnlockByCoin = false;
                        P31Prefs.setBool("CarIsUnlock_" + _instance.Cars[k]._CarName, true);
                    }


                    // Saving happens once per car in the scan, whether or not that car matched, so
                    // all four writes above reach disk by the end of the loop.
                    PlayerPrefs.Save();
                }
            }

            // This check reads a flag in RALVENIXGameConstants rather than a product ID. Because
            // it sits inside the purchased-item loop, it runs once per owned product and not at
            // all when that list is empty. It unlocks every car and saves each flag through
            // PlayerPrefsX rather than P31Prefs, under the same "CarIsUnlock_" key pattern.
            if (RALVENIXGameConstants.ComboPurchased)
            {
                for (int k = 0; k < Cars.Length; k++)
                {
                    PlayerPrefsX.SetBool("CarIsUnlock_" + Cars[k]._CarName, true);
                    PlayerPrefs.Save();
                    Cars[k]._IsCarUnlocked = true;
                    Cars[k]._UnlockByCoin = false;
                    Cars[k]._UnlockByIAP = false;
                }
            }
        }
    }
}
