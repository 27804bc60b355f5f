using UnityEngine;

/// <summary>
/// One mission as held in GameData. ChallengeClass names the RW_Challenge* type built from it;
/// ChallengeGrouping and ChallengeIndex are filled in by RW_ChallengeManager when it is handed out.
/// </summary>
[System.Serializable]
public class ChallengeData
{
	public string ChallengeClass;
	public string[] Parameters;
	/// <summary>
	/// 1-based; the mission widgets subtract one.
	/// </summary>
	public int DifficultyRank;
	/// <summary>
	/// Localization key.
	/// </summary>
	public string Description;
	public bool ReportsProgress;
	public int ChallengeGrouping;
	public int ChallengeIndex;
}
