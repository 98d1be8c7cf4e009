// Stand-in for UnityEngine.Object: the base of everything the engine holds. A destroyed object
// compares equal to null and is false in a condition, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Instantiate here accepts only a GameObject or a Component and copies only public and
	/// [SerializeField] fields by reflection, pointing references into the source tree at the
	/// clone.
	/// </summary>
	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public class Object
	{
		internal bool m_destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t)
		{
			if (obj)
				World.ScheduleDestroy(obj, Time.time + t);
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0); }

		public static T FindObjectOfType<T>() where T : Component
		{
			foreach (GameObject go in World.Objects)
				if (go && go.activeInHierarchy) {
					T c = go.GetComponent<T>();
					if (c) return c;
				}
			return null;
		}

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			// Any other Object, such as a Material, leaves source null and throws here, while
			// Unity clones it.
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (source == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = source.CloneShell(null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			copy.ActivateTree();
			return original is Component ? (Object)map[original] : copy;
		}

		// Copies the public and [SerializeField] fields, pointing references into the source at the copy.
		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value != null && map.TryGetValue(value, out mapped)) return mapped;
			if (value is Array && value.GetType().GetElementType().IsSubclassOf(typeof(Object))) {
				Array src = (Array)value, dst = Array.CreateInstance(value.GetType().GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(Remap(src.GetValue(i), map), i);
				return dst;
			}
			// Lists and other non-array values are shared with the source here, where Unity's
			// serializer copies serializable classes and lists.
			if (value is Array) return ((Array)value).Clone();
			return value;
		}
	}
}
