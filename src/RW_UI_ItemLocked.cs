/*
 * Shows a dialog for a locked item and lets the player try to unlock it. InstantiateDialog loads
 * the dialog resource and parents it under the scene's UICamera. It then gives the dialog an
 * IUnlockItemInterface, fills the labels and logo from it, and records the dialog in the static
 * ActiveDialog. OnUnlock asks that data object to unlock the item, plays the success or failure
 * clip, and destroys the dialog whatever the outcome.
 */
using UnityEngine;

public class RW_UI_ItemLocked : MonoBehaviour 
{
    public UILabel NameLabel;
    public UILabel DescriptionLabel;
    public UILabel UnlockLabel;
    public GameObject UnlockButtonObject;
    public UILabel UnlockButtonLabel;
    public UISprite logoSprite;

    public AudioClip SuccessAudioClip;
    public AudioClip FailureAudioClip;

    /// <summary>
    /// Set by InstantiateDialog to the dialog it created most recently.
    /// </summary>
    public static RW_UI_ItemLocked ActiveDialog;

    [HideInInspector]
    public IUnlockItemInterface Data;
    
    public static RW_UI_ItemLocked InstantiateDialog(Transform parentIn, IUnlockItemInterface theInterface)
    {
        GameObject newGameObject = RW_ResourceLoader.Instance.InstantiateResource("ItemLockedDialog");
        var uiCamera = FindObjectOfType(typeof(UICamera)) as UICamera;
        // Reparenting keeps the world transform, so the local scale is reset to one afterwards to
        // give the prefab its authored size under the camera.
        newGameObject.transform.parent = uiCamera.transform;
        newGameObject.transform.localScale = Vector3.one;

        var newWidget = newGameObject.GetComponent<RW_UI_ItemLocked>();
        newWidget.Data = theInterface;
        // Data must be assigned before SetupDialog, because every label and the logo are read from
        // it.
        newWidget.SetupDialog();

        ActiveDialog = newWidget;

        return newWidget;
    }

    public void SetupDialog()
    {
        NameLabel.text = Data.ItemName;
        DescriptionLabel.text = Data.Description;
        UnlockLabel.text = Data.UnlockDescription;
        // The button shows the cost followed by the coin glyph code, so a cost of 250 renders as
        // "250" plus RW_Utility.CoinKeyCode.
        UnlockButtonLabel.text = string.Format("{0}{1}",
            Data.UnlockCost.ToString(), 
            RW_Utility.CoinKeyCode);
        // The unlock button is hidden when the data reports that the item cannot be unlocked.
        UnlockButtonObject.SetActive(Data.CanUnlock);

        // When the data supplies no atlas, the sprite keeps the atlas set on the prefab.
        if (Data.LogoSpriteAtlas != null)
        {
            logoSprite.atlas = Data.LogoSpriteAtlas;
        }

        logoSprite.spriteName = Data.LogoSpriteName;

        // The original scale must be captured first because MakePixelPerfect overwrites it with
        // the sprite's native size. Both scales then go to ResizeAndKeepAspect, whose result
        // becomes the final scale.
        var originalSize = logoSprite.transform.localScale;
        logoSprite.MakePixelPerfect();
        logoSprite.transform.localScale = RW_Utility.ResizeAndKeepAspect(originalSize,
            logoSprite.transform.localScale);
    }

    public void OnClose(GameObject sender)
    {
        Destroy(gameObject);
    }

    public void OnUnlock()
    {
        if (Data != null)
        {
            //Attempt to unlock
            var success = Data.UnlockItem();

            if (success)
            {
                if (SuccessAudioClip != null)
                {
                    AudioSource.PlayClipAtPoint(SuccessAudioClip, Vector3.zero);
                }
            }
            else
            {
                if (FailureAudioClip != null)
                {
                    AudioSource.PlayClipAtPoint(FailureAudioClip, Vector3.zero);
                }
            }
        }

        // The dialog closes whether the unlock succeeded or failed, and also when Data is null.
        OnClose(gameObject);
    }
}
