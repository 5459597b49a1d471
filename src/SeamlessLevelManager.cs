/*
 * Trigger volume that streams scenes in and out as a car drives through it. Start loads the tunnel
 * scene additively if its root object is not already present. When a car enters, a fade trigger
 * saves the vehicle's pose and velocity and the main camera's pose in GameConstants, then reloads
 * the city scene and adds scene index 140. Otherwise the four flags act independently: they start
 * additive loads, or schedule unloads two seconds later.
 */
using UnityEngine;
using System.Collections;

public class SeamlessLevelManager : MonoBehaviour {
	
	public bool createCity;
	public bool createRoadSigns;
	public bool destroyCity;
	public bool destroyRoadSigns;
	
	public bool isFade;
	void Start()
	{
		if(GameObject.Find("HS_Tunnel_Part") == null)
		{
			Application.LoadLevelAdditiveAsync("HS_TunnelPart");
		}
			

	}
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Car")
		{

			if(isFade )
			{
				print(FindObjectOfType<VehicleControl>().transform.position);
				GameConstants.constants.keepPlayerStats = true;

				// The car's collider sits two levels below the vehicle root, so parent.parent is
				// the object whose pose and Rigidbody velocity are saved.
				GameConstants.constants.playerPos = col.transform.parent.parent.position;
				GameConstants.constants.playerRot = col.transform.parent.parent.eulerAngles;
				GameConstants.constants.cameraPos = Camera.main.transform.position;
				GameConstants.constants.cameraRot = Camera.main.transform.eulerAngles;
				GameConstants.constants.playerVelocity = col.transform.parent.parent.GetComponent<Rigidbody>().velocity;
				
				Application.LoadLevel("cityday");
				Application.LoadLevelAdditive(140);
				return;
			}
			
			if(createCity)
			{
				
				StartCoroutine("LoadCity");
				
				
			}
			if(createRoadSigns)
			{
				StartCoroutine("LoadRoadSigns");
			}
			if(destroyCity)
			{
				Invoke("DestroyCity",2);
			}
			if(destroyRoadSigns)
			{
				Invoke("DestroyRoadSigns",2);
			}
				
		}
	}
	
	void DestroyCity()
	{
		UnityEngine.SceneManagement.SceneManager.UnloadScene("cityday");
		CancelInvoke("DestroyCity");
		
	}
	
	void DestroyRoadSigns()
	{
			UnityEngine.SceneManagement.SceneManager.UnloadScene("roadsigns");
		
		CancelInvoke("DestroyRoadSigns");
	}
	
	IEnumerator LoadCity()
	{
		// Skipping the load when a City object exists stops a second trigger from adding another
		// copy of the scene.
		if(GameObject.Find("City") == null)
		{
				
			Application.LoadLevelAdditiveAsync("cityday");
		}
		yield return new WaitForSeconds(0.01f);
	}
	IEnumerator LoadRoadSigns()
	{
		
		if(GameObject.Find("RoadSigns") == null)
		{
			
			Application.LoadLevelAdditiveAsync("roadsigns");
		}
		yield return new WaitForSeconds(0.01f);
	}
}
