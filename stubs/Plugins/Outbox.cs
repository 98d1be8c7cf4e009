// Stand-in for the delivery of the Facebook and Twitter posting services (no network): each post is
// kept as files in the "outbox" folder under Application.persistentDataPath, numbered in order:
// NNN-service.txt with the message and, when the post has an image, NNN-service.png.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

static class Outbox
{
	// Keeps the post and calls completionHandler(error, result): result holds the post's id,
	// "NNN-service"; an outbox that cannot be written gives the error.
	public static void post(string service, string message, byte[] image, Action<string, object> completionHandler)
	{
		Dictionary<string, object> result = new Dictionary<string, object>();
		try {
			result["id"] = write(service, message, image);
		} catch (IOException e) {
			completionHandler(e.Message, null);
			return;
		}
		completionHandler(null, result);
	}

	static string write(string service, string message, byte[] image)
	{
		string folder = Path.Combine(Application.persistentDataPath, "outbox");
		Directory.CreateDirectory(folder);
		string id = (Directory.GetFiles(folder, "*.txt").Length + 1).ToString("000") + "-" + service;
		File.WriteAllText(Path.Combine(folder, id + ".txt"), message);
		if (image != null)
			File.WriteAllBytes(Path.Combine(folder, id + ".png"), image);
		Debug.Log("[" + service + "] posted " + id + ": " + message);
		return id;
	}
}
