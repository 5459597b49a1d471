/*
 * Warns the first time the player's car enters this trigger facing the wrong way, judged by its
 * yaw. causeDamage takes one life unless the combo purchase exempts the player, and ends the game
 * at zero when no revive is active.
 */
using UnityEngine;

public class WrongSide : MonoBehaviour
{

    public string msg;
    private bool isMsgShowed = false;


    void OnTriggerEnter(Collider obj)
    {
        if (obj.tag == "Car" && !isMsgShowed)
        {
            Debug.Log("local angle of the vehicle" + obj.transform.rotation.y);
            // A yaw above 180 degrees counts as the right side. A yaw of 90 counts as wrong and
            // shows the message, which then never shows again.
            if (obj.transform.eulerAngles.y > 180.0f)
            {
                Debug.Log("right side");
            }
            else
            {
                Debug.Log("wrong side");
                isMsgShowed = true;
                GameManager.gameManager.notificationTime = 2;
                UIManager.ui.ShowNotificationPanel(msg, false);
                UIManager.ui.instructorFace.sprite = UIManager.ui.angryFace;
            }
        }

    }

    void causeDamage()
    {
        if (GameConstants.ComboPurchased)
        {
            return;
        }
        print("Wrong Side");
        GameManager.gameManager.currentDamage--;
        UIManager.ui.UpdateDamage();
        if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
        {
            GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
        }
    }
}
