// Stand-in for the Facebook posting service (not rebuilt, no network): the user's login and the
// publish permissions' reauthorization succeed, reported as events, and a message with an optional
// image is posted into the outbox (Outbox) and reported back through the completion handler.
using System;

public static class FacebookManager
{
	public static event Action loginSucceededEvent;
	public static event Action facebookReauthorizationWithPublishPermissionsSucceededEvent;
	// Nothing fails here, so the failure events keep no handlers.
	public static event Action<string> loginFailedEvent { add { } remove { } }
	public static event Action<string> facebookReauthorizationWithPublishPermissionsFailedEvent { add { } remove { } }

	public static void login()
	{
		if (loginSucceededEvent != null)
			loginSucceededEvent();
	}

	public static void reauthorizeWithPublishPermissions()
	{
		if (facebookReauthorizationWithPublishPermissionsSucceededEvent != null)
			facebookReauthorizationWithPublishPermissionsSucceededEvent();
	}

	// Calls completionHandler(error, result) through the outbox.
	public static void postMessage(string message, byte[] image, Action<string, object> completionHandler)
	{
		Outbox.post("facebook", message, image, completionHandler);
	}
}
