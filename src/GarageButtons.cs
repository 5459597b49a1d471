/*
 * Sets up a garage car button: Start shows a random car picture and gives this button and its
 * parent a white pressed tint. Start and OnEnable can each add a small exclamation-mark child
 * marker when GameConstants.ShowNewxCarBlip is set. The SpawnerBlip null check stops either path
 * from making a second marker. HideBlips only deactivates the marker, so the reference stays set
 * and a hidden marker is never recreated.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GarageButtons : MonoBehaviour
{

	public Sprite[] cars;
	public Image carImage;

	[HideInInspector] public GameObject SpawnerBlip;
	Texture2D NewCarSprite;

	void Start()
	{
		// Integer Random.Range excludes its upper bound, so this picks 1 to 5, and a texture with
		// that number as its name must exist under Resources.
		int randomCarIndex = UnityEngine.Random.Range(1, 6);
		carImage.sprite = GetSpriteFromResources(randomCarIndex.ToString());

        Button pButton = gameObject.GetComponent<Button>();
        ColorBlock myClr = pButton.colors;
        myClr.pressedColor = Color.white;
        pButton.colors = myClr;

        // The parent must also carry a Button, since it receives the same colour block.
        Button gPButton = gameObject.transform.parent.GetComponent<Button>();
        gPButton.colors = myClr;
        if (GameConstants.ShowNewxCarBlip && SpawnerBlip == null) {
            SpawnerBlip = new GameObject("SpawnerBlip");
            SpawnerBlip.AddComponent<RectTransform>();
            SpawnerBlip.transform.parent = transform;
            SpawnerBlip.GetComponent<RectTransform>().localScale = new Vector2(0.4125f, 0.4125f);
            SpawnerBlip.AddComponent<RawImage>();
            GetSpriteFromResources();
            SpawnerBlip.GetComponent<RawImage>().texture = NewCarSprite;
        }else if (!GameConstants.ShowNewxCarBlip) {
            HideBlips();
        }
    }

    public void HideBlips(){
        if (SpawnerBlip != null) {
            SpawnerBlip.SetActive(false);
        }
    }

    public void OnEnable(){
        // Unlike Start, this also requires GetLatestUnlockedCar2() to be below 31 before it makes
        // the marker.
        if (GameConstants.ShowNewxCarBlip && CarAndLevelUnlockManager.instance.GetLatestUnlockedCar2() < 31 && SpawnerBlip == null) {
            SpawnerBlip = new GameObject("SpawnerBlip");
            SpawnerBlip.AddComponent<RectTransform>();
            SpawnerBlip.transform.parent = transform;
            SpawnerBlip.GetComponent<RectTransform>().localScale = new Vector2(0.4125f, 0.4125f);
            SpawnerBlip.AddComponent<RawImage>();
            GetSpriteFromResources();
            SpawnerBlip.GetComponent<RawImage>().texture = NewCarSprite;
        }
        else if (!GameConstants.ShowNewxCarBlip)
        {
            HideBlips();
        }
    }

    void GetSpriteFromResources() {
         NewCarSprite = Resources.Load("exclamationMark") as Texture2D;
    }

	Sprite GetSpriteFromResources(string name)
	{
		Texture2D sprite = Resources.Load(name) as Texture2D;
		Sprite spriteToReturn = Sprite.Create(sprite, new Rect(0, 0, sprite.width, sprite.height), new Vector2(0.5f, 0.5f), 100.0f);
		return spriteToReturn;
	}

	void Update()
	{

	}
}
