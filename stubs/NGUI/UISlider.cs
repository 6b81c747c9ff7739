// Stand-in for NGUI: a slider or progress bar holding a value from 0 to 1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	float value = 1f;

	public float sliderValue
	{
		get { return value; }
		set { this.value = Mathf.Clamp01(value); }
	}
}
