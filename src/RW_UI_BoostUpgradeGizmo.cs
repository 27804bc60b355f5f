/*
 * Drives one boost's upgrade tile. Awake caches the boost's data, and Start draws the star row,
 * lock overlay, icon and name. Pressing the tile opens either the locked-item dialog or the
 * upgrade dialog, handing this component over through the unlock and upgrade dialog interfaces;
 * those dialogs then use UnlockItem, UpgradeSkill and the cost and description properties. Rank is
 * read from the persisted player settings on every access, and a negative rank means locked, so
 * saving a new rank there is what moves the stars, the costs and the lock state.
 */
using System.Collections.Generic;
using UnityEngine;

public class RW_UI_BoostUpgradeGizmo : MonoBehaviour, IUnlockItemInterface , IUpgradeDialogInterface
{
	public Boost BoostItem;
	public UISprite[] rankSprites;
	public UISprite rootSprite;
	public UISprite lockedSprite;
	public UILabel nameLabel;
	
	/// <summary>
	/// Filled in Awake so Start and the dialog callbacks can use it, which needs BoostItem set
	/// before Awake runs.
	/// </summary>
	private BoostInformation.BoostData boostData;
	
	void Awake()
	{
		boostData = RW_GameData.GameData.GetBoostData(BoostItem);
	}
	void Start()
	{
		UpdateRankSprites();
		UpdateLockedState();
		rootSprite.spriteName = boostData.SpriteName;
		nameLabel.text = Localization.Localize(boostData.Name);
	}
	
	
	private void UpdateRankSprites()
	{
		// Stars up to and including the current rank show full at 20 units and the rest empty at
		// 27; for example, Rank 1 with five sprites gives indices 0 and 1 full and 2 to 4 empty,
		// while a negative rank hides every star.
		for(int i = 0; i < rankSprites.Length; i++)
		{
			// Re-enabled first so a star hidden while the boost was locked reappears once it is
			// unlocked.
			rankSprites[i].enabled = true;
			
			if(Rank < 0)
				rankSprites[i].enabled = false;
			
			else if(i < Rank + 1)
			{
				rankSprites[i].spriteName = "UIStarFull";
				rankSprites[i].transform.localScale = RW_Utility.ResizeAndKeepAspect(new Vector3(20,20,1), rankSprites[i].transform.localScale);
			}
			
			else
			{
				rankSprites[i].spriteName = "UIStarEmpty";
				rankSprites[i].transform.localScale = RW_Utility.ResizeAndKeepAspect(new Vector3(27,27,1), rankSprites[i].transform.localScale);
			}
		}
	}
	
	void UpdateLockedState()
	{
		if(IsLocked)
			lockedSprite.enabled = true;
		else
			lockedSprite.enabled = false;
	}
	
	public void OnRefresh()
	{
		UpdateLockedState();	
	}
	
	public void OnUpgradePressed()
	{	
		if(IsLocked)
			RW_UI_ItemLocked.InstantiateDialog(transform.parent, this);
		
		else
			RW_UI_UpgradeDialog.InstantiateDialog(transform.parent, this);
	}
	
	public int UpgradeSkill()
	{	
		RW_AppStartup appStartup = RW_AppStartup.AppStartup;
		PersistentPlayerSettings settings = appStartup.Settings;
		
		int rank = Rank;
		
		// At the last rank nothing is charged and the unchanged rank is returned.
		if(Rank == TotalRanks - 1)
			return Rank;
		
		// Rank is not saved until after the deduction, so both reads of CurrentUpgradeCost here
		// give the same price.
		if(RW_AppStartup.AppStartup.Settings.AvailableCoins >= CurrentUpgradeCost)
		{		
			RW_AppStartup.AppStartup.Settings.AvailableCoins -= CurrentUpgradeCost;
			rank ++;
			// Saving the rank is what advances Rank, the star row and the next CurrentUpgradeCost,
			// since they all read it back from settings.
			settings.SetBoostRank(BoostItem, rank);
			
			var parameters = new System.Collections.Generic.Dictionary<string, string>();
			parameters.Add ("Rank", rank.ToString ());
			
			RW_FlurryWrapper.LogEventWithParams("UpgradeBoost" + boostData.Name, parameters);
			
			UpdateRankSprites();
			
			RW_Social.Instance.MarkAchievementCompleted("upgrade.boost.1");
		}
		
		else
		{
			// With too few coins the upgrade dialog is closed before the coin alert opens, and the
			// old rank is returned.
			RW_UI_UpgradeDialog.ActiveDialog.OnClose(this.gameObject);
			RW_UI_CoinAlertHandler.Instance.ShowCoinUpgradeDialog(boostData.Name, RW_AppStartup.AppStartup.Settings.AvailableCoins, CurrentUpgradeCost);
		}
		
		return rank;
	}
	
	public string Description { get { return Localization.Localize(boostData.Description); } }
	public string LogoSpriteName { get { return boostData.SpriteName; } }
	public UIAtlas LogoSpriteAtlas { get { return null; } }
	
	public int Rank
	{
		get
		{
			return RW_AppStartup.AppStartup.Settings.GetBoostRank(BoostItem);
		}
	}
	
	public int TotalRanks
	{
		get
		{
			return boostData.rankData.Length;
		}
	}
	
	public int CurrentUpgradeCost
	{
		get
		{
			// Price of the next rank from a cost table shared by all boosts; a locked boost at
			// rank -1 reads index 0.
			return RW_GameData.GameData.BoostInfo.Costs[Rank + 1];
		}
	}
	
	public string CurrentUpgradeDescription
	{
		get
		{
			return Localization.Localize(boostData.rankData[Rank+1].Description);;	
		}
	}
	
	public bool UnlockItem()
	{	
		RW_AppStartup appStartup = RW_AppStartup.AppStartup;
		PersistentPlayerSettings settings = appStartup.Settings;
		
		// Unlocking pays UnlockCost and raises the stored rank by one, so a boost at -1 becomes
		// rank 0 with one full star; on a coin shortfall it closes the locked dialog, opens the
		// coin alert and returns false.
		int rank = Rank;
		
		if(RW_AppStartup.AppStartup.Settings.AvailableCoins >= UnlockCost)
		{
			RW_AppStartup.AppStartup.Settings.AvailableCoins -= UnlockCost;
			rank++;
			settings.SetBoostRank(BoostItem, rank);
			
			var parameters = new System.Collections.Generic.Dictionary<string, string>();
			parameters.Add ("Boost", boostData.Name);
			parameters.Add ("Cost", UnlockCost.ToString());
			
			RW_FlurryWrapper.LogEventWithParams("UnlockBoost", parameters);

			UpdateRankSprites();
			// Hides the lock overlay now that Rank is no longer negative.
			UpdateLockedState();
		}
		
		else
		{
			RW_UI_ItemLocked.ActiveDialog.OnClose(this.gameObject);
			RW_UI_CoinAlertHandler.Instance.ShowCoinUnlockDialog(Localization.Localize(boostData.Name) , RW_AppStartup.AppStartup.Settings.AvailableCoins, UnlockCost);
			return false;
		}

		return true;
	}
	
	public string ItemName
	{
		get
		{
			// Localizes the label's text, which Start already set from the localized boost name.
			return Localization.Localize(nameLabel.text);
		}
	}
	public int UnlockCost
	{
	  get
	  {
			return RW_GameData.GameData.BoostInfo.UnlockCost;
	  }
	}

	public string UnlockDescription
	{
		get
		{
			return Localization.Localize(boostData.UnlockDescription);
	  	}
	}

    public bool IsLocked
    {
	    get
	    {
			return Rank < 0;	
	    }
    }

    public bool CanUnlock
    {
	    get
	    {
		    // Unlocking is allowed whatever the rank or balance; the coin check happens in
		    // UnlockItem.
		    return true;	
	    }
    }
}
