using UnityEngine;

/// <summary>
/// Very simple script that can be attached to a collider and will send a message there to the target object.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Message")]
public class UIButtonMessageEx : MonoBehaviour
{
	/// <summary>
	/// Selects which input event causes the message to be sent.
	/// </summary>
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	public GameObject target;
	public string functionName;
	public string functionParam;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	bool mStarted = false;
	bool mHighlighted = false;

	void Start() { mStarted = true; }
	/// <summary>
	/// Re-checks hover on re-enable so a control that was highlighted when disabled fires its hover
	/// state again.
	/// </summary>
	void OnEnable() { if (mStarted && mHighlighted) OnHover(UICamera.IsHighlighted(gameObject)); }

	/// <summary>
	/// Call the target's function on hover event.
	/// </summary>
	void OnHover (bool isOver)
	{
		if (enabled)
		{
			// Sends on hover entry only for OnMouseOver and on hover exit only for OnMouseOut.
			if (isOver && trigger == Trigger.OnMouseOver || !isOver && trigger == Trigger.OnMouseOut)
				Send();
			// Remembers the hover state so OnEnable can replay it.
			mHighlighted = isOver;
		}
	}

	/// <summary>
	/// Call the target's function on press event.
	/// </summary>

	void OnPress (bool isPressed)
	{
		// Press fires on button down, release fires on button up; each trigger reacts to only one
		// of them.
		if (enabled && (isPressed && trigger == Trigger.OnPress || !isPressed && trigger == Trigger.OnRelease))
			Send();
	}

	/// <summary>
	/// Call the target's function as part of the standard event procedure.
	/// </summary>

	void OnClick ()
	{
		if (enabled && trigger == Trigger.OnClick) 
			Send();
	}

	void OnDoubleClick ()
	{
		if (enabled && trigger == Trigger.OnDoubleClick) 
			Send();
	}

	/// <summary>
	/// Send out the message.
	/// </summary>

	void Send()
	{
		// An unset function name turns every trigger into a no-op.
		if (string.IsNullOrEmpty(functionName))
			return;
		// Falls back to this object, and keeps it as the target for later sends.
		if (target == null) target = gameObject;
		
		if (includeChildren)
		{
			// Includes the target itself, so with includeChildren the target and each descendant
			// receive the message once.
			Transform[] transforms = target.GetComponentsInChildren<Transform>();

			for (int i = 0, imax = transforms.Length; i < imax; ++i)
			{
				Transform t = transforms[i];
				// Receivers without the method are skipped rather than raising an error.
				t.gameObject.SendMessage(functionName, functionParam, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			target.SendMessage(functionName, functionParam, SendMessageOptions.DontRequireReceiver);

		}
	}
}
