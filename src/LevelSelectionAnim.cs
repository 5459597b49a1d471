/*
 * Pages through an array of level-select panels with slide animations. When the object is enabled,
 * it reads a saved panel index from PlayerPrefs, choosing the key by the first location flag that
 * is set, and opens that panel. The left and right buttons then step panelNum and call OpenPanel.
 * OpenPanel starts the slide and HidePanel finishes it after 0.3 seconds. Until then the static
 * canSwitch flag, shared by every instance, blocks any new switch, and buttonEnable greys out an
 * arrow that would step past either end of the array.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectionAnim : MonoBehaviour
{
    public GameObject[] panels;
    /// <summary>
    /// Index of the panel now shown. OpenPanel compares against it to choose a slide direction, and
    /// it keeps its value across disable and enable.
    /// </summary>
    private int currentPanel;
    public Button left;
    public Button right;
    /// <summary>
    /// Cleared by OpenPanel when a slide starts and set again by HidePanel. Because it is static,
    /// one switching panel set blocks switching in all others.
    /// </summary>
    public static bool canSwitch = true;
    public static bool swipeenable;
    public int panelNum;
    public bool isBasement, isCartest, isCity, isSnow, isRain, isRoadSigns,isNewCity1,isNewCity2,isNewCity3;

    void Start()
    {
    }

    void OnEnable()
    {
        Time.timeScale = 1;
        // A switch cut short when the screen was last hidden never reset the flag.
        canSwitch = true;
        // The flags are tested in this order and only the first true one picks the key; with none
        // set, the plain "status" key is used. The stored index must lie inside panels.
        if (isBasement)
        {
            // OpenPanel runs before panelNum is written, but buttonEnable reads currentPanel
            // rather than panelNum, so the arrows are still correct.
            OpenPanel(PlayerPrefs.GetInt("status2", 0));

            panelNum = PlayerPrefs.GetInt("status2");
        }
        else
            if (isCartest)
            {
                OpenPanel(PlayerPrefs.GetInt("status3", 0));

                panelNum = PlayerPrefs.GetInt("status3");
            }
            else
                if (isCity)
                {
                    OpenPanel(PlayerPrefs.GetInt("status4", 0));

                    panelNum = PlayerPrefs.GetInt("status4");
                }

                else
                    if (isSnow)
                    {
                        OpenPanel(PlayerPrefs.GetInt("status5", 0));

                        panelNum = PlayerPrefs.GetInt("status5");
                    }
                    else
                        if (isRain)
                        {
                            OpenPanel(PlayerPrefs.GetInt("status6", 0));

                            panelNum = PlayerPrefs.GetInt("status6");
                        }
                        else
                            if (isRoadSigns)
                            {
                                OpenPanel(PlayerPrefs.GetInt("status7", 0));

                                panelNum = PlayerPrefs.GetInt("status7");
                            }
                            else if (isNewCity1)
                            {
                                OpenPanel(PlayerPrefs.GetInt("status8", 0));

                                panelNum = PlayerPrefs.GetInt("status8");
                            }
                            else if (isNewCity2)
                            {
                                OpenPanel(PlayerPrefs.GetInt("status9", 0));

                                panelNum = PlayerPrefs.GetInt("status9");
                            }
                            else if(isNewCity3)
                            {
                                OpenPanel(PlayerPrefs.GetInt("status10", 0));

                                panelNum = PlayerPrefs.GetInt("status10");
                            }
                            else
                            {
                                OpenPanel(PlayerPrefs.GetInt("status", 0));

                                panelNum = PlayerPrefs.GetInt("status");
                            }
    }

    public void Leftbutton()
    {
        // Ignored while a slide is running, so panelNum never moves ahead of the panel actually
        // shown.
        if (panelNum > 0 && canSwitch)
        {
            panelNum--;
            OpenPanel(panelNum);
        }
    }

    public void RightBtn()
    {
        // Example with four panels: panelNum 2 passes (2 < 3) and becomes 3. At 3 the test fails
        // and nothing happens.
        if (panelNum < panels.Length - 1 && canSwitch)
        {
            panelNum++;
            Debug.Log("next panel");
            OpenPanel(panelNum);
        }
    }

    public void buttonEnable()
    {
        if (currentPanel == 0)
        {
            right.interactable = true;
            left.interactable = false;
        }
        else
            if (currentPanel == panels.Length - 1)
            {
                right.interactable = false;
                left.interactable = true;
            }
            else
            {
                right.interactable = true;
                left.interactable = true;
            }
    }


    public void OpenPanel(int n)
    {
        string anim1 = "slideInLeft", anim2 = "SlideOutRight";
        // Reopening the panel already shown skips the animation but still refreshes the arrows.
        if (currentPanel != n)
        {
            if (canSwitch)
            {
                canSwitch = false;
                // Moving to a higher index slides the new panel in from the right and the old one
                // out to the left. A lower index keeps the defaults set above.
                if (n > currentPanel)
                {
                    anim1 = "slideInRight";
                    anim2 = "slideOutLeft";
                }
                // The target must be active before its Animator can play.
                panels[n].SetActive(true);
                panels[currentPanel].GetComponent<Animator>().Play(anim2);
                panels[n].GetComponent<Animator>().Play(anim1);
                StartCoroutine(HidePanel(currentPanel));
                // HidePanel received the old index as its argument, so updating currentPanel here
                // does not change which panel it hides.
                currentPanel = n;
            }
        }
        buttonEnable();
    }

    IEnumerator HidePanel(int n)
    {
        // Gives the slide animations 0.3 seconds before the old panel is deactivated and switching
        // is allowed again.
        yield return new WaitForSeconds(0.3f);
        swipeenable = true;
        panels[n].SetActive(false);
        canSwitch = true;
    }
}
