/*
 * Splash scene: caps the frame rate at 30, waits two seconds, then loads the "Chapters" scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Introduction : MonoBehaviour
{

	// Use this for initialization
	IEnumerator Start()
	{
		Application.targetFrameRate = 30;
		yield return new WaitForSeconds(2.0f);		
		Application.LoadLevel("Chapters");
	}

	// Update is called once per frame
	void Update()
	{

	}
}
