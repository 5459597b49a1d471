/*
 * Follows the player's car by copying its position and rotation to the parent every frame. That
 * carries this trigger volume with the car, and Star-tagged markers inside it are collected into
 * stars. Every GameConstants.StarsRespawnTime seconds it picks a random marker and instantiates a
 * star near it. There are three slots, and a slot frees up once its star is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarSpawner : MonoBehaviour {

	public Transform target;
	public List<GameObject> stars;
	public GameObject starToSpawn;
	private GameObject[] spawnedStars;
	private GameObject lastStarSpawner;
	private float range = 3;
	// Use this for initialization
	void Start () 
	{
		// Three slots cap the number of live stars at three.
		spawnedStars = new GameObject[3];
		// The first call comes after one interval, then one every interval.
		InvokeRepeating("SpawnRandomStar", GameConstants.StarsRespawnTime, GameConstants.StarsRespawnTime);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Until a Car-tagged object is found, the frame returns before moving anything.
		if(target == null)
		{
			GameObject car = GameObject.FindGameObjectWithTag("Car");
			if(car != null)
				target = car.transform;
			return;
		}
		// The parent moves, so this object and its trigger follow the car along with it.
		transform.parent.position = target.position;
		transform.parent.eulerAngles = target.eulerAngles;
	}
	
	void SpawnRandomStar()
	{
		if(stars.Count == 0)
			return;
		int i = Random.Range(0, stars.Count);
		// Drawing the same marker as last time skips the whole tick rather than drawing again, so
		// one marker never gets two stars in a row.
		if(lastStarSpawner == stars[i])
			return;
		
		lastStarSpawner = stars[i];
		if(stars.Count > 0)
		{
			// Destroyed objects compare equal to null in Unity, so a picked-up or expired star
			// frees its slot.
			if(spawnedStars[0] == null)
			{
				// The star lands up to range (3) units off the marker on x and z and 1 unit above
				// it; a marker at (10,0,5) can give (12.1,1,3.4).
				spawnedStars[0] = Instantiate(starToSpawn, new Vector3(stars[i].transform.position.x + Random.Range(-range, range), stars[i].transform.position.y +1, stars[i].transform.position.z + Random.Range(-range, range)), Quaternion.identity);
			}
			else if(spawnedStars[1] == null)
			{
				spawnedStars[1] = Instantiate(starToSpawn, new Vector3(stars[i].transform.position.x + Random.Range(-range, range), stars[i].transform.position.y +1, stars[i].transform.position.z + Random.Range(-range, range)), Quaternion.identity);
			}
			else if(spawnedStars[2] == null)
			{
				spawnedStars[2] = Instantiate(starToSpawn, new Vector3(stars[i].transform.position.x + Random.Range(-range, range), stars[i].transform.position.y +1, stars[i].transform.position.z + Random.Range(-range, range)), Quaternion.identity);
			}
		}
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.tag == "Star")
		{
			stars.Add(col.gameObject);
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.tag == "Star")
		{
			stars.Remove(col.gameObject);
		}
	}
}
