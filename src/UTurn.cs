/*
 * Trigger that penalises a car for breaking a road sign rule. It raises the sign damage count,
 * shows an instructor message and sets the lose state when no damage allowance remains. Start
 * picks the two messages based on the selected companion. OnTriggerEnter does nothing when a combo
 * is purchased or when the trigger is flagged as correct or wrong side.
 */
using UnityEngine;

public class UTurn : MonoBehaviour {
	public bool isCorrectSide;
	public bool isWrongSide;
	public bool isTrigger;
	public bool instantDeath;
	public string msg1;
	public string msg2;
	private string []texts = {"Careful! You’ll ruin the car.", "Ouch! We could’ve gotten hurt."};
	void Start ()
	{
		if(GameManager.gameManager != null)
		{
			if(GameManager.gameManager.CompanionSelect.justin)
			{

				msg1 = "Watch it! You’ll lose a life if you don’t follow the road sign.";
				msg2 = "Careful! You’re down to last life.";
				
			}
			else
			{
				msg1 = texts[Random.Range(0,texts.Length)];
				msg2 = "Watch it! You’ll lose a life when you miss the road sign.";
				
			}
			
		}
	}
	void OnTriggerEnter(Collider col)
	{
		if(GameConstants.ComboPurchased)
		return;
		
		if(isCorrectSide)
			return;
		
		if(isWrongSide)
			return;
		
		if(col.gameObject.tag == "Car")
		{
			if(GameManager.gameManager == null)
				return;
			
			GameManager.gameManager.ignoredRule = true;
			GameConstants.signaldemage++;
			GameManager.gameManager.notificationTime = 5;
			// This check is separate from the chain below, so both can fire. For example,
			// maxDamage 4 with currentDamage 1 shows msg1 and then msg2 with the angry face.
			if(GameManager.gameManager.currentDamage == 3 || GameManager.gameManager.maxDamage == 4)
			{
				UIManager.ui.ShowNotificationPanel(msg1,false);
				UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
			}
			if(GameManager.gameManager.currentDamage == 2)
			{
				UIManager.ui.ShowNotificationPanel(msg1,false);
				UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
			}
			else if(GameManager.gameManager.currentDamage == 1)
			{
				UIManager.ui.ShowNotificationPanel(msg2,false);
				UIManager.ui.instructorFace.sprite = UIManager.ui.angryFace;
			}
			
			// Zeroing currentDamage makes the loss check below pass unless revive is on.
			if(instantDeath)
			{
				GameManager.gameManager.currentDamage = 0;
			}
			UIManager.ui.UpdateDamage();
			
			if(GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
			{
				GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
				print("death from here");
			}
			
			
			
			
			
		}
	}
}
