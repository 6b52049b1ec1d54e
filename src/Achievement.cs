/// <summary>
/// One objective. Progress runs to 100; a negative progress (AchievementManager sets -1 after
/// loading) counts as none yet.
/// </summary>
[System.Serializable]
public class Achievement
{
	public string Name;
	public string Description;
	public bool Earned;
	public float currentProgress;

	/// <summary>
	/// Adds progress; true only when this call earns the achievement.
	/// </summary>
	public bool AddProgress(float progress)
	{
		if(Earned)
		{
			return false;
		}
		return SetProgress((currentProgress < 0 ? 0 : currentProgress) + progress);
	}

	/// <summary>
	/// Sets progress; true only when this call earns the achievement.
	/// </summary>
	public bool SetProgress(float progress)
	{
		if(Earned)
		{
			return false;
		}
		currentProgress = progress;
		if(currentProgress >= 100)
		{
			currentProgress = 100;
			Earned = true;
			return true;
		}
		return false;
	}
}
