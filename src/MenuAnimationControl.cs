using UnityEngine;

public class MenuAnimationControl : MonoBehaviour {
	public GameObject[] stars;
	// Use this for initialization
	void Start () {
		foreach( GameObject star in stars)
		{
			// Each star flashes with its own random period so they do not blink together.
			AlphaAnimator anim = AlphaAnimator.getAnimatorComponent(star);
			anim.flash(Random.Range(3.0f,5.0f));
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
