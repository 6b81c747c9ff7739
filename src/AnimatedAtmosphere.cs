using UnityEngine;

/// <summary>
/// The circle of an atmosphere, as the tutorial tests the UFO against it.
/// </summary>
public class AnimatedAtmosphere : MonoBehaviour
{
	public float Radius = 300;

	public Vector2 Center
	{
		get { return transform.position; }
	}
}
