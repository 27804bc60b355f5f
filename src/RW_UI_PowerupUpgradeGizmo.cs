/*
 * Represents one powerup in the upgrade UI, showing its rank as stars plus a lock icon, and acts
 * as the item behind the upgrade and locked dialogs. Rank comes from persisted settings, where any
 * value below zero means locked. The next upgrade's cost and description are indexed by Rank + 1.
 * UpgradeSkill either spends coins, saves the new rank and refreshes the display, or closes the
 * dialog and shows the coin prompt.
 */
using UnityEngine;
using System.Collections.Generic;

public class RW_UI_PowerupUpgradeGizmo : MonoBehaviour, IUnlockItemInterface, IUpgradeDialogInterface {
	public PowerupType Powerup;
	
	public UISprite[] rankSprites;
	public UISprite rootSprite;
	public UISprite lockedSprite;
	public UILabel nameLabel;
	
	/// <summary>
	/// This is set in Start, so the properties that read it depend on Start having run.
	/// </summary>
	RW_Powerup PowerupInfo;
	
	void Start () {
		PowerupInfo = RW_GameData.GameData.GetPowerup(Powerup);
		
		UpdateRankSprites();
		UpdateLockedState();
	}
	
	void UpdateRankSprites() {
		for (int ii=0; ii < rankSprites.Length; ii++) {	
			rankSprites[ii].enabled = true;
			
			if (Rank < 0) {
				rankSprites[ii].enabled = false;
			} else if (ii < (Rank + 1)) {
				rankSprites[ii].spriteName = "UIStarFull";
				rankSprites[ii].transform.localScale = RW_Utility.ResizeAndKeepAspect(new Vector3(20f, 20f, 1f), rankSprites[ii].transform.localScale);
			}  else if (ii >= (Rank + 1)) {
				rankSprites[ii].spriteName = "UIStarEmpty";
				rankSprites[ii].transform.localScale = RW_Utility.ResizeAndKeepAspect(new Vector3(27f, 27f, 1f), rankSprites[ii].transform.localScale);
			}
		}
	}
	
	void UpdateLockedState() {
		if (IsLocked) {
			lockedSprite.enabled = true;
		} else {
			lockedSprite.enabled = false;
		}
	}
	
	#region IUpgradeDialogInterface
	
    public void OnRefresh() {
        UpdateLockedState();
    }
    
    public void OnUpgradePressed() {
        if (IsLocked) {
			RW_UI_ItemLocked.InstantiateDialog(this.transform.parent, this);
        } else {
            RW_UI_UpgradeDialog.InstantiateDialog(this.transform.parent, this);    
        }
    }
    
    public int UpgradeSkill() {
		PersistentPlayerSettings settings = RW_AppStartup.AppStartup.Settings;
        int newRank = Rank;
        
		// At the top rank the method returns early, so nothing is charged.
		if (Rank == this.TotalRanks - 1) {
            return Rank;
        }

        // Coins are deducted before the new rank is saved; 500 coins and a cost of 200 leave 300.
        if (RW_AppStartup.AppStartup.Settings.AvailableCoins >= CurrentUpgradeCost) {
            RW_AppStartup.AppStartup.Settings.AvailableCoins -= this.CurrentUpgradeCost;
            newRank += 1;

			settings.SetPowerupRank(Powerup, newRank);
			
			Dictionary<string,string> parameters = new Dictionary<string, string>();
	        parameters.Add("Rank", newRank.ToString());
	        RW_FlurryWrapper.LogEventWithParams("UpgradePowerup" + this.PowerupInfo.Name, parameters);

            UpdateRankSprites();
            UpdateLockedState();
            RW_Social.Instance.MarkAchievementCompleted("upgrade.powerup.1");
        } else {
            // When coins run short, the open upgrade dialog closes and the coin prompt gets the
            // name, balance and cost; the unchanged rank is returned.
            RW_UI_UpgradeDialog.ActiveDialog.OnClose(gameObject);
            RW_UI_CoinAlertHandler.Instance.ShowCoinUpgradeDialog(this.PowerupInfo.Name, RW_AppStartup.AppStartup.Settings.AvailableCoins, this.CurrentUpgradeCost);
        }
        
        return newRank;
    }
    
    public string Description {
        get {
            return Localization.Localize(PowerupInfo.Description);
        }
    }
    
    public string LogoSpriteName {
        get {
            return rootSprite.spriteName;
        }
    }
    
    public UIAtlas LogoSpriteAtlas {
        get {
            return rootSprite.atlas;
        }
    }
	#endregion
	
	#region IUnlockItemInterace
	public int Rank {
		get {
			return RW_AppStartup.AppStartup.Settings.GetPowerupRank(Powerup);
		}
	}
	
	public int TotalRanks {
		get {
			return PowerupInfo.Ranks.Length;
		}
	}
	
	public int CurrentUpgradeCost {
		get {
			// PowerupCosts is indexed by the target rank, so a powerup at rank 0 reads entry 1.
			return RW_GameData.GameData.PowerupCosts[Rank + 1];
		}
	}

	public string CurrentUpgradeDescription {
		get {
			return Localization.Localize(PowerupInfo.Ranks[Rank + 1].Description);
		}
	}
	
    /// <summary>
    /// This gizmo never unlocks anything: UnlockItem and CanUnlock both report false, and
    /// UnlockCost is -1.
    /// </summary>
    public bool UnlockItem() {
        return false;
    }
	
    public string ItemName {
        get {
            return Localization.Localize(nameLabel.text);
        }
    }

    public int UnlockCost {
        get {
            return -1;
        }
    }
    
    public string UnlockDescription {
        get {
            return Localization.Localize(PowerupInfo.UnlockDescription);
        }
    }
    
    public bool IsLocked {
        get {
            return Rank < 0;
        }
    }

    public bool CanUnlock {
        get {
            return false;
        }
    }
	#endregion
}
