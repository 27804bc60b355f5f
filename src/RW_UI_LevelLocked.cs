/*
 * A dialog that offers to buy a locked level or world with coins. Start fills the name,
 * description and price from game data; WorldUnlock selects world wording that also names the
 * previous world. When the player can afford it, OnUnlock charges the price, unlocks everything up
 * to the target, logs the purchase and notifies NotificationObject. Otherwise it opens the coin
 * alert. The dialog closes in both cases.
 */
using UnityEngine;

public class RW_UI_LevelLocked : MonoBehaviour 
{
    public UILabel Name;
    public int WorldId;
    public int LevelId;

    public UILabel DescriptionLabel;
    public UILabel UnlockCostLabel;

    /// <summary>
    /// Receives NotificationMessage through SendMessage only after a successful purchase;
    /// RW_UI_LevelItem sets the message to "UnlockChanged".
    /// </summary>
    public GameObject NotificationObject;
    public string NotificationMessage;

    public bool WorldUnlock;

    void Start()
    {
        if (WorldUnlock)
        {
            RW_WorldInformation worldInfo = RW_GameData.GameData.GetWorldInformation(WorldId);
            if (worldInfo != null)
            {
                Name.text = Localization.Localize( worldInfo.VisibleName );

                // The previous world is looked up as WorldId - 1 and named as the one to complete.
                RW_WorldInformation oldInfo = RW_GameData.GameData.GetWorldInformation(WorldId - 1);
                
                string desc = Localization.Localize( "{0} is locked until you complete {1}. Would you like to unlock it?");
                // The localized format gets this world's localized name as {0} and the previous
                // world's localized name as {1}.
                DescriptionLabel.text = string.Format(desc, Name.text, Localization.Localize( oldInfo.VisibleName ));

                // A world unlock is priced by the same GetLevelUnlockCost call, using WorldId and
                // LevelId.
                var unlockCost = RW_GameData.GameData.GetLevelUnlockCost(WorldId, LevelId);
                UnlockCostLabel.text = unlockCost + RW_Utility.CoinKeyCode;
            }
            else
            {
                RW_Log.Warning ("Invalid WorldID");
            }
        }
        else
        {
            RW_LevelInformation levelInfo = RW_GameData.GameData.GetLevelInformation(WorldId, LevelId);

            if (levelInfo != null)
            {
                Name.text = Localization.Localize( levelInfo.VisibleName );

                string desc = Localization.Localize( "{0} is locked. Would you like to unlock it?");
                DescriptionLabel.text = string.Format( desc, Name.text);
                
                int unlockCost = RW_GameData.GameData.GetLevelUnlockCost(WorldId, LevelId);
                UnlockCostLabel.text = unlockCost + RW_Utility.CoinKeyCode;
            }
            else
            {
                RW_Log.Warning ("Invalid WorldID or LevelID");
            }
        }

    }

    public void OnClose(GameObject sender)
    {
        Destroy(gameObject);
    }

    public void OnUnlock()
    {
        //Get the unlock cost
        var unlockCost = RW_GameData.GameData.GetLevelUnlockCost(WorldId, LevelId);

        //Does the available cost cover the unlock cost?
        if (RW_AppStartup.AppStartup.Settings.AvailableCoins >= unlockCost)
        {
            // Equal coins are enough: 500 coins against a cost of 500 leaves 0.
            RW_AppStartup.AppStartup.Settings.AvailableCoins -= unlockCost;

            // Both calls receive the same target, so levels and their unlocks are granted up to
            // the same point.
            RW_AppStartup.AppStartup.Settings.UnlockLevelsUpToPoint(WorldId, LevelId);
            RW_AppStartup.AppStartup.Settings.ProvideUnlocksUpToPoint(WorldId, LevelId);

			var eventParams = new System.Collections.Generic.Dictionary<string, string>();
			eventParams.Add("World", WorldId.ToString());			
			eventParams.Add("LevelId", LevelId.ToString());			
			
            RW_FlurryWrapper.LogEventWithParams(WorldUnlock ? "UnlockWorld" : "UnlockLevel", eventParams);

            // The notification is skipped when there is no target object or the message is empty.
            if (NotificationObject != null && !string.IsNullOrEmpty(NotificationMessage))
            {
                NotificationObject.SendMessage(NotificationMessage);
            }
        }
        else
        {
            // Instead of charging, shows the coin alert with the item name, the current coins and
            // the price.
            RW_UI_CoinAlertHandler.Instance.ShowCoinUnlockDialog(
                Localization.Localize( Name.text ),
                RW_AppStartup.AppStartup.Settings.AvailableCoins,
                unlockCost);
        }

        // The dialog closes in both branches, after any notification has been sent.
        OnClose(gameObject);
    }
}
