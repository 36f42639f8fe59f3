// Stand-in for Unity's input, clock and device (Input, Touch, Time, Screen, SystemInfo): the caller,
// the player or a test, sets the input for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public enum DeviceType
	{
		Handheld = 1,
		Desktop = 3,
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;

		public Touch(Vector2 position, TouchPhase phase)
		{
			this.position = position;
			this.phase = phase;
		}
	}

	public static class Input
	{
		static readonly bool[] held = new bool[3];
		static readonly bool[] down = new bool[3];
		static readonly bool[] up = new bool[3];
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		// Down and up last one frame; a held button stays held.
		public static void SetMouseButton(int button, bool pressed)
		{
			if (held[button] == pressed) return;
			held[button] = pressed;
			if (pressed) down[button] = true;
			else up[button] = true;
		}

		public static void PressKey(KeyCode key)
		{
			keysDown.Add(key);
		}

		public static bool GetMouseButtonDown(int button) { return down[button]; }

		public static bool GetMouseButtonUp(int button) { return up[button]; }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch(int index) { return touches[index]; }

		public static float GetAxis(string axisName)
		{
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		internal static void EndFrame()
		{
			System.Array.Clear(down, 0, down.Length);
			System.Array.Clear(up, 0, up.Length);
			keysDown.Clear();
		}

		internal static void Clear()
		{
			EndFrame();
			System.Array.Clear(held, 0, held.Length);
			mousePosition = Vector3.zero;
			touches = new Touch[0];
			axes.Clear();
			SystemInfo.deviceType = DeviceType.Desktop;
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return Frames.FrameTime; } }

		public static float realtimeSinceStartup { get { return (float)Frames.realTime; } }
	}

	public static class Screen
	{
		public static int width { get { return 1080; } }

		public static int height { get { return 1920; } }
	}

	public static class SystemInfo
	{
		public static DeviceType deviceType = DeviceType.Desktop;
	}
}
