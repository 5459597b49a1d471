/*
 * Handles the player vehicle's triggers and collisions. Slow zones scale the vehicle's speed
 * multiplier. Pedestrians zero GameManager's currentDamage counter, and other hits lower it by one
 * at most once per second, showing warning messages and setting GAMELOSE at zero. Start picks
 * those messages from the selected companion, and OnTriggerExit undoes the slow-zone change made
 * in OnTriggerEnter. Most state lives in GameManager, UIManager and the static constants classes,
 * which this component reads and writes directly.
 */
using UnityEngine;

public class CustomPlayerController : MonoBehaviour {

	bool blinked;
	Rigidbody myRigidbody;




	string msg1;
	string msg2;

	/// <summary>
	/// Fallback first-warning lines for the non-justin companion; Start picks one of them at
	/// random.
	/// </summary>
	string[] texts = {"Careful! You’ll ruin the car.", "Ouch! We could’ve gotten hurt."};

	[HideInInspector]
	public bool noDamage=true;

	/// <summary>
	/// Two cooldown flags gate OnCollisionEnter: canTakeDamage comes back after 0.7 s and
	/// readyToCollide after 1 s, each through Invoke.
	/// </summary>
	bool canTakeDamage = true;

	VehicleControl myVehicle;
	bool readyToCollide = true;

	void Start () {		
		myVehicle = GetComponent<VehicleControl>();
		if(GameManager.gameManager != null) {
			if(GameManager.gameManager.CompanionSelect.justin) {
				msg1 = "Watch out! That causes damage to the car.";
				msg2 = "One more crash and we’ll have to start over!";
			} 
			else {
				// Random.Range with ints excludes the upper bound, so the index is 0 or 1.
				msg1 = texts[Random.Range(0,texts.Length)];
				msg2 = "Gosh! Another hit and you’ll have to start over.";
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetKeyDown(KeyCode.O)) {
			// Key O moves the car to the position of the current parking spot.
			transform.position = GameManager.gameManager.allParkings[GameManager.gameManager.currentParkingNumber].transform.position;
		}
	}

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "slow")
		{
			// Speed drops to 45% inside a slow zone. OnTriggerExit sets 1.0 on leaving any slow
			// zone, even while the car still overlaps another.
			myVehicle.speedMultiplier = 0.45f;
		}


		// Slow zones work in every scene, but everything below is skipped in scene 0 and while the
		// first-time flag is 1.
		if(Application.loadedLevel == 0)
		return;
		
		if(PlayerPrefs.GetInt("First Time") == 1)
		return;
		
		if(UIManager.ui != null && UIManager.ui.brakeButton != null) {
			UIManager.ui.brakeButton.gameObject.SetActive(true);
		}
		
		blinked = true;

		if(other.gameObject.tag == "Pedestrian")
		{

		// A pedestrian trigger zeroes the remaining-damage counter and sets the pedestrian
		// game-over flag. From parking index 1 upward, the car's motion is also stopped and its
		// rotation is copied from the current parking spot.
		GameManager.gameManager.currentDamage = 0;


			RALVENIXGameConstants.gameOverByPedestrian = true;
			if(GameManager.gameManager.currentParkingNumber > 0){

				if(GameManager.gameManager.myCar.name=="Minibird_Bus(Clone)"||GameManager.gameManager.myCar.name=="Topsy_Turvy_Bus(Clone)"||GameManager.gameManager.myCar.name=="Monster_Bus(Clone)"){

					print("if Vehicle is : "+GameManager.gameManager.myCar.name.ToString());}

					else{
					print("Vehicle is : "+GameManager.gameManager.myCar.name.ToString());}

					GetComponent<Rigidbody>().velocity = Vector3.zero;
				GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
					transform.eulerAngles = GameManager.gameManager.allParkings[GameManager.gameManager.currentParkingNumber].transform.eulerAngles;
			}
		}
	}
	


	void OnTriggerExit(Collider other) {
		if(other.gameObject.tag == "slow")
		{
			myVehicle.speedMultiplier = 1.0f;
		}
	}
	
	void OnCollisionEnter(Collision other) {
		// Guards run in order: road contact, the purchased combo, traffic-mode levels 1 and 2, and
		// any game state other than INGAME each end the call without damage.
		if(other.collider.tag == "Street")
		return;

		if(GameConstants.ComboPurchased)
		return;	//to disable damages

		if(RALVENIXGameConstants.curMode==RALVENIXGameConstants.ChapterMode.TRAFFIC)
		{
			if(GameManager.gameManager.thisLevelNumber==1||GameManager.gameManager.thisLevelNumber==2)
			{
				return;
			}
		}

		if(GameManager.gameManager != null && GameManager.gameManager.currentGameState != GameManager.AllGameStates.INGAME )
		return;

		if(GameManager.gameManager != null) {
			GameManager.gameManager.ignoredRule = false;
		}
		
		if (canTakeDamage) {

			canTakeDamage = false;
			// canTakeDamage is used up by every hit that passes the guards, even when
			// readyToCollide blocks it below. A hit therefore counts only when both windows have
			// expired.
			Invoke ("CanTakeDamage", 0.7f);
		if (readyToCollide) {


					
			if(GameManager.gameManager == null)
				return;

				print("other Object Name "+other.gameObject.name);

				// currentDamage counts the hits left, not the damage taken. With maxDamage 4 and a
				// start at 4, hits take it to 3, 2, 1 and 0, showing msg1, msg1 and msg2 and then
				// losing.
				GameManager.gameManager.currentDamage--;

				GameConstants.citydamage++;

				GameManager.gameManager.notificationTime = 5;
				noDamage = true;

				if(other.gameObject.tag == "Pedestrian")
				{

					GameManager.gameManager.currentDamage =0;

					Debug.Log("Normal Pedestrain");
					other.gameObject.SetActive(false);
					RALVENIXGameConstants.gameOverByPedestrian = true;
					if(GameManager.gameManager.currentParkingNumber > 0){

						if(GameManager.gameManager.myCar.name=="Minibird_Bus(Clone)"||GameManager.gameManager.myCar.name=="Topsy_Turvy_Bus(Clone)"||GameManager.gameManager.myCar.name=="Monster_Bus(Clone)"){

							print("if Vehicle is : "+GameManager.gameManager.myCar.name.ToString());}

						else{
							print("Vehicle is : "+GameManager.gameManager.myCar.name.ToString());}




GetComponent<Rigidbody>().velocity = Vector3.zero;
						GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
						transform.eulerAngles = GameManager.gameManager.allParkings[GameManager.gameManager.currentParkingNumber].transform.eulerAngles;
					}





				}
				else if(other.gameObject.tag == "Pedestrian_mobile")
				{

					GameManager.gameManager.currentDamage =0;

					// A mobile pedestrian is deactivated at the collider's grandparent, two levels
					// up the hierarchy, not at the collider itself.
					other.transform.parent.parent.gameObject.SetActive(false);
					RALVENIXGameConstants.gameOverByPedestrian = true;
					Debug.Log("Mobile Pedestrain");
					if(GameManager.gameManager.currentParkingNumber > 0){
						if(GameManager.gameManager.myCar.name=="Minibird_Bus(Clone)"||GameManager.gameManager.myCar.name=="Topsy_Turvy_Bus(Clone)"||GameManager.gameManager.myCar.name=="Monster_Bus(Clone)"){

							print("if Vehicle is : "+GameManager.gameManager.myCar.name.ToString());}

						else{
							print("Vehicle is : "+GameManager.gameManager.myCar.name.ToString());}


						GetComponent<Rigidbody>().velocity = Vector3.zero;
						GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
						transform.eulerAngles = GameManager.gameManager.allParkings[GameManager.gameManager.currentParkingNumber].transform.eulerAngles;
					}
				}
				// Warnings appear only while the saved Level5 value is below 1, and the warning at
				// 3 also needs maxDamage 4.
				if (PlayerPrefs.GetInt ("Level5", 0) < 1)
				{
					if(GameManager.gameManager.currentDamage == 3 && GameManager.gameManager.maxDamage == 4)
					{
						UIManager.ui.ShowNotificationPanel(msg1,false);			
					}

					if(GameManager.gameManager.currentDamage == 2)
					{
							UIManager.ui.ShowNotificationPanel(msg1,false);	
					}

					else if(GameManager.gameManager.currentDamage == 1)
					{
						
					UIManager.ui.ShowNotificationPanel(msg2,false);	
								
					}			
				}
			UIManager.ui.UpdateDamage();
			GameManager.gameManager.ignoredRule = false;
			
			UIManager.ui.UpdateCharacter();
			
				// At zero or below the game is lost, unless revive is on.
				if(GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
				{
					GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
					print("death from here");
				}
							

				readyToCollide = false;
				Invoke("Collide",1f);

				if(other.gameObject.tag == "ai")
				{
					GameManager.gameManager.gotHitwithAi = true;
				}
			}
		}
	}

	void CanTakeDamage()
	{
		canTakeDamage = true;
	}

	void Collide() {
		readyToCollide = true;
	}
}
