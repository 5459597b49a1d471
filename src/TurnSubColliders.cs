/*
 * Rewards correct blinker use at a crossroads. Each side collider marks enterFromThisSide when the
 * car enters while the parent BlinkerReward is inactive. Once the reward is active, entering a
 * side pays the blinker reward and unlocks an achievement in two cases. One is when the left
 * blinker is on and rightSide was the entry, and the other is when the right blinker is on and
 * leftSide was the entry.
 */
using UnityEngine;

public class TurnSubColliders : MonoBehaviour
{
	string reason = "Use correct blinkers at cross roads!";
	string reason2 = "Blinkers used correctly!";
	BlinkerReward rewardCol;
	public TurnSubColliders leftSide;
	public TurnSubColliders rightSide;
	public TurnSubColliders straightSide;

	public bool enterFromThisSide;

	// Use this for initialization
	void Start()
	{
		// The parent must carry a BlinkerReward, since rewardCol is dereferenced on every car
		// entry.
		rewardCol = transform.parent.GetComponent<BlinkerReward>();
	}
	void OnTriggerEnter(Collider col) {
		if (col.gameObject.tag =="Car") {
			// The entry side is recorded only while the reward zone is inactive; nothing here
			// clears enterFromThisSide afterwards.
			if(!rewardCol.isActive && rewardCol != null){
				enterFromThisSide = true;
			}else if (rewardCol.myCar.isLeftBlinkerOn && rightSide.enterFromThisSide ) {
				GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Quick_Learner);
				print("Correct left");
				Prime31.P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + RALVENIXGameConstants.BlinkersCoinsReward);
				UIManager.ui.ShowRewardPenaltyNotification(RALVENIXGameConstants.BlinkersCoinsReward, reason2);
				GameManager.gameManager.totalCreditsEarned += RALVENIXGameConstants.BlinkersCoinsReward;
			}
			else if (rewardCol.myCar.isRightBlinkerOn && leftSide.enterFromThisSide) {
				GameServicesHelper.UnlockAchievements(RALVENIXGameConstants.ACH_Quick_Learner);
				print("Correct right");
				Prime31.P31Prefs.setInt (RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() + RALVENIXGameConstants.BlinkersCoinsReward);
				UIManager.ui.ShowRewardPenaltyNotification(RALVENIXGameConstants.BlinkersCoinsReward, reason2);
				GameManager.gameManager.totalCreditsEarned += RALVENIXGameConstants.BlinkersCoinsReward;
			}else if(!rewardCol.myCar.isLeftBlinkerOn && !rewardCol.myCar.isRightBlinkerOn && straightSide.enterFromThisSide){
				 
			}
			else{
				if(!GameManager.gameManager.isFreeMode){
					
				}
			}
		}
	}

}
