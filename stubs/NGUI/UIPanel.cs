// Stand-in for NGUI: the panel that draws the widgets under it, with an overall alpha.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}
