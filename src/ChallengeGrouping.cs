using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An ordered list of missions; the player works through them one at a time.
/// </summary>
[System.Serializable]
public class ChallengeGrouping
{
	public string Title;
	public List<ChallengeData> Challenges;
}
