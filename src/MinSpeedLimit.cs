/*
 * Enforces a minimum speed. While the car stays inside this trigger and its doubled speed is below
 * speedLimit, coins are deducted and clamped at zero. A penalty notice is shown and the violation
 * counters rise. The game state becomes GAMELOSE when currentDamage is at or below zero and revive
 * is off. damageReceived limits this to once per pass and is cleared when the car leaves.
 */
using System;
using UnityEngine;

public class MinSpeedLimit : MonoBehaviour
{
	public int speedLimit = 50;
	public string msg1;
	public string msg2;
	string[] texts = new string[2]{
		"Careful! You’ll ruin the car.",
		"Ouch! We could’ve gotten hurt."
	};
	string reason = "Don't break the speed limit! max";
	private bool damageReceived;
	private bool noDamagepurchased;
	/// <summary>
	/// Cached vehicle; when it is null, the first OnTriggerStay only looks it up and returns, so
	/// the speed check starts on the next physics step.
	/// </summary>
	VehicleControl car;
	private string headlightText = "SWITCH ON YOUR HEADLIGHTS TO AVOID ACCIDENTS!";
	private string headlightText1 = "SWITCH YOUR HEADLIGHTS TO HIGH BEAM FOR A CLEAR VIEW OF THE ROAD SIGNS!";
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
			// car.speed is doubled before comparing; e.g. speed 20 gives 40, below the default 50,
			// and triggers the penalty, while speed 25 gives exactly 50 and does not.
			if (car.speed * 2 < speedLimit && !damageReceived) {
				if (GameManager.gameManager == null) {
					return;
				}
					// The new balance is the current balance minus the penalty; the check that
					// follows resets any non-positive result to 0.
					Prime31.P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - RALVENIXGameConstants.RoadSignsCoinsPenalty);
					if(Prime31.P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE, 0) <= 0){
						Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, 0);
					}
				if(Prime31.P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE, 0) <= 0){
					Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, 0);
				}
				if (UIManager.ui != null) {
					UIManager.ui.ShowRewardPenaltyNotification(-RALVENIXGameConstants.RoadSignsCoinsPenalty, reason);
				}
					GameManager.gameManager.ignoredRule    = true;
					GameConstants.signaldemage += 1;
					GameManager.gameManager.notificationTime = 5;
				if (GameManager.gameManager.currentDamage  < 1) {
				}
				damageReceived = true;
				if(UIManager.ui != null)
				{
					UIManager.ui.UpdateDamage();
				}
				if(RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.NIGHT)
				{
					// This local shadows the cached car field and is found by a scene search each
					// time.
					VehicleControl car = FindObjectOfType<VehicleControl>();
					if(car.isUpperHeadlight == 0)
						UIManager.ui.ShowNotificationPanel(headlightText, true);
					if(car.isUpperHeadlight == 1)
						UIManager.ui.ShowNotificationPanel(headlightText1, true);
					if (FindObjectOfType<NightTutorial>() != null)
						FindObjectOfType<NightTutorial>().HidePopUp ();
					if (car.isUpperHeadlight == 1 || car.isUpperHeadlight == 0)
						UIManager.ui.BlinkHeadlightsButton();
				}
				// GAMELOSE is set only when no damage remains and revive is off.
				if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn) {
					GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
					print ("death from here");
				}
			}

		}
	}
	
	/// <summary>
	/// Clearing the flag on exit lets the same sign penalise again on the next pass.
	/// </summary>
	void OnTriggerExit(Collider col) {
		if (col.gameObject.tag == "Car") {
			damageReceived = false;
		}
	}
}
