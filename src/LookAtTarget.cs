using UnityEngine;

/// <summary>
/// Turns this object about z to face Target each frame; no target leaves it as it is.
/// </summary>
public class LookAtTarget : MonoBehaviour
{
	public Transform Target;

	private void Update()
	{
		if (Target != null)
		{
			Vector3 direction = Target.position - transform.position;
			transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
		}
	}
}
