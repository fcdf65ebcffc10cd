// Stand-in for the Unity engine: Application, Debug and Resources.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 6, IPhonePlayer = 7, Android = 10, LinuxPlayer = 13 }

	public sealed class Application
	{
		internal static int level;
		public static int loadedLevel => level;
		/// <summary>
		/// Always WindowsPlayer in this stub, whatever the host. Unity reports the platform the
		/// game is actually running on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;

		public static void LoadLevel(int index) { Engine.pendingLevel = index; }

		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation();
			Engine.loads.Add(op);
			LoadLevel(index);
			return op;
		}

		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
	}

	public sealed class Debug
	{
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogError(object message) { Log("Error: " + message); }
	}

	public sealed class Resources
	{
		public static Object Load(string path)
		{
			Object prefab;
			return Engine.prefabs.TryGetValue(path, out prefab) ? prefab : null;
		}
	}
}
