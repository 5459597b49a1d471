/*
 * Trigger zone that switches weather when a Car-tagged collider enters. start sets emit to true on
 * every particle system held by the scene's WeatherParticles, and stop sets it to false. With both
 * flags set, stop runs second and wins.
 */
using UnityEngine;

public class StartStopParticles : MonoBehaviour 
{
	public bool start, stop;
	private WeatherParticles particles;
	// Use this for initialization
	void Start ()
	{
		// Takes the first WeatherParticles found, once, at start.
		particles = FindObjectOfType<WeatherParticles>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.tag == "Car")
		{
			if(start)
			{
				for(int i=0;i<particles.myParticles.Length; i++)
				{
					particles.myParticles[i].emit = true;
				}
			}
			if(stop)
			{
				for(int i=0;i<particles.myParticles.Length; i++)
				{
					particles.myParticles[i].emit = false;
				}
			}
		}

	}
}
