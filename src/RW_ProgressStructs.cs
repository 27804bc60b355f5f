/*
 * Gives indexer access to challenge progress stored in P31Prefs. These structs hold no fields;
 * each read or write goes straight to a key built from a fixed prefix and the index, such as
 * "ChallengeGroup3".
 */
using UnityEngine;

public struct ChallengeGroupingStatus
{
    public int this[int index]
    {
        get
        {
            return P31Prefs.GetInt("ChallengeGroup" + index, 0);
        }
        set
        {
            P31Prefs.SetInt("ChallengeGroup" + index, value);
        }
    }
}

public struct ChallengeProgress
{
    public string this[string index]
    {
        get
        {
            return P31Prefs.GetString("ChallengeProgress_" + index, string.Empty);
        }
        set
        {
            // Empty or null values delete the key instead of storing it, so reading a deleted key
            // returns an empty string, as it would for a key never set.
            if (string.IsNullOrEmpty(value))
            {
                P31Prefs.removeObjectForKey("ChallengeProgress_" + index);
            }
            else
            {
                P31Prefs.SetString("ChallengeProgress_" + index, value);
            }
        }
    }
}
