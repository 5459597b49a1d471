/*
 * Runs the car garage screen: it builds a list of car records from
 * CarDynamicData.carDynamicData.DynamicCars, sorted by _CarNumbInGarage, and uses the shared
 * static RALVENIXGameConstants.Last_Current_Index to pick which car is shown, priced and coloured.
 * Start chooses the starting index, then _PreInitializing builds the list and spawns the car,
 * either from Resources or through LevelPackManager's asset bundle path, which ends in
 * InstantiateAssetBundleCar. _Next and _Previous move the index and redo the spawn and the button
 * layout, while Update refreshes labels, camera framing and colour panels every frame. Coin and
 * store purchases write "CarIsUnlock_" flags and then run ReInit, which rebuilds the list from
 * those flags. Bundle downloads report progress through ShowDownloadProgress, and a ten-second
 * CheckProgress watchdog cancels a download that stalls.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Prime31;
using System;
using System.Linq;
using SimpleDiskUtils;
using AssetBundles;

/// <summary>
/// Nearly every method indexes LocalGarageOrder with RALVENIXGameConstants.Last_Current_Index, and
/// most do so without a bounds check. The index must therefore stay within 0..Count-1. _Next and
/// _Previous step it by one and depend on the Next and Previous buttons being disabled at the two
/// ends of the list to keep it there.
/// </summary>
public class BaseGarage : MonoBehaviour
{
    /// <summary>
    /// Only the y of this point is rewritten before each spawn: 2.75 for Monster_Bus and
    /// Food_Truck, 1.5 for every other car. Its x, z and rotation are reused unchanged for every
    /// car that is instantiated.
    /// </summary>
    public Transform carSpawnPoint;
    public Text CarSpeed;
    public Text CarHealth;
    public Text IAPButtonText;
    public Text CoinButtonText;
    public GameObject ColorButtonParent;
    public GameObject ColorSliderParent;
    public GameObject ColorSliderPurchase;
    public Button ColorButton_1;
    public Button ColorButton_2;
    public Button ColorButton_3;
    public Button ColorButton_4;
    public Button ColorSliderButton;
    public Color ColorFromSlider;
    public UnityEngine.UI.Slider ColorSlider;
    public Color DemoColorFromSlider;
    public UnityEngine.UI.Slider DemoSlider;
    public Button IAPButton;
    public Button CoinsButton;
    public Button SelectCurrentCar;
    /// <summary>
    /// Declared as Vector3 but built from a Vector2, so z is 0. A lone purchase button, whether
    /// coin or store, is always placed here. When both buttons show, the store button stays here
    /// and the coin button moves up to CoinButtonPosition.
    /// </summary>
    Vector3 IAPButtonPosition = new Vector2(265, -150);
    /// <summary>
    /// Used only when both purchase buttons are visible. It sits 65 units above IAPButtonPosition,
    /// and OrText is shown between the two buttons.
    /// </summary>
    Vector3 CoinButtonPosition = new Vector3(265, -85);
    public Button PoliceCarPackButton;

    public Button NextButton;
    public Button PreviousButton;
    /// <summary>
    /// Set to the DynamicCars length only after the first frame of _PreInitializing. It bounds the
    /// unlock-flag loops in Reiterate_Cars and ReInit, so before that assignment those loops run
    /// zero times.
    /// </summary>
    int CurrentListSize;
    /// <summary>
    /// Countdown for Reiterate_Cars, which starts itself again once per frame while this is zero or
    /// more. It is seeded with the car count in _PreInitializing.
    /// </summary>
    int counter;
    public Text coinBalance;
    /// <summary>
    /// Six bars are expected. Init, PreInit, _Next and _Previous light the first _Health bars with
    /// barON and set the rest to barOFF.
    /// </summary>
    public GameObject[] healthBars;
    public GameObject[] speedBars;
    public Sprite barON;
    public Sprite barOFF;
    public GameObject CarLockedPopUp;
    public Text CarNumber;
    public Text CarNumberTotal;
    /// <summary>
    /// One-based car position shown in CarNumber. Index 0 displays as 1.
    /// </summary>
    int carnumb;

    public Sprite WhiteSelected;
    public Sprite YellowUnselected;
    /// <summary>
    /// Shown only when both the coin and the store button are visible, between the two buttons.
    /// </summary>
    public GameObject OrText;
    public GameObject NotEnoughCoinsSlider;
    public Text ComboPrice;
    public Text ColorSliderDynamic;

    public GameObject ComboButton;

    [HideInInspector]
    public GameObject CurrentVisibleCar;
    /// <summary>
    /// Set by the first BaseGarage to run Awake. A later instance does not replace it.
    /// </summary>
    public static BaseGarage _inst;
    public GameObject dealsButton;
    /// <summary>
    /// Static, so it keeps its value across scene loads. It is set from the matching record's
    /// _CarType string, and a string that matches no branch leaves the previous value. Update picks
    /// the camera target from it. SUV and OTHER have no target, so the camera stays where it is for
    /// those.
    /// </summary>
    public static VehicleTypes curVehicleType;
    /// <summary>
    /// Drives the colour-panel layout that Update applies every frame. It is set from the record's
    /// _ColorOption string, and an unmatched string keeps the previous value.
    /// </summary>
    VehicleColorTypes curVehicleColorTypes;
	/// <summary>
	/// Set together with CarNumberFromGarageToDeals before the Deals scene loads. On the next Start
	/// it makes the garage reopen at the same car, and Start clears it again.
	/// </summary>
	public static bool DealsFromGarage ;
	public static int CarNumberFromGarageToDeals;

    /// <summary>
    /// Both objects are switched off in Start and are not switched back on anywhere in this class.
    /// </summary>
    public GameObject pinkLamboPatch;
    public GameObject pinkLamboColorStatic;


    /// <summary>
    /// The names mirror the _CarType strings in the car data. The mapping blocks compare text
    /// exactly, so a differently spelled type in the data keeps the previous value.
    /// </summary>
    public enum VehicleTypes
    {
        CAR,
        SUV,
        BUS,
        MINI_BUS,
        NEW_CAR,
        NEW_SUV,
        NEW_BUS,
        NEW_MINI_BUS,
        OTHER
    }
    /// <summary>
    /// The names mirror the _ColorOption strings. ALL_COLOR shows the four palette buttons,
    /// COLOR_SLIDER shows only the slider entry, and NO_COLOR hides both panels, as applied in
    /// Update.
    /// </summary>
    public enum VehicleColorTypes
    {
        ALL_COLOR,
        COLOR_SLIDER,
        NO_COLOR,
        OTHER
    }
    /// <summary>
    /// Holds the same records as DynamicCars, re-sorted by _CarNumbInGarage so that list position
    /// matches garage position. Last_Current_Index indexes this list.
    /// </summary>
    public List<_DynamicCarProperties> LocalGarageOrder = new List<_DynamicCarProperties>();//List For Handling of All Cars and it's Properties.

    /// <summary>
    /// Registers the singleton and resets time scaling for the garage.
    /// </summary>
    void Awake()
    {
        if (_inst == null)
        {
            _inst = this;
        }
        // Time.deltaTime is scaled by timeScale, so a zero carried over from paused gameplay would
        // freeze the camera easing in Update.
        Time.timeScale = 1;
    }
    /// <summary>
    /// Points AssetBundleManager at the remote bundle location, then waits for its initialise
    /// request to finish.
    /// </summary>
    protected IEnumerator Initialize()
    {
        AssetBundleManager.SetSourceAssetBundleURL("https://cdn.assets.example/content/car_test/");
        var request = AssetBundleManager.Initialize();
        // A null request leaves nothing to wait for, so the coroutine simply ends.
        if (request != null) yield return StartCoroutine(request);
    }
    /// <summary>
    /// Loads bundles named "1" to "15" in turn, each asset named the same as its bundle, and waits
    /// for each load to finish. It then spawns a copy of CurrentVisibleCar into tempCar and logs
    /// how long the whole pass took.
    /// </summary>
    protected IEnumerator InstantiateGameObjectAsync()
    {

        float startTime = Time.realtimeSinceStartup;
        for (int i = 0; i < 15; i++)
        {
            // Load asset
            var request = AssetBundleManager.LoadAssetAsync("" + (i + 1), "" + (i + 1), typeof(GameObject));
                // A null request ends the whole coroutine, so none of the later bundles load and
                // nothing is spawned.
                if (request == null)
                    yield break;
                yield return StartCoroutine(request);
        }
        // Uses the standard 1.5 height even when the car is one of the taller vehicles.
        carSpawnPoint.position = new Vector3(carSpawnPoint.position.x, 1.5f, carSpawnPoint.position.z);
        if (CurrentVisibleCar != null)
        {
            tempCar = Instantiate(CurrentVisibleCar, carSpawnPoint.position, carSpawnPoint.rotation);


        }
        // realtimeSinceStartup ignores timeScale, so the elapsed time measured here is wall-clock
        // time.
        float elapsedTime = Time.realtimeSinceStartup - startTime;
        Debug.Log((CurrentVisibleCar == null ? " was not" : " was") + " loaded successfully in " + elapsedTime + " seconds");
    }
    // Use this for initialization
    public void Start()
    {
        // Shows the balance and the combo pack price as soon as the screen opens, before the car
        // list is built.
        coinBalance.text = ScoreManager.GetCoinBalance().ToString();
        ComboPrice.text = RALVENIXGameConstants.Combo_Pack_IAP;

        // Counts entries until the saved CurrentCar name is found. With 45 cars and a match at
        // index 3, checker ends at 4. With no match, the loop runs out and checker ends at 46,
        // which is greater than 45.
        int checker = 1;
        for (int car_IndexTEST = 0; car_IndexTEST < CarDynamicData.carDynamicData.DynamicCars.Length; car_IndexTEST++)
        {
            if (CarDynamicData.carDynamicData.SortedDynamicCars[car_IndexTEST]._CarName == PlayerPrefs.GetString("CurrentCar"))
                break;
            checker++;
        }
        // An unknown or missing saved car is replaced by Ford_Mustang, so the later lookups always
        // have a name to match.
        if (checker > CarDynamicData.carDynamicData.DynamicCars.Length)
        {
            Debug.Log("Car Not found");
            PlayerPrefs.SetString("CurrentCar", "Ford_Mustang");
        }

			// The starting index is chosen in priority order. A return from Deals comes first,
			// then the saved car unless an unlock popup is pending, then the popup's car number,
			// and otherwise index 0.
			if(DealsFromGarage)
			{
			DealsFromGarage = false;
			RALVENIXGameConstants.Last_Current_Index = CarNumberFromGarageToDeals;

			}
			else
			if (PlayerPrefs.HasKey("CurrentCar") && RALVENIXGameConstants.CarUnlockBlip == false)
			{


				// The loop has no break, so the last record with a matching name wins. Its
				// _CarNumbInGarage is used directly as a list index, which matches only while
				// garage numbers run from 0 without gaps.
				for (int car_Index = 0; car_Index < CarDynamicData.carDynamicData.DynamicCars.Length; car_Index++)
				{
					if (PlayerPrefs.GetString("CurrentCar") == CarDynamicData.carDynamicData.DynamicCars[car_Index]._CarName)
						RALVENIXGameConstants.Last_Current_Index = CarDynamicData.carDynamicData.DynamicCars[car_Index]._CarNumbInGarage;
				}

			}
			else if (PlayerPrefs.HasKey("CurrentCar") && RALVENIXGameConstants.CarUnlockBlip == true)
			{

				// The unlock popup's car takes over the start index once, and then the blip flag
				// is cleared.
				RALVENIXGameConstants.Last_Current_Index = RALVENIXGameConstants.CarUnlockPopUpNumber;
				RALVENIXGameConstants.CarUnlockBlip = false;

			}
			else
				RALVENIXGameConstants.Last_Current_Index = 0;
        // StartCoroutine runs _PreInitializing synchronously up to its first yield.
        // LocalGarageOrder is therefore already filled and sorted when the lines below index it.
        StartCoroutine(_PreInitializing());

        // Once the colour picker has been bought, the slider panel replaces both the palette
        // buttons and the purchase panel.
        if (RALVENIXGameConstants.IsColorPickerPurchased == true)
        {

            ColorButtonParent.SetActive(false);
            ColorSliderPurchase.SetActive(false);
            ColorSliderParent.SetActive(true);
        }

        // The key is the car name plus "ColoSliderVal". PlayerPrefs.GetFloat returns 0 for a
        // missing key, which puts the slider at pure red.
        ColorSlider.value = PlayerPrefs.GetFloat(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "ColoSliderVal");

		ColorSliderDynamic.text = RALVENIXGameConstants.colorsliderunlock_coins.ToString ();

        // The combo offer is hidden once the combo pack has been bought.
        if (RALVENIXGameConstants.ComboPurchased == true)
        {

            ComboButton.SetActive(false);
        }
        else
        {
            ComboButton.SetActive(true);

        }



        // Store-only locked cars show just the store button, at the single-button position, with
        // its price text.
        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == false)
        {
            if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP == true)
            {
                if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
                {
                    CoinsButton.gameObject.SetActive(false);
                    IAPButton.gameObject.SetActive(true);
                    SelectCurrentCar.gameObject.SetActive(false);
                    IAPButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAPValue;
                    IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
                    OrText.SetActive(false);
                }
            }
        }

        // Registers the in-app billing validation callbacks on the named scene object.
        AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");
        // Produces, for example, "/ 45", which is shown next to the one-based CarNumber.
        CarNumberTotal.text = "/ " + CarDynamicData.carDynamicData.DynamicCars.Length.ToString();

        // Initialises the pack manager here, which comes after the first _PreInitializing pass has
        // already run. That pass can already have queried pack status for a bundle car.
        LevelPackManager.Instance.Initialize();

        pinkLamboPatch.SetActive(false);
        pinkLamboColorStatic.SetActive(false);
    }


    /// <summary>
    /// Divides by 1024 while the value is at least 1024 and a larger suffix remains. For example,
    /// 1536 gives 1.5 and stops on the suffix index 1, producing "1.5 KB", while 500 stays "500 B".
    /// Up to two decimals are kept.
    /// </summary>
    static string FormatBytes(long bytes)
    {
        string[] Suffix = { "B", "KB", "MB", "GB", "TB" };
        int i;
        double dblSByte = bytes;
        for (i = 0; i < Suffix.Length && bytes >= 1024; i++, bytes /= 1024)
        {
            dblSByte = bytes / 1024.0;
        }

        return String.Format("{0:0.##} {1}", dblSByte, Suffix[i]);
    }

    /// <summary>
    /// Rebuilds the garage for the current index. It destroys the shown car, reruns
    /// _PreInitializing, spawns the car again, sets the colour layout and refreshes the purchase
    /// buttons and stats. The coroutine, on resuming after the frame, destroys whatever
    /// CurrentVisibleCar then refers to and spawns again.
    /// </summary>
    public void PreInit()
    {
        Destroy(CurrentVisibleCar);

        StartCoroutine(_PreInitializing());

        // The two taller vehicles spawn at 2.75 instead of 1.5.
        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Monster_Bus" || LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Food_Truck")
        {
            carSpawnPoint.position = new Vector3(carSpawnPoint.position.x, 2.75f, carSpawnPoint.position.z);
        }
        else
        {
            carSpawnPoint.position = new Vector3(carSpawnPoint.position.x, 1.5f, carSpawnPoint.position.z);
        }
        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsAssetBundle == false)
        {
            CurrentVisibleCar = Instantiate(Resources.Load("CarsPrefab/" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName.ToString()), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
            // The car is parented under the garageBaseObject exposed by the MouseOrbitImproved on
            // the main camera, so it moves with that object.
            CurrentVisibleCar.transform.parent = Camera.main.GetComponent<MouseOrbitImproved>().garageBaseObject;
        }
        else
        {
            
            // Bundle cars are not assigned to CurrentVisibleCar here. The isCacheingFromGarage
            // flag records that a garage load is pending until InstantiateAssetBundleCar clears
            // it.
            LevelPackManager.Instance.LoadBundleFromCacheInv(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName);
            RALVENIXGameConstants.isCacheingFromGarage = true;

        }

        // Looks up the shown car's record by name, then sets the vehicle type for camera framing
        // and the colour option for Update.
        if (CurrentVisibleCar != null)
        {
            for (int ie = 0; ie < CarDynamicData.carDynamicData.DynamicCars.Length; ie++)
            {
                if (CarDynamicData.carDynamicData.SortedDynamicCars[ie]._CarName == CurrentVisibleCar.GetComponent<Cars>().carName)
                {
                    if (CarDynamicData.carDynamicData.SortedDynamicCars[ie]._CarType == "CAR")
                        curVehicleType = VehicleTypes.CAR;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[ie]._CarType == "SUV")
                        curVehicleType = VehicleTypes.SUV;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[ie]._CarType == "BUS")
                        curVehicleType = VehicleTypes.BUS;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[ie]._CarType == "MINI_BUS")
                        curVehicleType = VehicleTypes.MINI_BUS;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[ie]._CarType == "NEW_CAR")
                        curVehicleType = VehicleTypes.NEW_CAR;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[ie]._CarType == "NEW_SUV")
                        curVehicleType = VehicleTypes.NEW_SUV;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[ie]._CarType == "NEW_BUS")
                        curVehicleType = VehicleTypes.NEW_BUS;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[ie]._CarType == "NEW_MINI_BUS")
                        curVehicleType = VehicleTypes.NEW_MINI_BUS;

                    if (CarDynamicData.carDynamicData.SortedDynamicCars[ie]._ColorOption == "ALL_COLOR")
                        curVehicleColorTypes = VehicleColorTypes.ALL_COLOR;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[ie]._ColorOption == "COLOR_SLIDER")
                        curVehicleColorTypes = VehicleColorTypes.COLOR_SLIDER;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[ie]._ColorOption == "NO_COLOR")
                        curVehicleColorTypes = VehicleColorTypes.NO_COLOR;
                }
            }

            // These three buses get the slider-only layout, or the full slider panel once the
            // picker has been bought, whatever their data says.
            if (CurrentVisibleCar.GetComponent<Cars>().carName == "Topsy_Turvy_Bus" || CurrentVisibleCar.GetComponent<Cars>().carName == "Minibird_Bus" || CurrentVisibleCar.GetComponent<Cars>().carName == "Monster_Bus")//SpecialCars Color HERE
            {
                if (RALVENIXGameConstants.IsColorPickerPurchased == true)
                {
                    ColorButtonParent.SetActive(false);
                    ColorSliderPurchase.SetActive(false);
                    ColorSliderParent.SetActive(true);
                }
                else
                {
                    ColorButton_1.transform.parent.gameObject.SetActive(false);
                    ColorButton_2.transform.parent.gameObject.SetActive(false);
                    ColorButton_3.transform.parent.gameObject.SetActive(false);
                    ColorButton_4.transform.parent.gameObject.SetActive(false);
                    // With the palette hidden, the slider button moves left to x -54. The
                    // four-colour layout keeps it at x 100.
                    ColorSliderButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-54, -125);
                    ColorSliderButton.gameObject.SetActive(true);
                }
            }
            else
            {
                if (RALVENIXGameConstants.IsColorPickerPurchased == true)
                {
                    ColorButtonParent.SetActive(false);
                    ColorSliderPurchase.SetActive(false);
                    ColorSliderParent.SetActive(true);
                }
                else
                {
                    ColorButtonParent.SetActive(true);
                    ColorButton_1.transform.parent.gameObject.SetActive(true);
                    ColorButton_2.transform.parent.gameObject.SetActive(true);
                    ColorButton_3.transform.parent.gameObject.SetActive(true);
                    ColorButton_4.transform.parent.gameObject.SetActive(true);
                    ColorSliderButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, -125);
                    ColorSliderButton.gameObject.SetActive(true);
                    ColorSliderParent.SetActive(false);
                    ColorSliderPurchase.SetActive(false);
                }
            }
        }
        Debug.Log("last index previous : " + RALVENIXGameConstants.Last_Current_Index);
        // The next three blocks cover the three lock modes of a locked car: coin only, store only,
        // and both. A car with neither flag set leaves the buttons as they were.
        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == true)
        {
            if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP)
            {
                if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
                {
                    CoinsButton.gameObject.SetActive(true);
                    IAPButton.gameObject.SetActive(false);
                    SelectCurrentCar.gameObject.SetActive(false);

                    CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString();
                    CoinsButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
                    OrText.SetActive(false);
                }

            }
        }


        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == false)
        {
            if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP == true)
            {
                if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
                {
                    CoinsButton.gameObject.SetActive(false);
                    IAPButton.gameObject.SetActive(true);
                    SelectCurrentCar.gameObject.SetActive(false);
                    IAPButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAPValue;
                    IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
                    OrText.SetActive(false);
                }
            }
        }

        // With both options, the coin button moves up to CoinButtonPosition and OrText sits
        // between the two buttons.
        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == true)
        {
            if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP == true)
            {
                if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
                {
                    CoinsButton.gameObject.SetActive(true);
                    IAPButton.gameObject.SetActive(true);
                    SelectCurrentCar.gameObject.SetActive(false);

                    CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString();
                    IAPButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAPValue;
                    IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
                    CoinsButton.GetComponent<RectTransform>().anchoredPosition = CoinButtonPosition;
                    OrText.SetActive(true);

                }

            }
        }
        // An unlocked car overrides the purchase layout with the Select button. Writing the unlock
        // key again keeps the saved flag in step with the data.
        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == true)
        {
            CoinsButton.gameObject.SetActive(false);
            IAPButton.gameObject.SetActive(false);
            SelectCurrentCar.gameObject.SetActive(true);
            P31Prefs.setBool("CarIsUnlock_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, true);
        }
        if (RALVENIXGameConstants.Last_Current_Index >= 0 && RALVENIXGameConstants.Last_Current_Index < LocalGarageOrder.Count)
        {
            // Health 4, for example, lights bars 0 to 3 and turns bars 4 and 5 off.
            for (int i = 0; i < 6; i++)
            {
                if (i < LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Health)
                {
                    healthBars[i].GetComponent<Image>().sprite = barON;
                }
                else
                {
                    healthBars[i].GetComponent<Image>().sprite = barOFF;
                }
            }
            CarSpeed.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Speed.ToString() + "mph";
            ColorButton_1.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_1;
            ColorButton_2.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_2;
            ColorButton_3.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_3;
            ColorButton_4.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_4;



        }



        // Index 0 disables Previous. A higher index only enables Next, so Previous keeps whatever
        // state it had before.
        if (RALVENIXGameConstants.Last_Current_Index == 0)
        {
            PreviousButton.interactable = false;
            NextButton.interactable = true;
            
        }
        else if (RALVENIXGameConstants.Last_Current_Index > 0)
        {
            NextButton.interactable = true;
        }		
        else
        {
            PreviousButton.interactable = true;
        }

        if (RALVENIXGameConstants.IsColorPickerPurchased == true)
        {

            ColorButtonParent.SetActive(false);
            ColorSliderPurchase.SetActive(false);
            ColorSliderParent.SetActive(true);
        }

        // Restores this car's own slider position after the panels are switched.
        ColorSlider.value = PlayerPrefs.GetFloat(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "ColoSliderVal");

    }


    /// <summary>
    /// Appends every DynamicCars record and sorts the list. If any car has a saved unlock key, it
    /// starts Reiterate_Cars. After one frame it seeds the counters, refreshes the buttons with
    /// Init, and spawns the current car from Resources, from a cached bundle, or by starting a
    /// download.
    /// </summary>
    IEnumerator _PreInitializing()
    {
        for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
        {
            LocalGarageOrder.Add(CarDynamicData.carDynamicData.DynamicCars[i]);
        }
        // OrderBy returns a new list, so any reference taken to the old LocalGarageOrder no longer
        // sees later changes.
        LocalGarageOrder = LocalGarageOrder.OrderBy(x => x._CarNumbInGarage).ToList();

        for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
        {
            // Stops at the first car with a saved unlock key. Reiterate_Cars rescans every car
            // itself, so finding one is enough to trigger the refresh.
            if (P31Prefs.getBool("CarIsUnlock_" + CarDynamicData.carDynamicData.DynamicCars[i]._CarName))
            {
                CarDynamicData.carDynamicData.DynamicCars[i]._IsCarUnlocked = true;
                CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByCoin = false;
                CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByIAP = false;
                StartCoroutine(Reiterate_Cars());
                break;
            }
        }

        // Waits one frame before spawning. CurrentListSize and counter are only set after this
        // wait.
        yield return new WaitForEndOfFrame();


        CurrentListSize = CarDynamicData.carDynamicData.DynamicCars.Length;
        counter = CurrentListSize;

        Init();
        Destroy(CurrentVisibleCar);
        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Monster_Bus" || LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Food_Truck")
        {
            carSpawnPoint.position = new Vector3(carSpawnPoint.position.x, 2.75f, carSpawnPoint.position.z);
        }
        else
        {
            carSpawnPoint.position = new Vector3(carSpawnPoint.position.x, 1.5f, carSpawnPoint.position.z);
        }
        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsAssetBundle == false)
        {
            CurrentVisibleCar = Instantiate(Resources.Load("CarsPrefab/" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName.ToString()), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
            CurrentVisibleCar.transform.parent = Camera.main.GetComponent<MouseOrbitImproved>().garageBaseObject;
        }
        else
        {
            // A bundle that is already downloaded or already in memory loads straight away.
            // tempCarCounter 0 keeps InstantiateAssetBundleCar from touching the download progress
            // UI.
            if (LevelPackManager.Instance.GetPackStatus(LevelPackManager.Instance.packNames.IndexOf(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName)) == LevelPackManager.Instance.IS_DOWNLOADED || LevelPackManager.Instance.GetPackStatus(LevelPackManager.Instance.packNames.IndexOf(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName)) == LevelPackManager.Instance.IS_LOADED_IN_MEMORY)
            {
                tempCarCounter = 0;
                RALVENIXGameConstants.isCacheingFromGarage = true;
                LevelPackManager.Instance.LoadBundleFromCacheInv(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName);
            }
            else if (DiskUtils.CheckAvailableSpace(true) > 20 + (RALVENIXGameConstants.AssetBundleDownloadCarCount * 1.5f))
            {
                // Starts the stall watchdog, which first runs after 10 seconds and then every 10
                // seconds, before the download begins.
                InvokeRepeating("CheckProgress", 10f, 10f);

                DownloadingPanel.SetActive(true);
                // Only the current car is fetched here, so the progress counts against a batch of
                // one.
                tempCarCounter = 1;
                progressToAdd = 0;
                FillImage.fillAmount = 0f;


                DownloadingText.text = "Downloading Car";
                // An exception from the load request is logged, and the panel stays open for the
                // watchdog to handle.
                try
                {
                    LevelPackManager.Instance.LoadBundleFromCacheInv(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName);
    
                }
                catch (Exception e)
                {
                    Debug.Log(e, this);
                }

            }

            else
            {
                // When there is not enough space, the garage steps back one car and shows the
                // low-storage popup.
                _Previous();
                LowMemoryPopup.SetActive(true);
            }

        }

        // Runs only when a Resources car was spawned synchronously. Bundle cars get the same
        // lookup in InstantiateAssetBundleCar.
        if (CurrentVisibleCar != null)
        {
            for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
            {
                if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName == CurrentVisibleCar.GetComponent<Cars>().carName)
                {
                    if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "CAR")
                        curVehicleType = VehicleTypes.CAR;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "SUV")
                        curVehicleType = VehicleTypes.SUV;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "BUS")
                        curVehicleType = VehicleTypes.BUS;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "MINI_BUS")
                        curVehicleType = VehicleTypes.MINI_BUS;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "NEW_CAR")
                        curVehicleType = VehicleTypes.NEW_CAR;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "NEW_SUV")
                        curVehicleType = VehicleTypes.NEW_SUV;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "NEW_BUS")
                        curVehicleType = VehicleTypes.NEW_BUS;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "NEW_MINI_BUS")
                        curVehicleType = VehicleTypes.NEW_MINI_BUS;

                    if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._ColorOption == "ALL_COLOR")
                        curVehicleColorTypes = VehicleColorTypes.ALL_COLOR;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._ColorOption == "COLOR_SLIDER")
                        curVehicleColorTypes = VehicleColorTypes.COLOR_SLIDER;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._ColorOption == "NO_COLOR")
                        curVehicleColorTypes = VehicleColorTypes.NO_COLOR;
                }
            }
        }

        yield return new WaitForEndOfFrame();

    }
    /// <summary>
    /// Clears and rebuilds LocalGarageOrder after copying saved unlock keys into the car data. It
    /// then waits a frame and, while counter is zero or more, starts another pass and lowers
    /// counter. Each pass also calls Init.
    /// </summary>
    IEnumerator Reiterate_Cars()
    {
        // The rebuild starts from an empty list, unlike _PreInitializing, which appends to
        // whatever the list already holds.
        LocalGarageOrder.Clear();
        for (int i = 0; i < CurrentListSize; i++)
        {
            // An unlocked car drops both purchase flags, so the Init checks fall through to the
            // Select button.
            if (P31Prefs.getBool("CarIsUnlock_" + CarDynamicData.carDynamicData.DynamicCars[i]._CarName))
            {
                CarDynamicData.carDynamicData.DynamicCars[i]._IsCarUnlocked = true;
                CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByCoin = false;
                CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByIAP = false;
            }
        }

        for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
        {
            LocalGarageOrder.Add(CarDynamicData.carDynamicData.DynamicCars[i]);
        }
        LocalGarageOrder = LocalGarageOrder.OrderBy(x => x._CarNumbInGarage).ToList();

        yield return new WaitForEndOfFrame();

        // The nested pass runs up to its own yield before counter is decremented here. Each
        // resumed pass launches one more, so the chain stops once counter falls below zero.
        if (counter >= 0)
        {

            StartCoroutine(Reiterate_Cars());
            counter--;
        }
        Init();
    }

    /// <summary>
    /// Runs after a purchase. It copies the saved unlock keys into the car data, rebuilds the
    /// sorted list, then waits 0.25 seconds before refreshing the buttons with Init.
    /// </summary>
    public IEnumerator ReInit()
    {
        LocalGarageOrder.Clear();
        for (int i = 0; i < CurrentListSize; i++)
        {
            if (P31Prefs.getBool("CarIsUnlock_" + CarDynamicData.carDynamicData.DynamicCars[i]._CarName))
            {
                CarDynamicData.carDynamicData.DynamicCars[i]._IsCarUnlocked = true;
                CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByCoin = false;
                CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByIAP = false;
            }
        }

        for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
        {
            LocalGarageOrder.Add(CarDynamicData.carDynamicData.DynamicCars[i]);
        }
        LocalGarageOrder = LocalGarageOrder.OrderBy(x => x._CarNumbInGarage).ToList();

        // The wait is in scaled time. Awake sets timeScale to 1, so it lasts a quarter second.
        yield return new WaitForSeconds(0.25f);
        Init();
    }
    /// <summary>
    /// Refreshes the purchase and select buttons, the health bars, the speed label, the palette
    /// colours and the arrow state for the current index. It does not spawn or replace the car
    /// model.
    /// </summary>
    void Init()
    {
        // The police pack button is hidden on every refresh. None of the code shown switches it
        // back on.
        PoliceCarPackButton.gameObject.SetActive(false);
        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == true)
        {
            if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP == false)
            {
                if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
                {
                    CoinsButton.gameObject.SetActive(true);
                    IAPButton.gameObject.SetActive(false);
                    SelectCurrentCar.gameObject.SetActive(false);
                    CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString();
                    CoinsButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
                }
            }
        }
        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == false)
        {
            if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP == true)
            {
                if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
                {
                    CoinsButton.gameObject.SetActive(false);
                    IAPButton.gameObject.SetActive(true);
                    SelectCurrentCar.gameObject.SetActive(false);
                    // The price text is written only when some Cars component exists in the scene.
                    // While a bundle car is still loading, the button keeps its previous text.
                    if (FindObjectOfType<Cars>() != null)
                    {
                        IAPButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAPValue;
                    }
                    IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
                }
            }
        }
        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == true)
        {
            if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP == true)
            {
                if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
                {
                    CoinsButton.gameObject.SetActive(true);
                    IAPButton.gameObject.SetActive(true);
                    SelectCurrentCar.gameObject.SetActive(false);

                    CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString();
                    if (FindObjectOfType<Cars>() != null)
                    {
                        IAPButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAPValue;
                    }
                    IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
                    CoinsButton.GetComponent<RectTransform>().anchoredPosition = CoinButtonPosition;
                }
            }
        }
        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == true)
        {
            CoinsButton.gameObject.SetActive(false);
            IAPButton.gameObject.SetActive(false);
            SelectCurrentCar.gameObject.SetActive(true);
            P31Prefs.setBool("CarIsUnlock_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, true);
        }
        for (int i = 0; i < 6; i++)
        {
            if (i < LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Health)
            {
                healthBars[i].GetComponent<Image>().sprite = barON;
            }
            else
            {
                healthBars[i].GetComponent<Image>().sprite = barOFF;
            }
        }
        CarSpeed.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Speed.ToString() + "mph";
        ColorButton_1.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_1;
        ColorButton_2.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_2;
        ColorButton_3.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_3;
        ColorButton_4.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_4;
        // Index 0 disables Previous, and the last index or beyond disables Next. Any index in
        // between leaves both arrows as they were.
        if (RALVENIXGameConstants.Last_Current_Index == 0)
        {
            PreviousButton.interactable = false;
            NextButton.interactable = true;
        }
        else if (RALVENIXGameConstants.Last_Current_Index >= LocalGarageOrder.Count - 1)
        {
            NextButton.interactable = false;
            PreviousButton.interactable = true;
        }
        else if (RALVENIXGameConstants.Last_Current_Index == 0)
        {
            PreviousButton.interactable = false;
            NextButton.interactable = true;
        }
    }

    /// <summary>
    /// Runs every frame. It updates the select button, the car number, the coin balance and the
    /// store price, eases the camera toward the framing for the vehicle type, and re-applies the
    /// colour panel layout.
    /// </summary>
    void Update()
    {
        // Shows SELECTED with the white sprite when the saved current car is the car on screen and
        // is unlocked. The same car while locked leaves the button unchanged, and any other car
        // shows DRIVE with the yellow sprite.
        if (PlayerPrefs.GetString("CurrentCar") == LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName)
        {
            if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked)
            {
                SelectCurrentCar.GetComponentInChildren<Text>(true).text = "SELECTED";
                SelectCurrentCar.GetComponent<Image>().sprite = WhiteSelected;
            }
        }

        else
        {
            SelectCurrentCar.GetComponentInChildren<Text>(true).text = "DRIVE";
            SelectCurrentCar.GetComponent<Image>().sprite = YellowUnselected;
        }
        carnumb = RALVENIXGameConstants.Last_Current_Index + 1;
        CarNumber.text = (carnumb).ToString();
        coinBalance.text = ScoreManager.GetCoinBalance().ToString();
        if (FindObjectOfType<Cars>())
        {
            // Reads SortedDynamicCars at the list index, so it relies on that array being in the
            // same order as LocalGarageOrder.
            IAPButtonText.text = CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.Last_Current_Index]._IAPValue;
        }
        // Each frame moves the camera a deltaTime fraction of the remaining distance. At 60 fps
        // that is about 1/60 per frame, which eases in rather than snapping. Buses, vans and cars
        // each have one target, and the newer types reuse the older types' targets.
        if (curVehicleType == VehicleTypes.BUS)
        {
            Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, new Vector3(-1.6f, 0 + 0f, -10.7f), 1f * Time.deltaTime); //bus
        }
        else if (curVehicleType == VehicleTypes.MINI_BUS)
        {
            Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, new Vector3(-0.8f, -1.4f + 0f, -11.5f), 1f * Time.deltaTime);//Van
        }
        else if (curVehicleType == VehicleTypes.CAR)
        {
            Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, new Vector3(-0.43f, -2.06f + 0f, -11.95f), 1f * Time.deltaTime);//Car

        }
        else if (curVehicleType == VehicleTypes.NEW_CAR)
        {
            Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, new Vector3(-0.43f, -2.06f + 0f, -11.95f), 1f * Time.deltaTime); //Car
        }
        else if (curVehicleType == VehicleTypes.NEW_SUV)
        {
            Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, new Vector3(-0.43f, -2.06f + 0f, -11.95f), 1f * Time.deltaTime);//Car
        }
        else if (curVehicleType == VehicleTypes.NEW_BUS)
        {
            Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, new Vector3(-1.6f, 0 + 0f, -10.7f), 1f * Time.deltaTime); //bus
        }
        else if (curVehicleType == VehicleTypes.NEW_MINI_BUS)
        {
            Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition, new Vector3(-0.8f, -1.4f + 0f, -11.5f), 1f * Time.deltaTime);//Van
        }
        // Re-applied every frame, so panel changes made elsewhere, such as CloseSlider or the
        // palette purchase panel, last only until the next frame where these branches set them.
        if (curVehicleColorTypes == VehicleColorTypes.ALL_COLOR)
        {
			if(RALVENIXGameConstants.IsColorPickerPurchased == true)
			{
				ColorButtonParent.SetActive(false);
				ColorSliderPurchase.SetActive(false);
				ColorSliderParent.SetActive(true);
			}
			else
			{
				ColorButtonParent.SetActive(true);
				ColorButton_1.transform.parent.gameObject.SetActive(true);
				ColorButton_2.transform.parent.gameObject.SetActive(true);
				ColorButton_3.transform.parent.gameObject.SetActive(true);
				ColorButton_4.transform.parent.gameObject.SetActive(true);
				ColorSliderButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(100, -125);
				ColorSliderButton.gameObject.SetActive(true);
			}

        }
        else if (curVehicleColorTypes == VehicleColorTypes.COLOR_SLIDER)
        {
			if(RALVENIXGameConstants.IsColorPickerPurchased == true)
			{
				ColorButtonParent.SetActive(false);
				ColorSliderPurchase.SetActive(false);
				ColorSliderParent.SetActive(true);
			}
			else
			{
				ColorButton_1.transform.parent.gameObject.SetActive(false);
				ColorButton_2.transform.parent.gameObject.SetActive(false);
				ColorButton_3.transform.parent.gameObject.SetActive(false);
				ColorButton_4.transform.parent.gameObject.SetActive(false);
				ColorSliderButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-54, -125);
				ColorSliderButton.gameObject.SetActive(true);
			}
            
        }
        else if (curVehicleColorTypes == VehicleColorTypes.NO_COLOR)
        {
            // Cars with no colour option lose both the palette and the slider panels.
            ColorButtonParent.SetActive(false);
            ColorSliderParent.SetActive(false);
        }
    }

    #region Car
    /// <summary>
    /// Hidden while a bundle car loads so the index cannot move mid-load. InstantiateAssetBundleCar
    /// and the failure paths show them again.
    /// </summary>
    public GameObject NextBtn;
    public GameObject PreviousBtn;

    /// <summary>
    /// Receives a finished bundle asset request. It restores the arrows and advances download
    /// progress when a batch is counted. It spawns the asset only when its name matches the car at
    /// the current index, and then maps that car's type and colour option.
    /// </summary>
    public void InstantiateAssetBundleCar(AssetBundleRequest request)
    {
        
        Debug.Log("AssetBundleRequest " + request.asset.name);
        NextBtn.SetActive(true);
        PreviousBtn.SetActive(true);
        // A tempCarCounter of 0 marks a load from cache, which skips the progress display.
        if (tempCarCounter > 0)
        {
            ShowDownloadProgress();
        }
        // Assets from the rest of a multi-car batch also arrive here. Only the asset for the car
        // currently on screen is instantiated, and the others just count toward progress.
        if (request.asset.name == LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName)
        {
            CurrentVisibleCar = Instantiate(request.asset, carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
            CurrentVisibleCar.transform.parent = Camera.main.GetComponent<MouseOrbitImproved>().garageBaseObject;
            // Clears the pending-garage-load flag that the request path set.
            RALVENIXGameConstants.isCacheingFromGarage = false;
            for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
            {
                if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName == CurrentVisibleCar.GetComponent<Cars>().carName)
                {
                    if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "CAR")
                        curVehicleType = VehicleTypes.CAR;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "SUV")
                        curVehicleType = VehicleTypes.SUV;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "BUS")
                        curVehicleType = VehicleTypes.BUS;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "MINI_BUS")
                        curVehicleType = VehicleTypes.MINI_BUS;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "NEW_CAR")
                        curVehicleType = VehicleTypes.NEW_CAR;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "NEW_SUV")
                        curVehicleType = VehicleTypes.NEW_SUV;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "NEW_BUS")
                        curVehicleType = VehicleTypes.NEW_BUS;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "NEW_MINI_BUS")
                        curVehicleType = VehicleTypes.NEW_MINI_BUS;

                    if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._ColorOption == "ALL_COLOR")
                        curVehicleColorTypes = VehicleColorTypes.ALL_COLOR;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._ColorOption == "COLOR_SLIDER")
                        curVehicleColorTypes = VehicleColorTypes.COLOR_SLIDER;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._ColorOption == "NO_COLOR")
                        curVehicleColorTypes = VehicleColorTypes.NO_COLOR;
                }
            }
        }
    }
    #endregion
    /// <summary>
    /// Moves one car forward. It closes the palette purchase panel, logs the page, replaces the
    /// model, and refreshes prices, stats and arrows for the new index.
    /// </summary>
    public void _Next()
    {
        CloseSliderPurchaseButton();
        // The index is bumped before any check. Staying in range depends on Next being
        // non-interactable at the last car.
        RALVENIXGameConstants.Last_Current_Index++;
        // The page number is logged one-based.
        GAHelper.LogEvent("Arrow", "Page Number", (RALVENIXGameConstants.Last_Current_Index + 1).ToString());
        PoliceCarPackButton.gameObject.SetActive(false);
        Destroy(CurrentVisibleCar);
        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Monster_Bus" || LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Food_Truck")
        {
            carSpawnPoint.position = new Vector3(carSpawnPoint.position.x, 2.75f, carSpawnPoint.position.z);
        }
        else
        {
            carSpawnPoint.position = new Vector3(carSpawnPoint.position.x, 1.5f, carSpawnPoint.position.z);
        }
        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsAssetBundle == false)
        {
            CurrentVisibleCar = Instantiate(Resources.Load("CarsPrefab/" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName.ToString()), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
            CurrentVisibleCar.transform.parent = Camera.main.GetComponent<MouseOrbitImproved>().garageBaseObject;
        }
        else
        {
            // Both arrows are hidden until the bundle car arrives or a failure path restores them.
            NextBtn.SetActive(false);
            PreviousBtn.SetActive(false);
            if (LevelPackManager.Instance.GetPackStatus(LevelPackManager.Instance.packNames.IndexOf(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName)) == LevelPackManager.Instance.IS_DOWNLOADED || LevelPackManager.Instance.GetPackStatus(LevelPackManager.Instance.packNames.IndexOf(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName)) == LevelPackManager.Instance.IS_LOADED_IN_MEMORY)
            {
                tempCarCounter = 0;
                RALVENIXGameConstants.isCacheingFromGarage = true;
                LevelPackManager.Instance.LoadBundleFromCacheInv(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName);
            }
            else if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (DiskUtils.CheckAvailableSpace(true) > 20 + (RALVENIXGameConstants.AssetBundleDownloadCarCount * 1.5f))
                {
                    InvokeRepeating("CheckProgress", 10f, 10f);
                    DownloadingPanel.SetActive(true);
                    // The batch count starts at 0 and grows with each load request that does not
                    // throw.
                    tempCarCounter = 0;
                    progressToAdd = 0;
                    FillImage.fillAmount = 0f;
                    // Requests the current car and the cars after it, up to
                    // AssetBundleDownloadCarCount. With a count of 5 on a 45-car list at index 42,
                    // indices 42 to 44 succeed, 45 and 46 throw out of range, and tempCarCounter
                    // ends at 3.
                    for (int k = 0; k < RALVENIXGameConstants.AssetBundleDownloadCarCount; k++)
                    {
                        try
                        {
                            tempCarCounter++;
                            LevelPackManager.Instance.LoadBundleFromCacheInv(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index + k]._CarName);
                        }
                        catch (Exception e)
                        {
                            // A failed request is removed from the batch so the progress total
                            // matches what can finish.
                            tempCarCounter--;
                            Debug.Log(e, this);
                        }
                    }
                    // Builds "0/3 Cars", or "0/1 Car" for a batch of one.
                    if (tempCarCounter > 1)
                    {
                        DownloadingPercentageText.text = progressToAdd.ToString() + "/" + tempCarCounter + " Cars";
                    }
                    else
                    {
                        DownloadingPercentageText.text = progressToAdd.ToString() + "/" + tempCarCounter + " Car";
                    }
                    DownloadingText.text = "Downloading Next " + tempCarCounter.ToString() + " Cars";
                    RALVENIXGameConstants.isCacheingFromGarage = true;
                    // Logs a download start only when the batch begins at car 36 or car 41,
                    // one-based.
                    if (RALVENIXGameConstants.Last_Current_Index + 1 == 36)
                    {
                        GAHelper.LogEvent("Download Start", "Bundle 1", "36-40");
                    }
                    else if (RALVENIXGameConstants.Last_Current_Index + 1 == 41)
                    {
                        GAHelper.LogEvent("Download Start", "Bundle 2", "41-45");
                    }

                }

                else
                {
                    // Not enough space restores the arrows, steps back, and shows the low-storage
                    // popup.
                    NextBtn.SetActive(true);
                    PreviousBtn.SetActive(true);
                    _Previous();
                    LowMemoryPopup.SetActive(true);
                }
            }
            else
            {
                NextBtn.SetActive(true);
                PreviousBtn.SetActive(true);
                _Previous();
                NoInternetPopup.SetActive(true);
            }


        }

        // CurrentVisibleCar is set synchronously only on the Resources path, so this lookup is for
        // those cars.
        if (CurrentVisibleCar != null)
        {
            #region NewCarTypeSwitch
            for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
            {
                if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName == CurrentVisibleCar.GetComponent<Cars>().carName)
                {
                    if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "CAR")
                        curVehicleType = VehicleTypes.CAR;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "SUV")
                        curVehicleType = VehicleTypes.SUV;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "BUS")
                        curVehicleType = VehicleTypes.BUS;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "MINI_BUS")
                        curVehicleType = VehicleTypes.MINI_BUS;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "NEW_CAR")
                        curVehicleType = VehicleTypes.NEW_CAR;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "NEW_SUV")
                        curVehicleType = VehicleTypes.NEW_SUV;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "NEW_BUS")
                        curVehicleType = VehicleTypes.NEW_BUS;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "NEW_MINI_BUS")
                        curVehicleType = VehicleTypes.NEW_MINI_BUS;

                    if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._ColorOption == "ALL_COLOR")
                        curVehicleColorTypes = VehicleColorTypes.ALL_COLOR;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._ColorOption == "COLOR_SLIDER")
                        curVehicleColorTypes = VehicleColorTypes.COLOR_SLIDER;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._ColorOption == "NO_COLOR")
                        curVehicleColorTypes = VehicleColorTypes.NO_COLOR;
                }
            }
            #endregion
        }
        // Skips the price and stat refresh when the index has run past the end of the list.
        if (RALVENIXGameConstants.Last_Current_Index < LocalGarageOrder.Count)
        {
            if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == true)
            {
                if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP)
                {
                    if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
                    {
                        CoinsButton.gameObject.SetActive(true);
                        IAPButton.gameObject.SetActive(false);
                        SelectCurrentCar.gameObject.SetActive(false);
                        CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString();
                        CoinsButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
                        OrText.SetActive(false);
                    }
                }
            }
            if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == false)
            {
                if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP == true)
                {
                    if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
                    {
                        CoinsButton.gameObject.SetActive(false);
                        IAPButton.gameObject.SetActive(true);
                        SelectCurrentCar.gameObject.SetActive(false);
                        IAPButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAPValue;
                        IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
                        OrText.SetActive(false);
                    }
                }
            }

            if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == true)
            {
                if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP == true)
                {
                    if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
                    {
                        CoinsButton.gameObject.SetActive(true);
                        IAPButton.gameObject.SetActive(true);
                        SelectCurrentCar.gameObject.SetActive(false);

                        CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString();
                        if (FindObjectOfType<Cars>())
                        {
                            IAPButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAPValue;
                        }
                        IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
                        CoinsButton.GetComponent<RectTransform>().anchoredPosition = CoinButtonPosition;
                        OrText.SetActive(true);

                    }

                }
            }
            if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == true)
            {
                CoinsButton.gameObject.SetActive(false);
                IAPButton.gameObject.SetActive(false);
                SelectCurrentCar.gameObject.SetActive(true);
                P31Prefs.setBool("CarIsUnlock_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, true);
            }

            for (int i = 0; i < 6; i++)
            {
                if (i < LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Health)
                {
                    healthBars[i].GetComponent<Image>().sprite = barON;
                }
                else
                {
                    healthBars[i].GetComponent<Image>().sprite = barOFF;
                }
            }
            CarSpeed.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Speed.ToString() + "mph";
            ColorButton_1.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_1;
            ColorButton_2.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_2;
            ColorButton_3.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_3;
            ColorButton_4.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_4;
        }

        // At the last car, Next is disabled and Previous enabled. Further in, only Previous is
        // enabled. At index 0, only Next is enabled.
        if (RALVENIXGameConstants.Last_Current_Index >= LocalGarageOrder.Count - 1)
        {
            NextButton.interactable = false;
            PreviousButton.interactable = true;
        }
        else if (RALVENIXGameConstants.Last_Current_Index > 0)
        {
            PreviousButton.interactable = true;
        }		
        else
        {
			NextButton.interactable = true;
        }

        if (RALVENIXGameConstants.IsColorPickerPurchased == true)
        {

            ColorButtonParent.SetActive(false);
            ColorSliderPurchase.SetActive(false);
            ColorSliderParent.SetActive(true);
        }

        // Loads this car's saved slider position. A missing key gives 0, which is pure red.
        ColorSlider.value = PlayerPrefs.GetFloat(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "ColoSliderVal");
    }

    /// <summary>
    /// Moves one car back and does the same refresh as _Next. For bundle cars it only requests the
    /// load, with no space or network check and no download panel. CancelDownloadYes and the
    /// failure paths of _Next and _PreInitializing also call it.
    /// </summary>
    public void _Previous()
    {
        CloseSliderPurchaseButton();
        // Staying at or above 0 relies on Previous being disabled at index 0.
        RALVENIXGameConstants.Last_Current_Index--;
        PoliceCarPackButton.gameObject.SetActive(false);
        print("last current index : " + RALVENIXGameConstants.Last_Current_Index);
        Destroy(CurrentVisibleCar);
        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Monster_Bus" || LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName == "Food_Truck")
        {
            carSpawnPoint.position = new Vector3(carSpawnPoint.position.x, 2.75f, carSpawnPoint.position.z);
        }
        else
        {
            carSpawnPoint.position = new Vector3(carSpawnPoint.position.x, 1.5f, carSpawnPoint.position.z);
        }
        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsAssetBundle == false)
        {
            CurrentVisibleCar = Instantiate(Resources.Load("CarsPrefab/" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName.ToString()), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
            CurrentVisibleCar.transform.parent = Camera.main.GetComponent<MouseOrbitImproved>().garageBaseObject;
        }
        else
        {
            // Unlike _Next, the arrows stay visible and tempCarCounter is not reset, so the
            // arriving asset may also advance the progress count.
            LevelPackManager.Instance.LoadBundleFromCacheInv(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName);
            RALVENIXGameConstants.isCacheingFromGarage = true;

        }

        if (CurrentVisibleCar)
        {
            #region NewCarTypeSwitch
            for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
            {
                if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName == CurrentVisibleCar.GetComponent<Cars>().carName)
                {
                    if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "CAR")
                        curVehicleType = VehicleTypes.CAR;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "SUV")
                        curVehicleType = VehicleTypes.SUV;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "BUS")
                        curVehicleType = VehicleTypes.BUS;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "MINI_BUS")
                        curVehicleType = VehicleTypes.MINI_BUS;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "NEW_CAR")
                        curVehicleType = VehicleTypes.NEW_CAR;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "NEW_SUV")
                        curVehicleType = VehicleTypes.NEW_SUV;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "NEW_BUS")
                        curVehicleType = VehicleTypes.NEW_BUS;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "NEW_MINI_BUS")
                        curVehicleType = VehicleTypes.NEW_MINI_BUS;

                    if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._ColorOption == "ALL_COLOR")
                        curVehicleColorTypes = VehicleColorTypes.ALL_COLOR;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._ColorOption == "COLOR_SLIDER")
                        curVehicleColorTypes = VehicleColorTypes.COLOR_SLIDER;
                    else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._ColorOption == "NO_COLOR")
                        curVehicleColorTypes = VehicleColorTypes.NO_COLOR;
                }
            }
            #endregion
        }
        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == true)
        {
            if (!LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP)
            {
                if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
                {
                    CoinsButton.gameObject.SetActive(true);
                    IAPButton.gameObject.SetActive(false);
                    SelectCurrentCar.gameObject.SetActive(false);
                    CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString();
                    CoinsButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
                    OrText.SetActive(false);
                }
            }
        }
        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == false)
        {
            if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP == true)
            {
                if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
                {
                    CoinsButton.gameObject.SetActive(false);
                    IAPButton.gameObject.SetActive(true);
                    SelectCurrentCar.gameObject.SetActive(false);
                    IAPButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAPValue;
                    IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
                    OrText.SetActive(false);
                }
            }
        }

        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == true)
        {
            if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP == true)
            {
                if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == false)
                {
                    CoinsButton.gameObject.SetActive(true);
                    IAPButton.gameObject.SetActive(true);
                    SelectCurrentCar.gameObject.SetActive(false);

                    CoinButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString();
                    if (FindObjectOfType<Cars>())
                    {
                        IAPButtonText.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAPValue;
                    }
                    IAPButton.GetComponent<RectTransform>().anchoredPosition = IAPButtonPosition;
                    CoinsButton.GetComponent<RectTransform>().anchoredPosition = CoinButtonPosition;
                    OrText.SetActive(true);

                }

            }
        }
        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IsCarUnlocked == true)
        {
            CoinsButton.gameObject.SetActive(false);
            IAPButton.gameObject.SetActive(false);
            SelectCurrentCar.gameObject.SetActive(true);
            P31Prefs.setBool("CarIsUnlock_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, true);
        }

        if (RALVENIXGameConstants.Last_Current_Index >= 0 && RALVENIXGameConstants.Last_Current_Index < LocalGarageOrder.Count)
        {
            for (int i = 0; i < 6; i++)
            {
                if (i < LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Health)
                {
                    healthBars[i].GetComponent<Image>().sprite = barON;
                }
                else
                {
                    healthBars[i].GetComponent<Image>().sprite = barOFF;
                }
            }
            CarSpeed.text = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._Speed.ToString() + "mph";
            ColorButton_1.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_1;
            ColorButton_2.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_2;
            ColorButton_3.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_3;
            ColorButton_4.GetComponent<Image>().color = LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._PalleteColor_4;
        }
        // Index 0 disables Previous. Above 0 only Next is enabled, and Previous keeps its state.
        if (RALVENIXGameConstants.Last_Current_Index == 0)
        {
            PreviousButton.interactable = false;
            NextButton.interactable = true;
        }
        else if (RALVENIXGameConstants.Last_Current_Index > 0)
        {
            NextButton.interactable = true;
        }
        else
        {
            PreviousButton.interactable = true;
        }

        if (RALVENIXGameConstants.IsColorPickerPurchased == true)
        {

            ColorButtonParent.SetActive(false);
            ColorSliderPurchase.SetActive(false);
            ColorSliderParent.SetActive(true);
        }

        ColorSlider.value = PlayerPrefs.GetFloat(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "ColoSliderVal");
    }
    /// <summary>
    /// Logs the tap, checks the network, then buys the car's store product as non-consumable. On
    /// success it saves the unlock key and runs ReInit so the list and buttons switch to Select,
    /// followed by achievements and purchase analytics.
    /// </summary>
    public void IAPPurchaseButton()
    {
        GAHelper.LogEvent("Get Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "GamePlayCount", RALVENIXGameConstants.GetGameplays().ToString());
        // FindObjectOfType<Cars>() must find a car in the scene here. While a bundle car is still
        // loading, this line has no car to read.
        GAHelper.LogEvent("Get Car" + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Car Name", FindObjectOfType<Cars>().carName);
        GAHelper.LogEvent("Get Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "AID", PlayerPrefs.GetString("adid", string.Empty));
        GAHelper.LogRichEvent("Get Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString());
        GAHelper.LogEvent("Get Car " + (RALVENIXGameConstants.Last_Current_Index + 1), "Source", "Garage");
        Debug.Log("shark id " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAP_id);
        // Offline taps only show the platform alert and never reach the store.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByIAP == true)
            {
                if ((string)LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAP_id != null)
                {
                    // The callback reads Last_Current_Index when it runs, not when the tap
                    // happened, so navigating before it returns changes which car gets unlocked.
                    IAP.purchaseNonconsumableProduct(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAP_id, (bool didSucceed, string error) =>
                    {


                        if (didSucceed == false)
                        {
                            Debug.Log("purchase error: " + error);

                        }

                        else
                        {
                            // The unlock key is saved before ReInit, which rebuilds the list by
                            // reading these keys back.
                            P31Prefs.setBool("CarIsUnlock_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, true);
                            PlayerPrefs.Save();
                            Debug.Log("Car Purchased " + CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.Last_Current_Index]._CarName);

                            StartCoroutine(ReInit());
                            GAHelper.LogEvent("Unlock Car - Cumulative", "Tapped");
                            Debug.Log("purchased car" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._IAP_id);

                            GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Collector);
							GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Owned_It);

                            // Analytics tag the last unlocked level as Mission-n or Academy-n
                            // depending on which mode was played last.
                            if(RALVENIXGameConstants.GA_LastUnlockedLevelOFMission == true)
                            {
                                GAHelper.LogEvent("Buy Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "GamePlayCount", RALVENIXGameConstants.GetGameplays().ToString());
                                GAHelper.LogEvent("Buy Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Last Unlocked Level", "Mission-"+RALVENIXGameConstants.LastUnlockedLevelMission.ToString());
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
                            GAHelper.LogEvent("Buy Car " + (RALVENIXGameConstants.Last_Current_Index + 1), "Source", "Garage");
                            GAHelper.LogRichEvent("Buy Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString());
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
    /// Unlocks the current car for coins when the balance covers its price. It deducts the coins,
    /// tags them as bought or earned, saves the unlock and makes the car current, then runs ReInit.
    /// Too few coins opens CarLockedPopUp.
    /// </summary>
    public void CoinPurchaseButton()
    {
        if (LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._UnlockByCoin == true)
        {
            GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Collector);
            Debug.Log("coin blanc :" + PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_COINBALANCE) + "current coins : " + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue);
            // The balance from ScoreManager is compared here, but the deduction below works from
            // the raw PlayerPrefs value under KEY_COINBALANCE.
            if (ScoreManager.GetCoinBalance() >= LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue)
            {
                P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_COINBALANCE) - LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue);
                
                // The price is also taken from the bought-coins pool when that pool covers it in
                // full. With balance 1000, bought 600 and price 500, the result is 500 and 100,
                // tagged Bought. With price 700, the pool is untouched and the spend is tagged
                // Earned.
                if(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue <= PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED))
                {
                    P31Prefs.setInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED) - LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue);
                    GAHelper.LogEvent("Unlock Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Coins used", "Bought");
                }
                else
                {
                    GAHelper.LogEvent("Unlock Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Coins used", "Earned");
                }
                GAHelper.LogEvent("Unlock Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Car Name", FindObjectOfType<Cars>().carName);
                P31Prefs.setBool("CarIsUnlock_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, true);
                // A coin unlock also makes the car the current car straight away. Store unlocks do
                // not do this.
                PlayerPrefs.SetString("CurrentCar", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName);
                PlayerPrefs.Save();
                coinBalance.text = ScoreManager.GetCoinBalance().ToString();
                Debug.Log("Car Purchased " + CarDynamicData.carDynamicData.SortedDynamicCars[RALVENIXGameConstants.Last_Current_Index]._CarName);
                if(RALVENIXGameConstants.GA_LastUnlockedLevelOFMission == true)
                {
                    GAHelper.LogEvent("Unlock Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Coin Value", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString());
                    GAHelper.LogEvent("Unlock Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Source", "Garage");
                    GAHelper.LogEvent("Unlock Car - Cumulative", "Tapped");
                }
                else
                {
                    GAHelper.LogEvent("Unlock Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Coin Value", LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CoinValue.ToString());
                    GAHelper.LogEvent("Unlock Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Source", "Garage");
                    GAHelper.LogEvent("Unlock Car - Cumulative", "Tapped");
                }
                GAHelper.LogRichEvent("Unlock Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString());
                GAHelper.LogEvent("Unlock Car " + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Last Unlocked Level", RALVENIXGameConstants.GetCurrentChapterFormattedString());
                // The rebuild reads the unlock key saved above, so the car's buttons switch to
                // Select.
                StartCoroutine(ReInit());
            }

            else
                CarLockedPopUp.SetActive(true);
        }
    }
    public void LaterCar()
    {
        CarLockedPopUp.SetActive(false);
    }
    /// <summary>
    /// Closes the locked popup and opens the store on top of the garage.
    /// </summary>
    public void CarPopUpStore()
    {
        CarLockedPopUp.SetActive(false);
        OpenStore();
    }

    public void LaterColorSlider()
    {
        NotEnoughCoinsSlider.SetActive(false);
    }
    public void ColorSliderStore()
    {
        NotEnoughCoinsSlider.SetActive(false);
        OpenStore();
    }

    /// <summary>
    /// Saves the name from the Cars component found in the scene as the current car. Update
    /// relabels the button as SELECTED on the next frame.
    /// </summary>
    public void SelectCar()
    {

        GAHelper.LogEvent("Select Car - Cumulative", "Tapped");
        SelectCurrentCar.GetComponentInChildren<Text>().text = "Selected";
        PlayerPrefs.SetString("CurrentCar", FindObjectOfType<Cars>().carName);
        PlayerPrefs.Save();
        GAHelper.LogEvent("Select Car" + (RALVENIXGameConstants.Last_Current_Index + 1).ToString(), "Car Name", PlayerPrefs.GetString("CurrentCar"));
        if (RALVENIXGameConstants.ComboPurchased == true)
        {
            GAHelper.LogEvent("All Car IAP - Car Used", "Car Name", PlayerPrefs.GetString("CurrentCar"));
        }
    }
    /// <summary>
    /// Marks the pack to open in Deals and stores the current index with the return flag, so Start
    /// reopens this car when the garage loads again.
    /// </summary>
    public void OpenPoliceCarPack()
    {
        Deals.LastOpenPack = 3;
		CarNumberFromGarageToDeals = RALVENIXGameConstants.Last_Current_Index;
		DealsFromGarage = true;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Deals");
    }
    #region ColorSlider
    /// <summary>
    /// Maps slider values from 0 to 5 onto a colour loop. 0 to 1 goes red to green, 1 to 2 green to
    /// blue, 2 to 3 blue to red, 3 to 4 red to black, and above 4 black to white. The colour is
    /// applied to the car and the value is saved per car.
    /// </summary>
    public void ColorSliderValueChange()
    {
        // The slider reacts only while its panel is visible in the hierarchy, so value changes
        // made while it is hidden are neither applied nor saved.
        if (ColorSliderParent.activeInHierarchy)
        {
            if (ColorSlider.value >= 0 && ColorSlider.value <= 1)
            {
                // For example, 0.25 gives r 0.75, g 0.25, b 0. Alpha is never set here, so it
                // keeps whatever value ColorFromSlider already held.
                ColorFromSlider.r = 1 - (ColorSlider.value - 0);
                ColorFromSlider.g = ColorSlider.value - 0;
                ColorFromSlider.b = 0;
                SliderColorApplication(ColorFromSlider);
            }
            else if (ColorSlider.value > 1 && ColorSlider.value <= 2)
            {
                // For example, 1.5 gives changer 0.5, so g 0.5, b 0.5, r 0.
                float changer = (ColorSlider.value - 1) / 1;
                ColorFromSlider.g = 1-changer;
                ColorFromSlider.b = changer;
                ColorFromSlider.r = 0;

                SliderColorApplication(ColorFromSlider);
            }
            else if (ColorSlider.value > 2 && ColorSlider.value <= 3)
            {
                float changer = (ColorSlider.value - 2) / 1;
                
                ColorFromSlider.g = 0;
                ColorFromSlider.b = 1 - (changer);
                ColorFromSlider.r = changer;

                SliderColorApplication(ColorFromSlider);
            }
            else if (ColorSlider.value > 3 && ColorSlider.value <= 4)
            {
                // For example, 3.25 gives r 0.75 with g and b at 0, fading red toward black.
                float changer = (ColorSlider.value - 3) / 1;
                ColorFromSlider.g = 0;
                ColorFromSlider.b = 0;
                ColorFromSlider.r = 1 - (changer);
                SliderColorApplication(ColorFromSlider);
            }
            else if (ColorSlider.value > 4)
            {
                // Above 4, all channels equal changer, so 4.5 gives mid grey and 5 gives white.
                float changer = (ColorSlider.value - 4) / 1;
                ColorFromSlider.g = changer;
                ColorFromSlider.b = changer;
                ColorFromSlider.r = changer;
                SliderColorApplication(ColorFromSlider);
            }
            // A negative value matches no branch and colours nothing, but it is still saved.
            PlayerPrefs.SetFloat(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName + "ColoSliderVal", ColorSlider.value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Same colour loop as ColorSliderValueChange, driven by DemoSlider. It previews the colour on
    /// the car without saving anything and without checking panel visibility.
    /// </summary>
    public void Demo_ColorSliderValueChange()
    {
        if (DemoSlider.value >= 0 && DemoSlider.value <= 1)
        {
            DemoColorFromSlider.r = 1 - (DemoSlider.value - 0);
            DemoColorFromSlider.g = DemoSlider.value - 0;
            DemoColorFromSlider.b = 0;
            Demo_SliderColorApplication(DemoColorFromSlider);
        }
        else if (DemoSlider.value > 1 && DemoSlider.value <= 2)
        {
            float changer = (DemoSlider.value - 1) / 1;
            DemoColorFromSlider.g = 1 - changer;
            DemoColorFromSlider.b = changer;
            DemoColorFromSlider.r = 0;

            Demo_SliderColorApplication(DemoColorFromSlider);
        }
        else if (DemoSlider.value > 2 && DemoSlider.value <= 3)
        {
            float changer = (DemoSlider.value - 2) / 1;

            DemoColorFromSlider.g = 0;
            DemoColorFromSlider.b = 1 - (changer);
            DemoColorFromSlider.r = changer;

            Demo_SliderColorApplication(DemoColorFromSlider);
        }
        else if (DemoSlider.value > 3 && DemoSlider.value <= 4)
        {
            float changer = (DemoSlider.value - 3) / 1;
            DemoColorFromSlider.g = 0;
            DemoColorFromSlider.b = 0;
            DemoColorFromSlider.r = 1 - (changer);
            Demo_SliderColorApplication(DemoColorFromSlider);
        }
        else if (DemoSlider.value > 4)
        {
            float changer = (DemoSlider.value - 4) / 1;
            DemoColorFromSlider.g = changer;
            DemoColorFromSlider.b = changer;
            DemoColorFromSlider.r = changer;
            Demo_SliderColorApplication(DemoColorFromSlider);
        }
    }
    /// <summary>
    /// Switches the car to material slot 0 and saves that as its colour choice.
    /// </summary>
    public void ColorButtonPinkLambo()
    {
        int i = 0;
        FindObjectOfType<Cars>().SwitchColor(i);
        PlayerPrefs.SetInt("CurrentColorOf_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, i);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Slots 0 to 3 are the palette colours. Slot 4 is the slider colour, which needs the picker
    /// purchase. The analytics event number is one-based.
    /// </summary>
    public void ColorButton_MultipleColor_func(int MatNo)
    {
        GAHelper.LogEvent("Select Color " + (MatNo+1).ToString(), "Tapped");
        if (MatNo != 4)
        {
            FindObjectOfType<Cars>().SwitchColor(MatNo);
            PlayerPrefs.SetInt("CurrentColorOf_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, MatNo);
            PlayerPrefs.Save();
        }
        else
        {
            // Without the picker, slot 4 swaps the palette for the purchase panel and changes no
            // colour. With the picker, only the choice is saved, and the slider sets the actual
            // colour.
            if (!RALVENIXGameConstants.IsColorPickerPurchased)
            {
                ColorButtonParent.SetActive(false);
                ColorSliderPurchase.SetActive(true);
            }
            else
            {
                PlayerPrefs.SetInt("CurrentColorOf_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName, MatNo);
                PlayerPrefs.Save();
            }
        }
    }
    /// <summary>
    /// Hides the slider and shows the palette again.
    /// </summary>
    public void CloseSlider()
    {
        ColorSliderParent.SetActive(false);
        ColorButtonParent.SetActive(true);
    }
    /// <summary>
    /// Writes the colour into material slot 4 of the scene's Cars component and switches the car to
    /// that slot. It saves slot 4 as the choice, with the RGB values under keys built from the car
    /// name. Nothing happens when no car is present.
    /// </summary>
    public void SliderColorApplication(Color SliderVal)
    {
        ColorFromSlider = SliderVal;
        if (FindObjectOfType<Cars>() != null)
        {
            FindObjectOfType<Cars>().myMaterials[4].color = SliderVal;
            FindObjectOfType<Cars>().SwitchColor(4);
            string carname = FindObjectOfType<Cars>().carName;
            print("Car name " + carname);
            PlayerPrefs.SetInt("CurrentColorOf_" + FindObjectOfType<Cars>().carName, 4);
            PlayerPrefs.SetFloat("ColorCodeOf5thMat_red_" + carname, SliderVal.r);
            PlayerPrefs.SetFloat("ColorCodeOf5thMat_green_" + carname, SliderVal.g);
            PlayerPrefs.SetFloat("ColorCodeOf5thMat_blue_" + carname, SliderVal.b);
            PlayerPrefs.Save();
        }
    }
    public void Demo_SliderColorApplication(Color DemoSliderVal)
    {
        // The argument is replaced by the DemoColorFromSlider field. Called from
        // Demo_ColorSliderValueChange, both hold the same colour.
        DemoSliderVal = DemoColorFromSlider;
        if (FindObjectOfType<Cars>() != null)
        {
            FindObjectOfType<Cars>().myMaterials[4].color = DemoSliderVal;
            FindObjectOfType<Cars>().SwitchColor(4);
        }
    }
    #endregion
    /// <summary>
    /// Unloads the bundles for the current car and the cars after it, up to the download batch
    /// size, then leaves to the scene the garage was entered from. Each origin flag is cleared on
    /// the way out.
    /// </summary>
    public void BackToChapterSelectButton()
    {
        // Indexes past the end of the list throw and are logged, so near the end fewer bundles are
        // unloaded.
        for (int i = 0; i < RALVENIXGameConstants.AssetBundleDownloadCarCount; i++)
        {
            try
            {
                LevelPackManager.Instance.UnloadAB_bundle(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index + i]._CarName);
            }
            catch (Exception e)
            {
                Debug.Log(e, this);
            }
        }
        // Free-drive mode is checked first, whatever the other origin flags say.
        if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.FREE)
        {
            RALVENIXGameConstants.GarageFromFreeDrive = true;
            UnityEngine.SceneManagement.SceneManager.LoadScene("ChapterSelect");
        }

        else if (RALVENIXGameConstants.GarageFromLevelSelect == true)
        {

            // Level-select origin returns to the level select scene for the current mode: night,
            // challenges or the default.
            RALVENIXGameConstants.GarageFromLevelSelect = false;
            RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
            if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.NIGHT)
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("LevelSelect_night");
            }
            else if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.CHALLENGES)
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("LevelSelect_missions");
            }
            else
            {
            UnityEngine.SceneManagement.SceneManager.LoadScene("LevelSelect");

            }
        }

        else if (RALVENIXGameConstants.GarageFromLevelEnd == true)
        {
            RALVENIXGameConstants.GarageFromLevelEnd = false;
            RALVENIXGameConstants.gameState = GameStates.LEVEL_SELECT;
            if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.NIGHT)
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("LevelSelect_night");
            }
            else if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.CHALLENGES)
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("LevelSelect_missions");
            }
            else
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("LevelSelect");

            }
        }
        else if (RALVENIXGameConstants.GarageFromAcademy == true)
        {

            // Academy origin returns to ChapterSelect with the academy page state.
            RALVENIXGameConstants.GarageFromAcademy = false;
            RALVENIXGameConstants.gameState = GameStates.ACADEMY_PAGE;
            UnityEngine.SceneManagement.SceneManager.LoadScene("ChapterSelect");

        }

        else
        {

            // With no origin flag set, the player lands on chapter select.
            RALVENIXGameConstants.gameState = GameStates.CHAPTER_SELECT;
            UnityEngine.SceneManagement.SceneManager.LoadScene("ChapterSelect");
        }
    }


    /// <summary>
    /// Hides the palette purchase panel, shows the palette, and puts the car back on its saved
    /// colour slot. A missing key gives slot 0.
    /// </summary>
    public void CloseSliderPurchaseButton()
    {
        ColorButtonParent.SetActive(true);
        ColorSliderPurchase.SetActive(false);
        int i = PlayerPrefs.GetInt("CurrentColorOf_" + LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index]._CarName);
        if (FindObjectOfType<Cars>() != null)
        {
            FindObjectOfType<Cars>().SwitchColor(i);
        }
    }
    /// <summary>
    /// Logs the tap with the palette price, then buys the slider for colorsliderunlock_coins when
    /// the balance covers it. Otherwise it shows NotEnoughCoinsSlider.
    /// </summary>
    public void ColorSliderPurchaseButton()
    {
		if(RALVENIXGameConstants.GA_LastUnlockedLevelOFMission == true)
		{
			GAHelper.LogEvent("Unlock Color Palette", "Mission-" + RALVENIXGameConstants.LastUnlockedLevelMission.ToString(), RALVENIXGameConstants.colorsliderunlock_coins.ToString());
		}
		else
		{
			GAHelper.LogEvent("Unlock Color Palette", "Academy-" + RALVENIXGameConstants.LastUnlockedLevel.ToString(), RALVENIXGameConstants.colorsliderunlock_coins.ToString());
			
		}
        if (ScoreManager.GetCoinBalance() >= RALVENIXGameConstants.colorsliderunlock_coins)
        {
            ColorSliderPurchase.SetActive(false);
            ColorButtonParent.SetActive(false);
            ColorSliderParent.SetActive(true);
            RALVENIXGameConstants.IsColorPickerPurchased = true;
            // Starts the newly unlocked slider colour at pure red, which SliderColorApplication
            // saves for this car.
            Color DefaultColorToApply = new Color(1, 0, 0);
            SliderColorApplication(DefaultColorToApply);
            // The deduction reads the balance again through ScoreManager, after
            // SliderColorApplication has run.
            P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - RALVENIXGameConstants.colorsliderunlock_coins);
            PlayerPrefs.Save();
            coinBalance.text = ScoreManager.GetCoinBalance().ToString();
            GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Color_It);
			GAHelper.LogEvent("Buy Color Palette", "GamePlayCount", RALVENIXGameConstants.GetGameplays().ToString());
        }
        else
        {
            NotEnoughCoinsSlider.SetActive(true);
        }
    }
    public void OpenStore()
    {
        GAHelper.LogEvent("Open Store", "Source", "Garage");
        RALVENIXGameConstants.gameState = GameStates.STORE;
        // Loaded additively, so the garage scene stays loaded underneath the store.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Store", UnityEngine.SceneManagement.LoadSceneMode.Additive);
    }
    /// <summary>
    /// Buys the combo pack as non-consumable. On success it removes both banner ads, sets the combo
    /// and no-ads flags, marks the cars unlocked in prefs and in the data, runs ReInit and hides
    /// the combo button. Offline taps only show the platform alert.
    /// </summary>
    public void IAP_Combo()
    {

        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            IAP.purchaseNonconsumableProduct("com.ralnovan.da.megapack", (bool didSucceed, string error) =>
            {
                Debug.Log("Purchasing: com.ralnovan.da.megapack");
                GAHelper.LogEvent("Get IAP 5", "Tapped");
                GAHelper.LogRichEvent("Get IAP 5");


                if (didSucceed == false)
                {
                    // The condition holds for every error value, including empty and null, so
                    // every failed purchase returns here.
                    if (error != string.Empty || string.IsNullOrEmpty(error))
                    {
                        Debug.Log("Purchase Error: " + error);
                        return;
                    }
                }
                MoPub.destroyBanner((DeviceSize.isPhone()) ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID);
                MoPub.destroyBanner((DeviceSize.isPhone()) ? RALVENIXGameConstants.mopubExitAdPhoneID : RALVENIXGameConstants.mopubExitAdTabID);
                RALVENIXGameConstants.ComboPurchased = true;
                RALVENIXGameConstants.NoAdsPurchased = true;
                if (RALVENIXGameConstants.GA_LastUnlockedLevelOFMission == true)
                {
                    GAHelper.LogEvent("Buy IAP 5", "Last played level", "Mission-" + RALVENIXGameConstants.LastUnlockedLevelMission.ToString());
                }
                else
                {
                    GAHelper.LogEvent("Buy IAP 5", "Last played level", "Academy-" + RALVENIXGameConstants.LastUnlockedLevel.ToString());
                }
                GAHelper.LogEvent("Buy IAP 5", "Coin Balance", ScoreManager.GetCoinBalance().ToString());
                GAHelper.LogEvent("Buy IAP 5", "GamePlayCount", RALVENIXGameConstants.GamePlayCounter.ToString());
                GAHelper.LogEvent("Buy IAP 5", "GamePlayCount", "Garage");
                GAHelper.LogEvent("Buy IAP 5", "Session - " + RALVENIXGameConstants.SessionCounter.ToString(), "Days - " + DateMaster.instance.returnDays().ToString());
                GAHelper.LogEvent("Buy IAP 5", "Tapped");

                // Unlock keys are named from the first DynamicCars.Length entries of
                // LocalGarageOrder, while the flags are set on each DynamicCars record by the same
                // index.
                for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
                {
                    P31Prefs.setBool("CarIsUnlock_" + LocalGarageOrder[i]._CarName, true);
                    PlayerPrefs.Save();
                    CarDynamicData.carDynamicData.DynamicCars[i]._IsCarUnlocked = true;
                    CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByCoin = false;
                    CarDynamicData.carDynamicData.DynamicCars[i]._UnlockByIAP = false;
                }
                // The rebuild reads the keys written above so the shown car switches to Select.
                StartCoroutine(ReInit());
                ComboButton.SetActive(false);
            }



        );

        }
        else
        {
            EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
        }

    }
	
	/// <summary>
	/// Stores the current index and the return flag, then opens Deals. Start restores the index
	/// when the garage reloads.
	/// </summary>
	public void OpenDeals()
    {

        GAHelper.LogEvent("Select deals", "Tapped");
		CarNumberFromGarageToDeals = RALVENIXGameConstants.Last_Current_Index;
		DealsFromGarage = true;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Deals");
    }

    #region NEWDOWNLOADCODE


    /// <summary>
    /// Download UI: the progress panel, its status texts, a cancel confirmation, and popups for no
    /// connection or low storage.
    /// </summary>
    public GameObject DownloadingPanel;
    public Text DownloadingText;
    public GameObject DownloadingCancelConfirmPanel;
    public Text DownloadingPercentageText;
    public GameObject NoInternetPopup;
    public GameObject LowMemoryPopup;


    /// <summary>
    /// Number of cars in the current bundle batch. 0 means a load from cache, which
    /// InstantiateAssetBundleCar uses to skip progress updates.
    /// </summary>
    public int tempCarCounter = 0;
    string persistentPath;
    public GameObject tempCar;
    Cars TempCarForColorPallete;
    /// <summary>
    /// Cars finished in the current batch. It is a float so that dividing by tempCarCounter gives a
    /// fractional fill amount.
    /// </summary>
    public float progressToAdd;
    /// <summary>
    /// The progress value seen at the previous watchdog tick. CheckProgress compares against it to
    /// detect a stall.
    /// </summary>
    float previousProgress;
    #endregion

    public void CancelDownload()
    {
        DownloadingCancelConfirmPanel.SetActive(true);
    }
    /// <summary>
    /// Confirmed cancel. It restores the arrows, stops the watchdog, hides the panels, cancels the
    /// pack download and marks each car in the batch as cancelled, then steps back one car.
    /// </summary>
    public void CancelDownloadYes()
    {
        NextBtn.SetActive(true);
        PreviousBtn.SetActive(true);
        CancelInvoke("CheckProgress");
        DownloadingPanel.SetActive(false);
        DownloadingCancelConfirmPanel.SetActive(false);
        LevelPackManager.Instance.CancelDownload();
        if (RALVENIXGameConstants.Last_Current_Index + 1 == 36)
        {
            GAHelper.LogEvent("Download Cancel", "Bundle 1", "36-40");
        }
        else if (RALVENIXGameConstants.Last_Current_Index + 1 == 41)
        {
            GAHelper.LogEvent("Download Cancel", "Bundle 2", "41-45");
        }
        // Marks the current car and the cars after it, up to the batch size, as cancelled. Indexes
        // past the end throw and are logged.
        for (int i = 0; i < RALVENIXGameConstants.AssetBundleDownloadCarCount; i++)
        {
            try
            {
                LevelPackManager.Instance.SetStatusofCancelledCars(LocalGarageOrder[RALVENIXGameConstants.Last_Current_Index + i]._CarName);
            }
            catch (Exception e)
            {
                Debug.Log(e, this);
            }
        }

        // Leaves the bundle car whose download was cancelled.
        _Previous();
    }
    public void CancelDownloadNo()
    {
        DownloadingCancelConfirmPanel.SetActive(false);
    }
    public Image FillImage;
    /// <summary>
    /// Called once per arriving asset in a counted batch. It increments the finished count and
    /// updates the text and fill. When the count reaches the batch size, it starts DelayPopup to
    /// close the panel.
    /// </summary>
    void ShowDownloadProgress()
    {
        print("ShowDownloadProgress");
        print("progressToAdd " + progressToAdd);
        progressToAdd++;
        if (tempCarCounter > 1)
        {
            DownloadingPercentageText.text = progressToAdd.ToString() + "/" + tempCarCounter + " Cars";

        }
        else
        {
            DownloadingPercentageText.text = progressToAdd.ToString() + "/" + tempCarCounter + " Car";
        }
        // Float division, so 2 of 4 fills half the bar.
        FillImage.fillAmount = progressToAdd / tempCarCounter;

        if (progressToAdd >= tempCarCounter)
        {
            if (tempCarCounter > 1)
            {
                DownloadingPercentageText.text = progressToAdd.ToString() + "/" + tempCarCounter + " Cars";

            }
            else
            {
                DownloadingPercentageText.text = progressToAdd.ToString() + "/" + tempCarCounter + " Car";
            }
            StartCoroutine("DelayPopup");
        }

    }
    /// <summary>
    /// Stops the stall watchdog, waits one second so the full bar stays visible, then hides and
    /// resets the download panel and logs a finish for the batches starting at car 36 or 41.
    /// </summary>
    IEnumerator DelayPopup()
    {

        print("Started");
        // Cancelled first so a watchdog tick during the one-second wait cannot treat the finished
        // batch as stalled.
        CancelInvoke("CheckProgress");
        yield return new WaitForSeconds(1f);
        StopCoroutine("DelayPopup");
        print("after 1 sec");
        DownloadingPanel.SetActive(false);
        DownloadingCancelConfirmPanel.SetActive(false);
        progressToAdd = 0;
        FillImage.fillAmount = 0;



        if (RALVENIXGameConstants.Last_Current_Index + 1 == 36)
        {
            GAHelper.LogEvent("Download Finish", "Bundle 1", "36-40");
        }
        else if (RALVENIXGameConstants.Last_Current_Index + 1 == 41)
        {
            GAHelper.LogEvent("Download Finish", "Bundle 2", "41-45");
        }

    }
    /// <summary>
    /// Public way to start the ten-second stall watchdog.
    /// </summary>
    public void StartCheckProgress()
    {
        InvokeRepeating("CheckProgress", 10f, 10f);
    }
    /// <summary>
    /// Each tick needs progressToAdd to have changed since the last tick. Progress 1 at one tick
    /// and still 1 at the next counts as a stall, which cancels the download and shows
    /// NoInternetPopup.
    /// </summary>
    void CheckProgress()
    {
        if (progressToAdd == previousProgress)
        {
            print("download error");
            CancelInvoke("CheckProgress");
            // CancelDownloadYes also steps back to the previous car, so a stalled download leaves
            // the garage on the car before it.
            CancelDownloadYes();
            NoInternetPopup.SetActive(true);
        }
        else
        {
            previousProgress = progressToAdd;
        }
    }
    /// <summary>
    /// Closes the no-connection popup that _Next or a stalled download opened.
    /// </summary>
    public void NoInternetPopupOk()
    {
        NoInternetPopup.SetActive(false);
    }
    /// <summary>
    /// Closes the low-storage popup that the free-space checks opened.
    /// </summary>
    public void LowMemoryPopupOk()
    {
        LowMemoryPopup.SetActive(false);
    }
}
