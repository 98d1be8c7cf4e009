/*
 * Runs a horizontal slide carousel in which slides are laid out one width apart and only the
 * previous, current and next slides move. A drag shifts those three by the pointer's world-space x
 * movement. On release, moveSlides compares the total drag with a third of the width to go
 * forward, go back or snap back. Buttons created in Start call the same slide steps through
 * tk2dButton messages. isMoving blocks drag input from the start of a tween until the current
 * slide's iTween oncomplete calls moveFinish.
 */
using UnityEngine;

public class SlideControl : MonoBehaviour {
	/// <summary>
	/// World distance between neighbouring slides; the snap threshold derived from it is about
	/// 0.493.
	/// </summary>
	private const float width = 1.48f;
	private const float moveTime = 0.3f;
	private const float moveThreshold = width / 3;
	public GameObject indicatorProto;
	
	public GameObject[] slides;
	public GameObject leftbuttonProto;
	public GameObject rightbuttonProto;
	public float YPosition = 1.78f;
	
	/// <summary>
	/// Horizontal range that the indicator row is centered within.
	/// </summary>
	float leftbound = -0.74f;
	float rightbound = 0.74f;
	float indicatorY = 0.13f;
	
	float indicatorSpace = 0.08f;
	
	int currslide = 0; // current focused slide is slides[currslide]
	
	Vector3 centerPos;
	Vector3 rightPos;
	Vector3 leftPos;
	
	GameObject[] indicatorArray;	
	
	GameObject leftbutton;
	GameObject rightbutton;
	
	/// <summary>
	/// leftslide is null on the first slide and rightslide is null on the last.
	/// </summary>
	GameObject leftslide;
	GameObject centerslide;
	GameObject rightslide;
	
	bool startTracking = false;

	Vector3 lastWorldPos;
	/// <summary>
	/// Total x drag since tracking began; it is passed to moveSlides on release and then reset.
	/// </summary>
	private float currOffset = 0;
	private bool isMoving;
	// Use this for initialization
	void Start () {
		if(CameraAdapt.NeedAdapt())
			indicatorY = 0.03f;

		centerPos = new Vector3 (0, YPosition,- 1);
		rightPos = new Vector3 (width, YPosition, -1);
		leftPos = new Vector3 (0 - width, YPosition, -1);
		
		// Slide i starts at x = i * width; slides further out stay at these positions until they
		// become a neighbour.
		for (int i = 0; i < slides.Length; ++i) {
			slides[i].transform.position = new Vector3(centerPos.x + i * width, centerPos.y, centerPos.z);
		}
		
		leftslide = null;
		centerslide = slides [0];
		if (slides.Length > 1) {
			rightslide = slides[1];
		}
		
		indicatorArray = new GameObject[slides.Length];
		float totalWidth = (slides.Length - 1) * indicatorSpace;
		// With 3 slides, totalWidth is 0.16 and startX is (1.48 - 0.16) / 2 - 0.74 = -0.08, which
		// puts the indicators at -0.08, 0 and 0.08.
		float startX = (rightbound - leftbound - totalWidth) / 2 + leftbound;
		for (int i = 0; i < slides.Length; ++i) {
			indicatorArray[i] = (GameObject) (Instantiate(indicatorProto, new Vector3(startX + i * indicatorSpace, indicatorY, -1), Quaternion.identity));
		}
		// Start needs at least one slide, since slides[0] and indicatorArray[0] are read without a
		// check.
		tk2dAnimatedSprite anime = indicatorArray [0].GetComponent<tk2dAnimatedSprite> ();
		anime.Play ("on");
		
		// Sits two spacings before the first indicator and sends moveRightForButton, which goes
		// back one slide; in the 3-slide example it lands at -0.24 and the right button at 0.24.
		leftbutton = (GameObject) (Instantiate(leftbuttonProto, new Vector3(startX - 2 * indicatorSpace, 
		                                                                    indicatorY, -2), Quaternion.identity));
		leftbutton.GetComponent<tk2dButton> ().targetObject = gameObject;
		leftbutton.GetComponent<tk2dButton> ().messageName = "moveRightForButton";
		
		rightbutton = (GameObject) (Instantiate(rightbuttonProto, new Vector3(startX + (slides.Length + 1) * indicatorSpace, 
		                                                                      indicatorY, -2), Quaternion.identity));
		rightbutton.GetComponent<tk2dButton> ().targetObject = gameObject;
		rightbutton.GetComponent<tk2dButton> ().messageName = "moveLeftForButton";
	}
	
	/// <summary>
	/// A held mouse button takes precedence over touch; with neither, screen point (0, 0) is
	/// converted. Callers use only x.
	/// </summary>
	Vector3 getCurrWorldPoint() {
		Vector3 posInWindow = new Vector3 (0, 0, 0);
		if (Input.GetMouseButton (0)) {
			posInWindow = Input.mousePosition;
		} else if (Input.touchCount > 0) {
			Vector2 pos = Input.touches [0].position;
			posInWindow = new Vector3(pos.x, pos.y, 0);
		}
		
		return Camera.main.ScreenToWorldPoint (posInWindow);
	}
	
	// Update is called once per frame
	void Update () {
		if (isMoving)
						return;

		// Tracking starts on a new touch or mouse press and ends when the touch ends or is
		// canceled, or when mouse button 0 is no longer held.
		if ((!startTracking && Input.touchCount > 0 && Input.touches [0].phase == TouchPhase.Began)
		    					|| (!startTracking && Input.GetMouseButtonDown(0))) {
			startTracking = true;
			
			lastWorldPos = getCurrWorldPoint (); 
			
			Logger.Log ("start tracking");
		} else if ((startTracking && Input.touchCount > 0 
		            && (Input.touches [0].phase == TouchPhase.Ended || Input.touches [0].phase == TouchPhase.Canceled))
					 || (startTracking && !Input.GetMouseButton(0))) {
			startTracking = false;
			Logger.Log ("end tracking");
			
			moveSlides (currOffset);
			currOffset = 0;
		} else if (startTracking) {
			Vector3 currWorldPos = getCurrWorldPoint ();
			
			// Per-frame delta, so the slides follow the pointer while currOffset sums the whole
			// drag.
			float offset = currWorldPos.x - lastWorldPos.x;
			if (null != leftslide) {
				leftslide.transform.Translate(offset, 0, 0);
			}
			centerslide.transform.Translate(offset, 0, 0);
			if (rightslide) {
				rightslide.transform.Translate(offset, 0, 0);
			}
			
			lastWorldPos = currWorldPos;
			currOffset += offset;
		}
	}
	
	// As after a swipe, drags are ignored until moveFinish clears the flag.
	public void moveLeftForButton() {
		if (currslide < slides.Length - 1) {
			isMoving = true;
			slideLeft ();
		}
	}
	
	public void moveRightForButton() {
		if (currslide > 0) {
			isMoving = true;
			slideRight ();
		}
	}
	
	// offset is the offset for current slide
	void moveSlides(float offset) {
		// Set first, because every branch starts a tween whose oncomplete calls moveFinish.
		// Example: a +0.6 drag exceeds 0.493 and goes back a slide if one exists; a -0.3 drag
		// snaps back.
		isMoving = true;
		
		if (offset >= moveThreshold && currslide > 0) {
			slideRight();
		} else if (offset <= (0 - moveThreshold) && currslide < slides.Length - 1) {
			slideLeft();
		} else {
			StayNoMove();
		}
		
	}
	void moveFinish() {
		isMoving = false;
	}
	
	
	/// <summary>
	/// Callers ensure currslide is below the last index. After the tweens start, the references are
	/// recomputed, and the new right slide, still at its layout position, is snapped to rightPos.
	/// </summary>
	void slideLeft() {
		// move current out
		// move right to center
		// put left to right
		iTween.MoveTo (centerslide, iTween.Hash ("position", leftPos, "time", moveTime, "oncomplete", "moveFinish"
		                                         , "oncompletetarget", gameObject));
		if (null != rightslide)
						iTween.MoveTo (rightslide, iTween.Hash ("position", centerPos, "time", moveTime));
		
		currslide ++;
		if (currslide > 0) {
			leftslide = slides [currslide - 1];
		} else {
			leftslide = null;
		}
		centerslide = slides [currslide];
		if (slides.Length > currslide + 1) {
			rightslide = slides [currslide + 1];
		} else {
			rightslide = null;
		}
		
		if (null != rightslide) {
			rightslide.transform.position = rightPos;
		}
		
		// Moves the "on" state from the previous indicator to the new current one.
		tk2dAnimatedSprite anime = indicatorArray [currslide - 1].GetComponent<tk2dAnimatedSprite> ();
		anime.Play ("off");
		
		anime = indicatorArray [currslide].GetComponent<tk2dAnimatedSprite> ();
		anime.Play ("on");
	}
	
	/// <summary>
	/// Mirrors slideLeft for the previous slide; callers ensure currslide is above zero, and the
	/// new left slide is snapped to leftPos.
	/// </summary>
	void slideRight() {
		// move left to center
		// move center to right
		// put right to left
		if (null != leftslide) 
			iTween.MoveTo (leftslide, iTween.Hash ("position", centerPos, "time", moveTime));
		iTween.MoveTo (centerslide, iTween.Hash ("position", rightPos, "time", moveTime, "oncomplete", "moveFinish"
		                                         , "oncompletetarget", this.gameObject));
		
		currslide --;
		if (currslide > 0) {
			leftslide = slides [currslide - 1];
		} else {
			leftslide = null;
		}
		centerslide = slides [currslide];
		if (slides.Length > currslide + 1) {
			rightslide = slides [currslide + 1];
		} else {
			rightslide = null;
		}
		
		if (null != leftslide) {
			leftslide.transform.position = leftPos;
		}
		
		tk2dAnimatedSprite anime = indicatorArray [currslide + 1].GetComponent<tk2dAnimatedSprite> ();
		anime.Play ("off");
		
		anime = indicatorArray [currslide].GetComponent<tk2dAnimatedSprite> ();
		anime.Play ("on");
	}
	
	/// <summary>
	/// Only the center tween reports completion; all three share moveTime, so they finish together.
	/// </summary>
	void StayNoMove() {
		// move three back
		
		if (null != leftslide) 
			iTween.MoveTo (leftslide, iTween.Hash ("position", leftPos, "time", moveTime));
		iTween.MoveTo (centerslide, iTween.Hash ("position", centerPos, "time", moveTime, "oncomplete", "moveFinish"
		                                         , "oncompletetarget", this.gameObject));
		if (null != rightslide)
			iTween.MoveTo (rightslide, iTween.Hash ("position", rightPos, "time", moveTime));
	}
}
