// Stand-in for UnityEngine.GameObject: holds components (found by type or base type, in children
// too), its active state, tag and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		bool m_active = true;
		internal bool m_prefab;
		public string tag = "Untagged";

		public GameObject(string name) : this(name, true) { }

		GameObject(string name, bool register)
		{
			this.name = name;
			Transform tr = new Transform();
			tr.m_gameObject = this;
			m_components.Add(tr);
			if (register) World.Objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)m_components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (!t.gameObject.m_active || t.gameObject.m_prefab) return false;
				return !m_destroyed;
			}
		}
		public bool active { get { return activeSelf; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (m_active == value) return;
			List<GameObject> tree = Tree();
			List<bool> before = tree.ConvertAll(g => g.activeInHierarchy);
			m_active = value;
			for (int i = 0; i < tree.Count; i++)
				if (before[i] != tree[i].activeInHierarchy)
					tree[i].OnActiveChanged(!before[i]);
		}

		public void SetActiveRecursively(bool value)
		{
			foreach (GameObject g in Tree()) if (g != this) g.m_active = value;
			bool was = m_active;
			m_active = !value;
			SetActive(value);
			if (was == value) ActivateTree();
		}

		internal List<GameObject> Tree()
		{
			List<GameObject> all = new List<GameObject>();
			all.Add(this);
			for (int i = 0; i < all.Count; i++)
				foreach (Transform c in all[i].transform.m_children) all.Add(c.gameObject);
			return all;
		}

		// Awake and OnEnable for components of active objects that have not had them.
		internal void ActivateTree()
		{
			foreach (GameObject g in Tree())
				if (g.activeInHierarchy)
					foreach (Component c in g.m_components.ToArray()) c.Activate();
		}

		void OnActiveChanged(bool nowActive)
		{
			foreach (Component c in m_components.ToArray())
				if (nowActive) c.Activate();
				else c.Deactivate();
		}

		public static GameObject Find(string name)
		{
			// This stub drops a leading slash and then matches the rest of the path, so "/name"
			// also finds objects that have a parent. In Unity, a leading slash limits the search
			// to root objects only.
			if (name.StartsWith("/")) name = name.Substring(1);
			string[] path = name.Split('/');
			foreach (GameObject g in World.Objects)
				if (g && g.activeInHierarchy && g.name == path[path.Length - 1]) {
					Transform t = g.transform;
					bool ok = true;
					for (int i = path.Length - 2; i >= 0 && ok; i--) {
						t = t.parent;
						ok = t != null && t.name == path[i];
					}
					if (ok) return g;
				}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag with no match gives null here, including a tag that was never defined. Unity
			// returns null only for a defined tag and throws an exception for a tag that is not
			// defined in the project.
			foreach (GameObject g in World.Objects)
				if (g && g.activeInHierarchy && g.tag == tag) return g;
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			if (activeInHierarchy) c.Activate();
			return c;
		}
		internal Component AddComponentInactive(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>() where T : Component
		{
			return m_components.FindAll(c => c is T && !c.m_destroyed).ConvertAll(c => (T)c).ToArray();
		}
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject g in Tree())
				if (includeInactive || g.activeInHierarchy) found.AddRange(g.GetComponents<T>());
			return found.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed)
					received |= Messages.Call(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// A copy of this object and its children with components of the same types, before fields are copied.
		internal GameObject CloneShell(Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(name, true);
			map[this] = copy;
			copy.tag = tag;
			copy.m_active = m_active;
			Transform t = copy.transform;
			map[transform] = t;
			if (parent != null) t.SetParentRaw(parent);
			t.localPosition = transform.localPosition;
			t.localRotation = transform.localRotation;
			t.localScale = transform.localScale;
			foreach (Component c in m_components)
				if (!(c is Transform) && !c.m_destroyed) {
					Component cc = copy.AddComponentInactive(c.GetType());
					if (c is Behaviour) ((Behaviour)cc).m_enabled = ((Behaviour)c).m_enabled;
					map[c] = cc;
				}
			foreach (Transform child in transform.m_children)
				child.gameObject.CloneShell(t, map);
			return copy;
		}
	}
}
