/*
 * Tracks the press state of on-screen driving buttons. Accelerator and brake buttons start static
 * and white when the first-time flag is 1. Otherwise they keep their animation until pressed, and
 * the brake button starts hidden.
 */
using UnityEngine;

public class DrivingButtons : MonoBehaviour {

	public bool isPressed;
	public bool isAcce, isBrake;


	bool blinked;
	Animator myAnimator;
	UnityEngine.UI.Image myImage;
	void Start ()
	{
		if(isAcce || isBrake)
		{
			myAnimator = GetComponent<Animator>();
			myImage = GetComponent<UnityEngine.UI.Image>();

			if(PlayerPrefs.GetInt("First Time") == 1) {
				if(myAnimator != null) {
					myAnimator.enabled = false;
				}
				myImage.color = Color.white;
				return;
			}
			else if(isBrake) {
				gameObject.SetActive(false);
			}
		}		
	}

	void Update () {

	}

	public void isDown() {
		isPressed = true;
		blinked = true;

		if(PlayerPrefs.GetInt("First Time") == 1 || !(isAcce || isBrake))
		return;

		myAnimator.enabled = false;
		myImage.color = new Vector4(1,1,1,1);
	}
	
	public void isUp() {
		isPressed = false;
	}
}
