// Stand-in for the Unity engine: Mathf, float helpers as Unity defines them.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float Rad2Deg = (float)(180 / Math.PI);

		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }

		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }

		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

		public static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
		}

		// Halves go to the even number, as Unity's do.
		public static int RoundToInt(float f) { return (int)Math.Round(f); }

		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

		public static float Abs(float f) { return Math.Abs(f); }

		public static float Min(float a, float b) { return a < b ? a : b; }

		public static float Max(float a, float b) { return a > b ? a : b; }

		public static int Max(int a, int b) { return a > b ? a : b; }

		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }

		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
	}
}
