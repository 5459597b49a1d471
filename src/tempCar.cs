/*
 * Removes its own object five seconds after it starts.
 */
using UnityEngine;

public class tempCar : MonoBehaviour {
    // Use this for initialization
    void Start () {
        Destroy(this.gameObject, 5);
    }
	
    // Update is called once per frame
    void Update () {
		
	}
}
