/*
 * On mouse release, picks the snap point nearest the scroller's horizontal anchored position.
 * While the button stays up, it eases the scroller toward that x every frame and keeps its y.
 * Until the first release index is -1, so nothing snaps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class Snap : MonoBehaviour {

	public RectTransform scroller;
    public  float[] snapPoints;
    public float toSnapPoint;
    private float[] distances;
	private float minValue = Mathf.Infinity;
	private int minIndex = -1;
	public int index = -1;

	public float snapSpeed = 10.0f;
    
	// Use this for initialization
	void Start () 
	{
		// distances must have the same length as snapPoints, because both loops below index them
		// together.
		distances = new float[snapPoints.Length];
		print(GameConstants.fromScreen);
		print(GameConstants.themeNumber);
	}
		
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetMouseButtonUp(0))    
		{
			for(int i=0;i<snapPoints.Length; i++)
			{
				// Example: scroller x -410 with snap points 0, -400 and -800 gives distances 410,
				// 10 and 390, so index becomes 1.
				distances[i] = Mathf.Abs (scroller.anchoredPosition.x - snapPoints [i]);
				if(distances[i] < minValue)
					minValue = distances[i];
			}
			// On ties the later index wins, because the loop keeps overwriting index.
			for(int k=0; k<distances.Length; k++)
			{
				if(distances[k] == distances.Min())
					index = k;
			}
		}
		if(index != -1)
			toSnapPoint = snapPoints[index];
        
        // The lerp factor is snapSpeed times deltaTime; at 10 and 60 fps, each frame closes about
        // a sixth of the remaining gap.
        if ((!Input.GetMouseButton(0))&&(index!=-1))
            scroller.anchoredPosition = Vector2.Lerp(scroller.anchoredPosition, new Vector2 (snapPoints [index], scroller.anchoredPosition.y), snapSpeed * Time.deltaTime);
	}
}
