// Stand-in for the Unity engine: Time, the frame's clocks (set by Host.Step).
namespace UnityEngine
{
	public static class Time
	{
		internal static double now, real;

		public static float timeScale = 1;

		// The last step's length times timeScale.
		public static float deltaTime { get; internal set; }

		public static float time { get { return (float)now; } }

		public static float realtimeSinceStartup { get { return (float)real; } }

		internal static void Reset()
		{
			now = real = 0;
			deltaTime = 0;
			timeScale = 1;
		}
	}
}
