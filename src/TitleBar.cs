/*
 * A static _instance, set in Awake, lets other scripts reach the title bar. RefreshTitleBar is
 * called from Awake but has an empty body.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleBar : MonoBehaviour 
{
	/// <summary>
	/// Each Awake overwrites this, so the last title bar to wake wins.
	/// </summary>
	public static TitleBar _instance;
	public Text coinsText;
	public Text reviveText;

	void Awake()
	{
	    _instance = this;
		RefreshTitleBar ();
	}
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void RefreshTitleBar()
	{

	}
}
