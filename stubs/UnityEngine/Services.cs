// Stand-in for Unity's device and network services (WWW, Social and UnityEngine.SocialPlatforms, the Android Java
// bridge, TextAsset, Gizmos, GUILayout): a real HTTP GET, a local user that never signs in, the device language,
// GUI labels and buttons logged.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	/// <summary>
	/// Fetches a URL at once in the background: http(s) with a GET, file:// from disk. The setting
	/// GAME_DOWNLOAD_HOST_MAP ("host=127.0.0.1:PORT", several joined by commas) sends a host's requests to this machine.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		volatile bool done;
		byte[] data;
		string failure;

		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			Task.Run(() => Fetch(url));
		}

		async Task Fetch(string address)
		{
			try
			{
				var uri = new Uri(MapHost(address));
				if (uri.IsFile)
					data = File.ReadAllBytes(uri.LocalPath);
				else
				{
					using (HttpResponseMessage response = await client.GetAsync(uri))
					{
						if (response.IsSuccessStatusCode)
							data = await response.Content.ReadAsByteArrayAsync();
						else
							failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
			done = true;
		}

		internal static string MapHost(string address)
		{
			string map = Environment.GetEnvironmentVariable("GAME_DOWNLOAD_HOST_MAP") ?? "";
			if (!Uri.TryCreate(address, UriKind.Absolute, out Uri uri) || uri.IsFile)
				return address;
			foreach (string entry in map.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] pair = entry.Split('=');
				if (pair.Length == 2 && string.Equals(pair[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
				{
					var target = new Uri("http://" + pair[1].Trim());
					return new UriBuilder(uri) { Host = target.Host, Port = target.Port }.Uri.ToString();
				}
			}
			return address;
		}

		public bool isDone { get { return done; } }
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(2, 2) { name = url };
				t.LoadImage(bytes);
				return t;
			}
		}
	}

	public class TextAsset : Object
	{
		public string text { get; set; } = "";
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
	}

	/// <summary>Sign-in and achievements: the local user never authenticates; calls are logged.</summary>
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get { return false; } }

			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("Social: the local user cannot sign in here");
				Engine.AtEndOfFrame(() => callback?.Invoke(false));
			}
		}

		public static ILocalUser localUser { get; } = new LocalUser();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Social.ReportProgress " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
			Engine.AtEndOfFrame(() => callback?.Invoke(false));
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			Debug.Log("Social.LoadAchievements");
			Engine.AtEndOfFrame(() => callback?.Invoke(new IAchievement[0]));
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("Social.ShowAchievementsUI");
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("Social.ShowLeaderboardUI");
		}
	}

	/// <summary>The Java bridge knows one class: java.util.Locale's default locale and its language,
	/// answered from the machine's culture.</summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		readonly object value;

		internal AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			value = args.FirstOrDefault();
		}

		public T Call<T>(string methodName, params object[] args)
		{
			if (className == "java.util.Locale" && methodName == "getLanguage" && value is CultureInfo culture)
			{
				string code = culture.TwoLetterISOLanguageName;
				return (T)(object)(string.IsNullOrEmpty(code) || code == "iv" ? "en" : code);
			}
			throw new NotSupportedException("No Java method " + className + "." + methodName + " here");
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (className == "java.util.Locale" && methodName == "getDefault")
				return (T)(object)new AndroidJavaObject("java.util.Locale", CultureInfo.CurrentUICulture);
			throw new NotSupportedException("No static Java method " + className + "." + methodName + " here");
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	/// <summary>Editor drawing: nothing to draw here.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
	}

	/// <summary>Immediate-mode GUI, laid out by the engine's OnGUI pass after LateUpdate. Nothing is drawn:
	/// when what a pass lays out differs from the last pass, each label and button is logged. The
	/// host's click on a button's text presses it for the next pass.</summary>
	public static class GUILayout
	{
		static List<string> drawn = new List<string>();
		static List<string> shown = new List<string>();
		static string pressed;

		public static void Label(string text)
		{
			drawn.Add("GUI label: " + text);
		}

		public static bool Button(string text)
		{
			drawn.Add("GUI button: [" + text + "]");
			if (pressed != text)
				return false;
			pressed = null;
			return true;
		}

		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }

		internal static void BeginPass()
		{
			drawn = new List<string>();
		}

		internal static void EndPass()
		{
			pressed = null;
			if (drawn.SequenceEqual(shown))
				return;
			shown = drawn;
			foreach (string line in shown)
				Debug.Log(line);
			if (shown.Count == 0)
				Debug.Log("GUI: nothing laid out");
		}

		/// <summary>Presses the button of this text laid out by the last pass; false when there is none.</summary>
		internal static bool Press(string text)
		{
			if (!shown.Contains("GUI button: [" + text + "]"))
				return false;
			pressed = text;
			return true;
		}

		internal static void Reset()
		{
			drawn = new List<string>();
			shown = new List<string>();
			pressed = null;
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public static class GameCenterPlatform
	{
		public static void ShowDefaultAchievementCompletionBanner(bool value)
		{
			Debug.Log("GameCenterPlatform.ShowDefaultAchievementCompletionBanner " + value);
		}
	}
}
