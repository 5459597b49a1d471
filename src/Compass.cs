/*
 * Turns an arrow toward the current parking spot, or toward its CheckPoint child when one exists,
 * and eases it only around the vertical axis each frame.
 */
using UnityEngine.UI;
using UnityEngine;

public class Compass : MonoBehaviour {

	public Transform target;
	private Vector3 t;
	public CarCameras cam;




	public Text distance;
	private float _distance;

	// Use this for initialization
	void Start () {
		// Fixed placement and 1.5× scale relative to the parent.
		transform.localPosition = new Vector3 (0,0.47f,1.885f);
		transform.localScale = new Vector3 (1, 1, 1) * 1.5f;
	}

	 
	// Update is called once per frame
	void Update () {
		Transform _target = GameManager.gameManager.currentParkingspot.transform;

		if (GameManager.gameManager.currentParkingspot.GetComponent<MainParker> ().myCheckPoint != null) {
			_target = GameManager.gameManager.currentParkingspot.GetComponent<MainParker> ().myCheckPoint.transform;
		}
		// Aims above the target by a tenth of the last measured distance, so at 20 m it aims 2
		// units up.
		Vector3 targetVector = new Vector3 (_target.position.x, _target.position.y + (_distance/10), _target.position.z);
		transform.LookAt (targetVector);

		Vector3 targetPostition = _target.position;
		targetPostition.y = this.transform.position.y;
		Quaternion rotation = Quaternion.LookRotation (targetPostition - transform.position);
		transform.rotation = Quaternion.Slerp (transform.rotation, rotation, 5f * Time.deltaTime);
		// Zeroing local pitch and roll leaves only the eased yaw.
		transform.localEulerAngles = new Vector3 (0,  transform.localEulerAngles.y, 0);

		if (distance != null) {
			// The distance runs from the car to the spot itself, not its checkpoint. It is
			// refreshed only when a distance Text is assigned and sets the aim height on the next
			// frame.
			_distance = Vector3.Distance (GameManager.gameManager.myCar.transform.position ,GameManager.gameManager.currentParkingspot.transform.position);

			if (UIManager.ui != null && UIManager.ui.distanceText != null) {
				UIManager.ui.distanceText.text = string.Empty;
			}
		}
	}
}
