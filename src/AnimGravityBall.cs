/*
 * Runs a timed free-gravity power-up. It pauses the level timer, hides the target piece and flies
 * a ball sprite to a fixed spot. It then enables free gravity, queues a piece-fall animation and
 * calls back early, so play continues while a countdown ticks once per second. The static
 * GravityBallInEffect flag stays true for the whole routine. When the count ends or the game is
 * over, the sprites are destroyed, gravity is disabled and time resumes.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class AnimGravityBall : AsyncAnim {
	public static bool GravityBallInEffect = false;

	public AudioClip swipeSound;
	public GameObject gravityBallProto;
	public GameObject gravityTimeProto;
	public GameObject timebarProto;
	public GameObject timebarIns;
	const int duration = 9;
	public GameObject iphoneIconProto;

	public override IEnumerator AnimRoutine( CoCallback cb, CBContext ctxt)
	{
		GravityBallInEffect = true;

		// stop time ticking
		ctxt.levelLogic.pauseTime();
		yield return new WaitForSeconds(0.5f);

		Vector3 startPos = ctxt.target.transform.position;
		startPos.z -= 0.1f;

		// hide piece
		ctxt.data.hidePiece (ctxt.target);

		// instantiate
		GameObject obj = (GameObject)Instantiate(gravityBallProto, startPos, Quaternion.identity);
		// move it
		iTween.MoveTo(obj, iTween.Hash("position", new Vector3(-0.4f,-0.35f,-1f), "time", 0.8f));
		yield return 0;
		NGUITools.PlaySound(swipeSound);
		yield return new WaitForSeconds(0.8f);



		GameObject timeobj = (GameObject)Instantiate(gravityTimeProto, new Vector3(0.04f,-0.4f,-1), Quaternion.identity);


		
		// enable free gravity and schedule AnimPieceFall...
		ctxt.levelLogic.enableFreeGravity();
		ctxt.levelLogic.AddToSeqQ( getComponentInstance<AnimPieceFall>(gameObject));


		// The callback runs before the countdown, so the caller continues while gravity stays
		// active.
		if(cb!=null)
			cb(ctxt);

		// wait ...
		GameObject hint = null;
		tk2dTextMesh text = timeobj.GetComponent<tk2dTextMesh>();
		// i runs from 9 down to 0, giving ten one-second steps. The "0:0" prefix fits only
		// single-digit values, so "0:09" through "0:00".
		for(int i = duration; i>=0; --i){
			text.text = "0:0"+i.ToString();
			text.Commit();
			// show iphone hint
			if(i<5 && hint==null && ctxt.levelLogic.getRotateCnt() == 0){
				hint = (GameObject)Instantiate(iphoneIconProto, new Vector3(0,1.3f,-1f), Quaternion.identity);
			}
			// remove hint
			if(i<3 && hint!=null){
				Destroy(hint);
				hint = null;
			}
			yield return new WaitForSeconds(1);
			// Game over is checked after each one-second wait, and the cleanup below still runs
			// when the loop ends early.
			if(ctxt.levelLogic.queryIsGameOverState()){
				Logger.Log("Game Over, let's go");
				break;
			}
		}

		// remove GravityBall

		Destroy(obj);
		// disable time ball
		Destroy(timeobj);
		ctxt.levelLogic.disableFreeGravity();
		ctxt.levelLogic.resumeTime();
		GravityBallInEffect = false;

	}


}
