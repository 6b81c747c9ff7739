// Stand-in for the Unity engine: Camera, only the settings the game writes.
namespace UnityEngine
{
	public enum TransparencySortMode { Default, Perspective, Orthographic }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public TransparencySortMode transparencySortMode;
	}
}
