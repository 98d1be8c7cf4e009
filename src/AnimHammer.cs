/*
 * Plays a hammer strike over the target piece. It spawns the hammer one unit nearer on z and plays
 * the hammer sound on the sprite's animation events. The hammer is destroyed after 1.1 s, and the
 * callback runs even when there is no target.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class AnimHammer : AsyncAnim {

	public GameObject m_HammerProto;
	public AudioClip m_hammerAudio;

	public void HammerAnimationEvent (tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		NGUITools.PlaySound(m_hammerAudio);
    }

	public override IEnumerator AnimRoutine( CoCallback cb, CBContext ctxt)
	{
		GameObject target = ctxt.target;

		if( null != target) {
			Vector3 newpos = new Vector3(target.transform.position.x, target.transform.position.y, target.transform.position.z - 1f);
			GameObject hammerAnim = (GameObject)Instantiate(m_HammerProto, newpos , Quaternion.identity);
			hammerAnim.GetComponent<tk2dAnimatedSprite>().animationEventDelegate = HammerAnimationEvent;

			yield return new WaitForSeconds(1.1f);
			Destroy(hammerAnim);
		}

		if(cb!=null)
			cb(ctxt);
	}
}
