// Stand-in for the Unity engine: Input, Touch and Screen, all state set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public enum KeyCode { Space = 32, A = 97, B = 98, D = 100, E = 101, F = 102, G = 103, K = 107, L = 108, Q = 113, R = 114, S = 115, V = 118, W = 119, Z = 122, F5 = 286 }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase) { this.fingerId = fingerId; this.position = position; this.phase = phase; }
		public int fingerId { get; }
		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}

	public sealed class Input
	{
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches => touchList;
		public static int touchCount => touchList.Length;

		internal static void Reset()
		{
			axes.Clear();
			held.Clear();
			before.Clear();
			touchList = new Touch[0];
			mousePosition = Vector3.zero;
		}

		/// <summary>
		/// Unlike Unity, nothing advances input frames on its own. GetKeyDown, GetButtonDown,
		/// GetMouseButtonDown and GetMouseButtonUp stay true until the host calls EndFrame.
		/// </summary>
		internal static void EndFrame()
		{
			before = new HashSet<string>(held);
		}

		static void Hold(string id, bool down)
		{
			if (down)
				held.Add(id);
			else
				held.Remove(id);
		}

		static bool Down(string id) => held.Contains(id) && !before.Contains(id);

		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetButton(string name, bool down) { Hold("b:" + name, down); }
		public static void SetKey(KeyCode key, bool down) { Hold("k:" + key, down); }
		public static void SetMouse(Vector3 position, bool button0Down)
		{
			mousePosition = position;
			Hold("m:0", button0Down);
		}
		public static void SetTouches(params Touch[] t) { touchList = t; }

		/// <summary>
		/// An axis that was never set reads 0 here. Likewise, an unset button reads as not held.
		/// Unity throws ArgumentException for an axis or button missing from its input settings.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static bool GetButton(string buttonName) => held.Contains("b:" + buttonName);
		public static bool GetButtonDown(string buttonName) => Down("b:" + buttonName);
		public static bool GetKey(KeyCode key) => held.Contains("k:" + key);
		public static bool GetKeyDown(KeyCode key) => Down("k:" + key);
		public static bool GetMouseButton(int button) => held.Contains("m:" + button);
		public static bool GetMouseButtonDown(int button) => Down("m:" + button);
		public static bool GetMouseButtonUp(int button) => !held.Contains("m:" + button) && before.Contains("m:" + button);

		public static bool anyKeyDown
		{
			get
			{
				foreach (string id in held)
					if (!before.Contains(id))
						return true;
				return false;
			}
		}
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public sealed class Screen
	{
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;
		public static bool fullScreen { get; set; }
		public static Resolution currentResolution => new Resolution { width = width, height = height };

		public static void SetSize(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			SetSize(width, height);
			fullScreen = fullscreen;
		}
	}
}
