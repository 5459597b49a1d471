/*
 * Shows a chapter entry as unlocked or locked in Start, based on a PlayerPrefs flag named by
 * playerprefs_name, and can show a toast for a set time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ChapterStatus : MonoBehaviour {

	public string playerprefs_name;
	public GameObject lockImage;
	public GameObject starImage;
	public GameObject toast;


	public Text[] lockcondition;

	public GameObject blip;
	public GameObject lockStatus;

	private int _totalstars;

	private int stars_required;
	private int Stars_achived;
	private bool isLicence;

	public GameObject lockStar;

	private bool endcoroutine;


	public int totalStarsForThisChapter = 60;

	void Start () {
		if (!isLicence) {
			
			// GetInt returns 0 for a missing key, so a chapter counts as unlocked only when the
			// stored value is exactly 1.
			if (PlayerPrefs.GetInt (playerprefs_name) == 1) {
				lockImage.SetActive (false);

				lockcondition[0].text = Stars_achived.ToString() + "/" +totalStarsForThisChapter;

				starImage.SetActive (true);

				if (lockStar != null) {
					lockStar.SetActive (false);
				}

				if (playerprefs_name == "unlockFree") {
					lockStatus.SetActive (false);
				}

			} else {
				lockImage.SetActive (true);
				starImage.SetActive (false);


				// The locked branch writes to both lockcondition[0] and lockcondition[1], so that
				// array needs at least two Texts.
				lockcondition [1].text = "NEED " + stars_required;
				lockcondition [0].text = stars_required.ToString ();

				if (lockStar != null) {
					lockStar.SetActive (true);
				}

			}
			toast.SetActive (false);
		} else {
			lockcondition[0].text = Stars_achived.ToString() + "/" +totalStarsForThisChapter;
		}
	}

	void OnEnable(){
	}

	/// <summary>
	/// endcoroutine stays true while the toast is shown; HideToast clears it and hides the toast
	/// early.
	/// </summary>
	IEnumerator showtoast(float time){
		toast.SetActive (true);
		endcoroutine = true;
		yield return new WaitForSeconds (time);
		toast.SetActive (false);
		endcoroutine = false;
		StopCoroutine ("showtoast");
	}
	public void HideToast(){
		endcoroutine = false;
		toast.SetActive (false);
	}
	
}
