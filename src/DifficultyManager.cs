using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using UnityEngine;

/// <summary>
/// Keeps the difficulty levels read from the settings XML and applies the current one: its player
/// settings to the PlayerController and its category to the SegmentsGenerator. During a run the
/// next level takes over when the runner passes its start distance.
/// Format:
/// <code>
/// &lt;DifficultySettings&gt;
///   &lt;Level name="Easy" startDistance="0"&gt;
///     &lt;PlayerSettings MaxSpeed="20"/&gt;
///     &lt;PlayerCategory trippingEnabled="false"/&gt;
///   &lt;/Level&gt; ...
/// &lt;/DifficultySettings&gt;
/// </code>
/// </summary>
public class DifficultyManager : MonoBehaviour
{
	public enum SettingsSourceType
	{
		Default,
		WebServer
	}

	private static DifficultyManager instance = null;
	public static DifficultyManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(DifficultyManager)) as DifficultyManager;
			}
			return instance;
		}
	}

	// The default settings shipped with the game.
	public TextAsset settingsXML;

	public SettingsSourceType currSource;
	public DifficultyLevel currentLevel;

	// Sorted by start distance; the first starts every run.
	List<DifficultyLevel> levels = new List<DifficultyLevel>();
	int currentLevelIndex;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Reads the levels from the settings text and applies the first. Text that is not XML, or XML
	/// without levels, throws and leaves the current settings as they were.
	/// </summary>
	public void LoadSettings(string text, SettingsSourceType source)
	{
		XmlDocument document = new XmlDocument();
		document.LoadXml(text);

		if(document.DocumentElement.Name != "DifficultySettings")
		{
			throw new Exception("Not difficulty settings: the root is " + document.DocumentElement.Name);
		}
		List<DifficultyLevel> newLevels = new List<DifficultyLevel>();
		foreach(XmlNode node in document.DocumentElement.SelectNodes("Level"))
		{
			newLevels.Add(ReadLevel((XmlElement)node));
		}
		if(newLevels.Count == 0)
		{
			throw new Exception("No difficulty levels in the settings");
		}
		// A stable sort, so levels with the same start keep the file's order.
		newLevels = newLevels.OrderBy(level => level.startDistance).ToList();

		levels = newLevels;
		currSource = source;
		SetLevel(0);
		Debug.Log("DifficultyManager: " + levels.Count + " levels loaded from " + source);
	}

	/// <summary>
	/// Goes back to the first level (the start of a run).
	/// </summary>
	public void ResetToFirstLevel()
	{
		if(levels.Count > 0)
		{
			SetLevel(0);
		}
	}

	void Update()
	{
		GameManager gameManager = GameManager.Instance;
		if(gameManager == null || gameManager.currentState == null || gameManager.currentState.Name != "playingGame"
			|| gameManager.PlayerController == null)
		{
			return;
		}
		int next = currentLevelIndex + 1;
		if(next < levels.Count && gameManager.PlayerController.DistanceTravelled >= levels[next].startDistance)
		{
			SetLevel(next);
		}
	}

	void SetLevel(int index)
	{
		currentLevelIndex = index;
		currentLevel = levels[index];
		if(GameManager.Instance != null && GameManager.Instance.PlayerController != null)
		{
			GameManager.Instance.PlayerController.ApplyPlayerSettings(currentLevel.playerSettings);
		}
		if(SegmentsGenerator.Instance != null)
		{
			SegmentsGenerator.Instance.CurrentPlayerCategory = currentLevel.category;
		}
	}

	static DifficultyLevel ReadLevel(XmlElement element)
	{
		DifficultyLevel level = new DifficultyLevel();
		level.LevelName = element.GetAttribute("name");
		level.startDistance = ReadFloat(element, "startDistance", level.LevelName);

		XmlElement playerSettings = element["PlayerSettings"];
		XmlElement category = element["PlayerCategory"];
		if(playerSettings == null || category == null)
		{
			throw new Exception("Level \"" + level.LevelName + "\" needs PlayerSettings and PlayerCategory");
		}
		level.playerSettings = new DifficultyLevel.PlayerSettings();
		level.playerSettings.MaxSpeed = ReadFloat(playerSettings, "MaxSpeed", level.LevelName);
		level.category = new PlayerCategory();
		level.category.trippingEnabled = bool.Parse(category.GetAttribute("trippingEnabled"));
		return level;
	}

	static float ReadFloat(XmlElement element, string attribute, string levelName)
	{
		float value;
		if(!float.TryParse(element.GetAttribute(attribute), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
		{
			throw new Exception("Level \"" + levelName + "\": " + attribute + " is not a number");
		}
		return value;
	}
}
