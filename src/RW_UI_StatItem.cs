/*
 * Fills a UILabel on the same GameObject once in Awake with either a localized caption or the
 * current global value of one lifetime statistic. Two items with the same StatEnum, one with
 * IsValue set and one without, give a caption and its number. Nothing refreshes the text later, so
 * the label shows the stats as they stood when the object woke.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class RW_UI_StatItem : MonoBehaviour
{
	/// <summary>
	/// Each member selects both a caption key and the RW_Stats.Stats.GlobalStats field of the same
	/// name. A new member needs a case in SetupAsTitle and one in SetupAsValue, or its label keeps
	/// whatever text it already had.
	/// </summary>
	public enum Stat
	{
		LifetimeCoins,
		LifetimePoints,
		LifetimeDeaths,
		LifetimeKills,
		LifetimeJumps,
		LifetimeDoubleJumps,
		LifetimeBoostsUsed,
		LifetimeBurtOuts,
		LifetimeDestructibles,
		LifetimeLevelsPlayed,
		LifetimeDeathsToExplodingBarrels,
		LifetimeDeathsToSpikeTraps,
		LifetimeDeathsByFalling,
		LifetimeDeathsByFire,
		LifetimeKills_BabyLeprechaun,
		LifetimeKills_DonkeyManta,
		LifetimeKills_EvilTiki,
		LifetimeKills_FatFairy,
		LifetimeKills_HoverShark,
		LifetimeKills_Luchador,
		LifetimeKills_Manimal,
		LifetimeKills_RoboSloth,
	}
	
	public Stat StatEnum;
	/// <summary>
	/// True shows the number and false shows the caption.
	/// </summary>
	public bool IsValue;
	
	/// <summary>
	/// Runs once only. Both setup methods are private and nothing else in this class calls them, so
	/// changing StatEnum or IsValue after Awake does not change the label.
	/// </summary>
	public void Awake()
	{
		if(IsValue)
			SetupAsValue();
		else
			SetupAsTitle();
	}
	
	/// <summary>
	/// Each case passes an English key to Localization.Localize. The keys don't always follow the
	/// enum names: LifetimeLevelsPlayed shows "Levels Finished", LifetimeDeathsByFire shows "Deaths
	/// to Fire" and LifetimeBurtOuts shows "Total Burt Transformations". Changing a key here needs
	/// a matching entry in the localization data. An enum value without a case leaves the label
	/// unchanged.
	/// </summary>
	private void SetupAsTitle()
	{
		UILabel label = GetComponent<UILabel>();
		switch(StatEnum)
		{
		case Stat.LifetimeCoins:
			label.text = Localization.Localize("Coins Collected");
			break;
		case Stat.LifetimePoints:
			label.text = Localization.Localize("Points Collected");
			break;
		case Stat.LifetimeDeaths:
			label.text = Localization.Localize("Total Deaths");
			break;
		case Stat.LifetimeKills:
			label.text = Localization.Localize("Total Kills");
			break;
		case Stat.LifetimeJumps:
			label.text = Localization.Localize("Total Jumps");
			break;
		case Stat.LifetimeDoubleJumps:
			label.text = Localization.Localize("Total Double Jumps");
			break;
		case Stat.LifetimeBoostsUsed:
			label.text = Localization.Localize("Total Boosts");
			break;
		case Stat.LifetimeBurtOuts:
			label.text = Localization.Localize("Total Burt Transformations");
			break;
		case Stat.LifetimeDestructibles:
			label.text = Localization.Localize("Total Objects Destroyed");
			break;
		case Stat.LifetimeLevelsPlayed:
			label.text = Localization.Localize("Levels Finished");
			break;
		case Stat.LifetimeDeathsToExplodingBarrels:
			label.text = Localization.Localize("Deaths to Exploding Barrels");
			break;
		case Stat.LifetimeDeathsToSpikeTraps:
			label.text = Localization.Localize("Deaths to Spike Traps");
			break;
		case Stat.LifetimeDeathsByFalling:
			label.text = Localization.Localize("Deaths by Falling");
			break;
		case Stat.LifetimeDeathsByFire:
			label.text = Localization.Localize("Deaths to Fire");
			break;
		case Stat.LifetimeKills_BabyLeprechaun:
			label.text = Localization.Localize("Baby Leprechauns Killed");
			break;
		case Stat.LifetimeKills_DonkeyManta:
			label.text = Localization.Localize("Donkey Manta Rays Killed");
			break;
		case Stat.LifetimeKills_EvilTiki:
			label.text = Localization.Localize("Evil Tikis Killed");
			break;
		case Stat.LifetimeKills_FatFairy:
			label.text = Localization.Localize("Fat Fairies Killed");
			break;
		case Stat.LifetimeKills_HoverShark:
			label.text = Localization.Localize("Hover Sharks Killed");
			break;
		case Stat.LifetimeKills_Luchador:
			label.text = Localization.Localize("Luchadors Killed");
			break;
		case Stat.LifetimeKills_Manimal:
			label.text = Localization.Localize("Manimals Killed");
			break;
		case Stat.LifetimeKills_RoboSloth:
			label.text = Localization.Localize("RoboSloths Killed");
			break;
		}
	}
	
	
	/// <summary>
	/// Reads the global stats at the moment Awake runs, with each case taking the field named like
	/// its enum member. For example, StatEnum LifetimeKills_Luchador writes
	/// GlobalStats.LifetimeKills_Luchador.ToString() into the label. An enum value with no case
	/// leaves the label's existing text in place.
	/// </summary>
	private void SetupAsValue()
	{
		UILabel label = GetComponent<UILabel>();
		switch(StatEnum)
		{
		case Stat.LifetimeCoins:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeCoins.ToString();
			break;
		case Stat.LifetimePoints:
			label.text = RW_Stats.Stats.GlobalStats.LifetimePoints.ToString();
			break;
		case Stat.LifetimeDeaths:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeDeaths.ToString();
			break;
		case Stat.LifetimeKills:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeKills.ToString();
			break;
		case Stat.LifetimeJumps:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeJumps.ToString();
			break;
		case Stat.LifetimeDoubleJumps:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeDoubleJumps.ToString();
			break;
		case Stat.LifetimeBoostsUsed:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeBoostsUsed.ToString();
			break;
		case Stat.LifetimeBurtOuts:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeBurtOuts.ToString();
			break;
		case Stat.LifetimeDestructibles:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeDestructibles.ToString();
			break;
		case Stat.LifetimeLevelsPlayed:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeLevelsPlayed.ToString();
			break;
		case Stat.LifetimeDeathsToExplodingBarrels:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeDeathsToExplodingBarrels.ToString();
			break;
		case Stat.LifetimeDeathsToSpikeTraps:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeDeathsToSpikeTraps.ToString();
			break;
		case Stat.LifetimeDeathsByFalling:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeDeathsByFalling.ToString();
			break;
		case Stat.LifetimeDeathsByFire:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeDeathsByFire.ToString();
			break;
		case Stat.LifetimeKills_BabyLeprechaun:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeKills_BabyLeprechaun.ToString();
			break;
		case Stat.LifetimeKills_DonkeyManta:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeKills_DonkeyManta.ToString();
			break;
		case Stat.LifetimeKills_EvilTiki:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeKills_EvilTiki.ToString();
			break;
		case Stat.LifetimeKills_FatFairy:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeKills_FatFairy.ToString();
			break;
		case Stat.LifetimeKills_HoverShark:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeKills_HoverShark.ToString();
			break;
		case Stat.LifetimeKills_Luchador:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeKills_Luchador.ToString();
			break;
		case Stat.LifetimeKills_Manimal:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeKills_Manimal.ToString();
			break;
		case Stat.LifetimeKills_RoboSloth:
			label.text = RW_Stats.Stats.GlobalStats.LifetimeKills_RoboSloth.ToString();
			break;
		}
	}
}
