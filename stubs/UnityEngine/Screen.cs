// Stand-in for the Unity engine: Screen, a 1280x720 display the host may resize.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static int sleepTimeout = -2;
	}
}
