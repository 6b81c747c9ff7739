/*
 * Two circles overlap when the distance between their centres is at most the sum of their radii,
 * so touching circles count.
 */
using UnityEngine;

public static class MathUtilities
{
	public static bool DoCirclesIntersect(Vector2 center1, float radius1, Vector2 center2, float radius2)
	{
		return Vector2.Distance(center1, center2) <= radius1 + radius2;
	}
}
