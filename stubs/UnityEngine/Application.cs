// Stand-in for UnityEngine.Application and the host side of the Unity player: the player (player/)
// registers a builder for each scene, sets the data folder and drives the frames through EngineHost.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string s_pendingLevel;
		static readonly List<string> s_screenshots = new List<string>();
		// A screenshot file is written over the frames after its capture, ScreenshotBytesPerFrame at
		// each frame's end, as a device writes it: the file is there before it is whole.
		const int ScreenshotBytesPerFrame = 2048;
		static readonly Dictionary<string, byte[]> s_screenshotsWriting = new Dictionary<string, byte[]>();

		public static string persistentDataPath = Path.GetTempPath();
		public static RuntimePlatform platform { get { return RuntimePlatform.IPhonePlayer; } }
		public static string loadedLevelName { get; private set; }

		// Unity loads the level at the end of the frame; outside a frame it loads at once.
		public static void LoadLevel(string name)
		{
			s_pendingLevel = name;
			if (!EngineHost.inFrame) EndOfFrame();
		}

		public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }

		public static void CaptureScreenshot(string filename) { s_screenshots.Add(filename); }

		internal static void EndOfFrame()
		{
			foreach (string shot in s_screenshots) {
				string path = Path.IsPathRooted(shot) ? shot : Path.Combine(persistentDataPath, shot);
				File.WriteAllBytes(path, new byte[0]);
				s_screenshotsWriting[path] = new Texture2D(Screen.width, Screen.height).EncodeToPNG();
			}
			s_screenshots.Clear();
			foreach (string path in new List<string>(s_screenshotsWriting.Keys)) {
				byte[] rest = s_screenshotsWriting[path];
				int n = Math.Min(ScreenshotBytesPerFrame, rest.Length);
				using (FileStream file = new FileStream(path, FileMode.Append)) file.Write(rest, 0, n);
				if (n == rest.Length) s_screenshotsWriting.Remove(path);
				else s_screenshotsWriting[path] = rest[n..];
			}
			if (s_pendingLevel == null) return;
			string level = s_pendingLevel;
			s_pendingLevel = null;
			World.Clear();
			loadedLevelName = level;
			Console.WriteLine("[scene] " + level);
			Action build;
			if (EngineHost.Scenes.TryGetValue(level, out build)) build();
			else Console.WriteLine("[scene] no builder for " + level);
		}
	}

	// The host side of the engine, used by the player only.
	public static class EngineHost
	{
		public const float FrameTime = 1f / 30f;
		internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		internal static bool inFrame;

		public static void RegisterScene(string name, Action build) { Scenes[name] = build; }

		// Runs one frame of game time.
		public static void Frame()
		{
			inFrame = true;
			try {
				World.Frame(FrameTime);
			} finally {
				inFrame = false;
			}
		}

		// Keeps the object out of the scene as a prefab: it runs nothing and is found by no search,
		// but Instantiate makes live copies of it.
		public static GameObject Prefab(GameObject obj)
		{
			obj.m_prefab = true;
			foreach (GameObject g in obj.Tree()) World.Objects.Remove(g);
			return obj;
		}

		public static IEnumerable<GameObject> Objects { get { return World.Objects.ToArray(); } }
	}
}
