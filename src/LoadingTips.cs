/*
 * Fills a loading screen with a random tip for the current chapter mode, and animates a rough
 * loading percentage until the object is destroyed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingTips : MonoBehaviour {

	private string[] tips;

	private int lastTip;

	public Text loadingPercentage;

	private int loadingInt = 0;

	public GameObject okButton;

	public Image signImage;
	public Text signText;

	public Sprite[] signImages;
	public string[] signTexts;

	public Sprite[] signImages_Academy;
	public string[] signTexts_Academy;
	public Sprite[] signImages_Challenges;
	public string[] signTexts_Challenges;
	public Sprite[] signImages_Night;
	public string[] signTexts_Night;

	// a reference to the child.
	public Text header;

	void Awake()
	{
		//To show the current tip
		if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.ACADEMY)
		{
			header.gameObject.SetActive (false);
			// Random.Range with integers excludes the maximum, so i always indexes the images
			// array; the matching texts array must be at least as long.
			int i = Random.Range (0, signImages_Academy.Length);
			signImage.sprite = signImages_Academy [i];
			signText.text = signTexts_Academy [i];
		}
		else if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.CHALLENGES) {
			int i = Random.Range (0, signImages_Challenges.Length);

			// Tips 0 to 10 hide the header and later ones show it; Academy always hides it, and
			// other modes change nothing.
			if(i <= 10){
				header.gameObject.SetActive (false);
			}else{
				header.gameObject.SetActive(true);
			}

			signImage.sprite = signImages_Challenges [i];
			signText.text = signTexts_Challenges [i];
		} 
		else if(RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.NIGHT){
			int i = Random.Range (0, signImages_Night.Length);

			if(i <= 10){
				header.gameObject.SetActive (false);
			}else{
				header.gameObject.SetActive(true);
			}

			signImage.sprite = signImages_Night [i];
			signText.text = signTexts_Night [i];
		}
	}


	// Use this for initialization
	IEnumerator Start () {
		// Each pass adds 10 to 29 and then restarts itself after 0.6 s; once the value reaches 75
		// it is pinned at 100. For example, 20, 45 and 70 are followed by 70 + 15, which shows as
		// 100.
		loadingInt = loadingInt + Random.Range (10, 30);

		if (loadingInt >= 75) {
			loadingInt = 100;
		}

		loadingPercentage.text = "LOADING..." + loadingInt.ToString ()  + "%";


		yield return new WaitForSeconds(0.6f);

		StartCoroutine (Start());

	}

	void ShowOk(){

		Debug.Log("--------------------------------loading ended");

		Destroy (gameObject.transform.parent.gameObject);

		CancelInvoke ("ShowOk");
	}

}
