// Stand-in for the delivery of the Facebook and Twitter posting services (no network): each post is
// kept as files in the "outbox" folder under Application.persistentDataPath, numbered in order:
// NNN-service.txt with the message and, when the post has an image, NNN-service.png.
using System.IO;
using UnityEngine;

static class Outbox
{
	// Keeps the post and gives its id, "NNN-service".
	public static string post(string service, string message, byte[] image)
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
