// Stand-in for Unity's static services: Time, Random, Debug, Screen, Input, Handheld.
// The player (player/) sets the screen, input and frame time through the members marked "player".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get { return m_realtime; } }
		internal static float m_realtime;
	}

	public static class Random
	{
		static System.Random s_rng = new System.Random(0);

		// player: seeds the generator.
		public static int seed { set { s_rng = new System.Random(value); } }

		public static int Range(int min, int max) { return max <= min ? min : s_rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)s_rng.NextDouble() * (max - min); }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
	}

	public static class Handheld
	{
		public static void Vibrate() { Console.WriteLine("[device] vibrate"); }
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Vector3 s_mouse;
		static bool s_held, s_down, s_up;
		static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static Vector3 mousePosition { get { return s_mouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && s_held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_up; }
		public static bool GetKeyDown(KeyCode key) { return s_keysDown.Contains(key); }
		public static float GetAxis(string name) { float v; return s_axes.TryGetValue(name, out v) ? v : 0; }

		// player: the pointer for the coming frame, as the mouse and as the first touch; down and up
		// follow from the last frame's state.
		public static void SetPointer(Vector3 position, bool held)
		{
			TouchPhase phase = !s_held ? TouchPhase.Began : !held ? TouchPhase.Ended : position != s_mouse ? TouchPhase.Moved : TouchPhase.Stationary;
			touches = held || s_held ? new Touch[] { new Touch { position = position, phase = phase } } : new Touch[0];
			s_down = held && !s_held;
			s_up = !held && s_held;
			s_held = held;
			s_mouse = position;
		}

		// player: a key held down for the coming frame.
		public static void PressKey(KeyCode key) { s_keysDown.Add(key); }

		// player: the device's tilt, as acceleration and as the Horizontal and Vertical axes.
		public static void SetTilt(float x, float y)
		{
			acceleration = new Vector3(x, y, -1);
			s_axes["Horizontal"] = x;
			s_axes["Vertical"] = y;
		}

		// After a frame has read the input, down, up and keys are spent.
		internal static void EndFrame()
		{
			touches = s_held ? new Touch[] { new Touch { position = s_mouse, phase = TouchPhase.Stationary } } : new Touch[0];
			s_down = s_up = false;
			s_keysDown.Clear();
		}
	}
}
