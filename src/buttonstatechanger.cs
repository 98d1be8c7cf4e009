/*
 * Toggles a tk2dButton between two sprite names and, optionally, an on/off label on a child named
 * text. setState and changeButtonSprite both update the state first and then the visuals.
 */
using UnityEngine;

public class ButtonStateChanger : MonoBehaviour {
	
	public string buttonSpriteNameOn;
	public string buttonSpriteNameOff;
	public bool bChangeTextOnOff = false;
	
	public string OnText = "on";
	public string OffText = "off";
	
	private tk2dButton button = null;
	private tk2dTextMesh textDisplay = null;
	private bool bState = true;
	
	private bool cachedRef = false;
	
	// Use this for initialization
	void Start () {
	}
	
	public bool getState()
	{
		return bState;
	}
	
	public void setState(bool state)
	{
		bState = state;
		setButtonSprite();
	}
	
	
	public void changeButtonSprite()
	{
		bState = !bState;
		setButtonSprite();
	}
	
	private void cacheRef() 
	{
		button = GetComponent<tk2dButton>();
		Transform tempTransform = transform.Find("text");
		if (tempTransform != null)
			textDisplay = tempTransform.GetComponent<tk2dTextMesh>();
		else
			textDisplay = null;
	}
	
	private void setButtonSprite()
	{
		// Components are looked up on first use rather than in Start, so the first call to
		// setState does the lookup.
		if (!cachedRef)
		{
			cacheRef();
			cachedRef = true;
		}
		if(bState) {
			// Up and down show the current state's sprite while pressed shows the other one, so
			// pressing previews the toggled look.
			button.buttonUpSprite = button.buttonDownSprite = buttonSpriteNameOn;
			button.buttonPressedSprite = buttonSpriteNameOff;
			if (bChangeTextOnOff && (null !=textDisplay))
			{
				textDisplay.text = OnText;
				textDisplay.Commit();
			}
		} else {
			button.buttonUpSprite = button.buttonDownSprite = buttonSpriteNameOff;
			button.buttonPressedSprite = buttonSpriteNameOn;
			if (bChangeTextOnOff && (null !=textDisplay))
			{
				textDisplay.text = OffText;
				textDisplay.Commit();
			}				
		}
	}
	
	
}
