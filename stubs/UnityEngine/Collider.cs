// Stand-in for the Unity engine: Collider, a shape in the world; nothing collides here.
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		public bool enabled = true;

		public abstract Bounds bounds { get; }
	}
}
