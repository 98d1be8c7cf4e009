/*
 * Lets other objects drive the UISlider on this object through SendMessage. One method sets its
 * value. The other reads ReceiverObject and CallbackFunctionName from a Hashtable and sets the
 * object and function the slider notifies.
 */
using System.Collections;
using UnityEngine;

public class UISliderValueSetter : MonoBehaviour
{
	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	public void SetSliderValue(float slideval)
	{
		gameObject.GetComponent<UISlider>().sliderValue = slideval;
	}
	
	public void RegisterValueChangeEvent(Hashtable parameters)
	{
		UISlider slider = gameObject.GetComponent<UISlider>();
		slider.eventReceiver = (GameObject) parameters["ReceiverObject"];
		slider.functionName = (string) parameters["CallbackFunctionName"];
	}
}
