using UnityEngine;

public class NPC : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		//it is starting falling, change the rotation back to down
		if ( LevelLogic.GetDirection() != SM_Direction.DirDown  )
		{
			//restore destination people orientation
			transform.rotation = AccelUtility.getQuantizedRotation(transform.rotation);
			//make sure it is not playing...
			if(null!=animation && animation.isPlaying)
				animation.Stop();
		}
		else
		{
			// Facing down resets the rotation and restarts the animation only if it is stopped.
			transform.rotation = Quaternion.identity;
			if(null!=animation && !animation.isPlaying)
				animation.Play();
		}
	}
}
