/*
 * Shows a two-stage drop-in text animation and then calls back. After a one-second delay it spawns
 * the countdown text, drops it with damped bounces, hides it, rewrites it to "Go!" and drops it
 * again before destroying it. Each drop is awaited through StartCoroutine, so the pauses only
 * start once the bouncing has stopped.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;


public class AnimCountDown : AsyncAnim {
	public GameObject countdownTextProtoType;

	public override IEnumerator AnimRoutine( CoCallback cb,  CBContext ctxt)
	{
		yield return new WaitForSeconds(1);

		float speed = 0;
		// Speed starts at 0, and the negative acceleration (three times gravity) pulls the text
		// downward faster each frame.
		float accel = -9.8f*3.0f;
		float startY = 2.5f;
		float destY = 1.35f;

		GameObject cntdown = (GameObject)Instantiate(countdownTextProtoType, new Vector3(0,startY,-0.15f), Quaternion.identity);
		yield return StartCoroutine(moveDownObjectWithBouncingSync(cntdown, startY, destY, speed,accel));
		yield return new WaitForSeconds(0.8f);
		// The text is hidden before it is rewritten and moved back up, so the reset never shows on
		// screen.
		cntdown.renderer.enabled = false;

		// now words go
		cntdown.GetComponent<tk2dTextMesh>().text="Go!";
		cntdown.GetComponent<tk2dTextMesh>().Commit();
		cntdown.transform.position = new Vector3(0,startY,-0.15f);
		cntdown.renderer.enabled = true;
		yield return StartCoroutine(moveDownObjectWithBouncingSync(cntdown, startY, destY, speed, accel));
		yield return new WaitForSeconds(0.8f);
		cntdown.renderer.enabled = false;
		DestroyObject(cntdown);

		if(cb!=null)
			cb(ctxt);

	}

	IEnumerator moveDownObjectWithBouncingSync( GameObject obj, float startPos, float endPos, float initSpeed, float accel ) {
		bool isArrived = false;
		var currSpeed = initSpeed;
		// The text rebounds three times and then stops on the fourth contact.
		int bounce = 3;
		var dampfactor=0.4f;
		obj.transform.position = new Vector3(obj.transform.position.x, startPos, obj.transform.position.z);
		while(!isArrived){


			var t = Time.deltaTime;
			currSpeed = currSpeed + accel*t;
			var currPos = obj.transform.position.y+currSpeed*t;
			if( currPos < endPos){
				currPos = endPos;
				if(bounce>0){
					// This reverses the speed and damps it, so hitting at -5 units/s bounces back
					// up at 2 units/s.
					currSpeed = -currSpeed*dampfactor;
					bounce--;
				}else{
					isArrived = true;
				}
			}
			obj.transform.position = new Vector3(obj.transform.position.x, currPos, obj.transform.position.z);
			yield return 0;
		}
	}

}
