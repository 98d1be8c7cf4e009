// Stand-in for the 2D Toolkit button (tk2dButton): a press sends messageName to targetObject, unless
// the button is disabled. The sprite names are the ones the button shows up, held down and pressed.
using UnityEngine;

public class tk2dButton : MonoBehaviour
{
	public GameObject targetObject;
	public string messageName = "";
	public string buttonDownSprite = "button_down";
	public string buttonUpSprite = "button_up";
	public string buttonPressedSprite = "button_up";

	// player: the button is pressed and released over it.
	public void Press()
	{
		if (enabled && targetObject != null)
			targetObject.SendMessage(messageName);
	}
}
