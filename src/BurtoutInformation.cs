using UnityEngine;

/// <summary>
/// Big Burt ("burtout") tuning held in GameData, one RankData per upgrade rank.
/// </summary>
[System.Serializable]
public class BurtoutInformation
{
	[System.Serializable]
	public class RankData : RW_RankModifiers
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
