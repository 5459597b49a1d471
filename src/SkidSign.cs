/*
 * Makes the road slippery at speed. While the car is inside this trigger, its stiffness is 3 below
 * speed 20 and 0.5 at 20 or above. Leaving the trigger restores 3.
 */
using UnityEngine;

public class SkidSign : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	void OnTriggerStay(Collider col)
	{
		if (col.gameObject.tag == "Car") {
			if(GameManager.gameManager.myCar.speed < 20)
			{
				GameManager.gameManager.myCar.carSetting.stiffness = 3;
			}
			else {
				GameManager.gameManager.myCar.carSetting.stiffness = 0.5f;
			}

		}
	}
	
	void OnTriggerExit(Collider col) {
		if (col.gameObject.tag == "Car") {
			GameManager.gameManager.myCar.carSetting.stiffness = 3;
		}
	}
}
