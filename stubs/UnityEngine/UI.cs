// Stand-in for Unity's UI: components that store what is set; a host clicks a Button through onClick.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>
	/// UI state lives in plain fields. Slider and Toggle raise change events only when the value
	/// really changes, and Press needs an interactable, active and enabled Button.
	/// </summary>
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public Material material;
		public bool raycastTarget = true;
	}
	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
		public bool fillClockwise = true;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public struct ColorBlock
	{
		public Color normalColor, highlightedColor, pressedColor, disabledColor;
		public float colorMultiplier, fadeDuration;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
		public ColorBlock colors;
		public Graphic targetGraphic;
		public Image image { get { return targetGraphic as Image ?? GetComponent<Image> (); } set { targetGraphic = value; } }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
		/// <summary>A tap on the button, as the event system delivers it.</summary>
		public void Press () { if (interactable && isActiveAndEnabled) onClick.Invoke (); }
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		public float minValue = 0, maxValue = 1;
		float _value;
		public SliderEvent onValueChanged = new SliderEvent ();
		public float value {
			get { return _value; }
			set { float v = Mathf.Clamp (value, minValue, maxValue); if (v != _value) { _value = v; onValueChanged.Invoke (v); } }
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent ();
		bool _isOn;
		public bool isOn { get { return _isOn; } set { if (_isOn != value) { _isOn = value; onValueChanged.Invoke (value); } } }
	}

	public class InputField : Selectable
	{
		public string text = "";
		public Text textComponent;
	}

	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public string text;
			public Sprite image;
			public OptionData () { }
			public OptionData (string text) { this.text = text; }
		}
		public List<OptionData> options = new List<OptionData> ();
		/// <summary>
		/// A plain field: setting it fires no event, unlike Unity's Dropdown, which invokes
		/// onValueChanged.
		/// </summary>
		public int value;
		public void AddOptions (List<OptionData> list) { options.AddRange (list); }
		public void ClearOptions () { options.Clear (); value = 0; }
		public void RefreshShownValue () { }
	}

}
