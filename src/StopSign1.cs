/*
 * Pairs a stop or yield sign with a stopper collider that penalises running it. The sign
 * (isStopper false) takes its first child as myChild. While the car is inside at speed at most 1,
 * or at most 20 for a yield sign, it marks carStopped and hides myChild. A stopper entered without
 * carStopped set records the violation, updates damage and may end the game. Exiting the sign
 * restores myChild and clears the child's carStopped.
 */
using System;
using UnityEngine;

public class StopSign1 : MonoBehaviour
{
	public bool carStopped;
	public VehicleControl playerCar;
	public bool isStopper;
	public bool disableAfterStop;
	public string msg1;
	public string msg2;
	public bool instantGameOver;
	public bool isYieldStopSign;
	public Transform myChild;
	string[] texts = new string[2]{
		"Careful! You’ll ruin the car.",
		"Ouch! We could’ve gotten hurt."
	};
	
	// Use this for initialization
	void Start()
	{
		if (GameManager.gameManager != null) {
			if (GameManager.gameManager.CompanionSelect.justin) {
				msg1 = "Watch it! You’ll lose a life if you don’t follow the road sign.";
				msg2 = "Careful! You’re down to last life.";
			} else {
				msg1 = texts[UnityEngine.Random.Range(0, texts.Length)];
				msg2 = "Careful! You’re down to last life.";
			}
		}
		if (!isStopper) {
			// GetChild(0) throws when the object has no children.
			myChild = transform.GetChild(0);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	void OnTriggerEnter(Collider col){
		if (GameConstants.ComboPurchased) {
			return;
		}
		if (col.gameObject.tag == "Car"  && !isStopper) {
			playerCar = col.transform.parent.parent.GetComponent<VehicleControl>();
		}
		if (isStopper && col.gameObject.tag == "Car" ) {
			// On a stopper, carStopped is set after its first penalty and cleared by the sign's
			// exit, so each pass penalises at most once.
			if (carStopped) {
				return;
			}
			if (GameManager.gameManager == null) {
				return;
			}
				GameManager.gameManager.ignoredRule    = true;
				GameConstants.signaldemage += 1;
				GameManager.gameManager.notificationTime = 5;
			if (GameManager.gameManager.currentDamage < 1) {
			}
			// instantGameOver sets GAMELOSE directly, whether or not revive is on.
			if (instantGameOver) {
				GameManager.gameManager.currentDamage = 0;
				GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
				print("here");
			}
			UIManager.ui.UpdateDamage();
			if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn) {
				GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
				print ("death from here");
			}
			carStopped = true;
			// disableAfterStop hides the stopper after its first penalty.
			if (disableAfterStop) {
				gameObject.SetActive(false);
			}
		}
	}
	void OnTriggerStay(Collider col){
		if (col.gameObject.tag == "Car"  && !isStopper && playerCar  != null) {
			if (isYieldStopSign ) {
				if(playerCar.speed <= 20){
					carStopped = true;
					if (myChild != null) {
						myChild.gameObject.SetActive(false);
					}
				}
			} else {
				if(playerCar.speed <= 1){
					carStopped = true;
					if (myChild != null) {
						myChild.gameObject.SetActive(false);
					}
				}
			}
		}
	}
	
	void OnTriggerExit(Collider col) {
		if (col.gameObject.tag == "Car" && !isStopper) {
			playerCar = null;
			carStopped = false;
			if (myChild != null) {
				myChild.gameObject.SetActive(true);
				myChild.gameObject.GetComponent<StopSign1>().carStopped = false;
			}
		}
	}
}
