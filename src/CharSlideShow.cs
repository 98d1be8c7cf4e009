/*
 * Shows the characters of content one at a time on this object's tk2dTextMesh. A coroutine started
 * in Start repeats one cycle forever: wait, fade out over TransitionTime, swap in the next
 * character, then fade back in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharSlideShow : MonoBehaviour
{
	public float SlideTime;
	public float TransitionTime;
	public string content;
	private int currIdx;
	
	void Start ()
	{
		StartCoroutine(RunSlideShow());
	}
	
	void Update ()
	{
	}
	
	IEnumerator RunSlideShow()
	{
		char[] charArray = content.ToCharArray();
		tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();
		
		while (true) {
			// Each cycle lasts SlideTime in total. For example, SlideTime 3 and TransitionTime 1
			// leave the character fully shown for 2 s, then spend 1 s fading out.
			yield return new WaitForSeconds(SlideTime - TransitionTime);
			AlphaAnimator.getAnimatorComponent(gameObject).fadeOut(TransitionTime);
			yield return new WaitForSeconds(TransitionTime);
			textMesh.text = charArray[currIdx].ToString();
			textMesh.Commit();
			// After the last character, the index wraps back to 0.
			currIdx = (currIdx + 1) % charArray.Length;
			AlphaAnimator.getAnimatorComponent(gameObject).fadeIn(TransitionTime);
		}
	}
}
