using UnityEngine;

public class MyiOSUtil
{
	public static void Test()
	{
		Logger.Log("Test");
	}
}
