/*
 * Checks how difficulty settings are chosen and applied: from the debug overlay's url field, from
 * a url saved in PlayerPrefs at start, from the preset buttons, and directly through LoadSettings.
 * A small HttpListener serves a fixed text on a loopback port. A TcpListener that accepts
 * connections but answers late drives the timeout path. LoadUrl types a url, presses load and
 * steps frames while the status reads Loading.., for at most 500 frames.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class DifficultyTests : GameTest
{
	/// <summary>
	/// Two levels: Warm from 0 m and Hot from 40 m, with different top speeds and tripping enabled
	/// only in Hot.
	/// </summary>
	const string TwoLevels = "<DifficultySettings><Level name=\"Warm\" startDistance=\"0\"><PlayerSettings MaxSpeed=\"22\"/>"
		+ "<PlayerCategory trippingEnabled=\"false\"/></Level><Level name=\"Hot\" startDistance=\"40\"><PlayerSettings MaxSpeed=\"25\"/>"
		+ "<PlayerCategory trippingEnabled=\"true\"/></Level></DifficultySettings>";

	/// <summary>Serves one text on 127.0.0.1 for as long as the test runs.</summary>
	sealed class Server : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		public readonly string Url;

		public Server(string body)
		{
			// The port falls between 20000 and 39999; if another listener already holds it, Start
			// throws.
			int port = 20000 + new System.Random().Next(20000);
			Url = "http://127.0.0.1:" + port + "/settings.xml";
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			// A background thread answers every request with the same body until Dispose closes
			// the listener; GetContext then throws, and the empty catch ends the loop.
			new Thread(() =>
			{
				try
				{
					while (true)
					{
						HttpListenerContext context = listener.GetContext();
						byte[] bytes = Encoding.UTF8.GetBytes(body);
						context.Response.OutputStream.Write(bytes, 0, bytes.Length);
						context.Response.Close();
					}
				}
				catch (Exception) { }
			}) { IsBackground = true }.Start();
		}

		public void Dispose() { listener.Close(); }
	}

	string Status()
	{
		// LDT draws its status label right after the url field.
		return Host.guiLabels[Host.guiLabels.FindIndex(l => l != null && l.StartsWith("http")) + 1];
	}

	void LoadUrl(string url)
	{
		Run("type " + url, "gui Load Settings");
		// Frames are stepped one at a time, so the wait ends as soon as the status changes.
		for (int frame = 0; frame < 500 && Status() == "Loading.."; frame++) Run("frames 1");
	}

	[Fact]
	public void AUrlTypedInTheOverlayIsAppliedAndDownloadedAgainAtTheNextStart()
	{
		using (Server server = new Server(TwoLevels))
		{
			LoadUrl(server.Url);
			Assert.Equal("Settings Applied!", Status());
			Assert.Equal(DifficultyManager.SettingsSourceType.WebServer, DifficultyManager.Instance.currSource);
			Assert.Equal("Warm", DifficultyManager.Instance.currentLevel.LevelName);

			Restart();
			// The download may take more than the start's frames; the timeout bounds the wait.
			while (!LoadingManager.instance.IsLoadingDone) Run("frames 1");
			Assert.Equal(DifficultyManager.SettingsSourceType.WebServer, DifficultyManager.Instance.currSource);
			Assert.Equal("Warm", DifficultyManager.Instance.currentLevel.LevelName);
			// The 7.5 s timeout leaves a finished download alone.
			Run("frames 400");
			Assert.Equal(DifficultyManager.SettingsSourceType.WebServer, DifficultyManager.Instance.currSource);
		}
	}

	[Fact]
	public void AFailedDownloadOrTextThatIsNotSettingsKeepsTheDefaults()
	{
		// Nothing is expected to answer at this address, so the download fails. The html body does
		// download but is rejected as settings and shows an Error status.
		LoadUrl("http://127.0.0.1:9/settings.xml");
		Assert.StartsWith("Downloading failed! ", Status());
		using (Server server = new Server("<html>not settings</html>"))
		{
			LoadUrl(server.Url);
			Assert.StartsWith("Error: ", Status());
		}
		// Neither failure replaces the Easy defaults or changes the source.
		Assert.Equal("Easy", DifficultyManager.Instance.currentLevel.LevelName);
		Assert.Equal(DifficultyManager.SettingsSourceType.Default, DifficultyManager.Instance.currSource);
	}

	[Fact]
	public void EachPresetChangesTheLevel()
	{
		// Each preset button loads a level that carries the button's name.
		foreach (string preset in new[] { "All Obstacles", "Wall Tee", "Turns", "StraightOnly", "Breakable Only", "RooftopOnly" })
		{
			Run("gui " + preset);
			Assert.Equal(preset, DifficultyManager.Instance.currentLevel.LevelName);
		}
		Run("gui Default Settings");
		Assert.Equal("Easy", DifficultyManager.Instance.currentLevel.LevelName);
		Assert.Contains("difficulty: Easy   source: Default", Show());
	}

	[Fact]
	public void ASavedUrlWhoseServerAnswersTooLateTimesOutToTheDefaultsOnce()
	{
		// Accepts connections (its backlog) and answers only after the timeout.
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		// Port 0 had the system pick a free port. The saved url points there, so the next start
		// downloads from the silent listener.
		PlayerPrefs.SetString("SettingsUrl", "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/settings.xml");
		// Inside the captured log, loading is still waiting 350 frames after the restart, and the
		// next 50 frames pass the timeout.
		string log = Log(() =>
		{
			Restart();
			Run("frames 350");
			Assert.False(LoadingManager.instance.IsLoadingDone);
			Run("frames 50");
		});
		using (TcpClient late = silent.AcceptTcpClient())
		{
			// The answer is sent only after the timeout, with a matching Content-Length so it
			// parses as a complete response; 20 frames give it time to arrive.
			byte[] answer = Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + TwoLevels.Length + "\r\n\r\n" + TwoLevels);
			late.GetStream().Write(answer, 0, answer.Length);
			Run("frames 20");
		}
		silent.Stop();
		Assert.Contains("Going To apply default setting on time out", log);
		// The defaults must load exactly once on the timeout. The late answer, which arrives
		// outside the capture, must not replace them either.
		Assert.Equal(1, log.Split('\n').Count(l => l.Contains("LOADING DEFAULTS")));
		Assert.Equal("Easy", DifficultyManager.Instance.currentLevel.LevelName);
		Assert.Equal(DifficultyManager.SettingsSourceType.Default, DifficultyManager.Instance.currSource);
		Assert.Equal(MenuStates.MainMenu, MenuState);
	}

	[Fact]
	public void LevelsTakeOverByDistanceWithTheirSpeedAndBadSettingsThrow()
	{
		DifficultyManager difficulty = DifficultyManager.Instance;
		foreach (string bad in new[] { "not xml", "<Other/>", "<DifficultySettings/>" })
			Assert.ThrowsAny<Exception>(() => difficulty.LoadSettings(bad, DifficultyManager.SettingsSourceType.WebServer));
		Assert.Equal("Easy", difficulty.currentLevel.LevelName);

		difficulty.LoadSettings(TwoLevels, DifficultyManager.SettingsSourceType.WebServer);
		Assert.False(SegmentsGenerator.Instance.CurrentPlayerCategory.trippingEnabled);
		DataManager.Instance.isTutorialOn = false;
		// With RunInAutoMode on, the run is expected to carry on past 40 m.
		GameManager.Instance.RunInAutoMode = true;
		Run("tap PlayGameClicked", "frames 40", "tap StartClicked", "frames 50");
		Assert.Equal("Warm", difficulty.currentLevel.LevelName);
		// The run starts at 20 and eases up to its first level's MaxSpeed, then to the next level's.
		Assert.InRange(GameManager.Instance.PlayerController.Speed, 21.5f, 22);
		Run("frames 100");
		// Past 40 m Hot takes over, and its speed cap and tripping flag replace Warm's.
		Assert.True(GameManager.Instance.PlayerController.DistanceTravelled > 40);
		Assert.Equal("Hot", difficulty.currentLevel.LevelName);
		Assert.InRange(GameManager.Instance.PlayerController.Speed, 24.5f, 25);
		Assert.True(SegmentsGenerator.Instance.CurrentPlayerCategory.trippingEnabled);
	}
}
