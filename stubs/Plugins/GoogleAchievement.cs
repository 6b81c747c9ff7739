// Stand-in for the Google Play Games plug-in: one achievement and its steps.
public class GoogleAchievement
{
	readonly string id;
	readonly int totalSteps;
	int currentSteps;

	public GoogleAchievement(string id, int currentSteps, int totalSteps)
	{
		this.id = id;
		this.currentSteps = currentSteps;
		this.totalSteps = totalSteps;
	}

	public string GetAchievementId() { return id; }

	public int GetCurrentSteps() { return currentSteps; }

	public int GetTotalSteps() { return totalSteps; }

	public void SetCurrentSteps(int steps) { currentSteps = steps; }
}
