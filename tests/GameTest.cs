// Test helper: a fresh scene per test with its own PlayerPrefs file, driven by the host's own commands.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
		Billing.AnswerPaidForTests(false);
		Start();
	}

	/// <summary>Builds the scene and runs the frames the loading takes.</summary>
	protected void Start()
	{
		Scene.Build();
		Host.Frames(10);
	}

	/// <summary>Quits (PlayerPrefs saved) and starts again on the same PlayerPrefs file.</summary>
	protected void Restart()
	{
		Run("quit");
		Start();
	}

	protected void Run(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
	}

	/// <summary>What the action wrote: the logs and the screen.</summary>
	protected static string Log(Action action)
	{
		TextWriter error = Console.Error, output = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetError(error); Console.SetOut(output); }
		return log.ToString();
	}

	protected string Log(params string[] commands)
	{
		return Log(() => Run(commands));
	}

	protected string Show()
	{
		return Scene.Show();
	}

	protected static MenuStates MenuState
	{
		get { return MenuManager.Instance.currentMenuState; }
	}

	public void Dispose()
	{
		File.Delete(prefs);
	}
}
