// The host's typed commands, turned into calls on the engine stand-in's Host class. The tests
// drive the game through this same class.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Example
{
	public class Commands
	{
		public const string StartScene = "Startup";

		public bool Quit { get; private set; }

		/// <summary>Starts the game on a scene: the frames of the scene's start run at once.</summary>
		public Commands(string scene)
		{
			Host.Start(Path.Combine(AppContext.BaseDirectory, "Scenes"), scene);
			Host.RunFrames(1);
		}

		/// <summary>Runs one command line and returns what it prints.</summary>
		public string Execute(string line)
		{
			string[] parts = line.Trim().Split(new[] { ' ' }, 2);
			string arg = parts.Length > 1 ? parts[1].Trim() : "";
			switch (parts[0])
			{
				case "":
					return "";
				case "frames":
					Host.RunFrames(int.Parse(arg));
					return "";
				case "click":
					return Host.Click(arg) ? "" : "no active object " + arg + "\n";
				case "press":
				case "release":
					string[] at = arg.Split(' ');
					Host.Pointer(parts[0] == "press", arg == "" ? (Vector2?)null : new Vector2(int.Parse(at[0]), int.Parse(at[1])));
					return "";
				case "key":
					KeyCode key;
					if (!Enum.TryParse(arg, true, out key))
						return "unknown key " + arg + "\n";
					Host.Key(key);
					return "";
				case "show":
					return Show();
				case "answer":
					return RW_Utility.AnswerAlert(arg) ? "" : "no open alert\n";
				case "prefs":
					return Prefs();
				case "quit":
					Quit = true;
					return "";
			}
			return "unknown command: " + parts[0] + "\n";
		}

		/// <summary>The saved settings file, then the game's settings as it reads them.</summary>
		public string Prefs()
		{
			var text = new StringBuilder("saved:\n");
			foreach (var pref in Host.Prefs())
				text.AppendLine("  " + pref.Key + " = " + pref.Value);
			if (RW_AppStartup.AppStartup != null)
			{
				text.AppendLine("settings:");
				foreach (var property in typeof(PersistentPlayerSettings).GetProperties())
					text.AppendLine("  " + property.Name + " = " + property.GetValue(RW_AppStartup.AppStartup.Settings));
			}
			return text.ToString();
		}

		/// <summary>The screen: every active label's path and text, every active sprite's name,
		/// and an open native alert.</summary>
		public string Show()
		{
			var text = new StringBuilder();
			foreach (GameObject go in Host.ActiveObjects())
			{
				foreach (UILabel label in go.GetComponents<UILabel>().Where(l => l.enabled))
					text.AppendLine(Host.PathOf(go) + ": " + label.text);
				foreach (UISprite sprite in go.GetComponents<UISprite>().Where(s => s.enabled))
					text.AppendLine(Host.PathOf(go) + ": [" + sprite.spriteName + "]");
			}
			if (RW_Utility.PendingAlert != null)
				text.AppendLine("alert: " + RW_Utility.PendingAlert);
			return text.ToString();
		}
	}
}
