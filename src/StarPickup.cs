/*
 * Trigger on a star's child that counts a pickup when a Car-tagged collider enters and removes the
 * parent star. Stars that nobody picks up have their parent destroyed after
 * GameConstants.StarSelfDestructTime seconds.
 */
using UnityEngine;

public class StarPickup : MonoBehaviour 
{
	void Start()
	{
		Destroy(transform.parent.gameObject, GameConstants.StarSelfDestructTime);
	}
	void OnTriggerEnter(Collider col)
	{
		if(col.tag == "Car")
		{
			// The free-drive count needs a GameManager, but the global tally below always
			// increases.
			if(GameManager.gameManager != null)
				GameManager.gameManager.starCollectedInFreeDrive += 1;
			print(col.gameObject.name);
			GameConstants.collectedStars += 1;
			gameObject.transform.parent.GetComponent<StarObj>().DestroyThisStar();
			// Destroy completes at the end of the frame, so deactivating hides the star at once.
			gameObject.transform.parent.gameObject.SetActive(false);
		}
	}
}
