/*
 * Shows a popup for one newly unlocked item. The static Instantiate keeps at most one such widget
 * current: it queues removal of the previous one, loads "Unlock UI" under the given parent and
 * fills it through Setup. In Setup, the item type picks the image, the texts and which button
 * shows. Start marks the item as viewed in settings. The store button sets the screen manager's
 * start screen and data, then broadcasts MainMenu.
 */
using UnityEngine;
using System;

public class RW_UI_UnlockWidget : MonoBehaviour
{	
	public UILabel HeaderLabel;
	public UILabel DescriptionLabel;
	public UISprite ImageSprite;
	public GameObject StoreButton;
	public GameObject WorldButton;
	public RW_UILevelCompleteMessages messageObject;
	
	RW_Unlockable Unlockable;
	
	public float TimeCreated;
	
	/// <summary>
	/// OnClose and Remove don't clear this. Once the object is destroyed, Unity's overloaded !=
	/// treats it as null, so the next Instantiate skips queuing a removal.
	/// </summary>
	public static RW_UI_UnlockWidget CurrentUnlockDialog = null;
	
	public static RW_UI_UnlockWidget Instantiate(RW_Unlockable unlockable, GameObject parent)
	{
		if(CurrentUnlockDialog != null)
		{
			RW_DelayedMessage.QueueMessage(CurrentUnlockDialog.gameObject, "Remove", false, null);
			CurrentUnlockDialog = null;
		}
		
		// A null unlockable still clears the previous widget, then returns null without creating a
		// new one.
		if(unlockable == null)
		{
			return null;
		}
		
		GameObject dialogObject = RW_ResourceLoader.Instance.InstantiateResource("Unlock UI");
		RW_UI_UnlockWidget dialog = dialogObject.GetComponent<RW_UI_UnlockWidget>();
		dialog.transform.parent = parent.transform;
		dialog.TimeCreated = Time.time;
		dialog.Setup(unlockable);
		
		CurrentUnlockDialog = dialog;
		
		return dialog;
	}
	
	public void Start()
	{
		// Instantiate calls Setup before Start runs, so Unlockable is already set here.
		RW_AppStartup.AppStartup.Settings.SetUnlockableViewed(Unlockable.Item);
	}
	
	public void Setup(RW_Unlockable unlockable)
	{
		Unlockable = unlockable;
		
		// These are the defaults for every type. Only World swaps the two buttons, and Costume
		// keeps the prefab's own image and texts.
		StoreButton.SetActive(true);
		WorldButton.SetActive(false);

		switch(Unlockable.ItemType)
		{
		case RW_Unlockable.Type.Powerup:
			RefreshWidgetFromPowerup();
			break;
		case RW_Unlockable.Type.Boost:
			RefreshWidgetFromBoost();
			break;
		case RW_Unlockable.Type.Costume:
			break;
		case RW_Unlockable.Type.World:
			StoreButton.SetActive(false);
			WorldButton.SetActive(true);
			break;
		}
	}
	
	private void RefreshWidgetFromBoost()
	{
		// Item must hold a Boost member name. Letter case is ignored, and a name that matches no
		// member makes Enum.Parse throw.
		Boost boostType = (Boost)Enum.Parse(typeof(Boost), Unlockable.Item, true);
		BoostInformation.BoostData boost = RW_GameData.GameData.GetBoostData(boostType);
		
		Vector3 originalScale = ImageSprite.transform.localScale;
		ImageSprite.spriteName = boost.SpriteName;
		ImageSprite.MakePixelPerfect();
		// The earlier scale is kept so RW_Utility.ResizeAndKeepAspect can combine it with the
		// native size that MakePixelPerfect just set.
		ImageSprite.transform.localScale = RW_Utility.ResizeAndKeepAspect(originalScale, ImageSprite.transform.localScale);
		
		// Only the item name is localized; the " Unlocked" suffix stays in English.
		HeaderLabel.text = string.Format("{0} Unlocked", Localization.Localize(boost.Name));
		DescriptionLabel.text = Localization.Localize(boost.Description);
	}
	
	private void RefreshWidgetFromPowerup()
	{
		PowerupType powerupType = (PowerupType)Enum.Parse(typeof(PowerupType), Unlockable.Item, true);
		RW_Powerup powerup = RW_GameData.GameData.GetPowerup(powerupType);
		
		Vector3 originalScale = ImageSprite.transform.localScale;
		ImageSprite.spriteName = powerup.SpriteName;
		ImageSprite.MakePixelPerfect();
		ImageSprite.transform.localScale = RW_Utility.ResizeAndKeepAspect(originalScale, ImageSprite.transform.localScale);
		
		HeaderLabel.text = string.Format("{0} Unlocked", Localization.Localize(powerup.Name));
		DescriptionLabel.text = Localization.Localize(powerup.Description);
	}
	
	public void OnClose(GameObject sender)
	{
		Destroy(this.gameObject);
	}
	
	public void OnViewInStore(GameObject sender)
	{
		RW_UI_ScreenManager.startScreen = "Store Screen";
		switch(Unlockable.ItemType)
		{
		case RW_Unlockable.Type.Powerup:
			// Each value has to equal a store tab name, because RW_UI_Store switches tabs by it.
			// World leaves ScreenStartData as it was.
			RW_UI_ScreenManager.ScreenStartData = "Powerups"; //its the name of the store screen item
			break;
		case RW_Unlockable.Type.Boost:
			RW_UI_ScreenManager.ScreenStartData = "Boosts";
			break;
		case RW_Unlockable.Type.Costume:
			RW_UI_ScreenManager.ScreenStartData = "Costumes";
			break;
		case RW_Unlockable.Type.World:
			//nothin
			break;
		}
			
		UIRoot.Broadcast("MainMenu", this.gameObject);
	}
	
	public void Remove()
	{
		Destroy(this.gameObject);
	}
}
