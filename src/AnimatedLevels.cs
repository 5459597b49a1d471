/*
 * Each time the object is enabled, it hides every child not named "Image", then shows them again
 * one by one in child order, 0.06 seconds apart, so the level buttons appear in sequence.
 */
using UnityEngine;
using System.Collections;

public class AnimatedLevels : MonoBehaviour {
	GameObject [] levels = new GameObject[10];



	// Use this for initialization
	void Start () 
	{

	}


	void OnEnable()
	{
		int count = 0;
		foreach(Transform t in transform)
		{
			if(t.gameObject.name!="Image")
			{
		levels[count] = t.gameObject;
				t.gameObject.SetActive(false);

			count++;
			}

		}

		StartCoroutine("ActivateLevels");



	}

	// Update is called once per frame
	void Update () {
	
	}



	IEnumerator ActivateLevels()
	{
	for (int i = 0; i < levels.Length; i++) {
			yield return new WaitForSeconds(0.06f);
			levels[i].SetActive(true);
		}

	}
}
