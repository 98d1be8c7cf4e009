/*
 * Calls the callback first, then spawns the cloud effect at the target, plays the wind sound, and
 * destroys the effect two seconds later.
 */
using UnityEngine;
using System.Collections;

public class AnimCloudFade : AsyncAnim
{
	public AudioClip windSound;
	public GameObject cloudFadeProto;

	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt )
	{	
		if (cb!=null) {
			cb(ctxt);
		}
		GameObject obj = (GameObject)Object.Instantiate(cloudFadeProto, ctxt.target.transform.position, Quaternion.identity);

		NGUITools.PlaySound( windSound);
		
		yield return new WaitForSeconds(2);
		
		Object.Destroy( obj);
	}
}
