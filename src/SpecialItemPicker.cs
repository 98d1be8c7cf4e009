/*
 * Runs as an AsyncAnim step that shows a picker board and waits for a tap, click or number key. It
 * then turns the target piece in ctxt into a random special item or applies an ink blot. Finally
 * it destroys the board and calls cb with the same context.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialItemPicker : AsyncAnim {
	
	public AudioClip popSound;
	public GameObject pickerPrototype;
	
	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt) {
		// If several children carry a tk2dAnimatedSprite, the last one becomes shuffleItem, which
		// displays the pick.
		GameObject shuffleItem = null;
		GameObject board =  (GameObject)(Instantiate(pickerPrototype, new Vector3(0, 1.2f, -0.1f), Quaternion.identity));
		iTween.ScaleFrom(board, iTween.Hash("scale", new Vector3(0.1f, 0.1f, 0.1f), "time"
		                                    , 0.8f, "easetype", iTween.EaseType.easeOutElastic));
		foreach (Transform child in board.transform) {
			if (null != child.GetComponent<tk2dAnimatedSprite>()) {
				shuffleItem = child.gameObject;
			}
		}

		NGUITools.PlaySound (popSound);
		yield return new WaitForSeconds (0.3f);
		
		bool click = false;
		// Polls once per frame until a touch begins, mouse button 0 is pressed, or a key from 1 to
		// 7 goes down. The key checks below run in that same frame, so GetKeyDown still reports
		// the key.
		while (!click) {
			yield return 0;
			if ((Input.touchCount <= 0 || Input.touches[0].phase != TouchPhase.Began) && (!Input.GetMouseButtonDown(0)) && !Input.GetKeyDown(KeyCode.Alpha7)  && !Input.GetKeyDown(KeyCode.Alpha1)  && !Input.GetKeyDown(KeyCode.Alpha2) && !Input.GetKeyDown(KeyCode.Alpha3) && !Input.GetKeyDown(KeyCode.Alpha4)  && !Input.GetKeyDown(KeyCode.Alpha5) && !Input.GetKeyDown(KeyCode.Alpha6))
				continue;
			
			click = true;
		}
		// The int Random.Range excludes its upper bound, giving 1 to 6. Keys override the roll,
		// the highest pressed key wins, and 7 falls into the final else like 6.
		int selItem = Random.Range(1, 7);
		
		if (Input.GetKeyDown(KeyCode.Alpha1)){
			selItem = 1;
		}
		if (Input.GetKeyDown(KeyCode.Alpha2)){
			selItem = 2;
		}
		if (Input.GetKeyDown(KeyCode.Alpha3)){
			selItem = 3;
		}
		if (Input.GetKeyDown(KeyCode.Alpha4)){
			selItem = 4;
		}
		if (Input.GetKeyDown(KeyCode.Alpha5)){
			selItem = 5;
		}
		if (Input.GetKeyDown(KeyCode.Alpha6)){
			selItem = 6;
		}
		if (Input.GetKeyDown(KeyCode.Alpha7)){
			selItem = 7;
		}
		
		
		// A hammer is granted only when there is at least one stone and more stones than hammers;
		// for example, 3 stones and 3 hammers turn the pick into a golden star.
		if (selItem == 2) {
			
			if (ctxt.data.checkTypeCount (ItemType.stoneType) < 1 
			    || ctxt.data.checkTypeCount (ItemType.stoneType) <= ctxt.data.checkTypeCount (ItemType.hammerType)) {
				selItem = 1;
			}
			
		}
		
		if (selItem == 1) {
			shuffleItem.GetComponent<tk2dAnimatedSprite> ().Play ("GoldenStar");
			ctxt.target.GetComponent<piece> ().type = ItemType.goldenStarType;
			ctxt.target.GetComponent<tk2dAnimatedSprite> ().Play ("Rotate");
			yield return new WaitForSeconds (0.8f);
		} else if (selItem == 2) {
			// Raising the hammer count here feeds the comparison above on later picks.
			ctxt.data.addTypeCount(ItemType.hammerType, 1);
			shuffleItem.GetComponent<tk2dAnimatedSprite> ().Play ("Hammer");
			ctxt.target.GetComponent<piece> ().type = ItemType.hammerType;
			ctxt.target.GetComponent<tk2dAnimatedSprite> ().Play ("Hammer");
			yield return new WaitForSeconds (0.8f);
		} else if (selItem == 3){
			// Leaves the piece type unchanged; instead the target is hidden, AnimInkBlot is queued
			// to run in parallel, and AnimPieceFall is queued in sequence.
			shuffleItem.GetComponent<tk2dAnimatedSprite> ().Play ("InkBlot");
			yield return new WaitForSeconds (0.8f);
			ctxt.data.hidePiece(ctxt.target);
			ctxt.levelLogic.AddToParallelQ(AsyncAnim.getComponentInstance<AnimInkBlot>(gameObject), null, null);
			ctxt.levelLogic.AddToSeqQ(AsyncAnim.getComponentInstance<AnimPieceFall>(gameObject), null, null);
			
		} else if (selItem == 4) {
			shuffleItem.GetComponent<tk2dAnimatedSprite> ().Play ("GravityBall");
			ctxt.target.GetComponent<piece> ().type = ItemType.gravityBallType;
			ctxt.target.GetComponent<tk2dAnimatedSprite> ().Play ("GravityBall");
			yield return new WaitForSeconds (0.8f);
		} else if (selItem == 5){
			shuffleItem.GetComponent<tk2dAnimatedSprite> ().Play ("TimePlus");
			ctxt.target.GetComponent<piece> ().type = ItemType.TimePlusType;
			ctxt.target.GetComponent<tk2dAnimatedSprite> ().Play ("TimePlus");
			yield return new WaitForSeconds (0.8f);
		} else {
			shuffleItem.GetComponent<tk2dAnimatedSprite> ().Play ("ColorShuffle");
			ctxt.target.GetComponent<piece> ().type = ItemType.ColorShuffleType;
			ctxt.target.GetComponent<tk2dAnimatedSprite> ().Play ("ColorShuffle");
			yield return new WaitForSeconds (0.8f);
		}
		
		// The board is removed before cb runs.
		Destroy (board);
		
		cb (ctxt);
	}
}
