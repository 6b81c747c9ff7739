/// <summary>
/// Why a run crashed; UFO.Crash passes it on to analytics and achievements.
/// </summary>
public enum CrashType
{
	Planet,
	OutOfEnergy,
	LostInSpace
}
