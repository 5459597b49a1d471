/*
 * Keeps one audio holder with background, honk and blip clips alive across scene loads, destroys
 * any later copies, and calls UpdateAudio once at start.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {

	public static AudioManager aud;
	public AudioClip[] BGAudio;

	public AudioClip honkAudio;

	public AudioClip blipAudio;





	void Awake()
	{
		if (aud == null) {
			DontDestroyOnLoad(gameObject);
			aud = this;
		}
		else if(aud != this){
			Destroy(gameObject);
		}
	}
	// Use this for initialization
	void Start () {

		UpdateAudio();
	}
	
	// Update is called once per frame
	void Update () {

	
	}

	public static void UpdateAudio()
	{
	}
}
