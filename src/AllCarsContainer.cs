/*
 * Registers itself as the shared instance. On Awake it stacks every car in allCars at the first
 * car's position and rotation, raising each one by its entry in positionOffsets.
 */
using UnityEngine;

public class AllCarsContainer : MonoBehaviour {

	public static AllCarsContainer instance;
	public GameObject[] allCars;

	[HideInInspector]
	public float [] positionOffsets;

	void Awake()
	{
		instance = this;
		transform.localScale =  Vector3.one;
		positionOffsets = new float[]{
			0,
			0,
			0.13f,
			0.11f,
			0,
			0,
			0,
			0,
			0.13f,
			0,
			0
		};



		for (int i = 0; i <allCars.Length; i++) {

			float offset = positionOffsets[i];

			// For example, car 2 sits 0.13 units above car 0, while cars with offset 0 share car
			// 0's exact spot.
			allCars[i].transform.position = new Vector3(allCars[0].transform.position.x,allCars[0].transform.position.y+ offset,allCars[0].transform.position.z);

			allCars[i].transform.localEulerAngles = allCars[0].transform.localEulerAngles;




		}



	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
