using UnityEngine;

/// <summary>
/// Marks the field a challenge fills from ChallengeData.Parameters[index]. Documentation only:
/// nothing in the game reads it.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class ChallengeParameterAttribute : System.Attribute
{
	public ChallengeParameterAttribute(int index, string description)
	{
	}
}
