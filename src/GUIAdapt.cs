/*
 * On Awake, if CameraAdapt.NeedMove() returns true, shifts the local position by xoffset and
 * yoffset. It can also shift the start point of a TweenPosition so the tween begins from the
 * shifted spot.
 */
using System.Linq;
using UnityEngine;

public class GUIAdapt : MonoBehaviour
{
	public float xoffset;
	public float yoffset;
	public bool AdjustTween; 
	
	void Awake ()
	{
		if (CameraAdapt.NeedMove()) {
			transform.localPosition = new Vector3(transform.localPosition.x + xoffset, transform.localPosition.y + yoffset, transform.localPosition.z);
			if(AdjustTween)
			{
				TweenPosition tw = GetComponent<TweenPosition>();
				if (null != tw) {
					// Only from is shifted. The tween's to value stays as authored.
					tw.from = new Vector3(tw.from.x + xoffset, tw.from.y + yoffset, tw.from.z);
				}
			}
		}			
	}
	
	void Update ()
	{
	}
}
