/*
 * Counts down a round as a shrinking bar whose x scale is the fraction of time left, with UVs
 * cropped to match. reset, also called from Start, refills the bar and leaves it paused in
 * FreezeColor, so resume must be called before it counts. Below flashscale it flashes; below
 * endscale it ends, hides and restores the original UVs.
 */
using System;

using UnityEngine;
public class TimeBar : MonoBehaviour {

	float startTime;
	bool isEnd = false;
	bool isFlashing = false;
	bool isPause = false;
	bool bTexHorizontal;
	private MeshFilter myMeshFilter;
	float uvwidth;
	public Color NormalColor;
	public Color FreezeColor;
	public float endscale = 0.01f;
	public float flashscale = 0.1f;
	public float roundTime = 40.0f;
	public float freezeTime = 1.0f;
	bool bUsweep = true;
	private Vector2[] orguvs = new Vector2[4];
	private Vector2[] uvs = new Vector2[4];

	void Start () {
		orguvs = GetComponent<MeshFilter>().mesh.uv;
        uvs = GetComponent<MeshFilter>().mesh.uv;
		myMeshFilter = GetComponent<MeshFilter>();



		// uvwidth keeps the sign of uv1 minus uv2, so setTexUVs offsets from uvs[0] in that
		// direction.
		float xvalue = uvs[1].x - uvs[2].x;
		float yvalue = uvs[1].y - uvs[2].y;
				
		if (Mathf.Abs(xvalue) > Mathf.Abs(yvalue)) {
			uvwidth = xvalue;	
			bTexHorizontal = true;		
		} else {
			uvwidth = yvalue;
			bTexHorizontal = false;	
		}
		
		if (Mathf.Abs(uvs[1].x - uvs[0].x) > Mathf.Abs(uvs[1].y - uvs[0].y)) {
			bUsweep = true;
		} else {
			bUsweep = false;	
		}
		reset();
	}
	
	void printuvdebug() {
		int i;
		Logger.Log("uv width is " + uvwidth);
		for (i = 0; i < 4; i++) {
			Logger.Log(" uv" + i + " is " + uvs[i].x + " " + uvs[i].y);
		}
	}
	
	void Update () {
		if ((!isEnd) && (!isPause)) {
			// The scale itself holds the remaining time. With roundTime 40 and scale 0.5, a 0.02 s
			// frame gives (20 - 0.02)/40 = 0.4995. At flashscale 0.1, flashing starts with 4 s
			// left.
			float t = (transform.localScale.x * roundTime - Time.deltaTime) / roundTime;
			t = Mathf.Clamp(t, 0, 1);
			if (t < flashscale && t > endscale) {
				if (isFlashing == false) {
					GetComponent<AlphaAnimator>().flash(0.8f);
					isFlashing = true;
				}
			} else if (t < endscale) {
				// This natural end, unlike setEnd, also restores the UVs and hides the bar.
				isEnd = true;
				t = endscale;
				isFlashing = false;
				GetComponent<AlphaAnimator>().stopAnimation();
				resetUV();
				renderer.enabled = false;
			} else if (t >= flashscale && isFlashing) {
				// Time added back above flashscale stops the flash.
				isFlashing = false;
				GetComponent<AlphaAnimator>().stopAnimation();
			}
			
			transform.localScale = new Vector3(t, 1.0f, 1.0f );
			setTexUVs(t);
		}
	}
	
	void setTexUVs(float scale) {
		if (bTexHorizontal) {
			int[] updateTargetIndex = new int[2] {0,0};					
			
			if (bUsweep) {
				updateTargetIndex[0] = 1;
				updateTargetIndex[1] = 3;
			} else {
				updateTargetIndex[0] = 2;
				updateTargetIndex[1] = 3;
			}
			
			// Both corners of the far edge move together; uvs[0] stays the fixed start.
			foreach (int index in updateTargetIndex) {
				uvs[index].x = uvs[0].x + scale * uvwidth;
			}
		} else {
			int[] updateTargetIndex = new int[2] {0,0};
			
			if (bUsweep) {
				updateTargetIndex[0] = 2;
				updateTargetIndex[1] = 3;
			} else {
				updateTargetIndex[0] = 1;
				updateTargetIndex[1] = 3;
			}
			
			foreach (int index in updateTargetIndex) {
				uvs[index].y = uvs[0].y + scale * uvwidth;
			}
		}
		enableUV();
	}
	
	void enableUV() {
		myMeshFilter.mesh.uv = uvs;
	}
	
	void resetUV() {
		// Copies the four UVs saved in Start back over the working array.
		System.Array.Copy(orguvs, uvs, 4);
		enableUV();
		printuvdebug();
	}
	
	public void setRoundTime(float seconds) {
		roundTime = seconds;
		Logger.Log("Roundtime is now " + roundTime);
	}
	
	public void reset() {
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		resetUV();
		startTime = Time.realtimeSinceStartup;
		isEnd = false;
		isPause = false;
		isFlashing = false;
		GetComponent<AlphaAnimator>().stopAnimation();
		pause();
		renderer.enabled = true;
	}
	
	public bool getIsEnd() {
		return isEnd;
	}
	
	public void setEnd() {
		// Stops counting and flashing but leaves the bar visible at its current length and UVs.
		isEnd = true;
		isFlashing = false;
		GetComponent<AlphaAnimator>().stopAnimation();
	}
	
	public void pause() {
		isPause = true;
		GetComponent<tk2dSprite>().color = FreezeColor;
	}
	
	public void resume() {
		isPause = false;
		GetComponent<tk2dSprite>().color = NormalColor;
	}
	
	public void AddTime (float seconds) {
		// E.g. 4 s with roundTime 40 adds 0.1. The result is not clamped here; a scale above 1 is
		// clamped by the next Update that runs while not paused or ended.
		transform.localScale = new Vector3 (transform.localScale.x + seconds / roundTime, 1.0f, 1.0f);
		setTexUVs (transform.localScale.x);
	}
	
	public float GetTimeToFull () {
		// Seconds needed to refill, e.g. scale 0.75 with roundTime 40 gives 10.
		return (1.0f - transform.localScale.x) * roundTime;	
	}
	
}
