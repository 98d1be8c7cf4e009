/*
 * Plays a one-shot shooting-star effect on its own GameObject and then destroys it, driven by a
 * coroutine started in Start.
 */
using UnityEngine;
using System.Collections;

public class ShootingStar : MonoBehaviour {
	public float lifetime = 0.6f;
	
	// Use this for initialization
	void Start () {
	
		StartCoroutine (ShootingAnimation ());
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Spins three full turns (RotateBy counts turns) while scaling by 1.5, then scales by 1/1.5
	/// back to the original size. With lifetime 0.6 the star fades over 0.6 s and drifts 0.5
	/// down-left over 0.9 s, and is destroyed at 1.1 s, about 2.1 s after it starts.
	/// </summary>
	IEnumerator ShootingAnimation() {
		iTween.RotateBy (gameObject, iTween.Hash ("z", 3.0f, "time", 0.5f, "easetype"
		                                         , iTween.EaseType.linear));

		iTween.ScaleBy (gameObject, iTween.Hash ("x", 1.5f, "y", 1.5f, "time", 0.5f, "easetype"
		                                         , iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds (0.5f);
		
		iTween.ScaleBy (gameObject, iTween.Hash ("x", 1.0f / 1.5f, "y", 1.0f / 1.5f, "time", 0.5f, "easetype"
		                                         , iTween.EaseType.easeInOutSine));
		yield return new WaitForSeconds (0.5f);
		
		AlphaAnimator.getAnimatorComponent (gameObject).fadeOut (lifetime);
		
		iTween.MoveBy (gameObject, iTween.Hash ("x", -0.5f, "y", -0.5f, "time", lifetime + 0.3f, "easetype"
		                                        , iTween.EaseType.linear, "space", Space.World));
		
		yield return new WaitForSeconds (lifetime + 0.5f);
		
		KillSelf ();

	}
	
	void KillSelf() {
		Destroy (gameObject);
	}
}
