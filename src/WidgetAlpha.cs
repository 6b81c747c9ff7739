using UnityEngine;

/// <summary>
/// Sets the alpha of every widget on and under this object: overrideAlpha while overrride is on,
/// else alpha.
/// </summary>
public class WidgetAlpha : MonoBehaviour
{
	public float alpha = 1;
	public bool overrride;
	public float overrideAlpha = 1;

	private void LateUpdate()
	{
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			widget.alpha = overrride ? overrideAlpha : alpha;
		}
	}
}
