// Stand-in for NGUI: a panel whose contents can be dragged about.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public void MoveAbsolute(Vector3 absolute)
	{
		transform.localPosition = transform.localPosition + absolute;
	}
}
