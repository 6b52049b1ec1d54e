// The start: a console program that plays the engine's part. It builds the scene (Scene.cs) and drives frames
// and input from typed commands, one a line, read from standard input or from the file given as argument.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Scene.Build();
		string line;
		while ((line = input.ReadLine()) != null)
		{
			if (!Run(line.Trim()))
				break;
		}
		return 0;
	}

	/// <summary>
	/// Runs one command; every command but frames acts and then runs one frame. False after quit.
	/// </summary>
	public static bool Run(string line)
	{
		if (line.Length == 0 || line.StartsWith("#"))
			return true;
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		switch (command)
		{
		case "frames":
			Host.Frames(int.Parse(rest));
			return true;
		case "show":
			Console.Write(Scene.Show());
			break;
		case "quit":
			Host.Quit();
			return false;
		case "tap":
			string[] parts = rest.Split(' ');
			object arg = parts.Length > 1 ? int.Parse(parts[1]) : null;
			if (Host.SendToAll(parts[0], arg) == 0)
				Console.WriteLine("nothing active answers " + parts[0]);
			break;
		case "gui":
			Host.PressButton(rest.Replace("\\n", "\n"));
			break;
		case "type":
			Host.QueueText(rest);
			break;
		case "swipe":
			Vector2 delta = rest == "left" ? new Vector2(-100, 0) : rest == "right" ? new Vector2(100, 0)
				: rest == "up" ? new Vector2(0, 100) : new Vector2(0, -100);
			FingerGestures.FeedDrag(new Vector2(Screen.width / 2, Screen.height / 2), delta);
			break;
		case "tilt":
			Host.acceleration = new Vector3(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture), 0, 0);
			break;
		case "key":
			Host.keys.Clear();
			if (rest == "space")
				Host.keys.Add(KeyCode.Space);
			if (rest == "left" || rest == "right")
				Host.keys.Add(rest == "left" ? KeyCode.LeftArrow : KeyCode.RightArrow);
			break;
		default:
			Console.WriteLine("unknown command: " + line);
			return true;
		}
		Host.Frame();
		return true;
	}
}
