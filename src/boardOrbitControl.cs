/*
 * Moves this object around a closed rectangle by chaining iTween MoveBy calls, each naming the
 * next step as its completion callback. A separate ScaleTo chain pulses its size at the same time.
 * Start launches both loops, and each keeps calling its next step on completion.
 */
using UnityEngine;
using System.Collections;

public class BoardOrbitControl : MonoBehaviour {
	
	private const float xoffset = 0.9586f;
	private const float yoffset = 2.612f;
	/// <summary>
	/// Mirrors the horizontal legs: 1 sends the first leg right, -1 sends it left.
	/// </summary>
	public int direction = 1;
	/// <summary>
	/// Passed as the iTween speed, so each leg's duration depends on its length.
	/// </summary>
	public float speed = 1f;
	// Use this for initialization
	void Start () {
		startAnimation();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void startAnimation ()
	{
		animTurn1();
		scaleAnimTurn1();
	}
	
	private void animTurn1()
	{
		
		Hashtable hashtable = iTween.Hash("x", xoffset * direction,  "speed", speed, "easetype", iTween.EaseType.linear,
		                        "oncomplete","animTurn2","oncompletetarget",this.gameObject);
		iTween.MoveBy(this.gameObject, hashtable);
	}
	
	private void animTurn2()
	{
		
		Hashtable hashtable = iTween.Hash("y", -yoffset, "speed", speed, "easetype", iTween.EaseType.linear,
		                        "oncomplete","animTurn3","oncompletetarget",this.gameObject);
		iTween.MoveBy(this.gameObject, hashtable);
	}
	private void animTurn3()
	{
		
		// This leg is twice xoffset, so legs 1, 3 and 5 sum to zero in x and legs 2 and 4 cancel
		// in y, which brings the object back to its start before animTurn1 repeats.
		Hashtable hashtable = iTween.Hash("x", -1.9172f * direction, "speed", speed, "easetype", iTween.EaseType.linear,
		                        "oncomplete","animTurn4","oncompletetarget",this.gameObject);
		iTween.MoveBy(this.gameObject, hashtable);
	}
	private void animTurn4()
	{
		
		Hashtable hashtable = iTween.Hash("y", yoffset, "speed", speed, "easetype", iTween.EaseType.linear,
		                        "oncomplete","animTurn5","oncompletetarget",this.gameObject);
		iTween.MoveBy(this.gameObject, hashtable);
	}
	
	private void animTurn5()
	{
		
		Hashtable hashtable = iTween.Hash("x", xoffset * direction, "speed", speed, "easetype", iTween.EaseType.linear,
		                        "oncomplete","animTurn1","oncompletetarget",this.gameObject);
		iTween.MoveBy(this.gameObject, hashtable);
	}
	
	private void scaleAnimTurn1()
	{
		
		// Shrinks to a tenth in 0.3 s; scaleAnimTurn2 then grows it back to full size in 0.6 s and
		// calls this again.
		Hashtable hashtable = iTween.Hash("scale", new Vector3(0.1f,0.1f,0.1f), "time", 0.3f,
		                        "oncomplete","scaleAnimTurn2","oncompletetarget",this.gameObject);
		iTween.ScaleTo(this.gameObject, hashtable);
	}
	
	private void scaleAnimTurn2()
	{
		
		Hashtable hashtable = iTween.Hash("scale", new Vector3(1f,1f,1f), "time", 0.6f, 
		                        "oncomplete","scaleAnimTurn1","oncompletetarget",this.gameObject);
		iTween.ScaleTo(this.gameObject, hashtable);
	}
}
