/*
 * Places a chase camera behind (or in front of) the player's vehicle, with distance, height and
 * pitch presets picked by vehicle type. It also cycles the player through interior, bonnet and
 * normal views using the shared GameConstants.camCounter. Start works out the vehicle type from
 * the car name stored in PlayerPrefs, acquires the VehicleControl target, adds a Rigidbody with
 * gravity off and rotation frozen, and applies the view stored in camCounter to the scene's Cars
 * component. Update damps yaw and height toward the target each frame and aims at a point above
 * it. BackCam and NormalCam are the view-switch entry points and change camCounter, overrideCam,
 * isBackCam and yawAngle. BackCam then asks Cars to apply the view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class CarCameras : MonoBehaviour
{
  #region Declarations

  #region Enums
  /// <summary>
  /// Within this class only Interior and SmoothLookAt are assigned to mycamera: InteriorCam sets
  /// Interior, and BackCam turns it back to SmoothLookAt.
  /// </summary>
  public enum Cameras
  {
    SmoothLookAt,
    MouseOrbit,
    FixedTo,
    Map,
    Temp,
    Interior,
    Near,
    Interior2
  }

  /// <summary>
  /// BackCam steps through back, reverse, front and back again only while canUseFrontCamera is
  /// true, and Start sets that flag to false.
  /// </summary>
  public enum CameraPoses
  {
    back,
    reverse,
    front,
    near
  }

  /// <summary>
  /// Start fills this from the car's _CarType string; OTHER is never produced there. Update has
  /// presets only for CAR, SUV, BUS, MINI_BUS, NEW_CAR and NEW_SUV, so the other types keep
  /// whatever distance, height and pitch were last set.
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
  #endregion
  //player values
  public Cameras mycamera;
  /// <summary>
  /// Transform of the VehicleControl object. Update only moves and aims the camera toward it while
  /// it is non-null.
  /// </summary>
  public Transform target;
  /// <summary>
  /// Metres the camera sits from the target along the damped yaw. While stopCameraUpdate is false,
  /// Update's vehicle preset overwrites it every frame.
  /// </summary>
  public float distance;
  /// <summary>
  /// Added to the target's y to give the wanted camera height, and also used together with
  /// pitchAngle to build the look-at point.
  /// </summary>
  public float height;
  /// <summary>
  /// Offset added to the target's yaw: 0 keeps the camera behind the vehicle and 180 puts it in
  /// front, looking back.
  /// </summary>
  public float yawAngle;
  /// <summary>
  /// Added to height for the look-at point, so a negative value aims the camera below its own
  /// height. For example, the CAR preset of 1.3 and -0.5 gives a look point 0.8 above the target.
  /// </summary>
  public float pitchAngle;
  /// <summary>
  /// Used with heightDamping as a per-frame Lerp factor after multiplying by Time.deltaTime. For
  /// example, 3 × 0.02 s moves 6% of the remaining gap each frame.
  /// </summary>
  public float rotationDamping;
  public float heightDamping;
  [HideInInspector]
  public bool dampFixedCamera = false;
  [HideInInspector]
  public bool mouseOrbitFixedCamera = false;
  [HideInInspector]
  public bool driverView = false;
  float xSpeed = 10.0f;
  float ySpeed = 10.0f;
  float yMaxLimit = 50;
  float yMinLimit;
  [HideInInspector]
  public float distanceMin = 4f;
  [HideInInspector]
  public float distanceMax = 30f;
  /// <summary>
  /// x and y are seeded from the camera's local euler angles whenever a target is acquired.
  /// </summary>
  [HideInInspector]
  public float x = 0.0f;
  [HideInInspector]
  public float y = 0.0f;
  float mouseDamping = 10.0f;
  float dampingTime = 1f;
  [HideInInspector]
  public bool isWaiting = true;
  float waitTime = 1f;
  float currentYawRotationAngle;
  float wantedYawRotationAngle;
  float currentHeight;
  float wantedHeight;
  float deltaPitchAngle;
  Vector3 deltaMovement = Vector3.zero;
  Vector3 oldVelocity = Vector3.zero;
  Vector3 deltaVelocity = Vector3.zero;
  Vector3 velocity = Vector3.zero;
  Vector3 delta = Vector3.zero;
  Vector3 lastPos = Vector3.zero;
  Vector3 accel = Vector3.zero;
  float centrifugalAccel = 0f;
  float resetCam = 0f;
  Vector3 newpos;
  Vector3 oldpos;
  /// <summary>
  /// Cached in Start regardless of whether a target was found, because Update reads it on every
  /// frame.
  /// </summary>
  [HideInInspector]
  public Transform myTransform;
  [HideInInspector]
  public Transform mtarget;
  Quaternion rotation;

  //cam values
  public bool isBackCam;
  public CameraPoses curPos;
  public VehicleTypes curVehicleType;
  bool longVehicle;
  RaycastHit hit;
  float distanceTowall = 0f;
  public float wallDistanceOffset = 0f;

  bool isFreeLevel = false;

  public bool canUseFrontCamera;
  public bool reverthecam;

  /// <summary>
  /// Added when the target is acquired. Gravity is switched off and rotation frozen so physics
  /// neither drops nor spins the camera.
  /// </summary>
  [HideInInspector]
  public Rigidbody rigidbody;
  [HideInInspector]
  public Rigidbody targetRigidbody;

  /// <summary>
  /// Set true together with the interior view in Start, in Update's target pickup and in BackCam's
  /// main cycle.
  /// </summary>
  public bool overrideCam = false;
  [HideInInspector]
  public bool allowMovement;

  public bool demoCam;

  float startTime;

  //flags
  bool cameraReset;

  public bool enableAutocam;

  bool _backcam = false;

  float offset = 0f;

  bool isBigVehicle;

  public bool startUpdatingCamera = false;

  bool startDamping = false;

  /// <summary>
  /// Stays false until CamReady runs. While false, Update forces yawAngle to 160 and a lower height
  /// and pitch, which gives an angled opening shot.
  /// </summary>
  bool isCamReady = false;

  /// <summary>
  /// Chooses Update's farther preset table; BackCam resets it to false.
  /// </summary>
  bool isFarCam;

  [HideInInspector]
  public bool headlightsOn = false;

  /// <summary>
  /// When true, Update skips the presets so values set by NormalCam, BackCam or the Lerp coroutines
  /// persist.
  /// </summary>
  public bool stopCameraUpdate = false;

  /// <summary>
  /// NormalCam flips this to alternate between the reverse view and the third-person view; BackCam
  /// clears it.
  /// </summary>
  [HideInInspector]
  public bool isForcedBackCam = false;

  /// <summary>
  /// Set by NormalCam so the next BackCam reapplies the view for the current camCounter instead of
  /// moving on to the next one.
  /// </summary>
  bool saveFrontCamPos = false;

  /// <summary>
  /// The object tagged "Fog", looked up lazily. In spring seasons it is hidden for interior and
  /// bonnet views and shown for normal views.
  /// </summary>
  GameObject fogScreen;
  #endregion

  #region Standrad Methods
  public void Start()
  {
    // systemMemorySize is in megabytes, so devices reporting under 1 GB get the shorter 200 far
    // plane.
    if (SystemInfo.systemMemorySize < 1024)
    {
      Camera.main.farClipPlane = 200;
    }
    else
    {
      Camera.main.farClipPlane = 250;
    }

    // The loop bound comes from DynamicCars.Length but the index goes into SortedDynamicCars, so
    // the sorted array must be at least that long.
    for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++)
    {
      // If no car name matches, or the type string is not one of these eight, curVehicleType keeps
      // its serialized value.
      if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName == PlayerPrefs.GetString("CurrentCar"))
      {
        if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "CAR")
        {
          curVehicleType = VehicleTypes.CAR;
        }
        else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "SUV")
        {
          curVehicleType = VehicleTypes.SUV;
        }
        else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "BUS")
        {
          curVehicleType = VehicleTypes.BUS;
        }
        else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "MINI_BUS")
        {
          curVehicleType = VehicleTypes.MINI_BUS;
        }
        else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "NEW_CAR")
        {
          curVehicleType = VehicleTypes.NEW_CAR;
        }
        else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "NEW_SUV")
        {
          curVehicleType = VehicleTypes.NEW_SUV;
        }
        else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "NEW_BUS")
        {
          curVehicleType = VehicleTypes.NEW_BUS;
        }
        else if (CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarType == "NEW_MINI_BUS")
        {
          curVehicleType = VehicleTypes.NEW_MINI_BUS;
        }
      }
    }

    // Mission intro with no LoadingTips in the scene. The yaw of 180 is immediately replaced by
    // Update's intro yaw of 160 until CamReady fires one second after StartCam.
    if (RALVENIXGameConstants.isMissionMode && FindObjectOfType<LoadingTips>() == null)
    {
      yawAngle = 180;
      isCamReady = false;
      StartCam();
    }

    print("Current Car in game " + PlayerPrefs.GetString("CurrentCar"));

    // Starting values only; on the first frame Update replaces distance with the vehicle preset
    // unless stopCameraUpdate is set.
    isBackCam = true;
    distance = 6;

    Camera.main.nearClipPlane = 1f;
    if (GameObject.Find("free") != null)
    {
      isFreeLevel = true;
    }

    // Forcing this false overrides any inspector value, so BackCam takes the camCounter path.
    canUseFrontCamera = false;
    if (canUseFrontCamera)
    {

      curPos = CameraPoses.reverse;
    }

    // In time-trial levels the target is not taken here. Update's pickup does not check
    // isTimetrial, so it acquires the target on the first frame instead.
    if (!GameManager.gameManager.isTimetrial && FindObjectOfType<VehicleControl>() != null && !GameManager.gameManager.multiParkingLevel)
    {
      target = FindObjectOfType<VehicleControl>().transform;
      Vector3 angles = transform.localEulerAngles;
      x = angles.y;
      y = angles.x;

      gameObject.AddComponent<Rigidbody>();
      rigidbody = GetComponent<Rigidbody>();
      rigidbody.useGravity = false;

      if (rigidbody != null)
      {
        rigidbody.freezeRotation = true;
      }
    }

    myTransform = transform;
    // target can still be null at this point, so its Rigidbody is read only when present.
    if (target != null && target.GetComponent<Rigidbody>() != null)
    {
      targetRigidbody = target.GetComponent<Rigidbody>();
    }

    // camCounter mapping: 1 is interior, 2 is bonnet, 0 and 3 are the normal back view. Case 2
    // leaves isBackCam at the true set above. Each case also hides or shows the fog in spring
    // seasons.
    if (FindObjectOfType<Cars>() != null)
    {
      if (GameConstants.camCounter == 1)
      {
        FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.interior;
        overrideCam = true;
        isBackCam = false;
        if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.SEASONS)
        {
          if (RALVENIXGameConstants.curSeason == RALVENIXGameConstants.SeasonType.SPRING)
          {
            if (fogScreen == null && GameObject.FindGameObjectWithTag("Fog") != null)
            {
              fogScreen = GameObject.FindGameObjectWithTag("Fog");
            }

            if (fogScreen != null)
            {
              fogScreen.SetActive(false);
            }
          }
        }
      }
      else if (GameConstants.camCounter == 2)
      {
        overrideCam = false;
        FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.bonet;

        if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.SEASONS)
        {
          if (RALVENIXGameConstants.curSeason == RALVENIXGameConstants.SeasonType.SPRING)
          {
            if (fogScreen == null && GameObject.FindGameObjectWithTag("Fog") != null)
            {
              fogScreen = GameObject.FindGameObjectWithTag("Fog");
            }

            if (fogScreen != null)
            {
              fogScreen.SetActive(false);
            }
          }
        }
      }
      else if (GameConstants.camCounter == 3)
      {
        FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.normal;
        overrideCam = false;
        isBackCam = true;

        if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.SEASONS)
        {
          if (RALVENIXGameConstants.curSeason == RALVENIXGameConstants.SeasonType.SPRING)
          {
            if (fogScreen == null && GameObject.FindGameObjectWithTag("Fog") != null)
            {
              fogScreen = GameObject.FindGameObjectWithTag("Fog");
            }

            if (fogScreen != null)
            {
              fogScreen.SetActive(true);
            }
          }
        }
      }
      else if (GameConstants.camCounter == 0)
      {
        FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.normal;

        if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.SEASONS)
        {
          if (RALVENIXGameConstants.curSeason == RALVENIXGameConstants.SeasonType.SPRING)
          {
            if (fogScreen == null && GameObject.FindGameObjectWithTag("Fog") != null)
            {
              fogScreen = GameObject.FindGameObjectWithTag("Fog");
            }

            if (fogScreen != null)
            {
              fogScreen.SetActive(true);
            }
          }
        }

        overrideCam = false;
        isBackCam = true;

      }
    }
  }
  /// <summary>
  /// Opening sequence: CamReady runs after 1 s and the HUD panel returns about 1 s later. The HUD
  /// scene is loaded additively on top of the current scene.
  /// </summary>
  public void StartCam()
  {
    Invoke("CamReady", 1f);
    Application.LoadLevelAdditive("HUD");
    if(UIManager.ui != null)
      UIManager.ui.onScreenUIPanel.SetActive (false);
  }
  /// <summary>
  /// Ends the intro pose; a yaw of 0 swings the camera behind the vehicle as Update damps toward
  /// it.
  /// </summary>
  public void CamReady()
  {
    isCamReady = true;
    yawAngle = 0;
    Invoke("LoadingHUD_button", 1f);
  }
  /// <summary>
  /// Unlike StartCam, this does not check UIManager.ui for null, so the HUD scene must have created
  /// it by now.
  /// </summary>
  void LoadingHUD_button()
  {
    UIManager.ui.onScreenUIPanel.SetActive(true);
  }

  void Update()
  {
    // Same pickup as Start, with two differences: it also handles camCounter 4 (normal view, not
    // back cam) and leaves the fog alone. Any counter value from 0 to 4 requires a Cars object in
    // the scene.
    if (FindObjectOfType<VehicleControl>() != null && target == null && !GameManager.gameManager.multiParkingLevel)
    {
      target = FindObjectOfType<VehicleControl>().transform;
      Vector3 angles = transform.localEulerAngles;
      x = angles.y;
      y = angles.x;

      gameObject.AddComponent<Rigidbody>();
      rigidbody = GetComponent<Rigidbody>();
      rigidbody.useGravity = false;

      if (rigidbody != null)
      {
        rigidbody.freezeRotation = true;
      }

      myTransform = transform;

      if (target.GetComponent<Rigidbody>() != null)
      {
        targetRigidbody = target.GetComponent<Rigidbody>();
      }

      if (GameConstants.camCounter == 1)
      {
        FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.interior;
        overrideCam = true;
        isBackCam = false;
      }
      else if (GameConstants.camCounter == 2)
      {
        overrideCam = false;
        FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.bonet; 
      }
      else if (GameConstants.camCounter == 3)
      {
        FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.normal;
        overrideCam = false;
        isBackCam = true;
      }
      else if (GameConstants.camCounter == 4)
      {
        FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.normal;
        overrideCam = false;
        isBackCam = false;
      }
      else if (GameConstants.camCounter == 0)
      {
        FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.normal;
        overrideCam = false;
        isBackCam = true;
      }
    }

    if (target != null)
    {
      // For example, a target yaw of 90 with yawAngle 180 gives 270, which puts the camera ahead
      // of the vehicle.
      wantedYawRotationAngle = target.eulerAngles.y + yawAngle;
    }
    currentYawRotationAngle = myTransform.eulerAngles.y;

    if (target != null)
    {
      wantedHeight = target.position.y + height;
    }
    currentHeight = myTransform.position.y;

    // LerpAngle takes the short way across 0/360. If target is null, the wanted values stay as
    // they were on the last frame, because they are fields.
    currentYawRotationAngle = Mathf.LerpAngle(currentYawRotationAngle, wantedYawRotationAngle, rotationDamping * Time.deltaTime);
    currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

    // This local variable hides the rotation field; only this yaw-only rotation is used below.
    Quaternion rotation = Quaternion.Euler(0, currentYawRotationAngle, 0);

    if (target != null)
    {
      // The camera is snapped onto the target first and then pushed back by distance further down.
      // The final position is therefore target minus the yaw's forward times distance, with y
      // replaced by the damped height.
      myTransform.position = target.position;
    }

    if (!stopCameraUpdate)
    {
      if (!isFarCam)
      {
        // These presets run every frame. A new LerpDistance coroutine is started each time, but
        // the direct assignment after it decides the distance used for this frame.
        if (curVehicleType == VehicleTypes.CAR)
        {
          StartCoroutine(LerpDistance(0.67f, 5.5f));
          pitchAngle = -0.5f;
          height = 1.3f;
          distance = 5.7f;
        }
        else if (curVehicleType == VehicleTypes.SUV)
        {
          StartCoroutine(LerpDistance(0.67f, 7));
          pitchAngle = -1.5f;
          height = 2.3f;
          distance = 7f;
        }
        else if (curVehicleType == VehicleTypes.BUS)
        {
          StartCoroutine(LerpDistance(0.67f, 10));
          pitchAngle = -2.5f;
          height = 4.3f;
          distance = 10f;
        }
        else if (curVehicleType == VehicleTypes.MINI_BUS)
        {
          StartCoroutine(LerpDistance(0.67f, 7.5f));
          pitchAngle = -2f;
          height = 3.3f;
          distance = 7.5f;
        }
        else if (curVehicleType == VehicleTypes.NEW_CAR)
        {
          StartCoroutine(LerpDistance(0.67f, 7.5f));
          pitchAngle = -1f;
          height = 2f;
          distance = 5.5f;
        }
        else if (curVehicleType == VehicleTypes.NEW_SUV)
        {
          StartCoroutine(LerpDistance(0.67f, 7.5f));
          pitchAngle = -1f;
          height = 2f;
          distance = 6f;
        }

        // Intro pose while isCamReady is false; isBigVehicle picks the taller variant.
        if (!isCamReady)
        {
          yawAngle = 160;
          if (!isBigVehicle)
          {
            height = 1.5f;
            pitchAngle = -1.3f;
          }
          else
          {
            height = 2.5f;
            pitchAngle = -2.3f;
          }
        }
      }
      else
      {
        // Far preset table, chosen when isFarCam is set; its assignments follow the same pattern
        // as the near table.
        if (curVehicleType == VehicleTypes.CAR)
        {
          StartCoroutine(LerpDistance(0.67f, 10));
          pitchAngle = -1.3f;
          height = 3.7f;
          distance = 10f;
        }
        else if (curVehicleType == VehicleTypes.SUV)
        {
          StartCoroutine(LerpDistance(0.67f, 10));
          pitchAngle = -1.6f;
          height = 3.5f;
          distance = 8f;
        }
        else if (curVehicleType == VehicleTypes.BUS)
        {
          StartCoroutine(LerpDistance(0.67f, 10));
          pitchAngle = -4.2f;
          height = 8.3f;
          distance = 15f;
        }
        else if (curVehicleType == VehicleTypes.MINI_BUS)
        {
          StartCoroutine(LerpDistance(0.67f, 10));
          pitchAngle = -1.1f;
          height = 4.6f;
          distance = 13f;
        }
        else if (curVehicleType == VehicleTypes.NEW_CAR)
        {
          StartCoroutine(LerpDistance(0.67f, 7.5f));
          pitchAngle = -1f;
          height = 2f;
          distance = 5.5f;
        }
        else if (curVehicleType == VehicleTypes.NEW_SUV)
        {
          StartCoroutine(LerpDistance(0.67f, 7.5f));
          pitchAngle = -1f;
          height = 2f;
          distance = 6f;
        }

        if (!isCamReady)
        {
          yawAngle = 160;
          if (!isBigVehicle)
          {
            height = 1.5f;
            pitchAngle = -1.3f;
          }
          else
          {
            height = 2.5f;
            pitchAngle = -2.3f;
          }
        }
      }
    }

    // rotation * forward is a unit vector along the damped yaw. At yaw 0 and distance 5.7 the
    // camera ends 5.7 m toward world -z from the target.
    myTransform.position -= rotation * Vector3.forward * distance;
    myTransform.position = new Vector3(myTransform.position.x, currentHeight, myTransform.position.z);

    if (target != null)
    {
      // With the CAR preset the camera sits about 1.3 above the target and looks at 0.8 above it,
      // giving a slight downward tilt.
      myTransform.LookAt(new Vector3(target.position.x, target.position.y + height + pitchAngle, target.position.z));
    }
  }
  #endregion

  #region Coroutines
  /// <summary>
  /// Moves height from its current value, not from `from`, in steps of |from - to| / 10 every 0.025
  /// s; `from` only sets the step size. The last step can overshoot `to` by up to one step, and
  /// equal values do nothing.
  /// </summary>
  public IEnumerator LerpHeight(float from, float to)
  {
    float difference = Mathf.Abs(from - to);
    float step = difference / 10f;

    if (to > from)
    {

      while (height < to)
      {
        height += step;
        yield return new WaitForSeconds(0.025f);
      }
    }
    else if (to < from)
    {
      while (height > to)
      {
        height -= step;
        yield return new WaitForSeconds(0.025f);
      }
    }
  }

  /// <summary>
  /// Same stepping for distance at 0.1 s intervals. Callers here always pass 0.67 as from, so the
  /// step depends only on the target. For example, to = 7 gives a step of 0.633 and about ten steps
  /// over roughly 1 s from 0.67.
  /// </summary>
  public IEnumerator LerpDistance(float from, float to)
  {
    float difference = Mathf.Abs(from - to);
    float step = difference / 10f;

    if (to > from)
    {
      while (distance < to)
      {
        distance += step;
        yield return new WaitForSeconds(0.1f);
      }
    }
    else if (to < from)
    {
      while (distance > to)
      {
        distance -= step;
        yield return new WaitForSeconds(0.1f);
      }
    }
  }

  /// <summary>
  /// Same stepping for pitchAngle at 0.025 s intervals. Unless stopCameraUpdate is set, Update's
  /// presets overwrite the result.
  /// </summary>
  public IEnumerator LerpPitch(float from, float to)
  {
    float difference = Mathf.Abs(from - to);
    float step = difference / 10f;

    if (to > from)
    {
      while (pitchAngle < to)
      {
        pitchAngle += step;
        yield return new WaitForSeconds(0.025f);
      }
    }
    else if (to < from)
    {
      while (pitchAngle > to)
      {
        pitchAngle -= step;
        yield return new WaitForSeconds(0.025f);
      }
    }
  }
  #endregion

  #region Custom Methods
  /// <summary>
  /// Orbit-style shot around the target. For the first 2 s after level load it only looks at the
  /// target. Between 2 and 5 s it slerps toward the target and drifts toward newpos, which is still
  /// Vector3.zero before the first reset. After 5 s it keeps drifting.
  /// </summary>
  public void RotateCamAround()
  {
    transform.LookAt(target);
    // The drift factor 0.05 * deltaTime is tiny: about 0.08% of the gap per frame at 60 fps. Most
    // of the motion therefore comes from the jumps below.
    if (Time.timeSinceLevelLoad > 5)
    {
      transform.LookAt(target);
      transform.position = Vector3.Lerp(transform.position, newpos, 0.05f * Time.deltaTime);

    }
    else if (Time.timeSinceLevelLoad > 2)
    {
      Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
      transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 0.5f);
      transform.position = Vector3.Lerp(transform.position, newpos, 0.05f * Time.deltaTime);
    }
    // Every 5 s the camera jumps to a random point near the target. Integer Random.Range excludes
    // its max, so offsets are -7..6 horizontally, 2..4 up for the start and 1..4 up for newpos.
    if (Time.timeSinceLevelLoad > resetCam + 5)
    {
      oldpos = new Vector3(target.position.x + UnityEngine.Random.Range(-7, 7), target.position.y + UnityEngine.Random.Range(2, 5), target.position.z + UnityEngine.Random.Range(-7, 7));
      transform.position = oldpos;
      newpos = new Vector3(target.position.x + UnityEngine.Random.Range(-7, 7), target.position.y + UnityEngine.Random.Range(1, 5), target.position.z + UnityEngine.Random.Range(-7, 7));
      resetCam = Time.timeSinceLevelLoad;
    }
  }


  /// <summary>
  /// Wraps the angle by 360 only once before clamping. For example, -370 becomes -10, while -800
  /// becomes -440 and is then clamped to min.
  /// </summary>
  private static float ClampAngle(float yawAngle, float min, float max)
  {
    if (yawAngle < -360)
      yawAngle += 360;
    if (yawAngle > 360)
      yawAngle -= 360;
    return Mathf.Clamp(yawAngle, min, max);
  }

  /// <summary>
  /// Forces the normal camera position and switches between the reverse view and the third-person
  /// back view, logging each tap. It sets saveFrontCamPos for BackCam. Unlike BackCam, it does not
  /// call Cars.ChangeCamera.
  /// </summary>
  public void NormalCam()
  {
    saveFrontCamPos = true;

    FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.normal;
    overrideCam = false;
    // The first tap after a BackCam goes to the reverse view; the next tap returns to the back
    // view.
    if (!isForcedBackCam)
    {
      isForcedBackCam = true;
      GAHelper.LogEvent("Reverse View", "Tapped");
      isBackCam = false;
    }
    else
    {
      GAHelper.LogEvent("Third Person View", "Tapped");
      isForcedBackCam = false;
      isBackCam = true;
    }

    print("cam state " + GameConstants.camCounter);

    // A yaw of 0 keeps the camera behind the vehicle. Otherwise the yaw is 180, and when
    // stopCameraUpdate is set, the distance and height are also set here because Update will not
    // apply presets.
    if (isBackCam)
    {
      yawAngle = 0;
    }
    else if (stopCameraUpdate)
    {
      yawAngle = 180;
      if (GameConstants.constants.currentMode == GameConstants.Modes.City_test || GameConstants.constants.currentMode == GameConstants.Modes.Snow || GameConstants.constants.currentMode == GameConstants.Modes.Rain)
      {
        StartCoroutine(LerpDistance(0.67f, 7f));
        pitchAngle = 0;
      }
      else
      {
        StartCoroutine(LerpDistance(0.67f, 5f));
        pitchAngle = -1.5f;
      }

      // pitchAngle ends at -0.5 in both branches, because this later assignment replaces the
      // mode-specific value.
      height = 1.8f;
      pitchAngle = -0.5f;
    }
    else
    {
      yawAngle = 180;
    }
  }

  /// <summary>
  /// Main view-cycle button; each call moves to the next view unless NormalCam left saveFrontCamPos
  /// set. It finishes by setting yaw for the chosen view and asking the player's Cars to apply
  /// currentCamPos.
  /// </summary>
  public void BackCam()
  {
    isFarCam = false;
    if (fogScreen == null && GameObject.FindGameObjectWithTag("Fog") != null)
    {
      fogScreen = GameObject.FindGameObjectWithTag("Fog");
    }
    if (mycamera == Cameras.Interior)
    {
      mycamera = Cameras.SmoothLookAt;
    }

    // Front-camera cycle: back leads to reverse, reverse to the front view (parented to the "Front
    // view" object), and front back to back.
    if (canUseFrontCamera)
    {
      if (curPos == CameraPoses.back)
      {
        Debug.Log("is came");
        isBackCam = true;
        curPos = CameraPoses.reverse;
        transform.parent = null;
      }
      else if (curPos == CameraPoses.reverse)
      {
        // Requires an object named "Front view". Parenting makes the camera move with it.
        GameObject frontView = GameObject.Find("Front view");
        transform.parent = frontView.transform;
        transform.position = frontView.transform.position;
        transform.localRotation = frontView.transform.localRotation;
        curPos = CameraPoses.front;
      }
      else
      {
        curPos = CameraPoses.back;
        isBackCam = false;
        transform.parent = null;
      }
    }
    else
    {
      print("working here ++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++ " + GameConstants.camCounter);
      isForcedBackCam = false;

      if (FindObjectOfType<Cars>().interiorPoint != null)
      {
        // Restores the view that camCounter already names, without advancing, and clears the flag
        // so the next tap cycles normally.
        if (saveFrontCamPos)
        {
          saveFrontCamPos = false;

          if (GameConstants.camCounter == 1)
          {
            FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.interior;
            overrideCam = true;
            isBackCam = false;
            GAHelper.LogEvent("Dash View", "Tapped");
          }
          else if (GameConstants.camCounter == 2)
          {
            overrideCam = false;
            FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.bonet;
            GAHelper.LogEvent("Bonnet View", "Tapped");
          }
          else if (GameConstants.camCounter == 0)
          {
            FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.normal;
            overrideCam = false;
            isBackCam = true;
            GAHelper.LogEvent("Third Person View", "Tapped");
          }

        }
        else
        {
          // Counter 3 is folded into 0, so the cycle runs 0 to interior (1), 1 to bonnet (2), and
          // 2 to normal (0). The counter value afterwards names the view just applied, matching
          // Start's mapping.
          if (GameConstants.camCounter == 3)
          {
            GameConstants.camCounter = 0;
          }

          print("working here ===============================================================" + GameConstants.camCounter);
          if (GameConstants.camCounter == 0)
          {
            FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.interior;
            overrideCam = true;
            isBackCam = false;
            GameConstants.camCounter++;
            GAHelper.LogEvent("Dash View", "Tapped");
            if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.SEASONS)
            {
              if (RALVENIXGameConstants.curSeason == RALVENIXGameConstants.SeasonType.SPRING)
              {
                if (fogScreen != null)
                {
                  fogScreen.SetActive(false);
                }
              }
            }

            if (FindObjectOfType<Cars>().interiorPoint == null)
            {
              FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.normal;
              overrideCam = false;
              isBackCam = false;
              GameConstants.camCounter = 1;
            }
          }
          else if (GameConstants.camCounter == 1)
          {
            overrideCam = false;
            FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.bonet;
            GameConstants.camCounter++;
            GAHelper.LogEvent("Bonnet View", "Tapped");

            if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.SEASONS)
            {
              if (RALVENIXGameConstants.curSeason == RALVENIXGameConstants.SeasonType.SPRING)
              {
                if (fogScreen != null)
                {
                  fogScreen.SetActive(false);
                }
              }
            }

            if (FindObjectOfType<Cars>().interiorPoint == null)
            {
              FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.normal;
              overrideCam = false;
              isBackCam = true;
              GameConstants.camCounter = 2;
            }
          }
          else if (GameConstants.camCounter == 2)
          {
            FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.normal;
            overrideCam = false;
            isBackCam = true;
            GAHelper.LogEvent("Third Person View", "Tapped");
            GameConstants.camCounter = 0;

            if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.SEASONS && RALVENIXGameConstants.curSeason == RALVENIXGameConstants.SeasonType.SPRING)
            {
              if (fogScreen != null)
              {
                fogScreen.SetActive(true);
              }
            }

            if (FindObjectOfType<Cars>().interiorPoint == null)
            {
              FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.bonet;
              overrideCam = false;
              isBackCam = false;
              GameConstants.camCounter = 0;
            }
          }
        }
      }
      else
      {
        print("shoudl show side view from here " + GameConstants.camCounter);
        if (GameConstants.camCounter == 3)
        {
          GameConstants.camCounter = 0;
        }

        print("working here ===============================================================" + GameConstants.camCounter);
        // Same cycle for vehicles without an interior point. Here the interior step keeps
        // overrideCam false and sets yaw 30, which the block below may replace with 180 when
        // Cars.interior exists.
        if (GameConstants.camCounter == 0)
        {
          FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.interior;
          overrideCam = false;
          isBackCam = false;
          GameConstants.camCounter++;
          yawAngle = 30;
          GAHelper.LogEvent("Dash View", "Tapped");
        }
        else if (GameConstants.camCounter == 1)
        {
          overrideCam = false;
          FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.bonet;
          GameConstants.camCounter++;
          GAHelper.LogEvent("Bonnet View", "Tapped");
        }
        else if (GameConstants.camCounter == 2)
        {
          FindObjectOfType<Cars>().currentCamPos = Cars.allCamPos.normal;
          overrideCam = false;
          isBackCam = true;
          GAHelper.LogEvent("Third Person View", "Tapped");
          GameConstants.camCounter = 0;
        }
      }
    }

    // Yaw for the final view. The back view uses 0. The front views use 180, but only when the
    // Cars object has an interior.
    if (isBackCam)
    {
      yawAngle = 0;
    }
    else if (stopCameraUpdate)
    {
      // When stopCameraUpdate is set, the yaw becomes 180 only if an interior exists, while
      // distance, height and pitch are always set. Pitch again ends at -0.5.
      if(FindObjectOfType<Cars>().interior != null)
      {
        print ("stop camera update");
        yawAngle = 180;
      }
      
      if (GameConstants.constants.currentMode == GameConstants.Modes.City_test || GameConstants.constants.currentMode == GameConstants.Modes.Snow || GameConstants.constants.currentMode == GameConstants.Modes.Rain)
      {
        StartCoroutine(LerpDistance(0.67f, 7f));
        pitchAngle = 0;
      }
      else
      {
        StartCoroutine(LerpDistance(0.67f, 5f));
        pitchAngle = -1.5f;
      }

      height = 1.8f;
      pitchAngle = -0.5f;
    }
    else if (FindObjectOfType<Cars>().interior != null)
    {
      print ("stop camera update");
      yawAngle = 180;
    }

    // Lets the player's Cars component apply the currentCamPos chosen above; GameManager.myCar
    // must carry a Cars component.
    GameManager.gameManager.myCar.GetComponent<Cars>().ChangeCamera();
  }

  /// <summary>
  /// Switches obj's Animator to its "Empty" state; obj must have an Animator.
  /// </summary>
  public void stopAnim(GameObject obj)
  {
    obj.GetComponent<Animator>().Play("Empty");
  }

  /// <summary>
  /// Places the camera at a fixed offset inside the target. Setting mycamera to Interior makes the
  /// next BackCam reset it to SmoothLookAt.
  /// </summary>
  public void InteriorCam()
  {
    transform.parent = target.transform;
    mycamera = Cameras.Interior;
    transform.localPosition = new Vector3(-0.299f, 0.5655f, -0.199f);
    transform.localEulerAngles = new Vector3(-1.081f, 0, 0);
  }
  #endregion
}
