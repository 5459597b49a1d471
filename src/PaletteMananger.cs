/*
 * Puts the most recently awakened instance in a static field so other scripts can reach its
 * allPalettes array.
 */
using UnityEngine;

public class PaletteMananger : MonoBehaviour {
	public static PaletteMananger palette;
	public GameObject[] allPalettes ;

	// Use this for initialization
	void Awake () {
		palette = this ;
	}
	
	void Start(){
		
	}

	// Update is called once per frame
	void Update () {
	
	}
}
