/*
 * Waits for the number of seconds in extraParams["waittime"], which must be a boxed float, then
 * fires the callback.
 */
using UnityEngine;
using System.Collections;

public class AnimSimpleWait : AsyncAnim {

	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt) {
        float waittime = (float)ctxt.extraParams["waittime"];
        yield return new WaitForSeconds(waittime);
        if(cb!=null)
        {
            cb(ctxt);
        }      
	}
}
