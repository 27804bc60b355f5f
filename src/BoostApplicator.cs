/*
 * Activates the player's equipped boost and reports whether a boost is running. ApplyBoostToPlayer
 * reads the equipped boost from the persistent settings and its rank data from the player manager,
 * records the use with the stats, then dispatches by boost type. Each helper first applies the
 * rank's game effect when one is set. The nuke, mom toss and ground pound helpers give the player
 * a new movement through nextMovement, and the compass helper spawns the compass object.
 * IsBoostActive checks either the type of the player's current movement or the compass's static
 * flag.
 */
using UnityEngine;

public class BoostApplicator {
	
	public BoostApplicator()
	{
		
	}
	
	public static void ApplyBoostToPlayer(RW_Player player, bool paidActivation)
	{
		RW_AppStartup startup = RW_AppStartup.AppStartup;
		PersistentPlayerSettings settings = startup.Settings;
		Boost boost = settings.EquippedBoost;
		BoostInformation.RankData rankData = RW_PlayerManager.EquippedBoostData;
		
		// The use is recorded before the switch, so a boost that falls to the default case is
		// still counted.
		RW_Stats.Stats.OnBoostUsed(boost, paidActivation);
		
		switch(boost)
		{
			case Boost.EnemyNuke:
				ApplyNukeBoost(player, rankData);
				break;
			case Boost.MomToss:
				ApplyMomToss(player, rankData);
				break;
			case Boost.HigherJumping:
				ApplyHigherJumping(player, rankData);
				break;
			case Boost.GroundPound:
				ApplyGroundPound(player, rankData);
				break;
			case Boost.ArtifactCompass:
				ApplyArtifactCompass(player, rankData);
				break;
			default:
				break;
		}
	}
	
	private static void ApplyNukeBoost(RW_Player player, BoostInformation.RankData rankData)
	{
		if(rankData.Effect != null)
		{
			RW_PlayerManager.ApplyGameEffect(rankData.Effect);
		}
		
		player.nextMovement = new RW_Player_NukeBoost();
	}

	private static void ApplyArtifactCompass(RW_Player player, BoostInformation.RankData rankData)
	{
		if(rankData.Effect != null)
		{
			RW_PlayerManager.ApplyGameEffect(rankData.Effect);
		}

		RW_DrDodo_Compass.Spawn();
	}

	private static void ApplyHigherJumping(RW_Player player, BoostInformation.RankData rankData)
	{
		if(rankData.Effect != null)
		{
			RW_PlayerManager.ApplyGameEffect(rankData.Effect);
		}
	}
	
	private static void ApplyMomToss(RW_Player player, BoostInformation.RankData rankData)
	{
		if(rankData.Effect != null)
		{
			RW_PlayerManager.ApplyGameEffect(rankData.Effect);
		}
		player.nextMovement = new RW_Player_MomToss();
	}
	
	private static void ApplyGroundPound(RW_Player player, BoostInformation.RankData rankData)
	{
		if(rankData.Effect != null)
		{
			RW_PlayerManager.ApplyGameEffect(rankData.Effect);
		}
		player.nextMovement = new RW_Player_GroundPound();
	}

	public static bool IsBoostActive(RW_Player player, Boost aBoost)
	{
		bool isActive = false;

		switch (aBoost)
		{
			case Boost.EnemyNuke:
				isActive = player.currentMovement.GetType() == typeof(RW_Player_NukeBoost);
				break;
			case Boost.ArtifactCompass:
				// This flag is static, set by the compass's Awake and cleared by its OnDestroy, so
				// it does not depend on the player passed in.
				isActive = RW_DrDodo_Compass.IsActive;
				break;
			case Boost.MomToss:
				isActive = player.currentMovement.GetType() == typeof(RW_Player_MomToss);
				break;
			case Boost.HigherJumping:
				break;
			case Boost.GroundPound:
				isActive = player.currentMovement.GetType() == typeof(RW_Player_GroundPound);
				break;
		}
		
		return isActive;
	}
}
