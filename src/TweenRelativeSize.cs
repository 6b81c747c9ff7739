using UnityEngine;

/// <summary>
/// Tweens the height of a bar between two shares of the screen height.
/// </summary>
public class TweenRelativeSize : UITweener
{
	public float from;
	public float to = 0.1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Vector3 scale = transform.localScale;
		scale.y = Screen.height * Mathf.Lerp(from, to, factor);
		transform.localScale = scale;
	}
}
