/*
 * Drives a pedestrian's walk animation through the Animator's "walking" bool; other objects call
 * StartPedestrian and StopPedestrin. Touching a collider tagged "Stop" halts the animation and
 * disables the MoveForward and SmartPedestrian movement components.
 */
using UnityEngine;

public class PedestrianRoadSign : MonoBehaviour
{
	Animator animator;
	// Use this for initialization
	void Start()
	{
		animator = gameObject.GetComponent<Animator>();
		animator.SetBool("walking", false);
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}
	
	public void StartPedestrian()
	{
		animator.SetBool("walking", true);
	}
	
	public void StopPedestrin()
	{
		animator.SetBool("walking", false);
	}
	
	void OnTriggerEnter(Collider col)
	{
		print("pedestrian collided with " + col.gameObject.tag + " " + col.gameObject.name);
		if(col.gameObject.tag == "Stop")
		{
			StopPedestrin();
			gameObject.GetComponent<MoveForward>().enabled = false;
			gameObject.GetComponent<SmartPedestrian>().enabled = false;
		}
	}
}
