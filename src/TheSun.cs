/*
 * Shows a surprised sun for 0.8 s. PlaySurprise starts the "sunsurprise" clip and records the
 * time, and Update switches to "sunsmile" once that much unscaled real time has passed. Calling it
 * again restarts the wait.
 */
using UnityEngine;
public class TheSun : MonoBehaviour {

	const float surprDuration = 0.8f;
	bool isSurpr = false;

	float surprStartTime;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (isSurpr && Time.realtimeSinceStartup - surprStartTime > surprDuration) {
			tk2dAnimatedSprite anim = GetComponent<tk2dAnimatedSprite>();				
			if (anim != null) {
				anim.Play("sunsmile");
			}
			isSurpr = false;
		}
	}

	public void PlaySurprise() {
		surprStartTime = Time.realtimeSinceStartup; 
		tk2dAnimatedSprite anim =  GetComponent<tk2dAnimatedSprite>();		
		if (anim != null) {
			anim.Play("sunsurprise");
		}

		isSurpr = true;
	}
}
