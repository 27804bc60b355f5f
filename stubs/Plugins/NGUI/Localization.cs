// Stand-in for NGUI 2.x Localization: per-language key/value tables; a key with no entry is shown as is.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Translates keys for the current language. The tables come from the scene's Localization
/// object (field languages); with none, or a key that has no entry, Localize returns the key.
/// </summary>
public class Localization : MonoBehaviour
{
	[Serializable]
	public class Entry
	{
		public string key;
		public string value;
	}

	[Serializable]
	public class Language
	{
		public string name;
		public Entry[] entries;
	}

	public Language[] languages;

	static Localization mInstance;
	string mLanguage;
	readonly Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	/// <summary>
	/// The Localization object of the scene, or a new one that lives across scene loads.
	/// </summary>
	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(Localization)) as Localization;
				if (mInstance == null)
				{
					GameObject go = new GameObject("Localization");
					DontDestroyOnLoad(go);
					mInstance = go.AddComponent<Localization>();
				}
			}
			return mInstance;
		}
	}

	void Awake()
	{
		if (mInstance == null)
			mInstance = this;
	}

	void OnDestroy()
	{
		if (mInstance == this)
			mInstance = null;
	}

	/// <summary>
	/// The language name (e.g. "English"). Setting it loads that language's table, if there is one.
	/// </summary>
	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			mLanguage = value;
			mDictionary.Clear();
			if (languages == null)
				return;
			foreach (Language language in languages)
			{
				if (language == null || language.entries == null || !string.Equals(language.name, value, StringComparison.OrdinalIgnoreCase))
					continue;
				foreach (Entry e in language.entries)
					if (e != null && e.key != null)
						mDictionary[e.key] = e.value;
			}
		}
	}

	string Get(string key)
	{
		string value;
		if (key != null && mDictionary.TryGetValue(key, out value))
			return value;
		return key;
	}

	public static string Localize(string key)
	{
		return instance.Get(key);
	}
}
