// Stand-in for the Unity engine: time, input, screen, saved settings, sound volume, levels and the
// log. The host (see Engine) sets the input state and registers the levels.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime => Engine.step * timeScale;
	}

	public enum KeyCode { Space, W, A, S, D }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		// Host side: what the player holds now.
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Touch[] touches = new Touch[0];

		public static int touchCount => touches.Length;
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
	}

	public static class Screen
	{
		public static int width = 1280, height = 1024;
	}

	// Kept for the whole run, across level loads.
	public static class PlayerPrefs
	{
		public static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static bool HasKey(string key) => ints.ContainsKey(key);
		public static int GetInt(string key) => ints.TryGetValue(key, out int v) ? v : 0;
		public static void SetInt(string key, int value) => ints[key] = value;
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class Application
	{
		public static int loadedLevel;
		public static int levelCount => Engine.levels.Count;

		// As in Unity, the level is loaded after the current frame.
		public static void LoadLevel(int index) => Engine.pendingLevel = index;
	}

	public static class Debug
	{
		public static readonly List<string> messages = new List<string>();
		public static void Log(object message)
		{
			messages.Add(message.ToString());
			Console.WriteLine(message);
		}
	}
}
