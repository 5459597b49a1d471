/*
 * Moves this object over the player's car every frame while keeping its own height; in compass
 * mode it also copies the car's rotation.
 */
using UnityEngine;

public class CamFollw : MonoBehaviour {

	private Transform _target;
	public bool isCompass = false;

	// Use this for initialization
	void Start () {
		// GameManager.gameManager.myCar must already exist when Start runs.
		_target= GameManager.gameManager.myCar.transform;
	}
	
	// Update is called once per frame
	void LateUpdate () {
	// LateUpdate runs after the car has moved this frame, so the follow does not lag one frame
	// behind.
	if(!isCompass)
		{
		transform.position = new Vector3(_target.position.x,
		                                 transform.position.y,
		                                 _target.position.z);
		}
	else

	{
			transform.position = new Vector3(_target.position.x,
			                                 transform.position.y,
			                                 _target.position.z);

			transform.rotation = _target.rotation;

		}
	}
}
