using UnityEngine;

/// <summary>
/// A checkbox set from code: the filled sprite shows when it is on.
/// </summary>
public class UICodeCheckbox : MonoBehaviour
{
	public UIWidget FilledSprite;

	public void SetState(bool state)
	{
		FilledSprite.alpha = state ? 1 : 0;
	}
}
