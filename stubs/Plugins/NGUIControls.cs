// Stand-in for NGUI's controls: UIButtonMessage sends functionName on a click, UIPopupList and UISlider
// send functionName to eventReceiver with the new selection or value whenever it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	// Sends functionName, with this button's object, to the target (this object when none is set).
	void OnClick()
	{
		if (target == null)
			target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public UILabel textLabel;
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	[SerializeField] string m_selection;

	public string selection
	{
		get { return m_selection; }
		set
		{
			if (m_selection == value)
				return;
			m_selection = value;
			if (textLabel != null)
				textLabel.text = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, m_selection, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	[SerializeField] float m_value = 1f;

	// Between 0 and 1.
	public float sliderValue
	{
		get { return m_value; }
		set
		{
			value = Mathf.Clamp01(value);
			if (m_value == value)
				return;
			m_value = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, m_value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
