// Stand-in for the social plug-ins' ResultLogger: prints a service's result object as JSON.
using Facebook.MiniJSON;
using UnityEngine;

public static class ResultLogger
{
	public static void logObject(object result)
	{
		Debug.Log(Json.Serialize(result));
	}
}
