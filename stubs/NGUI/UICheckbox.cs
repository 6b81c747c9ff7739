// Stand-in for NGUI: a checkbox that shows its check sprite and reports changes.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public OnStateChange onStateChange;
	public UIWidget checkSprite;

	bool state;

	public bool isChecked
	{
		get { return state; }
		set
		{
			if (value == state) return;
			state = value;
			Show(false);
			if (onStateChange != null) onStateChange(state);
		}
	}

	void Start()
	{
		Show(true);
	}

	void OnClick()
	{
		isChecked = !isChecked;
	}

	// Fades the check sprite through its TweenAlpha when it has one (callers may retarget it), else sets it.
	void Show(bool instant)
	{
		if (checkSprite == null) return;
		float target = state ? 1f : 0f;
		TweenAlpha fade = checkSprite.GetComponent<TweenAlpha>();
		if (instant || fade == null)
		{
			checkSprite.alpha = target;
			return;
		}
		fade.from = checkSprite.alpha;
		fade.to = target;
		fade.Play(true);
		fade.Reset();
	}
}
