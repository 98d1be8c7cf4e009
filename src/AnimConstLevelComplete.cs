using UnityEngine;
using System.Collections;

public class AnimConstLevelComplete : AsyncAnim
{
	public GameObject dummyCollider;
	public ParticleSystem LevelCompParticle;
	public GameObject solvedLabel;

	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt )
	{	
		// during this animation, we have to make sure tiles are not touchable
		// display some LevelSolved stuff, using particle etc
		Logger.Log ("Const Level finished!!! YES!!");
		// The collider stays on through the whole sequence and for 0.6 s after the callback.
		dummyCollider.active = true;
		ctxt.levelLogic.SetConstLevelClear();
		ctxt.data.DimAllStars( true);
		yield return new WaitForSeconds(2.5f);
		
		iTween.MoveTo( this.solvedLabel, iTween.Hash("x", 0, "time", 0.5, "easetype", iTween.EaseType.easeInOutElastic, "islocal", true));
		yield return new WaitForSeconds(1.0f);
		this.solvedLabel.GetComponent<TweenColor>().Play( true);
		yield return new WaitForSeconds(0.7f);
		// Puts the label back off to the left for its next slide in.
		this.solvedLabel.transform.localPosition = new Vector3(-550, 133, 0);

		LevelCompParticle.Play();
		if (GameSettings.GetEnableAudio ()) {
			LevelCompParticle.audio.volume = GameSettings.SoundVolume;
			LevelCompParticle.audio.Play();
		}
		// Waits for every particle to die before restoring the stars.
		while(LevelCompParticle.IsAlive())
		{
			yield return 0;
		}
		ctxt.data.DimAllStars( false);
		
		yield return new WaitForSeconds(0.8f);
		this.solvedLabel.GetComponent<TweenColor>().Reset();
		this.solvedLabel.GetComponent<UILabel>().color = Color.white;
		ctxt.levelLogic.FinishConstLevel();
		
		yield return 0;

		// const level clear!! yeahh!!
		if (cb!=null) {
			cb(ctxt);
		}
		
		// prevent player from touching the tiles when leaving the level
		yield return new WaitForSeconds(0.6f);
		dummyCollider.active = false;
	}

}
