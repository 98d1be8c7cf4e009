// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: life-cycle messages, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awake, m_started, m_onEnableSent;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public AudioSource audio { get { return m_gameObject.audio; } }
		public Animation animation { get { return m_gameObject.animation; } }
		public Camera camera { get { return m_gameObject.camera; } }

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }

		internal virtual bool isEnabled { get { return true; } }

		// The object became active (or the component was added to an active one).
		internal void Activate()
		{
			if (m_destroyed) return;
			if (!m_awake) {
				m_awake = true;
				Messages.Call(this, "Awake", null);
			}
			if (isEnabled && !m_onEnableSent && gameObject.activeInHierarchy) {
				m_onEnableSent = true;
				Messages.Call(this, "OnEnable", null);
			}
		}

		internal virtual void Deactivate()
		{
			if (m_onEnableSent) {
				m_onEnableSent = false;
				Messages.Call(this, "OnDisable", null);
			}
		}
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (value && gameObject.activeInHierarchy) Activate();
				else if (!value) base.Deactivate();
			}
		}

		internal override bool isEnabled { get { return m_enabled; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

		/// <summary>
		/// This stub starts the coroutine whatever the object's state. Unity refuses to start a
		/// coroutine on an inactive game object and logs an error instead.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			m_coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_coroutines.ToArray()) c.Stop();
		}

		public void Invoke(string methodName, float time) { World.Invokes.Add(new World.PendingInvoke(this, methodName, Time.time + time)); }


		internal override void Deactivate()
		{
			if (!gameObject.activeInHierarchy) StopAllCoroutines();
			base.Deactivate();
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	// A running coroutine: the first step runs inside StartCoroutine; later steps run in the frame.
	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour m_owner;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal float m_resumeAt;
		internal bool m_done;
		internal Coroutine m_waitingFor;
		readonly List<Coroutine> m_waiters = new List<Coroutine>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_stack.Push(routine);
			World.Coroutines.Add(this);
		}

		internal bool ready { get { return !m_done && m_waitingFor == null && Time.time >= m_resumeAt; } }

		internal void Stop()
		{
			if (m_done) return;
			m_done = true;
			m_owner.m_coroutines.Remove(this);
			World.Coroutines.Remove(this);
		}

		internal void Step()
		{
			m_resumeAt = 0;
			m_waitingFor = null;
			while (!m_done) {
				IEnumerator top = m_stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					// As in Unity, the exception is logged and the coroutine ends.
					Debug.LogError(e);
					Stop();
					return;
				}
				if (!more) {
					m_stack.Pop();
					if (m_stack.Count > 0) continue;
					Stop();
					foreach (Coroutine w in m_waiters.ToArray()) if (!w.m_done && w.m_waitingFor == this) w.Step();
					return;
				}
				object y = top.Current;
				if (y is IEnumerator) { m_stack.Push((IEnumerator)y); continue; }
				if (y is Coroutine) {
					Coroutine c = (Coroutine)y;
					if (c.m_done) continue;
					m_waitingFor = c;
					c.m_waiters.Add(this);
					return;
				}
				if (y is WaitForSeconds) m_resumeAt = Time.time + Mathf.Max(((WaitForSeconds)y).m_seconds, 1e-4f);
				else m_resumeAt = Time.time + 1e-4f;
				return;
			}
		}
	}
}
