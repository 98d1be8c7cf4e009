/*
 * Points the UIButtonTween on this object at one of TweenTargets by index. Start caches that
 * tween, so SetTweenByIdx needs Start to have run first.
 */
using UnityEngine;

public class UIButtonTweenSwitcher : MonoBehaviour
{
	public GameObject[] TweenTargets;
	private UIButtonTween m_tween;
	
	private int m_idx;
	
	void Start ()
	{
		m_tween = GetComponent<UIButtonTween>();
	}
	
	void Update ()
	{
	}
	
	public int getCurrentTweenIdx()
	{
		return m_idx;
	}
	
	public void SetTweenByIdx(int idx)
	{
		// The index wraps, e.g. idx 5 with three targets picks index 2.
		m_idx = idx % TweenTargets.Length;
		m_tween.tweenTarget = TweenTargets[m_idx];
	}
}
