using System.Collections;
using UnityEngine;

/// <summary>
/// A collected orb flying from where it was picked up to its place in the HUD.
/// </summary>
public class OrbCollectedAnimation : MonoBehaviour
{
	public float Duration = 1.5f;
	public AnimationCurve Curve = AnimationCurve.EaseInOut(0, 0, 1, 1);

	public IEnumerator Move(Vector2 from, Vector2 to)
	{
		gameObject.SetActive(true);

		float time = 0;
		while (time < Duration)
		{
			time += Time.deltaTime;
			transform.position = Vector3.Lerp(from, to, Curve.Evaluate(time / Duration));
			yield return null;
		}

		Reset();
	}

	public void Reset()
	{
		gameObject.SetActive(false);
	}
}
