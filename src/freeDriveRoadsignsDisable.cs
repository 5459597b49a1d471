/*
 * Deactivates its own object once, at start, when the game manager reports free-drive mode.
 */
using UnityEngine;

public class freeDriveRoadsignsDisable : MonoBehaviour {
    // Use this for initialization
    void Start () {
        if(GameManager.gameManager.isFreeMode==true)
        {
            this.gameObject.SetActive(false);
        }
    }
	
    // Update is called once per frame
    void Update () {
		
	}
}
