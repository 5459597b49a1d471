/*
 * Runs a feedback form. Start fills the gender and age dropdowns, and Update enables submit only
 * while the text holds a non-space character. feedback posts the text, the dropdown answers and
 * the device model as a form, then closes the panel. The request runs as a coroutine on UIManager,
 * logs its outcome and clears the text when it ends. Enabling or disabling the panel changes the
 * ad banner call, and a static field keeps the instance from Awake.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class FeedbackScript : MonoBehaviour {

		public string uploadurl = "http://s01.feedback-host.example/feedback/submit";

		public static FeedbackScript feedbackScript;

		public InputField feedbackText;
		public InputField emailText;
public Button submitButton;
	public Text SubmitButtonText;
	bool 	hasOneKey;

	public Dropdown age, gender;


	void Awake()
	{
		// Each Awake overwrites the static reference, so it points at the most recently awakened
		// instance.
		feedbackScript = this;
		print("good here");
	}

	// Use this for initialization
	void Start () {
		// Submit starts disabled and dimmed to 25% alpha until Update finds usable text.
		submitButton.interactable = false;
		print("age "+age.value);
		gender.ClearOptions();

		submitButton.GetComponent<Image>().color = new Color(1,1,1,0.25f);
		SubmitButtonText.GetComponent<Text>().color = new Color(0,0,0,0.25f);




		// The gender options end up as 0 <CHOOSE>, 1 Girl and 2 Boy. GetGender relies on this
		// order to map 1 to F and 2 to M.
		var items = new System.Collections.Generic.List<Dropdown.OptionData>();
		Dropdown.OptionData item1 = new Dropdown.OptionData();
		item1.text="Boy";
		Dropdown.OptionData item2 = new Dropdown.OptionData();
		item2.text = "Girl";
		Dropdown.OptionData item0 = new Dropdown.OptionData();
		item0.text = "<CHOOSE>";
		// Sets the caption on the dropdown's first child, which must carry a Text component.
		gender.transform.GetChild(0).GetComponent<Text>().text = "I am a";
		items.Add(item0);
		items.Add(item2);
		items.Add(item1);
	gender.value = 0;
	
		gender.AddOptions(items);
		
		
		gender.RefreshShownValue();












		age.ClearOptions();

		var items1 = new System.Collections.Generic.List<Dropdown.OptionData>();
		Dropdown.OptionData item01 = new Dropdown.OptionData();
		item01.text="Below 13";
		Dropdown.OptionData item12 = new Dropdown.OptionData();
		item12.text = "13 - 16";
		Dropdown.OptionData item13 = new Dropdown.OptionData();
		item13.text = "17 - 20";
		Dropdown.OptionData item14 = new Dropdown.OptionData();
		item14.text = "Above 21";

		age.transform.GetChild(0).GetComponent<Text>().text = "My age group is";

		// item0 is the same OptionData object as in the gender list, so age index 0 is also
		// <CHOOSE> and indexes 1 to 4 match GetAge.
		items1.Add(item0);
		items1.Add(item01);
		items1.Add(item12);
		items1.Add(item13);
		items1.Add(item14);
		age.value = 0;
		age.AddOptions(items1);
		
		age.RefreshShownValue();



	}

	void OnDisable()
	{
		// Calls showBanner with true on disable and false on enable, picking the phone or tablet
		// ID from the device size.
		MoPub.showBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID,true);
	}
	
	void OnEnable()
	{
		MoPub.showBanner(DeviceSize.isPhone() ? RALVENIXGameConstants.mopubBannerPhoneID : RALVENIXGameConstants.mopubBannerTabID,false);
	}
	public void feedback()
	{
		// When offline, an alert shows and the panel stays open with its input kept. When online,
		// the request is only started here, so the success alert appears before any reply arrives.
		if(Application.internetReachability != NetworkReachability.NotReachable){
		sendfeedback(feedbackText.text,"driving_academy_android");
		} else {
			Prime31.EtceteraAndroid.showAlert("NO INTERNET CONNECTION.", "YOU ARE NOT CONNECTED TO INTERNET. TRY AGAIN LATER.", "OK");
			return;
		}
		gameObject.SetActive(false);
		UIManager.ui.HideFeedbackPanel();
		// The dropdowns reset to <CHOOSE> only after sendfeedback has read GetAge and GetGender.
		age.value = 0;
		gender.value = 0;
		Prime31.EtceteraAndroid.showAlert("SUCCESS", "YOUR FEEDBACK IS SUCCESSFULLY SUBMITTED.", "OK");
		print("HELLO");
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.A))
		{
			print(GetAge());
		}
		if (Input.GetKeyDown(KeyCode.F))
		{
			print(GetGender());
		}
		// Recomputed every frame. Only character code 32 counts as blank, so three spaces keep
		// submit disabled while a tab or "a" enables it. The hasOneKey block below sets the final
		// button state, whatever the branches above did.
		hasOneKey = false;
		char[] letters2= feedbackText.text.ToCharArray();
		if(feedbackText.text!=null)
		{

			submitButton.interactable = true;

			submitButton.GetComponent<Image>().color = new Color(1,1,1,1);
			SubmitButtonText.GetComponent<Text>().color = new Color(0,0,0,1);
			for (int i=0;i<letters2.Length;i++)
			{
				char c = letters2[i];
				if (c != 32)
				{
					hasOneKey = true;
				}
			}
		}
		else {

			submitButton.interactable = true;
			
			submitButton.GetComponent<Image>().color = new Color(1,1,1,1);
			SubmitButtonText.GetComponent<Text>().color = new Color(0,0,0,1);

		}

		if(hasOneKey)
		{
			submitButton.interactable = true;

			submitButton.GetComponent<Image>().color = new Color(1,1,1,1);
			SubmitButtonText.GetComponent<Text>().color = new Color(0,0,0,1);
		}
		else
		{
			submitButton.interactable = false;

			submitButton.GetComponent<Image>().color = new Color(1,1,1,0.25f);
			SubmitButtonText.GetComponent<Text>().color = new Color(0,0,0,0.25f);
		}


	}




	/// <summary>
	/// Maps the age index to the posted label. Index 0 (&lt;CHOOSE&gt;) or any other value gives
	/// NONE.
	/// </summary>
	string GetAge()
	{
		if (age.value == 1)
		{
			return "Below13";
		}
		if (age.value == 2)
		{
			return "13-16";
		}
		if (age.value == 3)
		{
			return "17-20";
		}
		if (age.value == 4)
		{
			return "Above21";
		}

		return "NONE";
	}

	string GetGender()
	{
		if (gender.value == 1)
		{
			return "F";
		}
		if (gender.value == 2)
		{
			return "M";
		}
		// X covers index 0, the unchosen placeholder.
		return "X";
	}


	public void sendfeedback(string feedback, string gameid)
	{
		// Posts six fields: game id, text, age group, gender, a fixed version string and the raw
		// SystemInfo device model.
		WWWForm form = new WWWForm();
		form.AddField("game_id", gameid);
		form.AddField("feedback", feedback);
		form.AddField("age_group", GetAge());
		form.AddField("gender", GetGender());
		form.AddField("v", "1.5".ToString());
		form.AddField("device", SystemInfo.deviceModel);
		
		WWW www = new WWW(uploadurl, form);
		// The coroutine runs on UIManager so the request survives when feedback deactivates this
		// GameObject right after this call, since deactivating an object stops coroutines started
		// on it.
		UIManager.ui.StartCoroutine(startupdating(www));
		// Logs analytics events for gender and age once per submit, whether or not the upload
		// succeeds.
		GAHelper.LogEvent("Feedback - Submit", "Gender", GetGender().ToString(), 1);
		GAHelper.LogEvent("Feedback - Submit", "Age", GetAge().ToString(), 1);

	}

	/// <summary>
	/// Matches the device model identifier exactly; any identifier not listed returns unknown.
	/// </summary>
	public string GetSimplifiedDeviceName()
	{
		if (SystemInfo.deviceModel == "iPad1,1")
		{
			return "ipad 1";
		}
		if (SystemInfo.deviceModel == "iPad2,3" || SystemInfo.deviceModel == "iPad2,1" || SystemInfo.deviceModel == "iPad2,2" || SystemInfo.deviceModel == "iPad2,4")
		{
			return "ipad 2";
		}
		if (SystemInfo.deviceModel == "iPad3,1" || SystemInfo.deviceModel == "iPad3,2" || SystemInfo.deviceModel == "iPad3,3")
		{
			return "ipad 3";
		}
		if (SystemInfo.deviceModel == "iPad3,4" || SystemInfo.deviceModel == "iPad3,5" || SystemInfo.deviceModel == "iPad3,6")
		{
			return "ipad 4";
		}
		if (SystemInfo.deviceModel == "iPad4,1" || SystemInfo.deviceModel == "iPad4,2" || SystemInfo.deviceModel == "iPad4,3")
		{
			return "ipad air";
		}
		if (SystemInfo.deviceModel == "iPad5,3" || SystemInfo.deviceModel == "iPad5,4")
		{
			return "ipad air 2";
		}
		if (SystemInfo.deviceModel == "iPad6,7" || SystemInfo.deviceModel == "iPad6,8")
		{
			return "ipad pro 12.9inch";
		}
		if (SystemInfo.deviceModel == "iPad6,3" || SystemInfo.deviceModel == "iPad6,4")
		{
			return "ipad pro 9.7inch";
		}
		if (SystemInfo.deviceModel == "iPad2,5" || SystemInfo.deviceModel == "iPad2,6" || SystemInfo.deviceModel == "iPad2,7")
		{
			return "ipad mini";
		}
		if (SystemInfo.deviceModel == "iPad4,4" || SystemInfo.deviceModel == "iPad4,5" || SystemInfo.deviceModel == "iPad4,6")
		{
			return "ipad mini 2";
		}
		if (SystemInfo.deviceModel == "iPad4,7" || SystemInfo.deviceModel == "iPad4,8" || SystemInfo.deviceModel == "iPad4,9")
		{
			return "ipad mini 3";
		}
		if (SystemInfo.deviceModel == "iPad5,1" || SystemInfo.deviceModel == "iPad5,2")
		{
			return "ipad mini 4";
		}
		if (SystemInfo.deviceModel == "iPhone1,1")
		{
			return "iphone";
		}
		if (SystemInfo.deviceModel == "iPhone1,2")
		{
			return "iphone 3g";
		}
		if (SystemInfo.deviceModel == "iPhone2,1")
		{
			return "iphone 3gs";
		}
		if (SystemInfo.deviceModel == "iPhone3,1" || SystemInfo.deviceModel == "iPhone3,2" || SystemInfo.deviceModel == "iPhone3,3")
		{
			return "iphone 4";
		}
		if (SystemInfo.deviceModel == "iPhone4,1")
		{
			return "iphone 4s";
		}
		if (SystemInfo.deviceModel == "iPhone5,1" || SystemInfo.deviceModel == "iPhone5,2")
		{
			return "iphone 5";
		}
		if (SystemInfo.deviceModel == "iPhone5,3" || SystemInfo.deviceModel == "iPhone5,4")
		{
			return "iphone 5c";
		}
		if (SystemInfo.deviceModel == "iPhone6,1" || SystemInfo.deviceModel == "iPhone6,2")
		{
			return "iphone 5s";
		}
		if (SystemInfo.deviceModel == "iPhone7,2")
		{
			return "iphone 6";
		}
		if (SystemInfo.deviceModel == "iPhone7,1")
		{
			return "iphone 6 plus";
		}
		if (SystemInfo.deviceModel == "iPhone8,1")
		{
			return "iphone 6s";
		}
		if (SystemInfo.deviceModel == "iPhone8,2")
		{
			return "iphone 6s plus";
		}
		if (SystemInfo.deviceModel == "iPhone8,4")
		{
			return "iphone se";
		}
		if (SystemInfo.deviceModel == "iPod1,1")
		{
			return "ipod touch";
		}
		if (SystemInfo.deviceModel == "iPod2,1")
		{
			return "ipod touch 2g";
		}
		if (SystemInfo.deviceModel == "iPod3,1")
		{
			return "ipod touch 3g";
		}
		if (SystemInfo.deviceModel == "iPod1,1")
		{
			return "ipod touch";
		}
		if (SystemInfo.deviceModel == "iPod4,1")
		{
			return "ipod touch 4g";
		}
		if (SystemInfo.deviceModel == "iPod5,1")
		{
			return "ipod touch 5g";
		}
		if (SystemInfo.deviceModel == "iPod7,1")
		{
			return "ipod touch 6g";
		}
		return "unknown";
	}

	IEnumerator startupdating(WWW www)
	{
		// Waits for the request to finish, then clears the text on success and on error alike.
		yield return www;
		if (www.error == null)
		{
			Debug.Log("WWW Ok!: " + www.data);
		}
		else
		{
			Debug.Log("WWW Error: " + www.error);
		}
		feedbackText.text=string.Empty;
	}

	public void HideFeedBackPanel()
	{
		this.gameObject.SetActive(false);
		// Closing without submitting logs its own analytics event.
		GAHelper.LogEvent("Feedback - Later", "Tapped");

	}



}
