/*
 * Shows a popup for upgrading one skill through an IUpgradeDialogInterface. InstantiateDialog
 * loads "UpgradeDialog" under the UICamera, stores the interface in Data, and fills the logo, the
 * description, the next-rank text, the cost and a row of star sprites. Pressing upgrade calls
 * Data.UpgradeSkill, plays the success or failure clip depending on whether the rank rose, and
 * redraws the rank information.
 */
using UnityEngine;

public class RW_UI_UpgradeDialog : MonoBehaviour
{
	public UISprite logoSprite;
	public UILabel descriptionLabel;
	public UILabel upgradeDescriptionLabel;
	public UILabel costButtonLabel;
	public GameObject upgradeButton;
	public UISprite[] rankSprites;
	public AudioClip SuccessAudioClip;
	public AudioClip FailureAudioClip;
	
	[HideInInspector]
	public IUpgradeDialogInterface Data;

	public static RW_UI_UpgradeDialog ActiveDialog = null;
	
	public static RW_UI_UpgradeDialog InstantiateDialog(Transform parentIn, IUpgradeDialogInterface theInterface)
	{
		GameObject dialogObject = RW_ResourceLoader.Instance.InstantiateResource("UpgradeDialog");
		UICamera cam = (FindObjectOfType(typeof(UICamera)) as UICamera);
		
		dialogObject.transform.parent = cam.transform;
		dialogObject.transform.localScale = Vector3.one;

		RW_UI_UpgradeDialog dialog = dialogObject.GetComponent<RW_UI_UpgradeDialog>();
		
		dialog.Data = theInterface;
		dialog.SetupDialog();
		
		ActiveDialog = dialog;
		
		return dialog;
	}
	
	public void SetupDialog()
	{
		UpdateRankInformation();
		
		if(Data.LogoSpriteAtlas != null)
		{
			logoSprite.atlas = Data.LogoSpriteAtlas;
		}
		logoSprite.spriteName = Data.LogoSpriteName;
		descriptionLabel.text = Data.Description;

		Vector3 originalScale = logoSprite.transform.localScale;
		logoSprite.MakePixelPerfect();
		logoSprite.transform.localScale = RW_Utility.ResizeAndKeepAspect(originalScale, logoSprite.transform.localScale);
	}
	
	void UpdateRankInformation()
	{
		// Rank counts from zero. With TotalRanks 5, rank 4 is the last, so 4 + 1 >= 5 hides the
		// upgrade button.
		if(Data.Rank + 1 >= Data.TotalRanks)
		{
			upgradeDescriptionLabel.text = Localization.Localize("There are no more upgrades available at this time.");
			costButtonLabel.text = Localization.Localize("Unavailable");
			upgradeButton.SetActive(false);
		}
		else
		{
			string nextRankString = Localization.Localize("Next Rank:");
			upgradeDescriptionLabel.text = string.Format("{0} {1}", nextRankString, Data.CurrentUpgradeDescription);
			costButtonLabel.text = Data.CurrentUpgradeCost.ToString() + RW_Utility.CoinKeyCode;
			upgradeButton.SetActive(true);
		}
		
		UpdateRankSprites();
	}
	
	void UpdateRankSprites()
	{
		// Centers TotalRanks stars within the sprite array. With 7 sprites and 5 ranks,
		// unusedSprites is 2, start is 1 and end is 6, so sprites 1 to 5 show. With 8 sprites,
		// start is 1 and end is 6, so the odd spare sprite falls on the right.
		int unusedSprites = rankSprites.Length - Data.TotalRanks;
		int start = unusedSprites / 2;
		int end = rankSprites.Length - (unusedSprites - start);
		for(int i = 0; i < rankSprites.Length; i++)
		{
			if(i < start || i >= end)
			{
				rankSprites[i].gameObject.SetActive(false);
			}
			else
			{
				rankSprites[i].gameObject.SetActive(true);
				rankSprites[i].enabled = true;
				// Stars up to offset Rank are full, so rank 0 already fills the first visible
				// star.
				if(i - start <= Data.Rank)
				{
					rankSprites[i].spriteName = "UIStarFull";
				}
				else
				{
					rankSprites[i].spriteName = "UIStarEmpty";
				}
			}
		}
	}
	
	public void OnUpgradePressed(GameObject sender)
	{
		if(Data != null)
		{
			int originalRank = this.Data.Rank;
			// Success means the returned rank exceeds the one read before the call.
			if(this.Data.UpgradeSkill() > originalRank)
			{
				if(SuccessAudioClip != null)
				{
					AudioSource.PlayClipAtPoint(SuccessAudioClip, Vector3.zero);
				}
			}
			else
			{
				if(FailureAudioClip != null)
				{
					AudioSource.PlayClipAtPoint(FailureAudioClip, Vector3.zero);
				}
			}
		}
		// Redraws the text, cost and stars after every press, so they show the rank as it stands
		// after the attempt.
		UpdateRankInformation();
	}
	
	public void OnClose(GameObject sender)
	{
		Destroy(this.gameObject);
	}
}
