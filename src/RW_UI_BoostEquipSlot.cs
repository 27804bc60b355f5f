/*
 * Each frame, looks up the equipped boost's data from the saved player settings and shows its
 * in-game enabled sprite, changing the sprite name only when it differs from the last one applied.
 */
using UnityEngine;

public class RW_UI_BoostEquipSlot : MonoBehaviour
{
	string LastSprite=null;
	public UISprite Sprite;

	// Update is called once per frame
	public void Update ()
	{
		RW_AppStartup appStartup = RW_AppStartup.AppStartup;
		PersistentPlayerSettings settings = appStartup.Settings;
		
		var boostData = RW_GameData.GameData.GetBoostData(settings.EquippedBoost);
		
		if (boostData.InGameEnabledSprite != LastSprite)
		{
			Sprite.spriteName = boostData.InGameEnabledSprite;
			LastSprite = boostData.InGameEnabledSprite;
		}
		
	}
}
