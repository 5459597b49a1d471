/*
 * Penalises breaking a road restriction: a one-way entry, a turn restriction, no passing, no
 * U-turn or a stop sign. Objects with isTrigger set act as helpers that mark their parent OneWay
 * as isTriggered while the car is inside them, and the parent then skips its penalty. Otherwise
 * Damage deducts coins outside free mode and shows a reason chosen from the flags. It also ends
 * the game on instantGameOver or when damage is exhausted. Turn restrictions penalise only when
 * their TurnRestriction detector is active.
 */
using System;
using UnityEngine;

public class OneWay : MonoBehaviour
{
	/// <summary>
	/// Set by a child helper collider while the car is inside it; while set, entering this object
	/// costs nothing.
	/// </summary>
	public bool isTriggered;
	public bool isTrigger;
	public bool instantGameOver;
	public bool isTurnRestriction;
	public bool isDoNotPass;
	public bool isNoUTurn;

	public TurnRestriction myTurnDetector;

	public bool isStopSign;
	string[] texts = new string[2]{
		"Careful! You’ll ruin the car.",
		"Ouch! We could’ve gotten hurt."
	};
	public string msg1;
	public string msg2;
	/// <summary>
	/// Latched after the first penalty on non-turn restrictions so the sign charges once; nothing
	/// here clears it, and turn restrictions never set it.
	/// </summary>
	bool rewarded;
	private string headlightText = "SWITCH ON YOUR HEADLIGHTS TO AVOID ACCIDENTS!";
	private string headlightText1 = "SWITCH YOUR HEADLIGHTS TO HIGH BEAM FOR A CLEAR VIEW OF THE ROAD SIGNS!";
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
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	void OnTriggerEnter(Collider col) {
		if (col.gameObject.tag == "Car" && isTrigger) {
			// Helper path: the parent must carry a OneWay component.
			transform.parent.GetComponent<OneWay>().isTriggered = true;
		}
		// The helper marking above runs before this check, so it still happens when ComboPurchased
		// is set.
		if (GameConstants.ComboPurchased) {
			return;
		}
		if (col.gameObject.tag == "Car" && !isTriggered && !isTrigger && !rewarded) {
			CustomPlayerController ccp  = GameManager.gameManager.myCar.GetComponent<CustomPlayerController>();
			if (!isTurnRestriction) {
				rewarded = true;
			} 
			GameManager.gameManager.ignoredRule = true;
			if (GameManager.gameManager == null) {
				return;
			}
			if (!isTurnRestriction) {
				Damage ();
			} else {
				// A turn restriction charges only when its detector has registered the car, so
				// passing through the zone without triggering the detector costs nothing.
				if ( myTurnDetector.isActive ) {
					Damage ();
				}
			}
			// These lines run on every qualifying entry, including a turn restriction whose
			// detector is inactive and where Damage did not run.
			GameConstants.signaldemage += 1;
			print ("taking signal damage");
			ccp.noDamage = true;
		}
	}
	void Damage(){
		GameManager.gameManager.notificationTime = 5;
		if(!GameManager.gameManager.isFreeMode){
		Prime31.P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - RALVENIXGameConstants.RoadSignsCoinsPenalty);
		GameManager.gameManager.totalCreditsDeducted += RALVENIXGameConstants.RoadSignsCoinsPenalty;
			if(RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.NIGHT)
			{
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
		if(Prime31.P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE, 0) <= 0){
			Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, 0);
		}
		// The reason is taken from the first flag that matches in this order; a sign with none of
		// these flags gets the entry message, and only the stop-sign case also deactivates the
		// parent.
		if (isTurnRestriction) {
			UIManager.ui.ShowRewardPenaltyNotification (-RALVENIXGameConstants.RoadSignsCoinsPenalty, "Turn restrictions not followed!");
		} else if (isDoNotPass) {
			UIManager.ui.ShowRewardPenaltyNotification (-RALVENIXGameConstants.RoadSignsCoinsPenalty, "Overtaking not allowed on this road!");
		} else if (isNoUTurn) {
			UIManager.ui.ShowRewardPenaltyNotification (-RALVENIXGameConstants.RoadSignsCoinsPenalty, "U-Turn not allowed here!");
		} else if (!isStopSign) {
			UIManager.ui.ShowRewardPenaltyNotification (-RALVENIXGameConstants.RoadSignsCoinsPenalty, "Entry restricted on this road!");
		} else {
			UIManager.ui.ShowRewardPenaltyNotification (-RALVENIXGameConstants.RoadSignsCoinsPenalty, "Road Sign not followed!");
			transform.parent.gameObject.SetActive (false);
		}
		}
		// instantGameOver zeroes damage even in free mode, so the check below sets GAMELOSE unless
		// revive is on.
		if (instantGameOver) {
			GameManager.gameManager.currentDamage = 0;
		}
		UIManager.ui.UpdateDamage ();
		if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn) {
			GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
			print ("death from here");
		}
	}
	
	/// <summary>
	/// A helper's exit clears its parent's mark, and the object's own exit clears its own
	/// isTriggered.
	/// </summary>
	void OnTriggerExit(Collider col) {
		if (col.gameObject.tag == "Car" && isTrigger) {
			transform.parent.GetComponent<OneWay>().isTriggered = false;
		}
		if(col.gameObject.tag == "Car" && !isTrigger){
			isTriggered = false;
		}
	}
}
