/*
 * Gives an AI car a random paint each time it is enabled, writing one material into the body
 * renderer and the optional door renderers, and turns its headlight on in night chapter or night
 * free-drive mode.
 */
using UnityEngine;

public class AiColorSwitch : MonoBehaviour {

	public Renderer  body;
	public Material[] myMaterials;
	public Material[] myDecalMaterials;
	public Renderer  leftDoor;
	public Renderer  rightDoor;
	public  int leftDoorMaterilNum;
	public int rightDoorMaterialNum;
	public int myMaterialNumInOrder;
	public int myDecalMaterialNum;


	public GameObject HeadLight;

	void OnEnable()
	{
		SwitchColor(UnityEngine.Random.Range(0,myMaterials.Length));

		if (HeadLight != null) {
			if(RALVENIXGameConstants.curMode == RALVENIXGameConstants.ChapterMode.NIGHT ||  RALVENIXGameConstants.CurFreeDriveMode == RALVENIXGameConstants.FreeDriveMode.NIGHT )
			{
				HeadLight.SetActive(true);
			}
		}
	}



	public void SwitchColor(int num)
	{
		if(body!=null)
		{
			// Renderer.materials hands back a copy of the array, so the slot is changed in that
			// copy and the array is assigned back.
			Material[] mats = body.GetComponent<Renderer>().materials;
			mats[myMaterialNumInOrder] = myMaterials [num];

			// Decals use the same index as the paint, so myDecalMaterials must have an entry for
			// every paint index that can be chosen.
			if(myDecalMaterials.Length>0)
			mats[myDecalMaterialNum] = myDecalMaterials[num];
			body.GetComponent<Renderer>().materials = mats;


			// Doors receive the paint material only, not a decal.
			if(leftDoor!=null)
			{
				Material[] leftDoorMats = leftDoor.GetComponent<Renderer>().materials;
				leftDoorMats[leftDoorMaterilNum] = myMaterials [num];
				leftDoor.GetComponent<Renderer>().materials = leftDoorMats;
			}


			if(rightDoor!=null)
			{
				Material[] rightDoorMats = rightDoor.GetComponent<Renderer>().materials;
				rightDoorMats[rightDoorMaterialNum] = myMaterials [num];
				rightDoor.GetComponent<Renderer>().materials= rightDoorMats;
			}
		
	}
}
}
