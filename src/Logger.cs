/*
 * Forwards messages to the Unity log only in debug builds.
 */
using UnityEngine;

public class Logger
{
	public static void Log(object message)
	{
		if(Debug.isDebugBuild)
			Debug.Log(message);
	}
}
