/*
 * Cycles the child Label's text through stateStrings on each click. A SetBoolState message picks
 * the first string for true and the second for false.
 */
using UnityEngine;

public class UIButtonBgChanger : MonoBehaviour
{
	public string[] stateStrings;
	private int currIdx;
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	void SetBoolState(bool val)
	{
		Logger.Log("set val is" + val);
		currIdx = (val ? 0 : 1);
		setState();
	}
	
	void setState()
	{
		if( stateStrings.Length > 0)
		{
			Logger.Log ("hahahaha");
			gameObject.transform.Find ("Label").GetComponent<UILabel>().text = stateStrings[currIdx];
		}
	}
	
	void OnClick()
	{
		// Wraps back to the first string after the last. For example, with three strings, index 2
		// goes to 0.
		currIdx = (currIdx + 1) % stateStrings.Length;
		setState();
	}
}
