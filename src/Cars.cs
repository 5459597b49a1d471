/*
 * Per-car component that, on start, picks the color mode from the dynamic car data entry whose
 * name matches carName, restores saved paint values from PlayerPrefs and applies the body color.
 * Each frame it places the camera at one of the car's view points or back in its default place,
 * shows or hides the body, doors, character and interior to match, and turns the speedometer and
 * tachometer needles from the VehicleControl speed and RPM. The color, unlock and color-unlock
 * state lives only in PlayerPrefs keys built from carName. Honk and blinker sounds use
 * AudioSources added in Start only when a GameManager exists.
 */
using UnityEngine;

public class Cars : MonoBehaviour {

	public string  carName;
	public float speedMultiplier = 2;
	public int  carUnlockCost;

	void Start () {
		myCar = GetComponent <VehicleControl>();
		
		// Finds this car by carName in the sorted dynamic data. A _ColorOption string matching
		// none of the three cases leaves curVehicleColorTypes at its default, ALL_COLOR, the first
		// enum value.
		for (int i = 0; i < CarDynamicData.carDynamicData.DynamicCars.Length; i++) {
			if(CarDynamicData.carDynamicData.SortedDynamicCars[i]._CarName==carName)
			{
				if(CarDynamicData.carDynamicData.SortedDynamicCars[i]._ColorOption=="ALL_COLOR")
				{
					curVehicleColorTypes = VehicleColorTypes.ALL_COLOR;
				}
				else if(CarDynamicData.carDynamicData.SortedDynamicCars[i]._ColorOption=="COLOR_SLIDER")
				{
					curVehicleColorTypes = VehicleColorTypes.COLOR_SLIDER;
				}
				else if(CarDynamicData.carDynamicData.SortedDynamicCars[i]._ColorOption=="NO_COLOR")
				{
					curVehicleColorTypes = VehicleColorTypes.NO_COLOR;
				}	
			}
		}
		
		// unlockedByDefualt starts true and is hidden in the Inspector, so this normally writes 1
		// to the unlocked key on every start.
		if (unlockedByDefualt) {
			isCarUnlocked = true;
		}
		
		if(interiorPoint2!=null){
			// Keeps the point's height and depth but moves it to x = 0 in its parent's space.
			interiorPoint2.localPosition = new Vector3(0,interiorPoint2.localPosition.y,interiorPoint2.localPosition.z);
		}
		
		// Copies the value stored under the "CurrentColorOf_" key into the key that currentColor
		// uses. When that key is absent, GetInt gives 0, so the saved color becomes index 0.
		currentColor=PlayerPrefs.GetInt ("CurrentColorOf_"+carName);
		Color ColorCode;
		ColorCode = new Color ();
		// Missing keys read as 0, and alpha is left at 0 from new Color(). myMaterials needs at
		// least five entries for the assignment below.
		ColorCode.r=PlayerPrefs.GetFloat("ColorCodeOf5thMat_red_"+carName);
		ColorCode.g=PlayerPrefs.GetFloat("ColorCodeOf5thMat_green_"+carName);
		ColorCode.b=PlayerPrefs.GetFloat("ColorCodeOf5thMat_blue_"+carName);
		myMaterials[4].color = ColorCode;
		
		if (isPinkLambo && RALVENIXGameConstants.PinkLamboAfterSlider) {
			print("pink lambo");
			currentColor=0;
		}
		
		if(body!=null){
			// SwitchColor returns without change for concept cars and NO_COLOR cars.
			SwitchColor (currentColor);
		}
		
	
		if (interior != null) {
			interior.SetActive(false);
		}
		cam =Camera.main.GetComponent <CarCameras >();
		tempSteering = FindObjectOfType<Steering>();
		// Captured once so the default view can restore it after a close view has changed it.
		originalFov = Camera.main.fieldOfView;

		if (GameManager.gameManager != null) {
			// Honk, StartBlinker and PlayBlinkerAudio use these sources, so they need a
			// GameManager to exist when Start runs.
			honk = this.gameObject.AddComponent<AudioSource>();
			honk.clip = AudioManager.aud.honkAudio;
			blinkerAudio = this.gameObject.AddComponent<AudioSource>();
		}

		if (PoliceSiren != null) {
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name =="DealsCarsView" || UnityEngine.SceneManagement.SceneManager.GetActiveScene().name =="Garage") {
				PoliceSiren.Stop();
			}
		}
	}

	void Update () {
		// Keeps searching each frame while no Steering has been found.
		if (tempSteering == null) {
			tempSteering = FindObjectOfType<Steering>();
		}
		ChangeCamera ();
		UpdateGuages ();
	}

	public void UpdateGuages(){

		if (UIManager.ui != null) {

			
			if(speedometer!=null){
				// Maps speed to 220 degrees over 80 units. For example, speed 40 gives -40*220/80
				// = -110, and anything past 80 is clamped at -220.
				speedometer.localEulerAngles = new Vector3 (speedometer.localEulerAngles.x, 0, Mathf.Clamp (-myCar.speed * 220 / 80, -220, 0));
			}

			if (UIManager.ui.engineStarted && tacometer != null) {
				// For example, 1000 RPM gives -110. The -10 upper clamp keeps the needle off zero
				// while the engine runs, even at 0 RPM.
				tacometer.localEulerAngles = new Vector3(tacometer.localEulerAngles.x,0,Mathf.Clamp(-myCar.motorRPM*220/2000,-220,-10));
			}else if(tacometer!=null){
				tacometer.localEulerAngles = new Vector3(tacometer.localEulerAngles.x,0,0);  
			}
		}

	}

	//this function is run in update to switch the camera between the interior, bonnet and normal views of the car
	public void ChangeCamera(){

		// Does nothing unless a GameManager exists and the VehicleControl is enabled. The far
		// position has no branch of its own and gets the default view.
		if (GameManager.gameManager != null && myCar.enabled==true) {
			// Without an interiorPoint, the interior choice falls back to the same setup as the
			// default view.
			if(currentCamPos == allCamPos.interior){
				if(interiorPoint!=null){
					if(interior!=null){
						interior.SetActive(true);
					}
					Camera.main.transform.parent = interiorPoint;
					Camera.main.transform.position = interiorPoint.position;
					Camera.main.transform.rotation = interiorPoint.rotation;
					cam.overrideCam = true;
					// A small near plane lets cockpit geometry very close to the lens render
					// instead of being clipped.
					Camera.main.nearClipPlane = 0.01f;

					
					// The wheel turns only for LEFT_HAND drive, by -GetAngle() times
					// maximumSteeringAngle.
					if(steeringWheel!=null && tempSteering!=null && GameManager.gameManager.currentDriveLocal == GameManager.allDrives.LEFT_HAND){
						steeringWheel.localEulerAngles = new Vector3(steeringWheel.localEulerAngles.x,steeringWheel.localEulerAngles.y,-tempSteering.GetAngle() * tempSteering.maximumSteeringAngle);
					}
					Camera.main.fieldOfView = camFOV;

					body.enabled = false;
					if(leftDoor!=null){
						// rightDoor is assumed set whenever leftDoor is.
						leftDoor.gameObject.SetActive(false);
						rightDoor.gameObject.SetActive(false);
					}
					if(extraObjectsToHideInInterior!=null){
						extraObjectsToHideInInterior.SetActive(false);
					}
					if (character != null) {
						character.SetActive (false);
					}
					
				}
				else
				{
					Camera.main.transform.parent = transform.parent;
					cam.overrideCam = false;
					Camera.main.nearClipPlane = 1;
					Camera.main.fieldOfView = originalFov;
					body.enabled = true;
					if (character != null) {
						character.SetActive (true);
					}
					if (interior != null) {
						if(!dontHideInterior){
							interior.SetActive(false);
						}
						else{
							interior.SetActive(true);
						}
					}
					if (leftDoor != null) {
						leftDoor.gameObject.SetActive(true);
						rightDoor.gameObject.SetActive(true);
					}
				}
			}
			else if(currentCamPos == allCamPos.bonet){
				// With no interiorPoint2, this branch changes nothing and the camera stays as the
				// last frame left it. The field of view is not set here.
				if(interiorPoint2!=null){
					if(interior!=null){
						interior.SetActive(true);
					}
					Camera.main.transform.parent = interiorPoint2;
					Camera.main.transform.position = interiorPoint2.position;
					Camera.main.transform.rotation = interiorPoint2.rotation;
					cam.overrideCam = true;
					Camera.main.nearClipPlane = 0.01f;
					
					body.enabled = false;
					if (character != null)
					 	character.SetActive (false);
					if(extraObjectsToHideInInterior!=null){
						extraObjectsToHideInInterior.SetActive(false);
					}
					if(leftDoor!=null){
						leftDoor.gameObject.SetActive(false);
						rightDoor.gameObject.SetActive(false);
					}

				}
			}
			else
			{
				// Parents the camera back to the car's parent and restores the near plane, field
				// of view and the meshes hidden by the close views.
				Camera.main.transform.parent = transform.parent;
				cam.overrideCam = false;
				Camera.main.nearClipPlane = 1;
				Camera.main.fieldOfView = originalFov;
				body.enabled = true;
				if (interior != null) {
					if(!dontHideInterior){
						interior.SetActive(false);
					}
					else{
						interior.SetActive(true);

					}
				}
				if (character != null) {
					character.SetActive (true);
				}
				if(extraObjectsToHideInInterior!=null){
					extraObjectsToHideInInterior.SetActive(true);
				}
				if (leftDoor != null) {
				
					leftDoor.gameObject.SetActive(true);
					rightDoor.gameObject.SetActive(true);
				}
			}


		}
	}

	public void Honk() {
		honk.clip = AudioManager.aud.honkAudio;
		honk.PlayOneShot(AudioManager.aud.honkAudio);
	}



	public Transform speedometer;
	public Transform tacometer;
	
	/// <summary>
	/// Only interior and bonet have their own placement. normal and far share the default branch.
	/// </summary>
	public enum allCamPos{interior,bonet,normal,far}

	public allCamPos currentCamPos;

	public AudioSource PoliceSiren;


	public void StartBlinker() {
		blinkerAudio.clip = AudioManager.aud.blipAudio;
		// Cancelling first stops repeated calls from stacking several repeats. The clip then plays
		// every 0.5 s, starting 0.5 s from now.
		CancelInvoke("PlayBlinkerAudio");
		InvokeRepeating("PlayBlinkerAudio", .5f, .5f);
	}

	public void StopBlinker() {
		CancelInvoke("PlayBlinkerAudio");
	}

	void PlayBlinkerAudio() {
		blinkerAudio.PlayOneShot(AudioManager.aud.blipAudio);
	}

	//this function switches the color of the vehicle.
	public void SwitchColor(int num){

		// num indexes myMaterials and, when decals exist, myDecalMaterials, so it must be in range
		// for both.
		if (isConceptCar) {
			return;
		}
		if(curVehicleColorTypes==VehicleColorTypes.NO_COLOR){
			return;
		}
		// Renderer.materials hands back an array copy, so the slot is replaced in that copy and
		// the whole array is assigned back.
		Material[] newMaterials = body.GetComponent <Renderer>().materials;
		newMaterials [myMaterialNumInOrder] = myMaterials [num];
		if (myDecalMaterials.Length > 0) {
			newMaterials [myDecalMaterialNum] = myDecalMaterials [num];
		}
		body.GetComponent <Renderer>().materials = newMaterials;
		
		// Persists through the property, which saves PlayerPrefs on each call.
		currentColor = num;

		if(leftDoor!=null){

		
			Material[] newMaterials2 = leftDoor.GetComponent <Renderer>().materials;
			newMaterials2 [leftDoorMaterilNum] = myMaterials [num];
		
			leftDoor.GetComponent <Renderer>().materials = newMaterials2;


		}
		if(rightDoor!=null){

		
			Material[] newMaterials3 = rightDoor.GetComponent <Renderer>().materials;
			newMaterials3 [rightDoorMaterialNum] = myMaterials [num];
			rightDoor.GetComponent <Renderer>().materials = newMaterials3;
		}
	}

	public Renderer body;             

	public Material[] myMaterials;

	public Material[] myDecalMaterials;

	public int  myMaterialNumInOrder;
	public int  myDecalMaterialNum;

	public Renderer leftDoor;
	public Renderer rightDoor;
	public int leftDoorMaterilNum;
	public int rightDoorMaterialNum;

	public GameObject character;
	private VehicleControl myCar;


	public Transform interiorPoint;
	public Transform interiorPoint2;
	public bool dontHideInterior;
	public bool isConceptCar;
	private CarCameras cam;
	[HideInInspector]
	public bool overrideCam;
	[HideInInspector]
	public bool overrideCam2;
	public Transform steeringWheel;
	[HideInInspector]
	public Steering tempSteering;
	public float camFOV;

	public bool isPinkLambo;
	/// <summary>
	/// Every read and write goes straight to PlayerPrefs, and each write saves to disk.
	/// </summary>
	public int currentColor {
		get{
			return PlayerPrefs.GetInt(carName + "Color Number");
		}
		set{
			PlayerPrefs.SetInt(carName + "Color Number",value);
			PlayerPrefs.Save();
		}
	}

	public bool isCarUnlocked
	{
		get{
			// A cost of 0 counts as unlocked whatever the stored key holds.
			if(carUnlockCost==0)
				return true;
			else
				return PlayerPrefs.GetInt(carName+"unlocked",0) ==1;
		}
		set{
			PlayerPrefs.SetInt(carName+"unlocked",value? 1:0);
			PlayerPrefs.Save();

		}
	}

	
	/// <summary>
	/// Color unlock flags are stored as 0 or 1 and read as locked when the key is absent.
	/// </summary>
	public bool isColor2Unlocked
	{
		get{
			return PlayerPrefs.GetInt(carName+"Color2 unlocked",0) ==1;
		}
		set{
			PlayerPrefs.SetInt(carName+"Color2 unlocked",value? 1:0);
			PlayerPrefs.Save();

		}
	}
	public bool isColor3Unlocked
	{
		get{
			return PlayerPrefs.GetInt(carName+"Color3 unlocked",0) ==1;
		}
		set{
			PlayerPrefs.SetInt(carName+"Color3 unlocked",value? 1:0);
			PlayerPrefs.Save();

		}
	}
	public bool isColor4Unlocked
	{
		get{
			return PlayerPrefs.GetInt(carName+"Color4 unlocked",0) ==1;
		}
		set{
			PlayerPrefs.SetInt(carName+"Color4 unlocked",value? 1:0);
			PlayerPrefs.Save();

		}
	}
	float originalFov;

	[HideInInspector]
	public bool unlockedByDefualt = true;

	public GameObject extraObjectsToHideInInterior;

	public GameObject interior;

	/// <summary>
	/// Start never selects OTHER.
	/// </summary>
	public enum VehicleColorTypes{ALL_COLOR,COLOR_SLIDER, NO_COLOR,OTHER};
	private VehicleColorTypes curVehicleColorTypes;

	AudioSource honk;

	AudioSource blinkerAudio;
}

[System.Serializable]
public class Pallete{

	public Texture myColor;
}
