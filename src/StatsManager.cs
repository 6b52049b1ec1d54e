using UnityEngine;

/// <summary>
/// Lifetime statistics kept in PlayerPrefs: the total score of all runs.
/// </summary>
public class StatsManager
{
	const string TotalScoresKey = "TotalScores";

	private static StatsManager instance = null;
	public static StatsManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new StatsManager();
			}
			return instance;
		}
	}

	public int TotalScores
	{
		get { return PlayerPrefs.GetInt(TotalScoresKey, 0); }
	}

	/// <summary>
	/// Adds a finished run's score to the total.
	/// </summary>
	public void AddScore(int score)
	{
		PlayerPrefs.SetInt(TotalScoresKey, TotalScores + score);
	}
}
