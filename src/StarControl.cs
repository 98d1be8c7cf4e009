using UnityEngine;

public class StarControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// A random 3 to 5 second period keeps the stars from flashing in step.
		AlphaAnimator.getAnimatorComponent(gameObject).flash(UnityEngine.Random.Range(3.0f, 5.0f));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
