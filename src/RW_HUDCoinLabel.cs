using UnityEngine;

/// <summary>
/// UI helper - displays the player's coins during gameplay
/// </summary>
public class RW_HUDCoinLabel : MonoBehaviour 
{
	public UILabel myLabel;
	
	// Use this for initialization
	public void Awake () 
	{
		// Without app startup the handler is not subscribed, but the label is still drawn once
		// from the current stats.
		if (RW_AppStartup.AppStartup != null)
		{
			RW_Stats.Stats.LevelStats.CoinCountChanged += CoinsChanged;
		}
		CoinsChanged();
	}

	public void CoinsChanged()
	{
		myLabel.text = string.Format("{0}{1}",
             RW_Stats.Stats.LevelStats.Coins,
             RW_Utility.CoinKeyCode);
	}
	
	public void OnDestroy()
	{
		if (RW_AppStartup.AppStartup != null)
		{
			// Guarded the same way as in Awake, so only a subscribed handler is removed.
			RW_Stats.Stats.LevelStats.CoinCountChanged -= CoinsChanged;
		}
	}
}
