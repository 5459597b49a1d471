/*
 * Test helper that cycles the player through cars. Each Switch call parks every car under the
 * AllCarsContainer as active, kinematic and undriven, with the normal camera position. It then
 * hands the car at the new counter index to GameManager and the main camera's CarCameras, and
 * re-enables that car's physics and control. H calls Switch, and J copies the first entry into
 * slot 4.
 */
using UnityEngine;

public class SwitchCar : MonoBehaviour {

	public GameObject[] cars;
	private CarCameras cam;
	private AllCarsContainer carsContainer;
	private int counter;
	// Use this for initialization
	void Start () 
	{
		carsContainer = FindObjectOfType<AllCarsContainer>();
		cam = Camera.main.GetComponent<CarCameras>();
		// counter starts at 0, so this first call selects index 1.
		Switch();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.H))
		{
			Switch();
		}
		
		if(Input.GetKeyDown(KeyCode.J))
		{
			// After this, selecting index 4 picks the same object as index 0.
			cars[4] =cars[0];
		}
	}
	
	public void Switch()
	{
		// Incremented before the loop, so calls one, two and three select cars 1, 2 and 3; past the
		// last car it wraps to car 0.
		counter = (counter + 1) % cars.Length;
		for(int i =0; i < cars.Length; i++)
		{
			GameObject car = cars[i];
			car.transform.parent = carsContainer.gameObject.transform;
			car.SetActive(true);
			car.transform.localScale = Vector3.one;
			// Every car is reset first, so the previously driven car ends up frozen.
			car.GetComponent<Rigidbody>().isKinematic = true;
			car.GetComponent<VehicleControl>().enabled = false;
			car.GetComponent<Cars>().enabled = false;
			car.GetComponent<Cars>().currentCamPos = Cars.allCamPos.normal;
			if(i == counter)
			{
				GameObject myCar = cars[counter];
				myCar.transform.parent = carsContainer.gameObject.transform;
				myCar.SetActive(true);
				myCar.transform.localScale = Vector3.one;
				GameManager.gameManager.myCar = myCar.GetComponent<VehicleControl>();
				GameManager.gameManager.myCarRigidbody = myCar.GetComponent<Rigidbody>();
				// Only the selected car is left non-kinematic.
				GameManager.gameManager.myCarRigidbody.isKinematic = false;
				cam.target = myCar.transform;
				cam.targetRigidbody = myCar.GetComponent<Rigidbody>();
				cam.rigidbody = myCar.GetComponent<Rigidbody>();
				myCar.GetComponent<VehicleControl>().enabled = true;
				myCar.GetComponent<Cars>().enabled = true;
			}
		}
		print("Counter  " + counter);
	}
}
