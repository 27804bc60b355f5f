/*
 * Sets the label to one artifact's coin bonus times the global coin multiplier, followed by the
 * coin glyph.
 */
using UnityEngine;

public class RW_UI_LevelCompleteArtifactCoins : MonoBehaviour 
{
    public UILabel CoinLabel;

    public void Awake()
    {
        CoinLabel.text = (RW_Artifact.CoinBonus * RW_AppStartup.AppStartup.Settings.GlobalCoinMultiplier).ToString() +
            RW_Utility.CoinKeyCode;
    }
}
