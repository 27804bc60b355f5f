using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Big Burt ("burtout") tuning held in GameData, one RankData per upgrade rank.
/// </summary>
[System.Serializable]
public class BurtoutInformation
{
	[System.Serializable]
	public class RankData
	{
		/// <summary>
		/// Seconds Big Burt lasts.
		/// </summary>
		public float Duration;
		/// <summary>
		/// FX pool name of the ground slam effect.
		/// </summary>
		public string SlamFXName;
		/// <summary>
		/// Localization key describing this rank.
		/// </summary>
		public string Description;
		public List<Modifier> ModifierList;

		public float ModifierFloatValue(string name)
		{
			Modifier modifier = FindModifier(name);
			return modifier != null ? modifier.floatValue : 0f;
		}

		public int ModifierIntValue(string name)
		{
			Modifier modifier = FindModifier(name);
			return modifier != null ? modifier.intValue : 0;
		}

		/// <summary>
		/// A missing modifier is logged and reads as 0.
		/// </summary>
		private Modifier FindModifier(string name)
		{
			if (ModifierList != null)
			{
				foreach (Modifier modifier in ModifierList)
				{
					if (modifier.name == name)
					{
						return modifier;
					}
				}
			}
			RW_Log.Error("Burtout rank has no modifier named " + name);
			return null;
		}
	}

	/// <summary>
	/// Name and Description are localization keys.
	/// </summary>
	public string Name;
	public string Description;
	public string SpriteName;
	/// <summary>
	/// Costs[n] is the price of upgrading to rank n.
	/// </summary>
	public int[] Costs;
	public RankData[] rankData;
}
