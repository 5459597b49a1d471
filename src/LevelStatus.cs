/*
 * Shows one level button's lock and stars. Start reads the level number from the button's
 * GameObject name and asks ScoreManager for its star count and unlock state, then calls Unlock or
 * Lock. An unlocked level with zero stars also gets its animation and scrolls the shared
 * LevelSelectContainer so that level is in view. The scroll offsets differ for career, night and
 * other modes.
 */
using UnityEngine;
using Prime31;
using System.Text.RegularExpressions;
using UnityEngine.UI;

public class LevelStatus : MonoBehaviour {

    protected int stars;                	// level´s star count
    public GameObject[] star;               // star objects
    public GameObject LockImg;              // lock object
    public Sprite StarON;               // star on sprite
    public Sprite StarOff;               // star off sprite

	private int CurrentLevelNumber;

	// Use this for initialization
	void Start () {
        // The number is the digits directly after the leading run of letters and underscores; for
        // example, "Button7" gives "7". The name must have digits there, or the conversions below
        // fail.
        Regex regex = new Regex("(?<Alpha>[a-zA-Z_]*)(?<Numeric>[0-9]*)");
        Match match = regex.Match(this.gameObject.name);
        string levelNumber = match.Groups["Numeric"].Value;

        // The button must have a direct child named "lock".
        LockImg = this.transform.FindChild("lock").gameObject;

        // STARS
        stars = ScoreManager.GetStarsFor(System.Convert.ToInt16(levelNumber));

		CurrentLevelNumber = System.Convert.ToInt16(levelNumber);

        // LOCK
        if (ScoreManager.IsLevelUnlocked(System.Convert.ToInt16(levelNumber)))
            Unlock();
        else
            Lock();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    /// <summary>
    /// Makes the button usable, hides the lock and shows all three star slots, then fills them by
    /// star count. A count outside 0 to 3 leaves the sprites as they were.
    /// </summary>
    void Unlock()
    {
        this.GetComponent<Button>().interactable = true;

        if (LockImg != null)
        {
            LockImg.SetActive(false);
        }

        star[0].SetActive(true);
        star[1].SetActive(true);
        star[2].SetActive(true);

        switch (stars)
        {
            // Zero stars on an unlocked level marks it as the one to play next. If several buttons
            // qualify, the last Start to run sets the scroll position.
            case 0:
                star[0].GetComponent<Image>().sprite = StarOff;
                star[1].GetComponent<Image>().sprite = StarOff;
                star[2].GetComponent<Image>().sprite = StarOff;
                this.GetComponent<Animator>().enabled = true;
				if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.CAREER) {
					// Levels 5 to 45 shift 90 units left per level past 4. Career level 10 gives
					// 1925 − 6 × 90 = 1385; levels up to 4 sit at 1925 and 46 and up at −1925.
					if (CurrentLevelNumber > 4 && CurrentLevelNumber < 46) {
						GameObject.Find ("LevelSelectContainer").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (1925 - ((CurrentLevelNumber - 4) * 90), (-10) - 0, 0f);
					} else if (CurrentLevelNumber <= 4) {
						GameObject.Find ("LevelSelectContainer").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (1925, (-10) - 0, 0f);
					} else if (CurrentLevelNumber > 45) {
						GameObject.Find ("LevelSelectContainer").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-1925, (-10) - 0, 0f);
					}
				} else {
					// Other modes use 812 with y at 20; level 10 gives 812 − 540 = 272.
					if (CurrentLevelNumber > 4 && CurrentLevelNumber < 46) {
						GameObject.Find ("LevelSelectContainer").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (812 - ((CurrentLevelNumber - 4) * 90), (-10) + 30, 0f);
					} else if (CurrentLevelNumber <= 4) {
						GameObject.Find ("LevelSelectContainer").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (812, (-10) + 30, 0f);
					} else if (CurrentLevelNumber > 45) {
						GameObject.Find ("LevelSelectContainer").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-812, (-10) + 30, 0f);
					}

					// In NIGHT this runs after the block above and overwrites its position,
					// lowering y to 10.
					if (RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.NIGHT) {
						
					if (CurrentLevelNumber > 4 && CurrentLevelNumber < 46) {
						GameObject.Find ("LevelSelectContainer").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (812 - ((CurrentLevelNumber - 4) * 90), (-10) + 20, 0f);
					} else if (CurrentLevelNumber <= 4) {
						GameObject.Find ("LevelSelectContainer").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (812, (-10) + 20, 0f);
					} else if (CurrentLevelNumber > 45) {
						GameObject.Find ("LevelSelectContainer").GetComponent<RectTransform> ().anchoredPosition = new Vector3 (-812, (-10) + 20, 0f);
					}
				}
				}
                break;
            case 1:
                // Completed levels stop animating and get a dark translucent tint.
                star[0].GetComponent<Image>().sprite = StarON;
                star[1].GetComponent<Image>().sprite = StarOff;
                star[2].GetComponent<Image>().sprite = StarOff;
                this.GetComponent<Animator>().enabled = false;
                this.GetComponent<Image>().color = new Color(0, 0, 0, 0.58f);
                break;
            case 2:
                star[0].GetComponent<Image>().sprite = StarON;
                star[1].GetComponent<Image>().sprite = StarON;
                star[2].GetComponent<Image>().sprite = StarOff;
                this.GetComponent<Animator>().enabled = false;
                this.GetComponent<Image>().color = new Color(0, 0, 0, 0.58f);
                break;
            case 3:
                star[0].GetComponent<Image>().sprite = StarON;
                star[1].GetComponent<Image>().sprite = StarON;
                star[2].GetComponent<Image>().sprite = StarON;
                this.GetComponent<Animator>().enabled = false;
                this.GetComponent<Image>().color = new Color(0, 0, 0, 0.58f);
                break;
        }
    }
    
    /// <summary>
    /// Hides the stars, shows the lock if present, and dims and disables the button.
    /// </summary>
    void Lock()
    {
        if (LockImg != null)
        {
            LockImg.SetActive(true);
        }

        this.GetComponent<Button>().interactable = false;
        this.GetComponent<Animator>().enabled = false;
        this.GetComponent<Image>().color = new Color(0, 0, 0, 0.58f);
        star[0].SetActive(false);
        star[1].SetActive(false);
        star[2].SetActive(false);
    }
}
