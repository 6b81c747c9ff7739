// Stand-in for the Unity engine: AnimationCurve, here a two-key curve (linear or ease in-out), clamped to its keys.
namespace UnityEngine
{
	public class AnimationCurve
	{
		float t0, v0, t1, v1;
		bool ease;

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve { t0 = timeStart, v0 = valueStart, t1 = timeEnd, v1 = valueEnd, ease = true };
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve { t0 = timeStart, v0 = valueStart, t1 = timeEnd, v1 = valueEnd };
		}

		public float Evaluate(float time)
		{
			if (t1 <= t0)
				return v0;
			float u = Mathf.Clamp01((time - t0) / (t1 - t0));
			if (ease)
				u = u * u * (3 - 2 * u);
			return v0 + (v1 - v0) * u;
		}
	}
}
