// Stand-in for NGUI: the base of every drawn element, with its colour and native size.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	Vector3 nativeScale = Vector3.one;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	protected virtual void Awake()
	{
		nativeScale = transform.localScale;
	}

	public void MakePixelPerfect()
	{
		transform.localScale = nativeScale;
	}
}
