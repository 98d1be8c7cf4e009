// Stand-in for NGUI's tweens: UITweener runs from 0 to 1 (forward) or back over duration seconds of
// game time while enabled and then disables itself; TweenColor tints the widget (or the renderer's
// material), TweenPosition moves the local position; UIButtonTween plays its target's tweens on a click.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float m_factor;
	bool m_forward = true;

	void Update()
	{
		float step = (duration > 0f ? 1f / duration : 1000f) * Time.deltaTime;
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
		Color c = Color.Lerp(from, to, factor);
		UIWidget widget = GetComponentInChildren<UIWidget>();
		if (widget != null)
			widget.color = c;
		else if (renderer != null)
			renderer.material.color = c;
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
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }

	public GameObject tweenTarget;
	public Direction playDirection = Direction.Forward;
	public bool includeChildren = false;

	void OnClick()
	{
		if (!enabled)
			return;
		GameObject go = tweenTarget == null ? gameObject : tweenTarget;
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
		foreach (UITweener tw in tweens)
		{
			if (playDirection == Direction.Toggle)
				tw.Toggle();
			else
				tw.Play(playDirection == Direction.Forward);
		}
	}
}
