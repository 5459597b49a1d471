/*
 * Runs the popup that offers a newly available car. Awake keeps a single static instance. Start
 * hides the interim canvas, shows one of two popup variants, logs an analytics event, looks up the
 * offered car in the sorted car list and spawns its prefab as a scaled preview. The buttons then
 * end the popup. OK closes it and returns to the interim screen. DriveNow charges the car's coin
 * value, unlocks and selects the car, and moves on to the next level or to level select.
 * ForceDisplayCar cycles the preview through the car list, and the remaining methods load scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Prime31;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class NewCarUnlocked : MonoBehaviour
{
    public Text notificationText;                   //Text object to display notification data on screen
    public Image notificationImage;                 //Image object to display notification icon on screen
    public Text subHeader;
    public Image carImage;
    public static NewCarUnlocked instance;
    public GameObject freeDriveImage;
    public GameObject popup1;
    public GameObject popup2;   
    public bool CarUnlockPopUpActive;
    public Transform CarPos_Ros;
    public Text NewCarCoinsText;

    private GameObject interimCanvas;
    private GameObject CarToDisplay;
    private int CarNoToinstantiate;
    private int forced_CarNumb;

    void Awake()
    {
        // A second copy destroys its own GameObject, leaving the first instance in place.
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
        CarUnlockPopUpActive = true;
    }

    void Start()
    {
      
        // Looked up by name, so a GameObject called InterimCanvas must be active when Start runs,
        // because GameObject.Find skips inactive objects.
        interimCanvas = GameObject.Find("InterimCanvas");
        interimCanvas.SetActive(false);
        if (GameConstants.popupNumber == 1)
        {
            popup1.SetActive(true);
        }
        else if (GameConstants.popupNumber == 2)
        {
            popup2.SetActive(true);
        }
        // The chapter label follows the mode: night mode is logged as Chapter-4, mission mode as
        // Chapter-3, and every other case as Chapter-1. OK and DriveNow use the same rule.
        if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.NIGHT)
        {
            GAHelper.LogEvent("Car Popup Shown", "Car No - " + RALVENIXGameConstants.CarUnlockPopUpNumber.ToString(), "Chapter-4 : " + GameManager.gameManager.thisLevelNumber.ToString(), 1);
        }
        else
        {
            if (!RALVENIXGameConstants.isMissionMode)
            {
                GAHelper.LogEvent("Car Popup Shown", "Car No - " + RALVENIXGameConstants.CarUnlockPopUpNumber.ToString(), "Chapter-1 : " + GameManager.gameManager.thisLevelNumber.ToString(), 1);
            }
            else
            {
                GAHelper.LogEvent("Car Popup Shown", "Car No - " + RALVENIXGameConstants.CarUnlockPopUpNumber.ToString(), "Chapter-3 : " + GameManager.gameManager.thisLevelNumber.ToString(), 1);
            }
        }
        // A linear search for the offered car's garage number. If several entries match, the last
        // one wins; with no match, the index keeps its default of 0.
        for (int i = 0; i < CarDynamicData.carDynamicData.SortedDynamicCars.Count; i++)
        {
            if (RALVENIXGameConstants.CarUnlockPopUpNumber == CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarNumbInGarage)
            {
                CarNoToinstantiate = i;
                Debug.Log("Car popup unlocked - " + CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName + " Purchased - " + CarDynamicData.carDynamicData.SortedDynamicCars[i]._IsCarUnlocked);
            }
        }
        // Loads the prefab from Resources under CarsPrefab by the car's name and places it at the
        // CarPos_Ros anchor.
        CarToDisplay = Instantiate(Resources.Load("CarsPrefab/" + CarDynamicData.carDynamicData.SortedDynamicCars[CarNoToinstantiate]._CarName.ToString()), CarPos_Ros.position, CarPos_Ros.rotation) as GameObject;
        if (CarToDisplay.transform.FindChild("Interior") != null)
        {
            CarToDisplay.transform.FindChild("Interior").gameObject.SetActive(false);
        }
        // Instantiate appends (Clone) to the object name, so the compared names include it. These
        // larger vehicles are shown at 0.2 scale and all others at 0.3.
        if (CarToDisplay.GetComponent<Cars>().name == "Minibird_Bus(Clone)" || CarToDisplay.GetComponent<Cars>().name == "Monster_Bus(Clone)" ||
            CarToDisplay.GetComponent<Cars>().name == "Topsy_Turvy_Bus(Clone)" || CarToDisplay.GetComponent<Cars>().name == "Fire_Truck(Clone)" ||
            CarToDisplay.GetComponent<Cars>().name == "Food_Truck(Clone)")
        {
            CarToDisplay.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        }
        else
        {
            CarToDisplay.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        }
        // Shows the same coin value that DriveNow deducts.
        NewCarCoinsText.text = "Unlock this car with " + CarDynamicData.carDynamicData.SortedDynamicCars[CarNoToinstantiate]._CoinValue + " coins.";
    }

    /// <summary>
    /// Each call replaces the preview with the car at forced_CarNumb in CarProperties and then
    /// advances that index.
    /// </summary>
    public void ForceDisplayCar()
    {
        Destroy(CarToDisplay);
        CarToDisplay = Instantiate(Resources.Load("CarsPrefab/" + CarProperties._instance.Cars[forced_CarNumb]._CarName.ToString()), CarPos_Ros.position, CarPos_Ros.rotation) as GameObject;
        CarToDisplay.transform.FindChild("Interior").gameObject.SetActive(false);
        if (CarToDisplay.GetComponent<Cars>().name == "Minibird_Bus(Clone)" || CarToDisplay.GetComponent<Cars>().name == "Monster_Bus(Clone)" ||
          CarToDisplay.GetComponent<Cars>().name == "Topsy_Turvy_Bus(Clone)" || CarToDisplay.GetComponent<Cars>().name == "Fire_Truck(Clone)" ||
          CarToDisplay.GetComponent<Cars>().name == "Food_Truck(Clone)")
        {
            CarToDisplay.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        }
        else if (CarToDisplay.GetComponent<Cars>().name == "Ford_Mustang_1969_PoliceCar(Clone)")
        {
            CarToDisplay.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
        }
        else
        {
            CarToDisplay.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        }

        // The index wraps after 24, so the preview cycles through 25 entries: a call at 24 shows
        // car 24 and the next call shows car 0.
        if (forced_CarNumb >= 24)
        {
            forced_CarNumb = 0;
        }
        else
        {
            forced_CarNumb++;
        }
    }

    /// <summary>
    /// Closes the popup without buying. Destroy takes effect at the end of the frame, so the rest
    /// of this method still runs after the object is marked for destruction.
    /// </summary>
    public void OK()
    {
        Time.timeScale = 1;
        interimCanvas.SetActive(true);
        Destroy(gameObject);
        Destroy(CarToDisplay);
        InterimScreen.instance.carCamera.SetActive(true);
        // True after OK and false after DriveNow, so the flag tells which way the popup was
        // closed.
        RALVENIXGameConstants.CarUnlockBlip = true;
        if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.NIGHT)
        {
            GAHelper.LogEvent("Car Popup Later ", "Car No - " + RALVENIXGameConstants.CarUnlockPopUpNumber.ToString(), "Chapter-4 : " + GameManager.gameManager.thisLevelNumber.ToString(), 1);
        }
        else
        {
            if (!RALVENIXGameConstants.isMissionMode)
            {
                GAHelper.LogEvent("Car Popup Later ", "Car No - " + RALVENIXGameConstants.CarUnlockPopUpNumber.ToString(), "Chapter-1 : " + GameManager.gameManager.thisLevelNumber.ToString(), 1);
            }
            else
            {
                GAHelper.LogEvent("Car Popup Later ", "Car No - " + RALVENIXGameConstants.CarUnlockPopUpNumber.ToString(), "Chapter-3 : " + GameManager.gameManager.thisLevelNumber.ToString(), 1);
            }
        }
        // The popup lives in its own scene named CarUnlocked, which is unloaded asynchronously.
        SceneManager.UnloadSceneAsync("CarUnlocked");
    }

    public void DriveNow()
    {
        // The balance read from PlayerPrefs drops by the car's coin value; for example, 1500 with
        // a 1000-coin car becomes 500.
        Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, PlayerPrefs.GetInt(RALVENIXGameConstants.KEY_COINBALANCE) - CarDynamicData.carDynamicData.SortedDynamicCars[CarNoToinstantiate]._CoinValue);
        Prime31.P31Prefs.setBool("CarIsUnlock_" + CarDynamicData.carDynamicData.SortedDynamicCars[CarNoToinstantiate]._CarName, true);
        PlayerPrefs.SetString("CurrentCar", CarDynamicData.carDynamicData.SortedDynamicCars[CarNoToinstantiate]._CarName);
        Debug.Log("Car Purchased " + CarDynamicData.carDynamicData.SortedDynamicCars[CarNoToinstantiate]._CarName);
        // Writes the unlock and current-car choice to disk before a new scene loads.
        PlayerPrefs.Save();
        if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.NIGHT)
        {
            GAHelper.LogEvent("Car Popup Drive Now ", "Car No - " + RALVENIXGameConstants.CarUnlockPopUpNumber.ToString(), "Chapter-4 : " + GameManager.gameManager.thisLevelNumber.ToString(), 1);
        }
        else
        {
            if (!RALVENIXGameConstants.isMissionMode)
            {
                GAHelper.LogEvent("Car Popup Drive Now ", "Car No - " + RALVENIXGameConstants.CarUnlockPopUpNumber.ToString(), "Chapter-1 : " + GameManager.gameManager.thisLevelNumber.ToString(), 1);
            }
            else
            {
                GAHelper.LogEvent("Car Popup Drive Now ", "Car No - " + RALVENIXGameConstants.CarUnlockPopUpNumber.ToString(), "Chapter-3 : " + GameManager.gameManager.thisLevelNumber.ToString(), 1);
            }
        }
        RALVENIXGameConstants.CarUnlockBlip = false;
        // With nextLevelNumber at 0, the player is sent to the LevelSelect scene instead.
        if (GameManager.gameManager.nextLevelNumber != 0)
        {
            LevelDataManager.instance.LoadNextLevel(GameManager.gameManager.nextLevelNumber);
        }
        else
        {
            SceneManager.LoadScene("LevelSelect");
        }
    }

    /// <summary>
    /// Waits 0.01 seconds, then starts loading the scene at build index 0 in the background.
    /// </summary>
    IEnumerator StartLevelDelayedMain()
    {
        yield return new WaitForSeconds(0.01f);
        Application.LoadLevelAsync(0);
    }

    public void Home()
    {
        // Delegates to the first LevelEnd found in the scene, so one must exist.
        LevelEnd levelEndInstance = FindObjectOfType<LevelEnd>();
        levelEndInstance.Home();
    }

    public void StartLevel(string levelName)
    {
        Application.LoadLevelAdditive("Loading");
        print("added loading scene");
        RALVENIXGameConstants.gameState = GameStates.GAME_PLAY;
        // Started by name, which lets StopCoroutine stop it by the same name.
        StartCoroutine("StartSceneCo", levelName);

    }

    IEnumerator StartSceneCo(string levelName)
    {
        int tempRandomLevel = Random.Range(0, 1);
        yield return new WaitForSeconds(0.1f);
        // Outside night mode, tempRandomLevel picks the base scene; night mode always uses
        // roadsigns_night.
        if (RALVENIXGameConstants.curMode != RALVENIXGameConstants.ChapterMode.NIGHT)
        {
            if (tempRandomLevel == 0)
            {
                SceneManager.LoadScene("roadsigns");
            }
            else
            {
                SceneManager.LoadScene("roadsigns_dusk");
            }
        }
        else
        {
            SceneManager.LoadScene("roadsigns_night");
           
        }
        // The single-mode load replaces the open scenes, including Loading. The requested level is
        // then added on top of the base scene.
        SceneManager.LoadScene(levelName, LoadSceneMode.Additive);
    }
}
