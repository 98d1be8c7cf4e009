/*
 * Drops a time-up banner from y 3.03 to 1.11 with a bounce over 1.5 s, holds until 2.5 s have
 * passed, destroys it, then fires the callback.
 */
using UnityEngine;
using System.Collections;

public class AnimTimeUp : AsyncAnim {

    public GameObject  textProto;
	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt) {
        GameObject text = (GameObject)Instantiate(textProto, new Vector3(0.0f,3.03f,-1.0f),Quaternion.identity);
        iTween.MoveTo(text, iTween.Hash("y", 1.11f,"time",1.5f,"easetype",iTween.EaseType.easeOutBounce));
        yield return new WaitForSeconds(2.5f);
        Destroy(text);
        if (cb != null)
            cb(ctxt);
        
	}
}
