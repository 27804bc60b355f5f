/*
 * Fills the level description dialog from LevelInfo and lets the player choose a difficulty mode
 * and a boost before playing. Start localizes the name and description, hides the boost picker and
 * resets everything to Normal mode. The mode buttons go through SetMode, which stores the mode,
 * shows its localized description and moves the highlight to the pressed button. OnPlay passes the
 * selected level and the chosen mode to RW_AppStartup.SwitchLevel.
 */
using UnityEngine;

public class RW_UI_LevelInfoSetup : MonoBehaviour 
{
    public UILabel Name;
    public UILabel Description;
    public GameObject BoostSelectionRoot;

    /// <summary>
    /// Must be assigned before Start runs; RW_UI_LevelItem sets it right after instantiating the
    /// dialog.
    /// </summary>
    public RW_LevelInformation LevelInfo;

    public RW_LevelMode LevelMode = RW_LevelMode.Normal;
    public UILabel LevelModeDescription;

    public GameObject LevelModeHighlightObject;
    
    void Start()
    {
		Name.text = Localization.Localize( LevelInfo.VisibleName );
        Description.text = Localization.Localize( LevelInfo.Description );

        BoostSelectionRoot.SetActive(false);

        //Charge the standard level difficulty

        LevelMode = RW_LevelMode.Normal;
        // A null sender leaves the highlight where the prefab placed it.
        SetMode(null, RW_LevelMode.Normal, "Play the game on normal difficulty!");

        // The app-wide mode is reset to Normal when the dialog opens. Later mode choices change
        // only LevelMode, which reaches the app through OnPlay.
        RW_AppStartup.AppStartup.CurrentLevelMode = RW_LevelMode.Normal;
    }

    public void OnPlay()
    { 
        // Plays UIManager.SelectedLevel rather than LevelInfo; RW_UI_LevelItem sets both to the
        // same level before opening this dialog.
        RW_AppStartup.AppStartup.SwitchLevel(
            RW_UIStateManager.UIManager.SelectedLevel,
            LevelMode,
            false);
    }

    public void OnClose(GameObject sender)
    {
        Destroy(gameObject);
    }

    public void ShowBoostSelection(GameObject sender)
    {
        // Toggles the picker, hiding it if it is visible in the hierarchy and showing it
        // otherwise.
        BoostSelectionRoot.SetActive(!BoostSelectionRoot.activeInHierarchy);
    }

    public void OnBigfootSelected(GameObject sender)
    {
        // Each boost handler closes the picker first and does nothing more when no UI manager
        // exists.
        BoostSelectionRoot.SetActive(false);
        if (RW_UIStateManager.UIManager != null)
        {
            RW_UIStateManager.UIManager.UseGroundPound();
        }
    }

    public void OnMomSelected(GameObject sender)
    {
        BoostSelectionRoot.SetActive(false);
        if (RW_UIStateManager.UIManager != null)
        {
            RW_UIStateManager.UIManager.UseMomToss();
        }
    }

    public void OnDodoSelected(GameObject sender)
    {
        BoostSelectionRoot.SetActive(false);
        if (RW_UIStateManager.UIManager != null)
        {
            RW_UIStateManager.UIManager.UseCompass();
        }
    }

    public void OnNukeSelected(GameObject sender)
    {
        BoostSelectionRoot.SetActive(false);
        if (RW_UIStateManager.UIManager != null)
        {
            RW_UIStateManager.UIManager.UseNuke();
        }
    }

    public void OnHighJumpSelected(GameObject sender)
    {
        BoostSelectionRoot.SetActive(false);
        if (RW_UIStateManager.UIManager != null)
        {
            RW_UIStateManager.UIManager.UseHighJump();
        }
    }

    void SetMode(GameObject sender, RW_LevelMode mode, string desc)
    {
        LevelMode = mode;
        // The English description serves as the localization key.
        LevelModeDescription.text = Localization.Localize( desc );

        if (sender != null)
        {
            if (LevelModeHighlightObject != null)
            {
                LevelModeHighlightObject.transform.position = sender.transform.position;
            }
        }
    }

    public void OnModeNoShield(GameObject sender)
    {
        SetMode(sender, RW_LevelMode.NoShield, "Who needs a shield? Not this guy!");
    }

    public void OnModeNoPowerups(GameObject sender)
    {
        SetMode(sender, RW_LevelMode.NoPowerups, "Who needs powerups or shields? Not this guy!");
    }

    public void OnModeNormal(GameObject sender)
    {
        SetMode(sender, RW_LevelMode.Normal, "Play the game on normal difficulty!");
    }
}
