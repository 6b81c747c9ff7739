/// <summary>
/// The three orbs of a level, which Level.OrbsFound saves as comma-joined ints.
/// </summary>
public enum OrbId
{
	First,
	Second,
	Third
}
