/*
 * Rewrites the label each frame with the player's current coin balance from saved settings.
 */
using UnityEngine;

public class RW_UI_CoinWidget : MonoBehaviour {

	public UILabel CoinLabel;
	
	void Update()
	{
		CoinLabel.text = RW_AppStartup.AppStartup.Settings.AvailableCoins.ToString();	
			
	}
	
}
