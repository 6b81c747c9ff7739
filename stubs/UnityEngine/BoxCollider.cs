// Stand-in for the Unity engine: BoxCollider, a box around its object's position.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
	}
}
