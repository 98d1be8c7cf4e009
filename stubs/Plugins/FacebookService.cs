// Stand-in for the Facebook posting service (not rebuilt, no network): the user logs in, is granted the
// publish permissions on reauthorization, and posts a message with an optional image, which is kept in
// the outbox (Outbox) and reported back through the completion handler. Results come as events.
using System;
using System.Collections.Generic;

public static class FacebookManager
{
	public static event Action loginSucceededEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action facebookReauthorizationWithPublishPermissionsSucceededEvent;
	public static event Action<string> facebookReauthorizationWithPublishPermissionsFailedEvent;

	static bool s_loggedIn;
	static bool s_canPublish;

	public static void login()
	{
		s_loggedIn = true;
		if (loginSucceededEvent != null)
			loginSucceededEvent();
	}

	public static void reauthorizeWithPublishPermissions()
	{
		s_canPublish = s_loggedIn;
		if (s_canPublish && facebookReauthorizationWithPublishPermissionsSucceededEvent != null)
			facebookReauthorizationWithPublishPermissionsSucceededEvent();
		else if (!s_canPublish && facebookReauthorizationWithPublishPermissionsFailedEvent != null)
			facebookReauthorizationWithPublishPermissionsFailedEvent("not logged in");
	}

	// Calls completionHandler(error, result): result holds the post's id.
	public static void postMessage(string message, byte[] image, Action<string, object> completionHandler)
	{
		if (!s_canPublish)
		{
			completionHandler("no publish permission", null);
			return;
		}
		Dictionary<string, object> result = new Dictionary<string, object>();
		result["id"] = Outbox.post("facebook", message, image);
		completionHandler(null, result);
	}
}
