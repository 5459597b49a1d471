/*
 * Works out a score fraction from the time used and the damage taken, once in Start, and only logs
 * it.
 */
using UnityEngine;

public class Caltime : MonoBehaviour {

	
	private int  timeRemaining;
	public int maxTimeInSeconds;
	public int currentDamage;
	public int besttime;

	void Start () {
		timeRemaining = maxTimeInSeconds - besttime;
		float ideal_time = 0;
		int total_time = maxTimeInSeconds;
		int time_diffrence = maxTimeInSeconds - timeRemaining;
		int total_damage_points = 3 -  currentDamage;
		// time_diffrence works back to besttime; with max 60, besttime 15 and damage 1 the result
		// is (1 − √0.25) / (1 + 0.35·2) = 0.5 / 1.7 ≈ 0.29.
		ideal_time = (1 - Mathf.Sqrt ((float)time_diffrence / total_time)) / (1 + 0.35f * (total_damage_points)); 
		Debug.Log ("ideal time:" + ideal_time);
	}

}
