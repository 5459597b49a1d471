/*
 * Enforces a maximum speed. While the car stays in this trigger and its doubled speed exceeds
 * speedLimit, coins are deducted outside free mode and clamped at zero. A penalty notice is shown
 * and the violation counters rise. The damage display is then refreshed, and GAMELOSE is set when
 * damage is at or below zero and revive is off. damageReceived makes this once per pass and is
 * cleared on exit.
 */
using System;
using UnityEngine;

public class SpeedLimits : MonoBehaviour
{
	public int speedLimit = 50;
	public string msg1;
	public string msg2;
	string[] texts = new string[2]{
		"Careful! You’ll ruin the car.",
		"Ouch! We could’ve gotten hurt."
	};
	string reason = "Speed limit exceeded!";
	private bool damageReceived;
	private bool noDamagepurchased;
	VehicleControl car;
	// Use this for initialization
	void Start()
	{
		noDamagepurchased = GameConstants.ComboPurchased;
		if (GameManager.gameManager != null) {
			if (GameManager.gameManager.CompanionSelect.justin) {
				msg1 = "When you miss the speed limit sign, you lose a life.";
				msg2 = "Careful! You’re down to last life.";
			} else {
				msg1 = texts[UnityEngine.Random.Range(0, texts.Length)];
				msg2 = "Careful! You’re down to last life.";
			}
			car = GameManager.gameManager.myCar;
		}

	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	void OnTriggerStay(Collider col) {
		if (col.gameObject.tag == "Car") {
			if(car == null){
				car = FindObjectOfType<VehicleControl>();
				return;
			}
			// Doubled speed is compared; e.g. speed 26 gives 52, above the default 50, and
			// triggers, while speed 25 gives exactly 50 and does not.
			if (car.speed * 2 > speedLimit && !damageReceived) {
				if (GameManager.gameManager == null) {
					return;
				}
				print("car speed"	 +(car.speed *2)+ " speed limit " + speedLimit);
				if(!GameManager.gameManager.isFreeMode){
					damageReceived = true;
					Prime31.P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - RALVENIXGameConstants.RoadSignsCoinsPenalty);
					if(Prime31.P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE, 0) <= 0){
						Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, 0);
					}
						GameManager.gameManager.totalCreditsDeducted += RALVENIXGameConstants.RoadSignsCoinsPenalty;
					UIManager.ui.ShowRewardPenaltyNotification(-RALVENIXGameConstants.RoadSignsCoinsPenalty, reason);
					print("duducted from speed limit " + col.gameObject.name + " this name " + this.gameObject.name);
					GameManager.gameManager.ignoredRule    = true;
					GameConstants.signaldemage += 1;
					GameManager.gameManager.notificationTime = 5;

				}
				if (GameManager.gameManager.currentDamage  < 1) {
				}
				// Set again here so free mode, which skips the block above, also latches;
				// otherwise UpdateDamage would run on every physics step until exit.
				damageReceived = true;
				UIManager.ui.UpdateDamage();
				if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn) {
					GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
					print ("death from here");
				}
			}

		}
	}
	
	void OnTriggerExit(Collider col) {
		if (col.gameObject.tag == "Car") {
			damageReceived = false;
		}
	}
}
