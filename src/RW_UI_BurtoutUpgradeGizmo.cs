/*
 * Same upgrade-tile flow as the boost gizmo, but for the single Burtout item: its data comes from
 * one shared BurtoutInformation and its rank from a dedicated settings slot instead of a per-boost
 * lookup. There is no locked state or unlock path, so pressing always opens the upgrade dialog,
 * which uses UpgradeSkill and the cost and description properties.
 */
using System.Collections.Generic;
using UnityEngine;

public class RW_UI_BurtoutUpgradeGizmo : MonoBehaviour , IUpgradeDialogInterface
{
	public UISprite[] rankSprites;
	public UISprite rootSprite;
	public UILabel nameLabel;
	
	private BurtoutInformation burtoutData;
	
	void Awake()
	{
		burtoutData = RW_GameData.GameData.BurtoutInfo;
	}
	void Start()
	{
		UpdateRankSprites();
		rootSprite.spriteName = burtoutData.SpriteName;
		nameLabel.text = Localization.Localize(burtoutData.Name);
	}
	
	
	/// <summary>
	/// Same star rules as the boost tile: indices up to Rank full at 20 units, the rest empty at
	/// 27, and all hidden while Rank is negative.
	/// </summary>
	private void UpdateRankSprites()
	{
		for(int i = 0; i < rankSprites.Length; i++)
		{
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
	
	/// <summary>
	/// Left empty since there is no lock overlay to redraw.
	/// </summary>
	public void OnRefresh()
	{
	}
	
	public void OnUpgradePressed()
	{	
		RW_UI_UpgradeDialog.InstantiateDialog(transform.parent, this);
	}
	
	public int UpgradeSkill()
	{	
		
		RW_AppStartup appStartup = RW_AppStartup.AppStartup;
		PersistentPlayerSettings settings = appStartup.Settings;
		
		int rank = Rank;
		
		// A rank already at the top index stops here without charging.
		if(Rank == TotalRanks - 1)
			return Rank;
		
		if(RW_AppStartup.AppStartup.Settings.AvailableCoins >= CurrentUpgradeCost)
		{		
			RW_AppStartup.AppStartup.Settings.AvailableCoins -= CurrentUpgradeCost;
			rank ++;
			// The saved rank is what Rank, the stars and the next cost read afterwards.
			settings.SetBurtoutRank(rank);
			
			var parameters = new System.Collections.Generic.Dictionary<string, string>();
			parameters.Add ("Rank", rank.ToString ());
			
			RW_FlurryWrapper.LogEventWithParams("UpgradePowerupBurtout", parameters);

			UpdateRankSprites();
			
			RW_Social.Instance.MarkAchievementCompleted("upgrade.bigburt.1");
		}
		
		else
		{
			// Closes the upgrade dialog before raising the not-enough-coins alert; the unchanged
			// rank is returned.
			RW_UI_UpgradeDialog.ActiveDialog.OnClose(this.gameObject);
			RW_UI_CoinAlertHandler.Instance.ShowCoinUpgradeDialog(burtoutData.Name, RW_AppStartup.AppStartup.Settings.AvailableCoins, CurrentUpgradeCost);
		}
		
		return rank;
	}

	public string Description { get { return Localization.Localize(burtoutData.Description); } }
	public string LogoSpriteName { get { return burtoutData.SpriteName; } }
	public UIAtlas LogoSpriteAtlas { get { return null; } }
	
	public int Rank
	{
		get
		{
			return RW_AppStartup.AppStartup.Settings.GetBurtoutRank();
		}
	}
	
	public int TotalRanks
	{
		get
		{
			return burtoutData.rankData.Length;
		}
	}
	
	public int CurrentUpgradeCost
	{
		get
		{
			// Unlike the boosts, costs come from the Burtout data itself, indexed by the next
			// rank.
			return burtoutData.Costs[Rank + 1];
		}
	}
	
	public string CurrentUpgradeDescription
	{
		get
		{
			return Localization.Localize(burtoutData.rankData[Rank+1].Description);	
		}
	}
}
