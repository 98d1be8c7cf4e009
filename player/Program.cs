// The start: the Unity player's part. Loads scene "start", then runs the commands of a script or of
// standard input, one a line.
using System;
using System.IO;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = Path.Combine(Directory.GetCurrentDirectory(), "data"), script = null;
			int seed = 0;
			for (int i = 0; i < args.Length; i++) {
				if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i]);
				else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
				else script = args[i];
			}
			Start(data, seed);
			TextReader input = script == null ? Console.In : new StreamReader(script);
			Commands commands = new Commands();
			string line;
			while ((line = input.ReadLine()) != null)
				commands.Run(line);
			return 0;
		}

		// Sets up the machine the game runs on and loads the first scene.
		public static void Start(string dataFolder, int seed)
		{
			Directory.CreateDirectory(dataFolder);
			Application.persistentDataPath = Path.GetFullPath(dataFolder);
			UnityEngine.Random.seed = seed;
			Screen.width = 640;
			Screen.height = 960;
			Scenes.RegisterAll();
			Application.LoadLevel("start");
		}
	}
}
