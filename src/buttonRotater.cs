using UnityEngine;

public class ButtonRotater : MonoBehaviour {
	public float angularVelocity = 10f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Scaling by deltaTime makes angularVelocity degrees per second, independent of frame
		// rate.
		float z = angularVelocity * Time.deltaTime;
		transform.Rotate(0,0,z, Space.Self);
	
	}
}
