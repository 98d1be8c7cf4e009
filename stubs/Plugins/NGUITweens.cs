// Stand-in for NGUI's tweens: UITweener runs from 0 to 1 (forward) or back over duration seconds of
// game time while enabled and then disables itself; TweenColor tints the widget, TweenPosition moves
// the local position; UIButtonTween plays its target's tweens forward and back in turn, a click each
// (NGUI's Toggle direction, the one the game's button uses).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float m_factor;
	bool m_forward = true;

	void Update()
	{
		float step = Time.deltaTime / duration;
		m_factor += m_forward ? step : -step;
		if (m_factor > 1f || m_factor < 0f)
		{
			m_factor = Mathf.Clamp01(m_factor);
			enabled = false;
		}
		Sample(m_factor);
	}

	public void Play(bool forward)
	{
		m_forward = forward;
		enabled = true;
	}

	// Back to the start of the current direction.
	public void Reset()
	{
		m_factor = m_forward ? 0f : 1f;
		Sample(m_factor);
	}

	public void Toggle()
	{
		Play(m_factor <= 0f);
	}

	protected abstract void Sample(float factor);
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Sample(float factor)
	{
		UIWidget widget = GetComponentInChildren<UIWidget>();
		if (widget != null)
			widget.color = Color.Lerp(from, to, factor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

public class UIButtonTween : MonoBehaviour
{
	public GameObject tweenTarget;

	void OnClick()
	{
		foreach (UITweener tw in tweenTarget.GetComponents<UITweener>())
			tw.Toggle();
	}
}
