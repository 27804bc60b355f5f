// Stand-in for NGUI 2.x Localization: keeps the current language; no language table ships here, so a key is shown as is.
using UnityEngine;

/// <summary>
/// The current language. No scene or resource supplies a table of translations, so Localize
/// returns the key.
/// </summary>
public class Localization : MonoBehaviour
{
	static Localization mInstance;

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
	/// The language name (e.g. "English").
	/// </summary>
	public string currentLanguage { get; set; }

	public static string Localize(string key)
	{
		return key;
	}
}
