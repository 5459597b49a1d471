/*
 * Runs a one-time headlight tutorial popup. Each UpdateText call advances a counter that rewrites
 * the prompt in both text fields, and UpdateNightTutorial shows panel1 for left-hand drive and panel2
 * otherwise. Completion is stored in player prefs, so on later runs the object disables itself at
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class NightTutorial : MonoBehaviour {

	public Image instructorImage ;
	public Image instructorImage2 ;
	public Text instructionsText ;
	public Text instructionsText2 ;
	public RectTransform bgImage;
	public RectTransform notification;

	public GameObject panel1;
	public GameObject panel2;

	/// <summary>
	/// Stored through PlayerPrefsX and saved as soon as it is set, so completion survives quitting
	/// the app.
	/// </summary>
	public static bool nightTutorialDone{
		get { return PlayerPrefsX.GetBool ("nightTutorialDone", false);}
		set { PlayerPrefsX.SetBool ("nightTutorialDone", value);PlayerPrefs.Save();}
	}

	private int textCounter ; 

	void Start () {

		// Disabling the object here does not stop Start, so the opening prompt is still written to
		// both texts.
		if(nightTutorialDone){
			gameObject.SetActive(false);
        }

		instructionsText.text = "NIGHT DRIVING WILL BE DIFFICULT WITHOUT HEADLIGHTS!\nPLEASE SWITCH THEM ON NOW." ;
		instructionsText2.text = "NIGHT DRIVING WILL BE DIFFICULT WITHOUT HEADLIGHTS!\nPLEASE SWITCH THEM ON NOW." ;
	}

	public void UpdateNightTutorial()
	{
		if(GameManager.gameManager != null)
		{
			if(GameManager.gameManager.currentDrive == GameManager.allDrives.LEFT_HAND) 
			{
				panel1.SetActive(true);
				panel2.SetActive(false);
			}
			else 
			{
				panel1.SetActive(false);
				panel2.SetActive(true);
			}

		}
	}


	public void HidePopUp() {
		print("hiding.......");
		panel1.SetActive(false);
		panel2.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
	
		if(UIManager.ui != null)
		{
			instructorImage.sprite = UIManager.ui.happyFace ;
			instructorImage2.sprite = UIManager.ui.happyFace ;
		}
	}

	/// <summary>
	/// Needs a texture of this name under a Resources folder; otherwise texture is null and reading
	/// its width throws.
	/// </summary>
	public Sprite GetSpriteFromResources(string name){
		Texture2D texture = Resources.Load(name) as Texture2D;
		Sprite newSprite =  Sprite.Create(texture, new Rect(0,0,texture.width,texture.height),
			new Vector2(0.5f,0.5f),100.0f);
		return newSprite;
	}

	public void UpdateText(){

		UpdateNightTutorial();
		
		textCounter ++ ;
		// The stages run in order: the first call asks for high beam, the second praises the
		// player and hides the object after 4 seconds, storing the done flag, and a third or later
		// call hides it and stores the flag at once.
		if(textCounter == 1)
		{
			instructionsText.text = "GREAT! NOW TAP AGAIN TO SHIFT TO HIGH BEAM LIGHTS." ;
			instructionsText2.text = "GREAT! NOW TAP AGAIN TO SHIFT TO HIGH BEAM LIGHTS." ;
		}
		else if(textCounter == 2)
		{
			Invoke("HideNotification",4f);

			instructionsText.text = "WELL DONE!\nDRIVE SAFELY!" ;
			instructionsText2.text = "WELL DONE!\nDRIVE SAFELY!" ;
		}
		else if(textCounter>2) {
			gameObject.SetActive(false);
			nightTutorialDone = true;

		}
	}

	void HideNotification(){
		gameObject.SetActive (false) ;
		nightTutorialDone = true;
	}
}
