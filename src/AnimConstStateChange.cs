/*
 * Moves the constellation mode to ctxt.extraParams["targetstate"]. The matching background
 * button's tween plays forward and the others play in reverse; the callback then runs on the next
 * frame.
 */
using UnityEngine;
using System.Collections;

public class AnimConstStateChange : AsyncAnim
{
	// constellation mode turn on/off
	public GameObject[] BgBtns;
	
	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt )
	{
		ConstellationModeState targetState;
		
		// The stored value must be a boxed int for this unboxing cast to succeed.
		targetState = (ConstellationModeState)((int)ctxt.extraParams["targetstate"]);
		if (targetState!= ctxt.levelLogic.CMState ) {
			// BgBtns is indexed by the state's int value, with three entries expected.
			for( int i=0; i<3; i++) {
				if (i==(int)targetState) {
					BgBtns[i].GetComponent<TweenColor>().Play( true);
				} else {
					BgBtns[i].GetComponent<TweenColor>().Play( false);
				}
			}
			ctxt.levelLogic.CMState = targetState;
		} else {
			// Even when the state does not change, the callback still runs.
			Logger.Log("same state, no need to change");
		}
		
		
		
		
		yield return 0;

		if (cb!=null) {
			cb(ctxt);
		}
	}
}
