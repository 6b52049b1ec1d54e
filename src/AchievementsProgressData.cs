/// <summary>
/// Counters of the current run that objectives are checked against; the runner counts them and
/// GameManager.StartLevel resets them.
/// </summary>
[System.Serializable]
public class AchievementsProgressData
{
	public int NumberOfJumps;
	public int NumberOfTripsWithoutDying;
	public int NumberOfVaseBreak;

	public void Reset()
	{
		NumberOfJumps = 0;
		NumberOfTripsWithoutDying = 0;
		NumberOfVaseBreak = 0;
	}
}
