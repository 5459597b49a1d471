/*
 * Judges whether the player's car has parked in this spot or reached this checkpoint. fullParked
 * reads the car's yaw and the checks count, and when they meet the chosen rule it calls
 * GameManager.Parked and sets the instructor's happy face. Parking spots also cue the camera
 * button. It then polls again every 0.1 s for as long as the rule keeps holding. Update keeps
 * checkpoint markers facing the camera and fetches the camera button from UIManager when needed.
 */
using UnityEngine;
using System.Collections;

public class MainParker : MonoBehaviour {


	private int checkpoints = 0;

	/// <summary>
	/// fullParked compares this with 4 for parking spots and 1 for checkpoints; nothing here
	/// changes it.
	/// </summary>
	public int checks;
	public int cargoChecks;
	/// <summary>
	/// Lets a spot report to Parked only while true; fullParked clears it after reporting.
	/// </summary>
	public bool noVelo;
	public int myParkingNumber;
	public int notificationTimer = 5;
	public string notificationText;

	public bool CheckDirection;
	public bool checkDirection2;
	public bool checkDirection3;
	/// <summary>
	/// Yaw bounds in degrees for the CheckDirection rule.
	/// </summary>
	public int minAngle;
	public int maxAngle;

	public GameObject cameraBtn;

	////////////////// FOR PARKING BOXES //////////////////////
	public bool _checkpoint;
	public bool isEndSpot;
	public bool showReversePointer;
	public GameObject tickMark;
	public GameObject reversePoint;

	///////////////// FOR CHECKPOINT TO NORMAL ROTATION WITH CAM //
	public GameObject refrence_for_compass;

	/////////////// FOR PARK OBJ //////////////////
	public GameObject[] ParkObj;

	private Transform target;
	public GameObject myCheckPoint;
	private GameManager gm;


	//////// for visual pointer  //////////////////////////////////
	public bool hadBlinkAnimation;
	private bool changedCam;
	void Start (){
		// If no "Game Manager" object exists, gm stays null with only an error logged, and every
		// report in fullParked goes through gm.
		if(GameObject.Find("Game Manager")){   gm = GameObject.Find("Game Manager").GetComponent<GameManager>();}
		else{Debug.LogError("Main Parker cannot find the Game Manager.");}
		 
	}

	void OnEnable(){
		if (!_checkpoint) {
			// Non-checkpoint spots take every "park"-tagged object, then place and stretch the
			// first and switch off entries 1 to 3 with their ParkCheck. An empty result makes
			// ParkObj[0] throw.
			ParkObj = GameObject.FindGameObjectsWithTag ("park");
			ParkObj [0].transform.localPosition = new Vector3 (0f, 1f, 0f);
			ParkObj [0].transform.localScale = new Vector3 (1f, 2f, 0.75f);
			for(int i = 1 ; i <= 3 && i < ParkObj.Length; i++){
				ParkObj[i].SetActive(false);
				ParkObj [i].GetComponent<ParkCheck> ().enabled = false;
			}
		}
	}

	void ShowRevMark(){
		if (showReversePointer) {
			if (reversePoint != null) {
			}
		}
	}

	 

	void Awake(){
		if (cameraBtn != null) {
			// Marks the spot so Update can fetch the button from UIManager again whenever
			// cameraBtn is null.
			hadBlinkAnimation = true;
		}

		if (transform.FindChild ("CheckPoint") != null) {
			myCheckPoint = transform.FindChild ("CheckPoint").gameObject;
		}
		if (_checkpoint && myCheckPoint != null) {
			myCheckPoint.GetComponent<Animator> ().enabled = false;
		}
	}
	public IEnumerator fullParked(){
		float _tempangle =0;
		if(GameManager.gameManager.myCarRigidbody != null){
			_tempangle = GameManager.gameManager.myCarRigidbody.gameObject.transform.eulerAngles.y;
		}

		// Only the first set flag among CheckDirection, checkDirection2 and checkDirection3
		// applies; with none set, the plain spot or checkpoint rules below run.
		if (CheckDirection) {
			
			// && binds tighter than ||, so this means (0 < yaw < maxAngle) or (minAngle < yaw <
			// 360). With minAngle 300 and maxAngle 60, yaws of 20 and 330 pass and 180 fails.
			if (_tempangle > 0 && _tempangle < maxAngle || _tempangle < 360 && _tempangle > minAngle) {
				if (checks == 4) {
					if (noVelo == true) {
						gm.notificationTime = notificationTimer;
						gm.Parked (myParkingNumber, notificationText,false);
						UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
						noVelo = false;
					}
					// Polls again while the spot stays fully checked and aligned; noVelo keeps
					// Parked from repeating, and the chain ends once either test fails.
					yield return new WaitForSeconds (0.1f);
					StartCoroutine (fullParked ());
				}
			} else {
				// A fully checked car facing the wrong way gets the reverse-only notice, and
				// polling stops.
				if (checks == 4 && noVelo == true) {
					gm.notificationTime = notificationTimer;
					UIManager.ui.ShowNotificationPanel ("HEY! YOU NEED TO PARK IN REVERSE ONLY.",true);
				}
			}
			
		} else if (checkDirection2) {
			
			// Accepts a yaw within 30 degrees of 180.
			if (_tempangle > 150 && _tempangle < 210) {
				if (checks == 4) {
					if (noVelo == true) {
						gm.notificationTime = notificationTimer;
						gm.Parked (myParkingNumber, notificationText,false);
						UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
						noVelo = false;
					}
					yield return new WaitForSeconds (0.1f);
					StartCoroutine (fullParked ());
				}
			} else {
				if (checks == 4 && noVelo == true) {
					gm.notificationTime = notificationTimer;
					UIManager.ui.ShowNotificationPanel ("HEY! YOU NEED TO PARK IN REVERSE ONLY.",true);
				}
			}
		} else if (checkDirection3) {
			// Accepts a yaw within 80 degrees of 180.
			if (_tempangle > 100 && _tempangle < 280) {
				if (checks == 4) {
					if (noVelo == true) {
						gm.notificationTime = notificationTimer;
						gm.Parked (myParkingNumber, notificationText,false);
						UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
						noVelo = false;
					}
					yield return new WaitForSeconds (0.1f);
					StartCoroutine (fullParked ());
				}
			} else if (checks == 4 && noVelo == true) {
				gm.notificationTime = notificationTimer;
				UIManager.ui.ShowNotificationPanel ("HEY! YOU NEED TO PARK IN REVERSE ONLY.",true);
			}
		} else if (checks == 4 && !_checkpoint) {
			if (noVelo == true) {
				gm.notificationTime = notificationTimer;
				gm.Parked (myParkingNumber, notificationText,false);
				UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
				if (cameraBtn != null) {
					print ("forced back cam from here");
					// changedCam limits the switch to the normal camera to once per spot.
					if (!changedCam) {
						Camera.main.GetComponent<CarCameras> ().NormalCam ();
						changedCam = true;
					}

					cameraBtn.GetComponent<Animator> ().enabled = true;
					cameraBtn.GetComponent<Animator> ().Play ("reverse cam anim");
					// SendMessage calls StartIenumeratoe on the button's components, such as
					// CamAutoStop, which switches its Animator to "Empty" after 5 s.
					cameraBtn.SendMessage ("StartIenumeratoe");
				}
				noVelo = false;
			}

			yield return new WaitForSeconds (0.1f);
			StartCoroutine (fullParked ());
		} else if (_checkpoint && checks == 1) {//for checkpoints
			if (isEndSpot) {
				// An end checkpoint reports only while the car is slower than 0.4, and it keeps
				// polling every 0.1 s with no noVelo guard.
				if (gm.myCarRigidbody.velocity.magnitude < 0.4f) {
					Debug.Log ("touch down");
					gm.notificationTime = notificationTimer;
					gm.Parked (myParkingNumber, notificationText,true);
				}
				yield return new WaitForSeconds (0.1f);
				StartCoroutine (fullParked ());
			} else if (!isEndSpot) {
				// A checkpoint that is not the end reports at once, without a speed test, and does
				// not poll again.
				if (tickMark != null) {
					tickMark.SetActive(true);
					tickMark.SendMessage ("showTickMark");

				}
				if (cameraBtn != null) {
					print ("forced back cam from here");
					if (!changedCam) {
						Camera.main.GetComponent<CarCameras> ().NormalCam ();
						changedCam = true;
					}
					cameraBtn.GetComponent<Animator> ().Play ("pingpong2");
					cameraBtn.SendMessage ("StartIenumeratoe");
				}
				gm.notificationTime = notificationTimer;
				gm.Parked (myParkingNumber, notificationText,true);
				yield return null;
			}
		}

	}
	/// <summary>
	/// One-shot report for spots judged by a single collider; the camera button is cued whether or
	/// not the speed test passes.
	/// </summary>
	public void SingleColliderPark(){
		if (gm.myCarRigidbody.velocity.magnitude < 0.4f) {
			Debug.Log ("touch down");
			gm.notificationTime = notificationTimer;
			gm.Parked (myParkingNumber, notificationText,true);
		}
		if (cameraBtn != null) {
			print ("forced back cam from here");
			if (!changedCam) {
				Camera.main.GetComponent<CarCameras> ().NormalCam ();
				changedCam = true;
			}
			cameraBtn.GetComponent<Animator> ().enabled = true;
			cameraBtn.GetComponent<Animator> ().Play ("reverse cam anim");
			cameraBtn.SendMessage ("StartIenumeratoe");
		}
	}


	IEnumerator stopanim(){
		yield return new WaitForSeconds (5f);
		cameraBtn.GetComponent<Animator> ().StopPlayback ();
	}

	public void  AIwin(){
		// Marks the game as lost only if GameManager.levelEnd is still false.
		if (GameManager.levelEnd == false) {
			gm.currentGameState = GameManager.AllGameStates.GAMELOSE;
		}
	}
			
	void Update(){ 
		if (target == null && FindObjectOfType<VehicleControl> () != null) {
			target = FindObjectOfType<VehicleControl> ().transform;
		}

		if (_checkpoint) {
			Vector3 targetPostition = Camera.main.transform.position;
			targetPostition.y = transform.position.y;
			Quaternion rotation = Quaternion.LookRotation (targetPostition - transform.position);
			// 500 × deltaTime is above 1 for any frame longer than 2 ms, and Slerp clamps it, so
			// the marker snaps to face the camera horizontally. Checkpoint spots need a
			// myCheckPoint here.
			myCheckPoint.transform.rotation = Quaternion.Slerp (transform.rotation, rotation, 500f * Time.deltaTime);
		}

		if (hadBlinkAnimation && cameraBtn == null && UIManager.ui != null) {
			cameraBtn = UIManager.ui.camButton2.gameObject;
		}
	}
	public void checkCargoCount(){
	}
}
