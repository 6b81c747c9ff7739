// Stand-in for NGUI: a tween of the colour of the widget on its object.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	// Tweens go's widget from its current colour to color, reusing the TweenColor it has.
	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = go.GetComponent<TweenColor>();
		if (tween == null) tween = go.AddComponent<TweenColor>();
		UIWidget widget = go.GetComponent<UIWidget>();
		tween.from = widget != null ? widget.color : tween.to;
		tween.to = color;
		tween.duration = duration;
		tween.Play(true);
		tween.Reset();
		return tween;
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null) return;
		widget.color = new Color(Mathf.Lerp(from.r, to.r, factor), Mathf.Lerp(from.g, to.g, factor),
			Mathf.Lerp(from.b, to.b, factor), Mathf.Lerp(from.a, to.a, factor));
	}
}
