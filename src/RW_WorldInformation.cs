/*
 * A serializable world record, found by WorldId through RW_GameData.GetWorldInformation.
 */
using System;
using UnityEngine;

[Serializable]
public class RW_WorldInformation
{
    public int WorldId;
    public string VisibleName;
    public string IntroMovie;
    public string LevelSelectPrefabName;
}
