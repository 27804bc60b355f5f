using UnityEngine;

/// <summary>
/// Boost tuning held in GameData: one BoostData per boost with its ranks, and the costs that all
/// boosts share.
/// </summary>
[System.Serializable]
public class BoostInformation
{
	[System.Serializable]
	public class RankData : RW_RankModifiers
	{
		public GameObject Effect;
		public float CooldownTime;
		/// <summary>
		/// Localization key describing this rank.
		/// </summary>
		public string Description;
	}

	[System.Serializable]
	public class BoostData
	{
		/// <summary>
		/// Name, Description and UnlockDescription are localization keys.
		/// </summary>
		public string Name;
		public string Description;
		public string UnlockDescription;
		public string SpriteName;
		public string InGameEnabledSprite;
		/// <summary>
		/// Ground pound only: the coin dropped for each object hit, and the bigfoot that lands.
		/// </summary>
		public GameObject CoinPrefab;
		public GameObject BigfootPrefab;
		public RankData[] rankData;
	}

	public BoostData EnemyNuke;
	public BoostData MomToss;
	public BoostData HigherJumping;
	public BoostData GroundPound;
	public BoostData ArtifactCompass;

	/// <summary>
	/// Costs[n] is the price of upgrading to rank n; shared by all boosts.
	/// </summary>
	public int[] Costs;
	public int UnlockCost;
	/// <summary>
	/// Coins to use a boost at once when its whole cooldown is still to run; less as it runs out.
	/// </summary>
	public int FastUseMaxCoinCost;

	/// <summary>
	/// The player's saved rank of the boost and that rank's data. An unowned boost (rank -1) is
	/// read at rank 0, as RW_PlayerManager.EquippedBoostData does.
	/// </summary>
	public static RankData GetRankAndData(Boost boost, out int rank)
	{
		rank = Mathf.Max(RW_AppStartup.AppStartup.Settings.GetBoostRank(boost), 0);
		return RW_GameData.GameData.GetBoostData(boost, rank);
	}
}
