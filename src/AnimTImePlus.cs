/*
 * Fires the callback at once, then pauses the time bar, plays a clock sound with a glow, and adds
 * time in 0.1 s steps every 0.02 s before resuming the bar.
 */
using UnityEngine;
using System.Collections;

public class AnimTImePlus : AsyncAnim {

    public AudioClip clockSound;
    public GameObject glowingEffect;
    public GameObject timeBarIn;

	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt) {
        if (cb != null)
            cb(ctxt);

        glowingEffect.GetComponent<ParticleRenderer>().enabled = true;
        NGUITools.PlaySound(clockSound);
        timeBarIn.GetComponent<TimeBar>().pause();

        float timeToFill = Mathf.Min(5.0f, timeBarIn.GetComponent<TimeBar>().GetTimeToFull());
        // The extra 0.4 s overshoots the fill a little, e.g. 2 s to full gives about 24 steps.
        int loopCnt = (int)((timeToFill + 0.4f) / 0.1f);
        for (int i = 0; i < loopCnt; i++)
        {
            timeBarIn.GetComponent<TimeBar>().AddTime(0.1f);
            yield return new WaitForSeconds(0.02f);
        }

        timeBarIn.GetComponent<TimeBar>().resume();
        glowingEffect.GetComponent<ParticleRenderer>().enabled = false;
	}
}
