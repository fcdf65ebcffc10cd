// Stand-in for the Unity engine: Time, stepped by the Engine's frames.
namespace UnityEngine
{
	public sealed class Time
	{
		internal static float fixedTime;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; }
		public static float timeScale { get; set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Reset()
		{
			time = deltaTime = fixedTime = realtimeSinceStartup = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}

		internal static void Advance(float step)
		{
			frameCount++;
			deltaTime = step * timeScale;
			time += deltaTime;
			// Unlike Unity's wall clock, real time here grows only by each frame's step.
			realtimeSinceStartup += step;
		}

		static Time() { Reset(); }
	}
}
