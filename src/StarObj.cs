/*
 * Lowers the object at moveSpeed units per second until a downward raycast hits something within
 * starSpawnHeightFromGround. Only then is the star visual myStar shown, and it hides again
 * whenever the ground is lost.
 */
using UnityEngine;

public class StarObj : MonoBehaviour 
{
	public GameObject myStar;
	float starSpawnHeightFromGround = 1.0f;
	int moveSpeed = 1;
	
	void Awake()
	{
		// The visual stays hidden until the first ground hit.
		myStar.SetActive(false);
	}	

	void FixedUpdate () 
	{
		// TransformDirection makes down local, so a tilted object casts along its own down axis.
		Vector3 fwd = transform.TransformDirection(Vector3.down);
		if (Physics.Raycast (transform.position, fwd, starSpawnHeightFromGround))
			myStar.SetActive (true);		
		else
		{
			transform.Translate(Vector3.down * moveSpeed * Time.deltaTime);
			myStar.SetActive(false);
		}
			
	}

	public void DestroyThisStar()
	{
		Destroy(gameObject);
	}
}
