// Stand-in for the Unity engine: Color, RGBA in 0..1.
namespace UnityEngine
{
	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color clear { get { return new Color(0, 0, 0, 0); } }

		public static Color white { get { return new Color(1, 1, 1, 1); } }

	}
}
