/*
 * Charges a penalty when the player's car enters a red signal zone. A trigger with detect set
 * marks the TrafficDetector found from its detector object as red. A non-detect trigger that is
 * red deducts coins, shows a warning and checks for a loss. Enabling the object clears isRed.
 */
using UnityEngine;

public class TrafficDetector : MonoBehaviour
{
    public string InstructorMsg;
    bool causedDamage;
    [HideInInspector]
    public bool right;
    [HideInInspector]
    public bool left;
    string msg;
    public bool isRed;
    public bool detect;
    public GameObject detector;
    private string reason = "Don't break the traffic signal!";

    // Use this for initialization
    void Start()
    {
        causedDamage = false;
        // The warning text depends on which companion is selected.
        if (GameManager.gameManager.CompanionSelect.justin)
        {
            msg = "Breaking the signal will cost you a life!";

        }
        else
        {
            msg = "Oh no! You lose a life for breaking the signal!";

        }
    }

    void OnEnable()
    {
        isRed = false;
    }

    void OnTriggerEnter(Collider obj)
    {
        if (obj.tag == "Car")
        {
            if (detect)
            {
                // GetComponentInParent checks the detector object itself before searching its
                // parents.
                detector.GetComponentInParent<TrafficDetector>().isRed = true;
            }
            if (isRed)
            {
                // A detect trigger never charges itself, and the combo purchase exempts the player
                // from all of this.
                if (!detect && !GameConstants.ComboPurchased)
                {
                    Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, ScoreManager.GetCoinBalance() - RALVENIXGameConstants.TrafficSignalsCoinsPenalty);
                    UIManager.ui.ShowRewardPenaltyNotification(-RALVENIXGameConstants.TrafficSignalsCoinsPenalty, reason);
                    print("duducted from traffic collider " + obj.gameObject.name + " this name " + gameObject.name);
                    // Floors the balance at zero after the deduction: with 30 coins and a penalty
                    // of 50 it would read -20 and is reset to 0.
                    if (Prime31.P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE, 0) <= 0)
                    {
                        Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, 0);
                    }

                    GameConstants.signaldemage++;
                    GameManager.gameManager.notificationTime = 1;
                    UIManager.ui.ShowNotificationPanel(msg, false);
                    UIManager.ui.instructorFace.sprite = UIManager.ui.angryFace;
                    causedDamage = true;
                    UIManager.ui.UpdateDamage();
                    // This method reads currentDamage without changing it.
                    if (GameManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
                    {
                        GameManager.gameManager.currentGameState = GameManager.AllGameStates.GAMELOSE;
                    }
                }
            }
        }
    }
}
