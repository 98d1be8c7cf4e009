using UnityEngine;

public class Button : MonoBehaviour {
	private bool isAnim = false;

	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Facing down keeps the button upright; in any other direction its rotation is snapped to
		// a quantized angle every frame.
		if(LevelLogic.GetDirection() == SM_Direction.DirDown) {
			transform.rotation = Quaternion.identity;
		} else {
			transform.rotation = AccelUtility.getQuantizedRotation(transform.rotation);
			
		}
	}
}
