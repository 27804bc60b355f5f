/*
 * Serializable record of one rank's name, point value and sprite name.
 */
using UnityEngine;

[System.Serializable]
public class RW_RankData
{
    public string Name;
    public int RankPoints;
    public string RankSprite;
}
