/*
 * Serializable data for one powerup type: its display text, its sprite, and a list of ranks that
 * each name the prefabs to spawn.
 */
using System;

[Serializable]
public class RW_Powerup
{
	public PowerupType Type;

	public string Name;

	public string Description;

	public string UnlockDescription;

	public string SpriteName;

	/// <summary>
	/// Indexed by rank. Callers clamp the saved rank into this array's range.
	/// </summary>
	public RW_Powerup.RankData[] Ranks;

	public RW_Powerup()
	{
	}

	[Serializable]
	public class RankData
	{
		public string Description;

		public string SpawnerPrefabName;

		public string PlayerPrefabName;

		public RankData()
		{
		}
	}
}
