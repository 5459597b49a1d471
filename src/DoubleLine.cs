/*
 * Penalises the car for crossing a double line. When a collider tagged "Car" enters this trigger,
 * the rule-violation counter rises and the damage display refreshes. Outside free mode, coins are
 * also deducted, a penalty notice appears, and the object deactivates itself. Start fills msg1
 * with the double-line text when CompanionSelect.justin is set, and otherwise with one of two
 * texts chosen at random. In night chapters a headlight hint matching the car's current beam is
 * also shown.
 */
using System;
using UnityEngine;

public class DoubleLine : MonoBehaviour
{
	/// <summary>
	/// Set once a penalty has been charged so later entries do not charge again; it is set only on
	/// the non-free-mode path and is cleared by ResetDamage.
	/// </summary>
	bool damageDone;
	public string msg1;
	public string msg2;
	int damageCoolDown = 2;
	string[] texts = new string[2]{
		"Careful! You’ll ruin the car.",
		"Ouch! We could’ve gotten hurt."
	};
	string reason = "Double line crossed!";
	private string headlightText = "SWITCH ON YOUR HEADLIGHTS TO AVOID ACCIDENTS!";
	private string headlightText1 = "SWITCH YOUR HEADLIGHTS TO HIGH BEAM FOR A CLEAR VIEW OF THE ROAD SIGNS!";
	void Start()
	{
		if (GameManager.gameManager != null) {
			if(GameManager.gameManager.CompanionSelect.justin){
				msg1 = "Double line crossed!";
				msg2 = "Double line crossed!";
			}
			else {
				// Random.Range with int arguments excludes the upper bound, so with two texts the
				// index is 0 or 1.
				msg1 = texts[UnityEngine.Random.Range(0, texts.Length)];
				msg2 = "Double line crossed!";
			}
		}
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
	
	void OnTriggerEnter(Collider col){
		if (col.gameObject.tag == "Car" && !damageDone) {
			GameManager.gameManager.ignoredRule    = true;
			GameConstants.signaldemage += 1;
			GameManager.gameManager.notificationTime = 5;
			if (UIManager.ui != null) {
				UIManager.ui.UpdateDamage ();
			}
			if(!GameManager.gameManager.isFreeMode){
				// The new balance is the current balance minus the penalty, clamped a few lines
				// below; e.g. a balance of 3 and a penalty of 5 is stored as -2 and then reset to
				// 0.
				Prime31.P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - RALVENIXGameConstants.RoadSignsCoinsPenalty);
				if(UIManager.ui != null){
					UIManager.ui.ShowRewardPenaltyNotification(-RALVENIXGameConstants.RoadSignsCoinsPenalty, reason);
				}
				print("duducted from double line " + col.gameObject.name + " this name " + this.gameObject.name);
				damageDone = true;
				GameManager.gameManager.totalCreditsDeducted += RALVENIXGameConstants.RoadSignsCoinsPenalty;
				if(Prime31.P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE, 0) <= 0){
					Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, 0);
				}
				if(RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.NIGHT)
				{
					GameManager.gameManager.notificationTime = 5;
					Debug.Log("Showing notification --------- ");
					VehicleControl car = FindObjectOfType<VehicleControl>();
					// isUpperHeadlight values 0 and 1 each select a different hint; any other
					// value shows no hint and no button blink.
					if(car.isUpperHeadlight == 0)
						UIManager.ui.ShowNotificationPanel(headlightText, true);
					if(car.isUpperHeadlight == 1)
						UIManager.ui.ShowNotificationPanel(headlightText1, true);
					if (FindObjectOfType<NightTutorial>() != null)
						FindObjectOfType<NightTutorial> ().HidePopUp ();
					if (car.isUpperHeadlight == 1 || car.isUpperHeadlight == 0)
						UIManager.ui.BlinkHeadlightsButton();
				}
				// Deactivating the object stops further trigger callbacks, so the penalty fires
				// once while it stays inactive.
				gameObject.SetActive (false);
			}

		}
	}
	void ResetDamage(){
		damageDone = false;
	}
}
