/*
 * Moves this object in local space with iTween between two fixed points. Forward goes to ToPos
 * with an overshooting ease-out. Backward returns to FromPos with an ease-in, and MoveOut is the
 * backward move.
 */
using UnityEngine;

public class GUITween : MonoBehaviour
{
	public Vector3 FromPos;
	public Vector3 ToPos;
	public float duration;
	
	
	public void PlayTween (bool isForward)
	{
		if (isForward) {
			iTween.MoveTo(gameObject, iTween.Hash("position", ToPos, "time", duration
				, "easetype", iTween.EaseType.easeOutBack, "islocal", true ));
		} else {
			iTween.MoveTo(gameObject, iTween.Hash("position", FromPos, "time", duration
				, "easetype", iTween.EaseType.easeInBack, "islocal", true ));
		}
	}
	
	public void MoveOut ()
	{
		PlayTween(false);
	}
}
