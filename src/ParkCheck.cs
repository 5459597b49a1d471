/*
 * Several ParkCheck triggers under one MainParker share its checks counter, which rises when the
 * car enters a trigger and falls when it leaves. In normal mode, all four being occupied starts
 * speed polling; in checkpoint mode, the first entry starts fullParked.
 */
using UnityEngine;
using System.Collections;

public class ParkCheck : MonoBehaviour {
	private MainParker mp;
	private Rigidbody r;
	/// <summary>
	/// Static, so every ParkCheck shares it, and each Start resets it to zero. Only the first
	/// obstacle entry schedules AIwin, 1.8 seconds later.
	/// </summary>
	public static int count = 0;
	public bool checkForAi;

	void Start () {
		mp = gameObject.GetComponentInParent<MainParker>();
		count = 0;
	}
	void OnTriggerEnter(Collider c){
		if(c.gameObject.tag == "Car")
		{	
			if(r == null){ r = c.gameObject.GetComponentInParent<Rigidbody>(); }

			mp.checks ++;
			if(mp.checks == 4 && !mp._checkpoint)
			 {
				StopCoroutine("CheckVelo");
				StartCoroutine("CheckVelo", r);
			}
			
		    else if(mp.checks == 1 && mp._checkpoint) {
				StartCoroutine(mp.fullParked());
			}
		}
		
		else if(c.gameObject.tag == "Obstacles" && checkForAi){
            count++;
			Debug.Log("entered AI:" + count);
			if(count == 1)
			{
			StartCoroutine(_AIWon());
			}
		}
	}
	
	
	void OnTriggerStay(Collider obj)
	{
		if(obj.gameObject.tag=="Car" && !mp._checkpoint)
		{
			Debug.Log("Hello MOTO");
			transform.parent.GetComponent<MainParker>().SingleColliderPark();
		}
	}

	/// <summary>
	/// Reschedules itself every 0.1 seconds while checks stays at 4, and sets noVelo once the speed
	/// drops below 0.4.
	/// </summary>
	IEnumerator CheckVelo(Rigidbody r){
		if(mp.checks == 4){
			if(r.velocity.magnitude < 0.4f){
				mp.noVelo = true;
			}
			yield return new WaitForSeconds(0.1f);
			StartCoroutine("CheckVelo", r);
		}
	}

	void OnTriggerExit(Collider c){
		if(c.gameObject.tag == "Car")
		{
			mp.checks --;
		}
	}
	IEnumerator _AIWon(){
		yield return new WaitForSeconds(1.8f);
		mp.AIwin();
	}
}
