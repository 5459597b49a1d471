/*
 * Spinning collectible key: touching a "Car"-tagged collider stores "key" plus myNumber as 1 in
 * PlayerPrefs, and keys already stored are removed on Start.
 */
using UnityEngine;

public class Key : MonoBehaviour {

	public int myNumber;

	public float speed = 10.0f;

	// Use this for initialization
	void Start () {
		if(PlayerPrefs.GetInt("key"+myNumber) == 1)
		{
			Destroy(gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {

		transform.Rotate(Vector3.up * speed * Time.deltaTime);
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Car")
		{
			print ("collision");
			PlayerPrefs.SetInt("key"+myNumber, 1);
			PlayerPrefs.Save();

			Destroy(gameObject);
		}
	}
}
