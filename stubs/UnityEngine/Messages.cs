// Stand-in for Unity's message dispatch: calls a method by name on a component, private ones included,
// with no argument or one.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		static readonly Dictionary<string, MethodInfo> s_cache = new Dictionary<string, MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo found;
			if (s_cache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters) {
						found = m;
						break;
					}
			s_cache[key] = found;
			return found;
		}

		internal static object Invoke(Component target, string name, object value)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) throw new MissingMethodException(target.GetType().Name, name);
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			try {
				return m.Invoke(m.IsStatic ? null : target, args);
			} catch (TargetInvocationException e) {
				// As in Unity, an exception in a message is logged and the frame goes on.
				Debug.LogError(e.InnerException);
				return null;
			}
		}

		// Returns whether the component has the method.
		internal static bool Call(Component target, string name, object value)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return false;
			object result = Invoke(target, name, value);
			if (result is System.Collections.IEnumerator && target is MonoBehaviour)
				((MonoBehaviour)target).StartCoroutine((System.Collections.IEnumerator)result);
			return true;
		}
	}
}
