/*
 * Counts Update calls in half-second windows and shows an approximate frames-per-second value as a
 * label in the top-left corner.
 */
using UnityEngine;

public class FrameRateDisplay : MonoBehaviour
{
	private float timeA;
	public int fps;
	public int lastFPS;
	public GUIStyle textStyle;
	
	void Start ()
	{
		timeA = Time.time;		
	}
	
	void Update ()
	{
		if(Time.time - timeA <= 0.5f)
		{
			fps++;
		}
		else
		{
			// Adding one counts the current frame, and doubling scales the half second to one
			// second. For example, 29 counted frames show as 60.
			lastFPS = (fps + 1) * 2;
			timeA = Time.time;
			fps = 0;
		}		
	}
	
	void OnGUI()
	{
		GUI.Label(new Rect(5,5,30,30),string.Empty+lastFPS,textStyle);
	}
}
