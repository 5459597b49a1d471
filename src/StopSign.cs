/*
 * Rewards obeying a stop or yield sign. A non-stopper trigger records the entering car's
 * VehicleControl, then checks its speed while the car stays inside: at or below 1 for a stop sign,
 * or at or below 20 for a yield sign. On the first qualifying stop it hides myChild, adds reward
 * coins, shows a notice and deactivates the parent object. Exiting clears this state and
 * reactivates myChild. With ComboPurchased set, OnTriggerEnter returns early, so playerCar stays
 * null and no reward is given.
 */
using System;
using UnityEngine;

public class StopSign : MonoBehaviour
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
	/// <summary>
	/// Blocks a second reward while the car is still inside; exit clears it, while rewarded stays
	/// set.
	/// </summary>
	public bool collidedWithWrongSide;
	string[] texts = new string[2]{
		"Careful! You’ll ruin the car.",
		"Ouch! We could’ve gotten hurt."
	};
	bool rewarded;
	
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
		if (myChild != null) {
			// Moves myChild up to be a sibling of this sign, so hiding or showing it no longer
			// follows this object in the hierarchy.
			myChild.parent = transform.parent;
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
			// The VehicleControl is expected two transform levels above the collider; if it is not
			// there, GetComponent yields null and the stay checks are skipped.
			playerCar = col.transform.parent.parent.GetComponent<VehicleControl>();
		}
		if (isStopper && col.gameObject.tag == "Car" ) {
		
			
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
					if(!rewarded && !collidedWithWrongSide){
						rewarded = true;
						collidedWithWrongSide = true;
						// The reward is added to the current balance without clamping.
						Prime31.P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + RALVENIXGameConstants.RoadSignsCoinsReward);
						GameManager.gameManager.totalCreditsEarned += RALVENIXGameConstants.RoadSignsCoinsReward;
						// Deactivating the parent also deactivates this sign, ending further
						// trigger callbacks for it.
						transform.parent.gameObject.SetActive(false);
						UIManager.ui.ShowRewardPenaltyNotification(RALVENIXGameConstants.RoadSignsCoinsReward, "Yield sign followed!");
					}
				}
			} else {
				if(playerCar.speed <= 1){
					carStopped = true;
					if (myChild != null) {
						myChild.gameObject.SetActive(false);
					}
					if(!rewarded && !collidedWithWrongSide){
						// The parent is deactivated first, but the rest of this callback still
						// runs and pays the reward.
						transform.parent.gameObject.SetActive(false);
						collidedWithWrongSide = true;
						rewarded = true;
						Prime31.P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + RALVENIXGameConstants.RoadSignsCoinsReward);
						if(UIManager.ui != null){
							UIManager.ui.ShowRewardPenaltyNotification(RALVENIXGameConstants.RoadSignsCoinsReward, "Stop sign followed!");
						}
						GameManager.gameManager.totalCreditsEarned += RALVENIXGameConstants.RoadSignsCoinsReward;
					}
				}
			}
		}
	}
	
	void OnTriggerExit(Collider col) {
		if (col.gameObject.tag == "Car" && !isStopper) {
			collidedWithWrongSide = false;
			print("Car Stopped " + col.gameObject.name);
			playerCar = null;
			carStopped = false;
			if (myChild != null) {
				myChild.gameObject.SetActive(true);
				// myChild must carry a StopSign component.
				myChild.gameObject.GetComponent<StopSign>().carStopped = false;
			}
		}
	}
}
