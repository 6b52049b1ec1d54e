// Stand-in for the Unity engine API (UnityEngine): Time, Screen, Input, KeyCode, Debug, PlayerPrefs, WWW (requests run in the
// background with no timeout of their own; while one is in flight each frame waits up to its 0.02 s of real time
// for it), yield instructions, Application, Social.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	/// <summary>Simulated: every frame (and FixedUpdate) is 0.02 s.</summary>
	public static class Time
	{
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get { return (float)Host.time; } }
		public static float realtimeSinceStartup { get { return (float)Host.time; } }
		/// <summary>Kept, not applied.</summary>
		public static float timeScale = 1f;
	}

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public static class Input
	{
		public static Vector3 acceleration { get { return Host.acceleration; } }
		public static bool GetKey(KeyCode key) { return Host.keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Host.keys.Contains(key) && !Host.keysLastFrame.Contains(key); }
	}

	public enum KeyCode
	{
		None = 0,
		Space = 32,
		RightArrow = 275,
		LeftArrow = 276
	}

	/// <summary>One line each on standard error (standard output is the host's screen).</summary>
	public static class Debug
	{
		public static void Log(object message) { Write("LOG: ", message); }
		public static void LogWarning(object message) { Write("WARNING: ", message); }
		public static void LogError(object message) { Write("ERROR: ", message); }

		/// <summary>"EXCEPTION: Type: message", then the frame that threw.</summary>
		public static void LogException(Exception exception)
		{
			string line = exception.GetType().Name + ": " + exception.Message;
			StackFrame top = new StackTrace(exception).GetFrame(0);
			MethodBase method = top == null ? null : top.GetMethod();
			if (method != null)
			{
				Type type = method.DeclaringType;
				string name = method.Name;
				// A coroutine body: "<Name>d__3.MoveNext" is shown as Owner.Name.
				if (type != null && type.Name.StartsWith("<") && type.DeclaringType != null)
				{
					name = type.Name.Substring(1, type.Name.IndexOf('>') - 1);
					type = type.DeclaringType;
				}
				line += "  (at " + (type == null ? "" : type.Name + ".") + name + ")";
			}
			Write("EXCEPTION: ", line);
		}

		static void Write(string kind, object message)
		{
			string text = message == null ? "Null" : message.ToString() ?? "";
			Console.Error.WriteLine(kind + text.Replace("\r", "").Replace("\n", "\\n"));
		}
	}

	/// <summary>
	/// Kept in memory, read from the file at first use (and Host.Reset), written by Save(). The file is
	/// $PLAYERPREFS_PATH or ~/.local/share/game-standin/playerprefs.txt; a line is "type key value" with
	/// tabs between, type i/f/s, and \\, \t, \n, \r escaped.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null) Load();
				return values;
			}
		}

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
				if (!string.IsNullOrEmpty(path)) return path;
				string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
				return Path.Combine(home, ".local", "share", "game-standin", "playerprefs.txt");
			}
		}

		internal static void Load()
		{
			values = new Dictionary<string, object>();
			string path = FilePath;
			if (!File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), text = Unescape(parts[2]);
				if (parts[0] == "i") values[key] = int.Parse(text, CultureInfo.InvariantCulture);
				else if (parts[0] == "f") values[key] = float.Parse(text, CultureInfo.InvariantCulture);
				else if (parts[0] == "s") values[key] = text;
			}
		}

		public static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string text = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture)
					: Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			string path = FilePath;
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			Directory.CreateDirectory(dir);
			File.WriteAllText(path, sb.ToString());
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>The default also when the key holds another type (as Unity).</summary>
		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value ?? ""; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
	}

	/// <summary>
	/// The request (http(s), or a file:// read) starts in the constructor; yielded in a coroutine it resumes
	/// once done. Never throws: failures set error.
	/// </summary>
	public class WWW
	{
		// As Unity's WWW: no timeout of its own; the game decides how long it waits.
		static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
		internal static readonly List<WWW> inFlight = new List<WWW>();

		readonly Task request;
		bool done;
		string result = "", failure;

		/// <summary>The request runs in the background; its answer shows from the frame after it arrives.</summary>
		public WWW(string url)
		{
			request = Fetch(url);
			inFlight.Add(this);
		}

		async Task Fetch(string url)
		{
			try
			{
				if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					result = await File.ReadAllTextAsync(new Uri(url).LocalPath);
					return;
				}
				using (HttpResponseMessage response = await client.GetAsync(url))
				{
					string body = await response.Content.ReadAsStringAsync();
					if (response.IsSuccessStatusCode) result = body;
					else failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				Exception inner = e;
				while (inner.InnerException != null) inner = inner.InnerException;
				failure = inner.Message;
				if (string.IsNullOrEmpty(failure)) failure = e.GetType().Name;
			}
		}

		/// <summary>
		/// At the start of each frame: while requests are in flight, waits up to the frame's 0.02 s of real time
		/// for them, so simulated time keeps pace with the real wait; those that have arrived are done.
		/// </summary>
		internal static void Wait()
		{
			if (inFlight.Count == 0) return;
			Task.WaitAll(inFlight.ConvertAll(w => w.request).ToArray(), 20);
			foreach (WWW w in inFlight.FindAll(w => w.request.IsCompleted)) w.done = true;
			inFlight.RemoveAll(w => w.done);
		}

		public bool isDone { get { return done; } }
		/// <summary>Null on success and while not done.</summary>
		public string error { get { return done ? failure : null; } }
		public string text { get { return done ? result : ""; } }
	}

	public class YieldInstruction
	{
	}

	/// <summary>Waits by simulated time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Yielded by another coroutine: it goes on once this one has ended.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;

		internal Coroutine() { }
	}

	public static class Application
	{
		/// <summary>The address last given to OpenURL (there is no browser).</summary>
		public static string lastOpenedURL;

		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
			Console.WriteLine("OpenURL: " + url);
		}
	}

	/// <summary>Nobody is signed in unless a test calls SignInForTests(true).</summary>
	public static class Social
	{
		sealed class LocalUser : ILocalUser
		{
			public bool signedIn;

			public bool authenticated { get { return signedIn; } }

			public void Authenticate(Action<bool> callback)
			{
				if (callback != null) callback(signedIn);
			}
		}

		static readonly LocalUser user = new LocalUser();

		/// <summary>Every score given to ReportScore.</summary>
		public static List<long> reportedScores = new List<long>();

		public static ILocalUser localUser { get { return user; } }

		public static void SignInForTests(bool signedIn) { user.signedIn = signedIn; }

		/// <summary>Keeps the score; calls back true only when signed in.</summary>
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			reportedScores.Add(score);
			if (callback != null) callback(user.signedIn);
		}

		public static void ShowLeaderboardUI() { Debug.Log("Social.ShowLeaderboardUI"); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}
