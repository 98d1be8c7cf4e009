/*
 * Fades or pulses the alpha of a tk2d sprite, animated sprite and text mesh on one GameObject, and
 * repeats the same animation on each child. Animate records each renderer's current color and a
 * start time. Update then interpolates only alpha using real time, so Time.timeScale has no
 * effect. Fades snap to the end value once the duration passes, but Flash runs until stopAnimation
 * is called. showEx and hideEx toggle renderers and buttons recursively and leave alpha alone.
 */
using UnityEngine;

public class AlphaAnimator : MonoBehaviour {
	public enum AnimMode {
		FadeIn,
		FadeOut,
		Flash
	};
	public bool isAnimating;
	float startTime;
	float duration;
	float startVal;
	float endVal=1;
	tk2dSprite spr;
	tk2dAnimatedSprite animSpr;
	tk2dTextMesh textMesh;
	/// <summary>
	/// Animate captures the RGB values; every later write reuses them and replaces only alpha.
	/// </summary>
	Color sprColor;
	Color animSprColor;
	Color textMeshColor;

	AnimMode currMode;

	/// <summary>
	/// Returns the existing component, or adds one if it is missing, so children can always be
	/// animated.
	/// </summary>
	public static AlphaAnimator getAnimatorComponent( GameObject obj)
	{
		AlphaAnimator ret = obj.GetComponent<AlphaAnimator>();
		if (null==ret) {
			ret = obj.AddComponent<AlphaAnimator>();
		}
		return ret;
	}

	// Use this for initialization
	void Start () {
	}

	
	// Update is called once per frame
	void Update () {
		if (isAnimating) {
			// Alpha is lerp(start,end,|sin(2·3.14·elapsed/duration)|). Taking the absolute value
			// halves the period, so flash(1) goes 0→1→0 every 0.5 s.
			if (currMode == AnimMode.Flash) {
				if (spr) {
					spr.color = new Color(sprColor.r, sprColor.g, sprColor.b, Mathf.Lerp(startVal, endVal, Mathf.Abs(Mathf.Sin((Time.realtimeSinceStartup-startTime)*(1.0f/duration)*2.0f*3.14f))));
				} 
				if (animSpr) {
					animSpr.color = new Color(animSprColor.r, animSprColor.g, animSprColor.b, Mathf.Lerp(startVal, endVal, Mathf.Abs(Mathf.Sin((Time.realtimeSinceStartup-startTime)*(1.0f/duration)*2.0f*3.14f))));
				}
				if (textMesh) {
					textMesh.color = new Color(textMeshColor.r, textMeshColor.g, textMeshColor.b, Mathf.Lerp(startVal, endVal, Mathf.Abs(Mathf.Sin((Time.realtimeSinceStartup-startTime)*(1.0f/duration)*2.0f*3.14f))));
					// tk2dTextMesh needs Commit to rebuild with the new color.
					textMesh.Commit();
				}
			}
			else if (Time.realtimeSinceStartup-startTime >= duration) {
				if (spr) {
					spr.color = new Color(sprColor.r, sprColor.g, sprColor.b, endVal);
				}
				if (animSpr) {
					animSpr.color = new Color(animSprColor.r, animSprColor.g, animSprColor.b, endVal);
				}
				if (textMesh) {
					textMesh.color = new Color(textMeshColor.r, textMeshColor.g, textMeshColor.b, endVal);
					textMesh.Commit();
				}
				isAnimating = false;
			} else {
				if (spr) {
					// Linear fade: with fadeOut(2), after 0.5 s alpha is lerp(1,0,0.25) = 0.75.
					spr.color = new Color(sprColor.r, sprColor.g, sprColor.b, Mathf.Lerp(startVal, endVal, (Time.realtimeSinceStartup-startTime)/duration));
				} 
				if (animSpr) {
					animSpr.color = new Color(animSprColor.r, animSprColor.g, animSprColor.b, Mathf.Lerp(startVal, endVal, (Time.realtimeSinceStartup-startTime)/duration));
				}
				if (textMesh) {
					textMesh.color = new Color(textMeshColor.r, textMeshColor.g, textMeshColor.b, Mathf.Lerp(startVal, endVal, (Time.realtimeSinceStartup-startTime)/duration));
					textMesh.Commit();
				}
			}
		}
	}

	public void fadeIn(float time)
	{
		Animate(AnimMode.FadeIn, time, true, 0.0f, 1.0f);
	}
	public void fadeOut(float time)
	{
		Animate(AnimMode.FadeOut, time, true, 1.0f, 0.0f);
	}
	public void flash(float cycle)
	{
		// The cycle parameter becomes the duration that Update's sine uses.
		Animate(AnimMode.Flash, cycle, true, 0.0f, 1.0f);
	}
	public void show()
	{
		// Zero time makes Animate apply startVal at once; Update is not involved.
		Animate(AnimMode.FadeIn, 0.0f, true, 1.0f, 1.0f);
	}
	public void hide()
	{
		Animate(AnimMode.FadeIn, 0.0f, true, 0.0f, 0.0f);
	}

	/// <summary>
	/// Enables renderers and tk2dButton components through the whole subtree, without changing
	/// alpha.
	/// </summary>
	public static void showEx(GameObject obj)
	{
		if( obj.renderer != null )
			obj.renderer.enabled = true;
		
		tk2dButton tb = obj.GetComponent< tk2dButton >();
		if( null != tb )
			tb.enabled = true;
		
		foreach( Transform child in obj.transform )
		{
			showEx(child.gameObject);
		}
	}
	
	public static void hideEx(GameObject obj)
	{
		if( obj.renderer != null )
			obj.renderer.enabled = false;
		
		tk2dButton tb = obj.GetComponent< tk2dButton >();
		if( null != tb )
			tb.enabled = false;
		
		foreach( Transform child in obj.transform )
		{
			hideEx(child.gameObject);
		}
	}

	public void Animate(AnimMode mode, float time, bool includeChild, float fromVal, float toVal)
	{
			currMode = mode;
			startTime = Time.realtimeSinceStartup;
			duration = time;
			startVal = fromVal;
			endVal = toVal;
			// includes childs
			if (includeChild) {
				// Each child gets an AlphaAnimator if it lacks one, and the recursion passes
				// includeChild, so the whole subtree animates.
				foreach( Transform child in this.gameObject.transform )
				{
					AlphaAnimator at = AlphaAnimator.getAnimatorComponent(child.gameObject);
					if (at) {
						at.Animate(mode, time, includeChild, fromVal, toVal);
					}
				}
			}
			// The components are looked up on every call, so components added later are picked up.
			spr = this.GetComponent<tk2dSprite>();
			if (spr) {
				sprColor = spr.color;
			}
			animSpr = this.GetComponent<tk2dAnimatedSprite>();
			if (animSpr) {
				animSprColor = animSpr.color;
			}
			textMesh = this.GetComponent<tk2dTextMesh>();
			if (textMesh) {
				textMeshColor = textMesh.color;
			}

			// starts animating
			if (time>0) {
				// A positive time hands off to Update; zero or negative applies startVal
				// immediately.
				isAnimating = true;
			} else {
				if (spr) {
					spr.color = new Color(sprColor.r, sprColor.g, sprColor.b, startVal);
				} 
				if (animSpr) {
					animSpr.color = new Color(animSprColor.r, animSprColor.g, animSprColor.b, startVal);
				}
				if (textMesh) {
					textMesh.color = new Color(textMeshColor.r, textMeshColor.g, textMeshColor.b, startVal);
					textMesh.Commit();
				}
				isAnimating = false;
			}
	}

	/// <summary>
	/// Children are stopped only when this object was still animating.
	/// </summary>
	public void stopAnimation() {
		if (isAnimating) {
			isAnimating = false;
			// if it's flashing, we go back to the orginal alpha. otherwise we stop at wherever it has right now
			if (currMode == AnimMode.Flash) {
				if (spr) {
					spr.color = new Color(sprColor.r, sprColor.g, sprColor.b, 1.0f);
				} 
				if (animSpr) {
					animSpr.color = new Color(animSprColor.r, animSprColor.g, animSprColor.b, 1.0f);
				}
				if (textMesh) {
					textMesh.color = new Color(textMeshColor.r, textMeshColor.g, textMeshColor.b, 1.0f);
					textMesh.Commit();
				}
			}
			// Animate started the same animation on the children, so they stop with this one.
			foreach( Transform child in this.gameObject.transform )
			{
				AlphaAnimator at = child.GetComponent<AlphaAnimator>();
				if (at) {
					at.stopAnimation();
				}
			}
		}
	}
}
