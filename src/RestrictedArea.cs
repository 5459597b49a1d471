/*
 * Reacts to the player's car at a restricted spot in two ways. Touching its solid collider only
 * shows a fixed notice. Entering its trigger either warns once and hides related objects, or, when
 * signalDodge is set, costs a life on each entry.
 */
using UnityEngine;

public class RestrictedArea : MonoBehaviour
{
    public string msg;
    public GameObject[] relatedObj;
    public bool msgDisplayed;
    public bool signalDodge;

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Car")
        {
            UIManager.ui.ShowNotificationPanel("That Area Is Restricted.Sorry", false);
            UIManager.ui.instructorFace.sprite = UIManager.ui.happyFace;
        }
    }

    void OnTriggerEnter(Collider obj)
    {
        // Without signalDodge, msgDisplayed limits the warning to the first entry, and this class
        // never resets it.
        if (!signalDodge)
        {
            if (obj.tag == "Car" && !msgDisplayed)
            {
                msgDisplayed = true;
                for (int i = 0; i < relatedObj.Length; i++)
                {
                    relatedObj[i].SetActive(false);
                }
                // Keeps this warning on screen for 5, longer than the 1 used for the life-loss
                // notice below.
                GameManager.gameManager.notificationTime = 5;
                UIManager.ui.ShowNotificationPanel(msg, false);
                UIManager.ui.instructorFace.sprite = UIManager.ui.angryFace;
            }
        }
        else
        {
            // With signalDodge there is no once-only guard: every entry costs a life unless the
            // combo purchase exempts the player. Reaching zero with no revive switches the game to
            // the lose state.
            if (obj.tag == "Car")
            {
                if (GameConstants.ComboPurchased)
                {
                    return;
                }
                print("other Object Name " + obj.gameObject.name);
                GameManager.gameManager.currentDamage--;
                GameConstants.signaldemage++;
                GameManager.gameManager.notificationTime = 1;
                UIManager.ui.ShowNotificationPanel("Breaking the signal will cost you a life!", false);
                UIManager.ui.instructorFace.sprite = UIManager.ui.angryFace;
                UIManager.ui.UpdateDamage();
                if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
                {
                    GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
                }
            }
        }
    }
}
