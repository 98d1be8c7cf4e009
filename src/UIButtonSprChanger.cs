/*
 * Switches StateSprite through SpriteNames on each click, wrapping after the last name. A
 * SetBoolState message picks index 0 for true and 1 for false, so boolean use needs at least two
 * names.
 */
using UnityEngine;

public class UIButtonSprChanger : MonoBehaviour
{
	public UISprite StateSprite;
	public string[] SpriteNames;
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
		if( SpriteNames.Length > 0)
		    StateSprite.spriteName = SpriteNames[currIdx];
	}
	
	void OnClick()
	{
		currIdx = (currIdx + 1) % SpriteNames.Length;
		setState();
	}
}
