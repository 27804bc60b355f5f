using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Small helpers shared by the game: the coin glyph, the device's native alert, device id and
/// language, full-screen movies, and some vector and array maths.
/// </summary>
public static class RW_Utility
{
	/// <summary>
	/// Appended to a coin amount; the game's font draws it as the coin icon.
	/// </summary>
	public const string CoinKeyCode = "$";

	/// <summary>
	/// The IAP offer list is encrypted and no key is shipped with these scripts.
	/// </summary>
	public static readonly string IAPDecryptionKey = null;

	/// <summary>
	/// The smaller screen side, in pixels, below which a device counts as low resolution.
	/// </summary>
	private const int LowResScreenSize = 480;

	private const string DeviceIdKey = "UniqueDeviceId";

	/// <summary>
	/// An open native alert: what it shows and whom it answers.
	/// </summary>
	public class Alert
	{
		public string Title;
		public string Message;
		public string[] Buttons;
		public GameObject Target;
		public string MethodName;

		public override string ToString()
		{
			return Title + " - " + Message + " [" + string.Join(" | ", Buttons) + "]";
		}
	}

	private static List<Alert> openAlerts = new List<Alert>();

	/// <summary>
	/// The alert on top of the screen, or null when none is open.
	/// </summary>
	public static Alert PendingAlert
	{
		get
		{
			return openAlerts.Count > 0 ? openAlerts[openAlerts.Count - 1] : null;
		}
	}

	/// <summary>
	/// Opens the device's alert. When a button is pressed (AnswerAlert), the alert closes and
	/// target receives methodName with the pressed button's text; a null button is not shown.
	/// </summary>
	public static void ShowAlertDialog(string title, string message, string button1, string button2 = null, GameObject target = null, string methodName = null)
	{
		List<string> buttons = new List<string>();
		if (button1 != null)
		{
			buttons.Add(button1);
		}
		if (button2 != null)
		{
			buttons.Add(button2);
		}

		Alert alert = new Alert();
		alert.Title = title;
		alert.Message = message;
		alert.Buttons = buttons.ToArray();
		alert.Target = target;
		alert.MethodName = methodName;
		openAlerts.Add(alert);

		RW_Log.Log("Alert: " + alert);
	}

	/// <summary>
	/// Presses a button of the alert on top. Returns false when no alert is open or it has no
	/// such button.
	/// </summary>
	public static bool AnswerAlert(string buttonText)
	{
		Alert alert = PendingAlert;
		if (alert == null || System.Array.IndexOf(alert.Buttons, buttonText) < 0)
		{
			RW_Log.Warning("No open alert has the button " + buttonText);
			return false;
		}

		openAlerts.RemoveAt(openAlerts.Count - 1);
		RW_Log.Log("Alert answered: " + buttonText);

		if (alert.Target != null && !string.IsNullOrEmpty(alert.MethodName))
		{
			alert.Target.SendMessage(alert.MethodName, buttonText);
		}
		return true;
	}

	/// <summary>
	/// Fits size into the box of target's x and y, keeping size's aspect ratio; z is target's.
	/// </summary>
	public static Vector3 ResizeAndKeepAspect(Vector3 target, Vector3 size)
	{
		if (size.x == 0f || size.y == 0f)
		{
			return target;
		}

		float factor = Mathf.Min(target.x / size.x, target.y / size.y);
		return new Vector3(size.x * factor, size.y * factor, target.z);
	}

	/// <summary>
	/// The angle from forward to direction, 0 to 360 degrees, counter-clockwise as seen from the
	/// camera (looking along +z).
	/// </summary>
	public static float FindWholeAngle(Vector3 direction, Vector3 forward)
	{
		float angle = Vector3.Angle(forward, direction);
		if (Vector3.Cross(forward, direction).z < 0f)
		{
			angle = 360f - angle;
		}
		return angle;
	}

	public static void ShuffleArrayInPlace<T>(T[] array)
	{
		for (int i = array.Length - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T swap = array[i];
			array[i] = array[j];
			array[j] = swap;
		}
	}

	/// <summary>
	/// On a low resolution screen, gives every renderer under character the resource loader's
	/// AlternateCharacterShader.
	/// </summary>
	public static void UpdateToLowResCharacterShader(GameObject character)
	{
		if (Mathf.Min(Screen.width, Screen.height) >= LowResScreenSize)
		{
			return;
		}
		if (RW_ResourceLoader.Instance == null || RW_ResourceLoader.Instance.AlternateCharacterShader == null)
		{
			return;
		}

		foreach (Renderer renderer in character.GetComponentsInChildren<Renderer>())
		{
			if (renderer.material != null)
			{
				renderer.material.shader = RW_ResourceLoader.Instance.AlternateCharacterShader;
			}
		}
	}

	public static Vector3 CalcCentroid(Vector3 a, Vector3 b, Vector3 c)
	{
		return (a + b + c) / 3f;
	}

	/// <summary>
	/// Made once on this device and kept in PlayerPrefs.
	/// </summary>
	public static string UniqueDeviceId
	{
		get
		{
			string id = PlayerPrefs.GetString(DeviceIdKey, string.Empty);
			if (string.IsNullOrEmpty(id))
			{
				id = System.Guid.NewGuid().ToString("N");
				PlayerPrefs.SetString(DeviceIdKey, id);
			}
			return id;
		}
	}

	private static readonly Dictionary<string, string> languageNames = new Dictionary<string, string>()
	{
		{ "af", "Afrikaans" }, { "az", "Azerbaijani" }, { "id", "Indonesian" }, { "in", "Indonesian" },
		{ "ms", "Malay" }, { "ca", "Catalan" }, { "cs", "Czech" }, { "da", "Danish" },
		{ "de", "German" }, { "et", "Estonian" }, { "en", "English" }, { "es", "Spanish" },
		{ "eu", "Basque" }, { "fil", "Filipino" }, { "fr", "French" }, { "hr", "Croatian" },
		{ "it", "Italian" }, { "lv", "Latvian" }, { "lt", "Lithuanian" }, { "hu", "Hungarian" },
		{ "nl", "Dutch" }, { "no", "Norwegian" }, { "uz", "Uzbek" }, { "pl", "Polish" },
		{ "pt", "Portuguese" }, { "ro", "Romanian" }, { "sk", "Slovak" }, { "sl", "Slovenian" },
		{ "fi", "Finnish" }, { "sv", "Swedish" }, { "vi", "Vietnamese" }, { "tr", "Turkish" },
		{ "el", "Greek" }, { "be", "Belarusian" }, { "bg", "Bulgarian" }, { "mk", "Macedonian" },
		{ "mn", "Mongolian" }, { "ru", "Russian" }, { "sr", "Serbian" }, { "uk", "Ukrainian" },
		{ "iw", "Hebrew" }, { "he", "Hebrew" }, { "ar", "Arabic" }, { "ur", "Urdu" },
		{ "hi", "Hindi" }, { "th", "Thai" }, { "ka", "Georgian" }, { "ko", "Korean" },
		{ "my", "Myanmar" },
	};

	/// <summary>
	/// The English name of a language code, as the Localization languages are named; null when
	/// the code is unknown.
	/// </summary>
	public static string LanguageCodeToLanguageName(string code)
	{
		string name;
		if (string.IsNullOrEmpty(code) || !languageNames.TryGetValue(code.ToLowerInvariant(), out name))
		{
			return null;
		}
		return name;
	}

	/// <summary>
	/// No movie player here: the movie's name is logged and the call returns.
	/// </summary>
	public static void PlayFullScreenMovie(string movie)
	{
		RW_Log.Log("Playing full-screen movie: " + movie);
	}

	/// <summary>
	/// The IAP offer list is encrypted; no decoder is shipped, so this always throws.
	/// </summary>
	public static void DecryptData(byte[] input, out byte[] output, string key)
	{
		throw new System.NotSupportedException("the IAP offer list is encrypted; no decoder is shipped");
	}
}
