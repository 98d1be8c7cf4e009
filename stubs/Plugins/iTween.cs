// Stand-in for the iTween tweening plug-in: each tween is an iTween component on the tweened object
// that runs over game time after its delay, ends exactly on its target and then sends its oncomplete
// message (with oncompleteparams) to oncompletetarget, or else to the tweened object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInBack, easeOutBack, easeInOutBack, easeOutBounce, easeOutCirc, easeOutElastic,
		easeInOutElastic, easeOutExpo, easeInOutQuart, easeInOutSine, linear
	}

	enum Kind { MoveTo, MoveBy, ScaleTo, ScaleBy, RotateBy }

	Kind m_kind;
	Hashtable m_args;
	float m_delay;
	float m_time;
	float m_elapsed;
	bool m_running;
	bool m_done;
	bool m_isLocal;
	Space m_space;
	EaseType m_easeType;
	Vector3 m_from;
	Vector3 m_to;
	Vector3 m_last;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hashTable = new Hashtable(args.Length / 2);
		// An odd last argument is dropped here, whereas iTween logs an error and returns null.
		for (int i = 0; i + 1 < args.Length; i += 2)
			hashTable.Add(args[i], args[i + 1]);
		return hashTable;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleTo); }
	public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleBy); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateBy); }

	// Puts the object at the given position now and moves it back to where it was.
	public static void MoveFrom(GameObject target, Hashtable args)
	{
		args = new Hashtable(args);
		Vector3 current = target.transform.position;
		target.transform.position = getVector(args, "position", current);
		args["position"] = current;
		Launch(target, args, Kind.MoveTo);
	}

	// Sets the object to the given scale now and scales it back to its own.
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		args = new Hashtable(args);
		Vector3 current = target.transform.localScale;
		target.transform.localScale = getVector(args, "scale", current);
		args["scale"] = current;
		Launch(target, args, Kind.ScaleTo);
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			tween.dispose();
	}

	/// <summary>
	/// Unlike iTween, looptype, onstart, onupdate and ignoretimescale are ignored, so each tween
	/// plays once on scaled time.
	/// </summary>
	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_kind = kind;
		tween.m_args = args;
		tween.m_delay = getFloat(args, "delay", 0f);
		tween.m_isLocal = args.Contains("islocal") && (bool)args["islocal"];
		tween.m_space = args.Contains("space") ? (Space)args["space"] : Space.Self;
		// iTween also parses an ease name given as a string, but this cast throws on one.
		tween.m_easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
	}

	void Update()
	{
		if (m_done)
			return;
		if (!m_running)
		{
			m_delay -= Time.deltaTime;
			if (m_delay > 0f)
				return;
			begin();
		}
		m_elapsed += Time.deltaTime;
		if (m_elapsed < m_time)
			apply(m_from + (m_to - m_from) * ease(m_easeType, m_elapsed / m_time));
		else
			complete();
	}

	// Takes the start and target values once the delay is over; a newer tween of the same kind
	// replaces a running one.
	void begin()
	{
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.m_running && other.m_kind == m_kind)
				other.dispose();
		m_running = true;
		switch (m_kind)
		{
		case Kind.MoveTo:
			m_from = m_isLocal ? transform.localPosition : transform.position;
			m_to = getVector(m_args, "position", m_from);
			break;
		case Kind.ScaleTo:
			m_from = transform.localScale;
			m_to = getVector(m_args, "scale", m_from);
			break;
		case Kind.ScaleBy:
			m_from = transform.localScale;
			m_to = Vector3.Scale(m_from, getVector(m_args, null, Vector3.one));
			break;
		case Kind.MoveBy:
			m_from = m_last = Vector3.zero;
			m_to = getVector(m_args, null, Vector3.zero);
			break;
		case Kind.RotateBy:
			// Amounts are whole turns.
			m_from = m_last = Vector3.zero;
			m_to = getVector(m_args, null, Vector3.zero) * 360f;
			break;
		}
		if (m_args.Contains("speed"))
			m_time = Vector3.Distance(m_from, m_to) / getFloat(m_args, "speed", 1f);
		else
			m_time = getFloat(m_args, "time", 1f);
	}

	void apply(Vector3 value)
	{
		switch (m_kind)
		{
		case Kind.MoveTo:
			if (m_isLocal)
				transform.localPosition = value;
			else
				transform.position = value;
			break;
		case Kind.ScaleTo:
		case Kind.ScaleBy:
			transform.localScale = value;
			break;
		case Kind.MoveBy:
			transform.Translate(value - m_last, m_space);
			m_last = value;
			break;
		case Kind.RotateBy:
			transform.Rotate(value - m_last, m_space);
			m_last = value;
			break;
		}
	}

	void complete()
	{
		apply(m_to);
		dispose();
		if (!m_args.Contains("oncomplete"))
			return;
		GameObject receiver = m_args.Contains("oncompletetarget") ? (GameObject)m_args["oncompletetarget"] : gameObject;
		string message = (string)m_args["oncomplete"];
		if (m_args.Contains("oncompleteparams"))
			receiver.SendMessage(message, m_args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		else
			receiver.SendMessage(message, SendMessageOptions.DontRequireReceiver);
	}

	void dispose()
	{
		if (m_done)
			return;
		m_done = true;
		Destroy(this);
	}

	// The vector under key, else base with any "x", "y", "z" values put in.
	static Vector3 getVector(Hashtable args, string key, Vector3 baseValue)
	{
		if (key != null && args.Contains(key))
			return (Vector3)args[key];
		return new Vector3(getFloat(args, "x", baseValue.x), getFloat(args, "y", baseValue.y), getFloat(args, "z", baseValue.z));
	}

	// Numbers may come as int, float or double.
	static float getFloat(Hashtable args, string key, float defaultValue)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : defaultValue;
	}

	static float ease(EaseType type, float t)
	{
		const float back = 1.70158f;
		const float backInOut = back * 1.525f;
		float u = t - 1f;
		switch (type)
		{
		case EaseType.linear: return t;
		case EaseType.easeInBack: return t * t * ((back + 1f) * t - back);
		case EaseType.easeOutBack: return u * u * ((back + 1f) * u + back) + 1f;
		case EaseType.easeInOutBack:
			float s = 2f * t, v = 2f * t - 2f;
			return t < 0.5f ? s * s * ((backInOut + 1f) * s - backInOut) / 2f : (v * v * ((backInOut + 1f) * v + backInOut) + 2f) / 2f;
		case EaseType.easeOutBounce: return bounce(t);
		case EaseType.easeOutCirc: return Mathf.Sqrt(1f - u * u);
		case EaseType.easeOutElastic: return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * 2f * Mathf.PI / 0.3f) + 1f;
		case EaseType.easeInOutElastic:
			float w = 2f * t - 1f;
			float wave = Mathf.Sin((w - 0.075f) * 2f * Mathf.PI / 0.3f);
			return w < 0f ? -0.5f * Mathf.Pow(2f, 10f * w) * wave : 0.5f * Mathf.Pow(2f, -10f * w) * wave + 1f;
		case EaseType.easeOutExpo: return 1f - Mathf.Pow(2f, -10f * t);
		case EaseType.easeInOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - 8f * u * u * u * u;
		case EaseType.easeInOutSine:
		default: return (1f - Mathf.Cos(Mathf.PI * t)) / 2f;
		}
	}

	static float bounce(float t)
	{
		if (t < 1f / 2.75f)
			return 7.5625f * t * t;
		if (t < 2f / 2.75f)
			return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
		if (t < 2.5f / 2.75f)
			return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
		return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
	}
}
