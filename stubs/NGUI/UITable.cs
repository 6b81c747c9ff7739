// Stand-in for NGUI: lays out its active children in rows, each sized by its scale (a widget's pixel size).
using UnityEngine;

public class UITable : MonoBehaviour
{
	public int columns = 0;
	public Vector2 padding = Vector2.zero;

	// Left to right, then down; columns 0 keeps them all in one row.
	public void Reposition()
	{
		float x = 0f, y = 0f, rowHeight = 0f;
		int column = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf) continue;
			Vector3 size = child.localScale;
			child.localPosition = new Vector3(x + padding.x, y - padding.y, child.localPosition.z);
			x += size.x + padding.x * 2f;
			rowHeight = Mathf.Max(rowHeight, size.y + padding.y * 2f);
			if (columns > 0 && ++column >= columns)
			{
				column = 0;
				x = 0f;
				y -= rowHeight;
				rowHeight = 0f;
			}
		}
	}
}
