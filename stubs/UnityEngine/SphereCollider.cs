// Stand-in for the Unity engine: SphereCollider, a ball around its object's position.
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		public override Bounds bounds { get { return new Bounds(transform.position + center, Vector3.one * (2 * radius)); } }
	}
}
