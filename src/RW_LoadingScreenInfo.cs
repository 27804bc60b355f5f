/*
 * Serializable pair of a texture name and a description text for a loading screen.
 */
using System;
using UnityEngine;

[Serializable]
public class RW_LoadingScreenInfo {
    public string TextureName;

    public string DescriptionText;
}
