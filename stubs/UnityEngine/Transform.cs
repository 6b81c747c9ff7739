// Stand-in for the Unity engine: Transform, an object's place in the hierarchy (positions add up, no rotation or scale).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform up;
		Vector3 localEuler;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position
		{
			get { return up == null ? localPosition : up.position + localPosition; }
			set { localPosition = up == null ? value : value - up.position; }
		}

		/// <summary>
		/// Parent and child angles add per axis here; Unity composes rotations, so the results
		/// match only for turns about one shared axis.
		/// </summary>
		public Vector3 eulerAngles
		{
			get { return up == null ? localEuler : up.eulerAngles + localEuler; }
			set { localEuler = up == null ? value : value - up.eulerAngles; }
		}

		// Keeps the world position.
		public Transform parent
		{
			get { return up; }
			set
			{
				var p = position;
				Attach(value);
				position = p;
			}
		}

		public Transform root { get { return up == null ? this : up.root; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		internal void Attach(Transform p)
		{
			up?.children.Remove(this);
			up = p;
			p?.children.Add(this);
		}

		internal void CopyTo(Transform t, Transform parent)
		{
			t.Attach(parent);
			t.localPosition = localPosition;
			t.localScale = localScale;
			t.localEuler = localEuler;
		}
	}
}
