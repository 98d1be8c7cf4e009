/*
 * Shows an icon for one second, then randomly swaps pairs of visible pieces whose type is below
 * ICON_BEE. Each swapped piece tweens to its new board place, and the callback runs only after the
 * last tween ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimColorShuffle : AsyncAnim
{
	public AudioClip shuffleAudio;
	public GameObject iconProto;

	public override IEnumerator AnimRoutine(CoCallback cb, CBContext ctxt )
	{	
		GameObject icon = (GameObject)Object.Instantiate(iconProto, new Vector3( 0.0f, 1.32f, -1.0f), Quaternion.identity);
		
		yield return new WaitForSeconds(1);
		
		Object.Destroy( icon);
		
		float steptime = 0.4f;
		
		ArrayList visibles = new ArrayList();
		
		GameObject[,] board = ctxt.data.m_board;
		int numCol = board.GetLength(0);
		int numRow = board.GetLength(1);
		
		for(int i=0; i<numCol; i++) 
		{
			for( int j=0; j<numRow; j++)
			{
				GameObject op = board[i,j];
				piece p = op.GetComponent<piece>();
				ItemType type = p.type;
				if( op.renderer.enabled && type < ItemType.ICON_BEE)
				{
					visibles.Add(op);
				}
			}
		}
		// There is one random pair per two visible pieces; for example, 30 visible pieces give 15
		// picks. A piece can be picked more than once.
		int times = visibles.Count/2;
		
		NGUITools.PlaySound( shuffleAudio);
		
		for( int i=0; i<times; i++)
		{
			GameObject op1 = (GameObject)(visibles[ Random.Range(0, visibles.Count)]);
			GameObject op2 = (GameObject)(visibles[ Random.Range(0, visibles.Count)]);
			
			// When both picks are the same piece, the swap is skipped, but the piece still gets a
			// tween.
			if( op1 != op2)
			{
				ctxt.data.swap2piece( op1.GetComponent<piece>().x, op1.GetComponent<piece>().y, op2.GetComponent<piece>().x, op2.GetComponent<piece>().y, false);
			}
			
			iTween.MoveTo(op1, iTween.Hash("position", op1.GetComponent<piece>().getDestinatedPlace(), "time", steptime, "easetype", iTween.EaseType.easeInOutQuart));
			iTween.MoveTo(op2, iTween.Hash("position", op2.GetComponent<piece>().getDestinatedPlace(), "time", steptime, "easetype", iTween.EaseType.easeInOutQuart));
			
			// Yielding here spreads the swaps one per frame.
			yield return 0;
		}
		
		// Waiting one tween length after the last swap lets the moves finish before the callback.
		yield return new WaitForSeconds(steptime);

		if (cb!=null) {
			cb(ctxt);
		}
	}
}
