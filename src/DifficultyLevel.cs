/// <summary>
/// One level of the difficulty settings: it takes over when the run reaches startDistance.
/// </summary>
[System.Serializable]
public class DifficultyLevel
{
	[System.Serializable]
	public class PlayerSettings
	{
		public float MaxSpeed;
	}

	public string LevelName;
	public float startDistance;
	public PlayerSettings playerSettings;
	public PlayerCategory category;
}
