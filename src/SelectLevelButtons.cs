/*
 * Level select button that parses its GameObject name as its level number and reads the saved
 * PlayerPrefs value "Level" plus that number to set its look. Clicking it loads the Loading scene
 * additively.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelButtons : MonoBehaviour {
	
	public Sprite star;
	public Sprite noStar;
	public Sprite lockIcon;
	
	public Image star1;
	public Image star2;
	public Image star3;
	
	public GameObject locksprite;
	public GameObject text;
	
	Animator _anim;
	
	Button thisButton;
	
	public bool isNight;
	
	[HideInInspector]
	public int myButtonNumber = 1;
	
	private void TaskOnClick()
	{
		Application.LoadLevelAdditive("Loading");

	}
	
	void Start ()
	{
		Button btn = this.GetComponent<Button>();
		btn.onClick.AddListener(TaskOnClick);
		// Convert.ToInt16 throws a FormatException when the object's name is not a number.
		myButtonNumber = System.Convert.ToInt16(gameObject.name);
		_anim = GetComponent<Animator>();
		
		// A stored 0 means locked, except for level 1, which stays playable. A locked button hides
		// its stars and text and shows the lock.
		if(PlayerPrefs.GetInt("Level"+myButtonNumber) == 0 && myButtonNumber != 1)
		{
			GetComponent<Button>().interactable = false;
			star2.gameObject.SetActive(false);
			star1.gameObject.SetActive(false);
			star3.gameObject.SetActive(false);
			text.SetActive(false);
			locksprite.SetActive(true);
		}else{
			locksprite.SetActive(false);
			
		}
		
		
		// Stars shown equal the stored value minus one, so 4 fills three stars and 2 fills one. A
		// value of 1 means unlocked but not yet starred, and plays the pingpong animation.
		if(PlayerPrefs.GetInt("Level"+myButtonNumber) == 4)
		{
			star1.sprite = star;
			star2.sprite = star;
			star3.sprite = star;
			text.SetActive(true);
			locksprite.SetActive(false);
			
		}else if(PlayerPrefs.GetInt("Level"+myButtonNumber) == 3)
		{
			star1.sprite = star;
			star2.sprite = star;
			text.SetActive(true);
			locksprite.SetActive(false);
			
		}else if(PlayerPrefs.GetInt("Level"+myButtonNumber) ==2)
		{
			
			star1.sprite = star;
			text.SetActive(true);
			locksprite.SetActive(false);
			
		}else if(PlayerPrefs.GetInt("Level"+myButtonNumber) ==1)
		{
			_anim.Play("pingpong");
		}
		
		
		
	}
	void OnEnable()
	{
		_anim = GetComponent<Animator>();
		// Parsed again because OnEnable runs before Start and again each time the button is
		// re-enabled.
		myButtonNumber = System.Convert.ToInt16(gameObject.name);

		if(PlayerPrefs.GetInt("Level"+myButtonNumber) == 1)
		{
			_anim.Play("pingpong");
		}
	}
	
}
