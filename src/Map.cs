/*
 * Keeps a minimap camera over the car's x and z at the camera's own height, and holds the player
 * marker flat with only its yaw free.
 */
using UnityEngine;

public class Map : MonoBehaviour {

	public Transform playerMark;
	public Transform playerCam;
	private Transform player;

	void Start(){
		player = FindObjectOfType<VehicleControl> ().transform;
	}

	void Update(){
		if (player != null) {
			playerCam.transform.position = new Vector3 (player.position.x,playerCam.transform.position.y,player.position.z);
			playerMark.transform.eulerAngles = new Vector3 (90, playerMark.transform.eulerAngles.y, 0);
		}
	}
}
