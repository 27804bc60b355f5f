/*
 * Defines a challenge whose single parameter is a required upgrade rank, exposed as MaxProgress.
 * Completed is fixed at false and CurrentProgress at 0, so unless a subclass overrides Completed,
 * LevelComplete never reports to the challenge manager, and the other level hooks hold no state.
 */
using UnityEngine;

public class RW_ChallengeStartWithUpgrade : RW_ChallengeBase
{
	public ChallengeData challengeData { get; private set; }

	[ChallengeParameter( 0, "Rank required for upgradeable item" )]
	public int RankRequired = 1;

	public RW_ChallengeStartWithUpgrade( ChallengeData data )
	{
		// A mismatched count logs an error and leaves challengeData null, so RankPoints and Text
		// would fail afterwards.
		if( data.Parameters.Length != RequiredParams() )
		{
			RW_Log.Error( GetType().ToString() + " requires " + RequiredParams() + " parameters, but was provided with only " + data.Parameters.Length, null );
			return;
		}
		challengeData = data;

		// int.Parse throws on non-numeric text, after challengeData is already set.
		RankRequired = int.Parse( data.Parameters[ 0 ] );
	}

	~RW_ChallengeStartWithUpgrade()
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
	
	public virtual int CurrentProgress { get { return 0; } }
	public virtual int MaxProgress { get { return RankRequired; } }
	public virtual ChallengeData Data { get { return challengeData; } }
	public virtual bool Completed { get { return false; } }
	public string Text { get { return challengeData.Description; } }

	public virtual void LevelStart()
	{
	}
	
	public virtual void LevelComplete()
	{
		if( Completed )
		{
			RW_ChallengeManager.Instance.ReportChallengeCompleted( this );
		}
	}

	public virtual void LevelRestart()
	{
	}
}
