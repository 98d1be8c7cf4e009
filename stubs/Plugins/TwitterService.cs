// Stand-in for the Twitter posting service (not rebuilt, no network): the device's account posts a
// status with an optional image, which is kept in the outbox (Outbox) and reported back through the
// completion handler.
using System;

public static class TwitterManager
{
	// Calls completionHandler(error, result) through the outbox.
	public static void postStatusUpdate(string status, byte[] image, Action<string, object> completionHandler)
	{
		Outbox.post("twitter", status, image, completionHandler);
	}
}
