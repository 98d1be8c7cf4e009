// Stand-in for the Twitter posting service (not rebuilt, no network): the device's account posts a
// status with an optional image, which is kept in the outbox (Outbox) and reported back through the
// completion handler.
using System;
using System.Collections.Generic;
using System.IO;

public static class TwitterManager
{
	// Calls completionHandler(error, result): result holds the post's id; an outbox that cannot be
	// written gives the error.
	public static void postStatusUpdate(string status, byte[] image, Action<string, object> completionHandler)
	{
		Dictionary<string, object> result = new Dictionary<string, object>();
		try {
			result["id"] = Outbox.post("twitter", status, image);
		} catch (IOException e) {
			completionHandler(e.Message, null);
			return;
		}
		completionHandler(null, result);
	}
}
