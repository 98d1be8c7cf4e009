/*
 * Shows a "Combo x N" label at the context position, moved slightly toward the camera and clamped
 * in X. The label floats up 0.5 over 1.2 s and is then hidden by cleanupCombo. The callback fires
 * the frame after the float starts, without waiting for it to end.
 */
using UnityEngine;
using System.Collections;

public class AnimCombo : AsyncAnim
{
	public GameObject comboText;

	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt )
	{	
		Vector3 destPos = ctxt.position;
		destPos.z -= 0.1f;
		destPos.x = Mathf.Clamp(destPos.x, -0.53f, 0.54f);
			
		GameObject directAlert = comboText;
		// The shared label is hidden and its tween stopped before reuse, so a still-running float
		// ends first.
		cleanupCombo( directAlert);
			
		yield return 0;
		comboText.transform.position = destPos;
		comboText.renderer.enabled = true;
		int comboNum = ctxt.levelLogic.getScoreManager().getCurrentCombo();
		tk2dTextMesh tm = directAlert.GetComponent<tk2dTextMesh>();
		tm.text = "Combo x " + comboNum.ToString();
		tm.Commit();
			
		// iTween calls cleanupCombo by name on this GameObject when the move completes.
		iTween.MoveBy(directAlert, iTween.Hash("y", 0.5f, "time", 1.2f, "oncomplete", "cleanupCombo", "oncompletetarget", this.gameObject, "oncompleteparams", directAlert));
			
		yield return 0;

		if (cb!=null) {
			cb(ctxt);
		}
	}
	
	void cleanupCombo( GameObject obj)
	{
		obj.renderer.enabled = false;
		iTween.Stop(obj);
	}
}
