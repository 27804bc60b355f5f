// Stand-in for Prime31's P31Prefs (a key-value store synced to the cloud on a device): kept in UnityEngine.PlayerPrefs.
using UnityEngine;

/// <summary>
/// Saved settings by key. Bools are stored as the ints 1 and 0.
/// </summary>
public static class P31Prefs
{
	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key, 0);
	}

	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static bool GetBool(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static void removeObjectForKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	/// <summary>
	/// Writes the settings out now.
	/// </summary>
	public static void synchronize()
	{
		PlayerPrefs.Save();
	}
}
