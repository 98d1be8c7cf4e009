// Stand-in for the Unity player's loop: the scene's objects, the frame (input, FixedUpdate, Update,
// invokes and coroutines, OnPostRender, OnGUI, end-of-frame destroys, screenshots and level loads).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Frame(dt) runs fixed steps until fixedTime catches up, starts newly live behaviours, sends
	/// Update, fires due invokes, steps ready coroutines, sends OnPostRender to the main camera,
	/// then OnGUI, then applies due destroys; unlike Unity it sends no LateUpdate and calls OnGUI
	/// once a frame.
	/// </summary>
	internal static class World
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> Invokes = new List<PendingInvoke>();
		static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();

		internal class PendingInvoke
		{
			public MonoBehaviour target;
			public string method;
			public float at;
			public PendingInvoke(MonoBehaviour target, string method, float at)
			{
				this.target = target; this.method = method; this.at = at;
			}
		}

		internal static void ScheduleDestroy(Object obj, float at) { s_destroys.Add(new KeyValuePair<Object, float>(obj, at)); }

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			if (obj is GameObject) {
				GameObject go = (GameObject)obj;
				foreach (GameObject g in go.Tree()) {
					foreach (Component c in g.m_components.ToArray()) DestroyComponent(c);
					g.m_destroyed = true;
					Objects.Remove(g);
				}
				go.transform.SetParentRaw(null);
			} else if (obj is Component && !(obj is Transform)) {
				Component c = (Component)obj;
				DestroyComponent(c);
				c.gameObject.m_components.Remove(c);
			} else
				obj.m_destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_destroyed) return;
			c.Deactivate();
			if (c is MonoBehaviour) {
				((MonoBehaviour)c).StopAllCoroutines();
				Invokes.RemoveAll(i => i.target == c);
				if (c.m_awake) Messages.Call(c, "OnDestroy", null);
			}
			c.m_destroyed = true;
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject g in Objects.ToArray())
				if (g && g.activeInHierarchy)
					foreach (Component c in g.m_components.ToArray())
						if (c is MonoBehaviour && !c.m_destroyed && ((MonoBehaviour)c).m_enabled && g.activeInHierarchy)
							yield return (MonoBehaviour)c;
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Live())
				if (b.m_started) Messages.Call(b, message, null);
		}

		internal static void Frame(float dt)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			Time.m_realtime += dt;
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-6f) {
				Time.fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				// Only started behaviours get FixedUpdate, so one starting this frame misses it,
				// while Unity runs Start first.
				Broadcast("FixedUpdate");
				Time.deltaTime = dt;
			}
			foreach (MonoBehaviour b in Live())
				if (!b.m_started) {
					b.m_started = true;
					Messages.Call(b, "Start", null);
				}
			Broadcast("Update");
			RunInvokes();
			RunCoroutines();
			Camera main = Camera.main;
			if (main) main.gameObject.SendMessage("OnPostRender", SendMessageOptions.DontRequireReceiver);
			Broadcast("OnGUI");
			EndOfFrame();
			Input.EndFrame();
		}

		static void RunInvokes()
		{
			foreach (PendingInvoke i in Invokes.ToArray()) {
				if (i.at > Time.time + 1e-6f || !Invokes.Contains(i)) continue;
				if (!i.target) { Invokes.Remove(i); continue; }
				Invokes.Remove(i);
				if (i.target.gameObject.activeInHierarchy) Messages.Invoke(i.target, i.method, null);
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in Coroutines.ToArray())
				if (c.ready) c.Step();
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in s_destroys.ToArray())
				if (d.Value <= Time.time + 1e-6f) {
					s_destroys.Remove(d);
					DestroyNow(d.Key);
				}
			Application.EndOfFrame();
		}

		// Destroys every object of the scene: the start of a level load.
		internal static void Clear()
		{
			foreach (GameObject g in Objects.ToArray())
				if (g && g.transform.parent == null) DestroyNow(g);
			Objects.Clear();
			Coroutines.Clear();
			Invokes.Clear();
			s_destroys.Clear();
		}
	}
}
