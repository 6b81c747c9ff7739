/// <summary>
/// The play mode; in TimeAttack the level popup shows best times, not highscores.
/// </summary>
public enum GameMode
{
	Adventure,
	TimeAttack
}
