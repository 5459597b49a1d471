/*
 * Gives four garage models a matching random colour on start. It draws one index and puts the
 * material at that index in each garage's own list into the first material slot of that garage's
 * renderer.
 */
using UnityEngine;

public class GarageColors : MonoBehaviour
{

	public GameObject garage1;
	public GameObject garage2;
	public GameObject garage3;
	public GameObject garage4;

	public Material[] garage1Colors;
	public Material[] garage2Colors;
	public Material[] garage3Colors;
	public Material[] garage4Colors;

	// Use this for initialization
	void Start()
	{
		// The index is drawn from garage1Colors only, so the other three arrays must be at least
		// as long or the lookups below throw.
		int colorIndex = Random.Range(0, garage1Colors.Length);

		Material[] garage1Materials = garage1.GetComponent<Renderer>().materials;
		garage1Materials[0] = garage1Colors[colorIndex];
		garage1.GetComponent<Renderer>().materials = garage1Materials;

		Material[] garage2Materials = garage2.GetComponent<Renderer>().materials;
		garage2Materials[0] = garage2Colors[colorIndex];
		garage2.GetComponent<Renderer>().materials = garage2Materials;

		Material[] garage3Materials = garage3.GetComponent<Renderer>().materials;
		garage3Materials[0] = garage3Colors[colorIndex];
		garage3.GetComponent<Renderer>().materials = garage3Materials;

		Material[] garage4Materials = garage4.GetComponent<Renderer>().materials;
		garage4Materials[0] = garage4Colors[colorIndex];
		garage4.GetComponent<Renderer>().materials = garage4Materials;
	}

	// Update is called once per frame
	void Update()
	{

	}
}
