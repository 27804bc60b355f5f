/*
 * Shows this run's coin count, optionally plus a bonus, using the label's own initial text as the
 * format string.
 */
using UnityEngine;

public class RW_UI_LevelComplete_CoinLabel : MonoBehaviour 
{
    public UILabel myLabel;
    public bool DebugMe = false;

    string formatString;

    public void Awake()
    {
        // The authored text is kept as the format and should contain {0}; it is read only once, so
        // later updates never reformat text that is already formatted.
        formatString = myLabel.text;

        UpdateCoins();
    }

    public void UpdateCoins()
    {
        int myCoins = RW_Stats.Stats.LevelStats.Coins;

        myLabel.text = string.Format(formatString, myCoins);
    }

    public void UpdateCoinsWithBonus(int bonus)
    {
        int myCoins = RW_Stats.Stats.LevelStats.Coins + bonus;

        myLabel.text = string.Format(formatString, myCoins);
    }
}
