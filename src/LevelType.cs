/// <summary>
/// The kind of level a scene plays: normal, or the LeftBonus or RightBonus slot.
/// </summary>
public enum LevelType
{
	Normal,
	LeftBonus,
	RightBonus
}
