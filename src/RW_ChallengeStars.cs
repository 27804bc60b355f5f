/*
 * Tracks a challenge met when the points scored in a level reach the threshold of a chosen star
 * tier. The constructor reads the tier from its single parameter, LevelStart looks up that tier's
 * point threshold in the current level, and LevelComplete reads the level's points and reports
 * completion to the challenge manager. LevelStart must run first, or PointsRequired stays 0 and
 * any score of zero or more counts as complete.
 */
using UnityEngine;

public class RW_ChallengeStars : RW_ChallengeBase
{
	private int PointsRequired;
	private int PointsCollected;

	public ChallengeData challengeData { get; private set; }

	[ChallengeParameter( 0, "The tier of stars required to trigger the challenge." )]
	public int TierRequired = 1;

	public RW_ChallengeStars( ChallengeData data )
	{
		// On a wrong parameter count this returns early, leaving challengeData null and
		// TierRequired at 1.
		if( data.Parameters.Length != RequiredParams() )
		{
			RW_Log.Error( GetType().ToString() + " requires " + RequiredParams() + " parameters, but was provided with only " + data.Parameters.Length, null );
			return;
		}
		challengeData = data;

		TierRequired = int.Parse( data.Parameters[ 0 ] );
	}

	~RW_ChallengeStars()
	{
	}

	public virtual int RequiredParams()
	{
		return 1;
	}

	public int RankPoints()
	{
		return challengeData.DifficultyRank;
	}

	public virtual string SerializedString { get { return string.Empty; } set { } }

	public virtual int CurrentProgress { get { return PointsCollected; } }
	public virtual int MaxProgress { get { return PointsRequired; } }
	public virtual ChallengeData Data { get { return challengeData; } }
	public virtual bool Completed { get { return PointsCollected >= PointsRequired; } }
	public string Text { get { return challengeData.Description; } }

	public virtual void LevelStart()
	{
		var levelInformation = RW_AppStartup.AppStartup.CurrentLevel;

		// Tiers are 1-based: tier 2 with TierPoints [100, 250, 400] gives 250; if the array is too
		// short, PointsRequired keeps its previous value.
		if( levelInformation != null && levelInformation.TierPoints.Length >= TierRequired )
		{
			PointsRequired = levelInformation.TierPoints[ TierRequired - 1 ];
		}
	}

	public virtual void LevelComplete()
	{
		PointsCollected = RW_Stats.Stats.LevelStats.Points;

		if( Completed )
		{
			RW_ChallengeManager.Instance.ReportChallengeCompleted( this );
		}
	}

	public virtual void LevelRestart()
	{
	}
}
