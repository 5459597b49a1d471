/*
 * Shows one car from the shared car list in a 3D preview with its health bars, top speed and
 * colour choices. Awake and Start set the static _inst, reset the time scale and show the banner.
 * A coroutine then copies and sorts the cars, finds the one named by Deals.CarViewin3D, fills the
 * UI in Init and spawns that car's prefab. Update eases the camera toward a position chosen by
 * vehicle type. The button and slider handlers recolour the spawned car and remember the choice
 * under a temporary per-car preference key.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Prime31;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
/// <summary>
/// Car preview for the deals scene, shows the selected car with its speed, health and colour options
/// </summary>
public class DealsCarView : MonoBehaviour
{
    /// <summary>
    /// Chosen from the spawned prefab's car name, it picks the camera framing in Update; car is 0,
    /// bus 1, miniBus 2.
    /// </summary>
    public enum vehicleType
    {
        car = 0,
        bus,
        miniBus
    }

    #region GameObjects

    public Transform carSpawnPoint;
    public Text CarSpeed;
    public Text CarHealth;
    public GameObject ColorButtonParent, ColorSliderPurchase;
    public Button ColorButton_1, ColorButton_2, ColorButton_3, ColorButton_4, ColorSliderButton;
    public Color ColorFromSlider, DemoColorFromSlider;
    public Slider DemoSlider;

    /// <summary>
    /// A sorted copy of CarProperties' list; CarNumbertobeViewed indexes into this copy, not into
    /// the original array.
    /// </summary>
    public List<_CarProperties> LocalGarageOrderView = new List<_CarProperties>();
    public GameObject[] healthBars;
    public GameObject[] speedBars;
    public Sprite barON;
    public Sprite barOFF;
    public int CarNumbertobeViewed;
    [HideInInspector] public GameObject CurrentVisibleCar;
    public static DealsCarView _inst;

    public vehicleType currentVehicleType = vehicleType.car;

    #endregion GameObjects

    private void Awake()
    {
        if (_inst == null)
        {
            _inst = this;
        }
        // Resets the time scale to 1 so that the deltaTime-based camera easing in Update moves
        // even if the time scale had been set to zero.
        Time.timeScale = 1;
    }

    public void Start()
    {
        if (DeviceSize.isPhone())
        {
            MoPub.showBanner(RALVENIXGameConstants.mopubBannerPhoneID, false);
        }
        else
        {
            MoPub.showBanner(RALVENIXGameConstants.mopubBannerTabID, false);
        }
        StartCoroutine(_PreInitializing());
    }

    private IEnumerator _PreInitializing()
    {
        for (int i = 0; i < CarProperties._instance.Cars.Length; i++)
        {
            LocalGarageOrderView.Add(CarProperties._instance.Cars[i]);
        }

        // Sorting by _CarNumbInGarage gives garage display order; OrderBy is stable, so cars
        // sharing a number keep their original array order.
        LocalGarageOrderView = LocalGarageOrderView.OrderBy(x => x._CarNumbInGarage).ToList();

        // If no name matches Deals.CarViewin3D, CarNumbertobeViewed keeps its earlier value, which
        // is zero or whatever the inspector set.
        for (int i = 0; i < LocalGarageOrderView.Count; i++)
        {
            if (LocalGarageOrderView[i]._CarName == Deals.CarViewin3D)
            {
                CarNumbertobeViewed = i;
                break;
            }
        }

        yield return new WaitForEndOfFrame();

        Init();

        Destroy(CurrentVisibleCar);
        // The spawn point's height is overwritten each time: 2.75 for the one tall bus and 1.50
        // for everything else, with x and z kept.
        if (Deals.CarViewin3D == "Monster_Bus")
            carSpawnPoint.position = new Vector3(carSpawnPoint.position.x, 2.75f, carSpawnPoint.position.z);
        else
            carSpawnPoint.position = new Vector3(carSpawnPoint.position.x, 1.50f, carSpawnPoint.position.z);
        // The prefab is loaded from a Resources path built from the car name, e.g.
        // "CarsPrefab/Gaz_Tiger", so the prefab file name must equal the car name. The car is
        // parented under the orbit script's garage base so it moves with that object.
        CurrentVisibleCar = Instantiate(Resources.Load("CarsPrefab/" + Deals.CarViewin3D), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
        CurrentVisibleCar.transform.parent = Camera.main.GetComponent<MouseOrbitImproved>().garageBaseObject;

        // The vehicle type comes from the spawned car's own name, not from Deals.CarViewin3D, and
        // decides the camera target in Update.
        if (CurrentVisibleCar.GetComponent<Cars>().carName == "Topsy_Turvy_Bus" ||
            CurrentVisibleCar.GetComponent<Cars>().carName == "Minibird_Bus" ||
            CurrentVisibleCar.GetComponent<Cars>().carName == "Monster_Bus")
        {
            currentVehicleType = vehicleType.bus;
        }
        else if (CurrentVisibleCar.GetComponent<Cars>().carName == "Gaz_Tiger")
        {
            currentVehicleType = vehicleType.miniBus;
        }
        else
        {
            currentVehicleType = vehicleType.car;
        }
    }

    private void Init()
    {
        // Lights the first _Health of six bars; e.g. _Health 4 turns bars 0 to 3 on and bars 4 and
        // 5 off, so healthBars needs at least six entries.
        for (int j = 0; j < 6; j++)
        {
            if (j < LocalGarageOrderView[CarNumbertobeViewed]._Health)
            {
                healthBars[j].GetComponent<Image>().sprite = barON;
            }
            else
            {
                healthBars[j].GetComponent<Image>().sprite = barOFF;
            }
        }
        // A _Speed of 120 shows "120mph". The four preset buttons take palette entries 0 to 3, so
        // _PalleteColor needs at least four colours.
        CarSpeed.text = LocalGarageOrderView[CarNumbertobeViewed]._Speed + "mph";
        ColorButton_1.GetComponent<Image>().color = LocalGarageOrderView[CarNumbertobeViewed]._PalleteColor[0];
        ColorButton_2.GetComponent<Image>().color = LocalGarageOrderView[CarNumbertobeViewed]._PalleteColor[1];
        ColorButton_3.GetComponent<Image>().color = LocalGarageOrderView[CarNumbertobeViewed]._PalleteColor[2];
        ColorButton_4.GetComponent<Image>().color = LocalGarageOrderView[CarNumbertobeViewed]._PalleteColor[3];

        // Buses hide the four preset buttons and move the slider button to (-54, -125). Other
        // vehicles show the presets, put the slider button at (100, -125) and close the purchase
        // panel.
        if (Deals.CarViewin3D == "Topsy_Turvy_Bus" ||
            Deals.CarViewin3D == "Minibird_Bus" ||
            Deals.CarViewin3D == "Monster_Bus")
        {
            ColorButton_1.transform.parent.gameObject.SetActive(false);
            ColorButton_2.transform.parent.gameObject.SetActive(false);
            ColorButton_3.transform.parent.gameObject.SetActive(false);
            ColorButton_4.transform.parent.gameObject.SetActive(false);
            ColorSliderButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(-54f, -125f);
            ColorSliderButton.gameObject.SetActive(true);
        }
        else
        {
            ColorButtonParent.SetActive(true);
            ColorButton_1.transform.parent.gameObject.SetActive(true);
            ColorButton_2.transform.parent.gameObject.SetActive(true);
            ColorButton_3.transform.parent.gameObject.SetActive(true);
            ColorButton_4.transform.parent.gameObject.SetActive(true);
            ColorSliderButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(100f, -125f);
            ColorSliderButton.gameObject.SetActive(true);
            ColorSliderPurchase.SetActive(false);
        }
    }

    private void Update()
    {
        // Each frame moves the camera a deltaTime fraction of the remaining distance, about one
        // sixtieth at 60 fps, so it slows as it nears the target. The target is in the camera's
        // local space.
        if (currentVehicleType == vehicleType.bus)
        {
            // Shift camera rt
            Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition,
                                                                        new Vector3(-1.6f, 00f, -10.7f),
                                                                        1.0f * Time.deltaTime);
        }
        else if (currentVehicleType == vehicleType.miniBus)
        {
            Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition,
                                                                        new Vector3(-0.8f, -1.4f, -11.5f),
                                                                        1.0f * Time.deltaTime);
        }
        else
        {
            // Shift camera back to normal position
            Camera.main.transform.localPosition = Vector3.Lerp(Camera.main.transform.localPosition,
                                                                        new Vector3(-0.43f, -2.06f, -11.95f),
                                                                        1.0f * Time.deltaTime);
        }
    }

    public void CloseSliderPurchaseButton()
    {
        ColorButtonParent.SetActive(true);
        ColorSliderPurchase.SetActive(false);
        // Reapplies the colour slot last remembered for this car; GetInt returns 0 when nothing
        // was saved, so the car falls back to slot 0.
        int tmp = PlayerPrefs.GetInt("TempCurrentColorOf_" + LocalGarageOrderView[CarNumbertobeViewed]._CarName);
        Debug.Log("Color code : " + tmp);
        FindObjectOfType<Cars>().SwitchColor(tmp);
    }

    public void Demo_ColorSliderValueChange()
    {
        // Maps a 0 to 5 slider onto a colour path: 0 red, 1 green, 2 blue, 3 red, 4 black and 5
        // white, blending linearly in between. For example, 0.25 gives r 0.75, g 0.25, b 0, and
        // 2.5 gives r 0.5, g 0, b 0.5. A negative value matches no branch and applies nothing, and
        // alpha is never changed.
        if (DemoSlider.value >= 0 && DemoSlider.value <= 1)
        {
            DemoColorFromSlider.r = 1 - DemoSlider.value;
            DemoColorFromSlider.g = DemoSlider.value;
            DemoColorFromSlider.b = 0;
            Demo_SliderColorApplication(DemoColorFromSlider);
        }
        else if (DemoSlider.value > 1 && DemoSlider.value <= 2)
        {
            float current = (DemoSlider.value - 1f) / (2f - 1f);
            DemoColorFromSlider.g = 1 - current;
            DemoColorFromSlider.b = current;
            DemoColorFromSlider.r = 0;
            Demo_SliderColorApplication(DemoColorFromSlider);
        }
        else if (DemoSlider.value > 2 && DemoSlider.value <= 3)
        {
            float current = (DemoSlider.value - 2f) / (3f - 2f);
            DemoColorFromSlider.g = 0;
            DemoColorFromSlider.b = 1 - current;
            DemoColorFromSlider.r = current;
            Demo_SliderColorApplication(DemoColorFromSlider);
        }
        else if (DemoSlider.value > 3 && DemoSlider.value <= 4)
        {
            float current = (DemoSlider.value - 3f) / (4f - 3f);
            DemoColorFromSlider.g = 0;
            DemoColorFromSlider.b = 0;
            DemoColorFromSlider.r = 1 - current;
            Demo_SliderColorApplication(DemoColorFromSlider);
        }
        else if (DemoSlider.value > 4)
        {
            float current = (DemoSlider.value - 4f) / (5f - 4f);
            DemoColorFromSlider.g = current;
            DemoColorFromSlider.b = current;
            DemoColorFromSlider.r = current;
            Demo_SliderColorApplication(DemoColorFromSlider);
        }
    }

    //Switch betweem predefined Material Color
    public void ColorButton_MultipleColor_func(int MatNo)
    {
        // Slots 0 to 3 are presets: they are applied at once and remembered under
        // "TempCurrentColorOf_" plus the car name. Slot 4 is the custom colour. Without the
        // colour-picker purchase, choosing it swaps the preset panel for the purchase panel; with
        // the purchase, slot 4 is only remembered.
        if (MatNo != 4)
        {
            FindObjectOfType<Cars>().SwitchColor(MatNo);
            PlayerPrefs.SetInt("TempCurrentColorOf_" + LocalGarageOrderView[CarNumbertobeViewed]._CarName, MatNo);
            PlayerPrefs.Save();
        }
        else
        {
            if (RALVENIXGameConstants.IsColorPickerPurchased == false)
            {
                ColorButtonParent.SetActive(false);
                ColorSliderPurchase.SetActive(true);
            }
            else
            {
                PlayerPrefs.SetInt("TempCurrentColorOf_" + LocalGarageOrderView[CarNumbertobeViewed]._CarName, MatNo);
                PlayerPrefs.Save();
            }
        }
    }

    public void CloseSlider()
    {
        ColorButtonParent.SetActive(true);
    }
    //Custom Color Applied on Material Number 4

    public void Demo_SliderColorApplication(Color DemoSliderVal)
    {
        // The colour written is always the DemoColorFromSlider field, and it goes to the first
        // active Cars found; nothing happens if none exists.
        DemoSliderVal = DemoColorFromSlider;
        if (FindObjectOfType<Cars>() != null)
        {
            FindObjectOfType<Cars>().myMaterials[4].color = DemoSliderVal;
            FindObjectOfType<Cars>().SwitchColor(4);
        }
    }

    public void BackToDeals()
    {
        // Loads the Deals scene by name, so that scene must be in the build settings.
        SceneManager.LoadScene("Deals");
    }
}
