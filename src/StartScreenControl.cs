/*
 * Runs the title screen. Start launches the intro animations and opens input after one second. The
 * first touch release or left-click then plays the exit effect and loads the "loading0" scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartScreenControl : MonoBehaviour
{
	public GameObject cloud;
	public GameObject startText;

	public GameObject[] stars;
	public GameObject magicProto;
	public GameObject orangeStar;

	private bool started;

	bool animationFinish;

	void Start ()
	{	
		GameCenterManager.AuthenticateUser();

		GameDefines.SetGameDefines();

		AlphaAnimator.getAnimatorComponent(startText).flash(1.0f);

		foreach (GameObject obj in stars) {
			obj.GetComponent<piece>().moveTo(SM_Direction.DirDown,0.69f);
		}

		iTween.MoveFrom(orangeStar,iTween.Hash( "position",new Vector3(-1.3f,0.84f,-2f),"time", 1.0f, "easetype",iTween.EaseType.easeOutElastic));

		// One second matches the orange star's tween time; until then Update ignores input.
		Invoke ("animationFinishedCB", 1.0f);
	}


	void animationFinishedCB ()
	{
		animationFinish = true;
	}

	void Update ()
	{
		if (!started && animationFinish) {
			if ((Input.touchCount > 0 && Input.touches [0].phase == TouchPhase.Ended) || Input.GetMouseButtonUp (0)) {
				// Set before the coroutine starts, so further taps during the 1.5 s exit can't
				// start it twice.
				started = true;
				StartCoroutine (touchReceived ());
			}
		}
	}

	IEnumerator touchReceived ()
	{

		if (GameSettings.GetEnableAudio ()) {
			audio.Play ();
		}

		AlphaAnimator.getAnimatorComponent (startText).flash (0.3f);

		// Keeps each spawned effect so all of them can be destroyed after the wait.
		ArrayList toDel = new ArrayList ();
		
		foreach (GameObject obj in stars) {
			GameObject magic = (GameObject)Instantiate (magicProto, obj.transform.position, Quaternion.identity);
			magic.transform.localScale = new Vector3 (0.3f, 0.3f, 0.3f);
			toDel.Add (magic);
			AlphaAnimator.hideEx (obj);
		}

		yield return new WaitForSeconds (1.5f);
		foreach (GameObject magicobj in toDel) {
			Destroy (magicobj);
		}
		AlphaAnimator.getAnimatorComponent (startText).hide ();

		Application.LoadLevel ("loading0");
	}
}
