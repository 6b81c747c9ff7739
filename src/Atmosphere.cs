using UnityEngine;

/// <summary>
/// A planet's atmosphere; the magnet aims only at those that can be looked at.
/// </summary>
public class Atmosphere : MonoBehaviour
{
	public bool CanBeLookedAt = true;
}
