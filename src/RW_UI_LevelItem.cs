/*
 * A level button on the world map. Awake compares this button's world and level with the highest
 * unlocked level in settings to decide whether it is locked. A locked button shows only the locked
 * icon. An unlocked one shows the star fill, the collected artifacts and a marker for the hardest
 * mode completed. RequestLevel opens either a locked dialog or the description dialog. After a
 * successful purchase, the locked dialog sends UnlockChanged back, which refreshes every sibling
 * and then opens the description dialog.
 */
using UnityEngine;

public class RW_UI_LevelItem : MonoBehaviour 
{
    public int WorldId;
    /// <summary>
    /// Used as an index into the world's level array by MyLevel.
    /// </summary>
    public int LevelId;

    public GameObject UnlockedIcon;
    public GameObject LockedIcon;

    public GameObject StarsFilled;
    public GameObject StarsUnfilled;

    public GameObject ArtifactGroup;
    public System.Collections.Generic.List<UISprite> ArtifactSprites;

    public GameObject NoShieldMarker;
    public GameObject NoPowerupShieldMarker;

    public bool Locked = false;

    public void Awake()
    {
        int highestWorld, highestLevel;
        RW_AppStartup.AppStartup.Settings.GetHighestUnlockedLevel(out highestWorld, out highestLevel);

        UpdateLockState(highestWorld, highestLevel);

        RW_UIPointFill fill = GetComponentInChildren<RW_UIPointFill>();
        
        if (fill != null)
        {
            fill.LevelInformation = MyLevel;
        }
    }

    void UpdateLockState(int highestWorld, int highestLevel)
    {
        Locked = false;

        // For example, with world 1 level 3 as the highest unlocked, world 2 is locked and world 1
        // level 4 is locked, while world 1 level 3 and world 0 level 9 are unlocked.
        if (WorldId > highestWorld)
        {
            Locked = true;
        }
        else if ((WorldId == highestWorld) && (LevelId > highestLevel))
        {
            Locked = true;
        }
        else
        {
            Locked = false;
        }

        //Setup the object
        UnlockedIcon.SetActive(!Locked);
        LockedIcon.SetActive(Locked);

        
        // Both markers are cleared first because this method runs again on UnlockChanged, so a
        // marker from an earlier state cannot linger.
        NoShieldMarker.SetActive(false);
        NoPowerupShieldMarker.SetActive(false);

        var uiButton = GetComponent<UIButton>();

        if (Locked == true)
        {
            StarsFilled.SetActive(false);
            StarsUnfilled.SetActive(false);

            ArtifactGroup.SetActive(false);

            // The button's tween targets whichever icon is currently visible.
            uiButton.tweenTarget = LockedIcon;
        }
        else
        {
            var myLevel = RW_GameData.GameData.GetLevelInformation(WorldId, LevelId);

            StarsFilled.SetActive(true);
            RW_UIPointFill fill = GetComponentInChildren<RW_UIPointFill>();
            
            if (fill != null)
            {
                fill.LevelInformation = MyLevel;
                fill.UpdateState();
            }

            StarsUnfilled.SetActive(true);
            uiButton.tweenTarget = UnlockedIcon;

            ArtifactGroup.SetActive(true);
            bool[] artifacts = RW_AppStartup.AppStartup.Settings.GetArtifactsForLevel(myLevel.InternalName);
            // The loop follows the length of the saved artifact array, so ArtifactSprites needs at
            // least that many entries.
            for (int index = 0; index < artifacts.Length; index++)
            {
                ArtifactSprites[index].enabled = artifacts[index];
            }

            RW_LevelMode mode = RW_AppStartup.AppStartup.Settings.GetBestLevelMode(myLevel.InternalName);

            // Normal and any other mode show no marker; only NoShield and NoPowerups get one.
            switch (mode)
            {
                case RW_LevelMode.Normal:
                default:
                {

                }
                break;

                case RW_LevelMode.NoShield:
                {
                    NoShieldMarker.SetActive(true);
                }
                break;

                case RW_LevelMode.NoPowerups:
                {
                    NoPowerupShieldMarker.SetActive(true);
                }
                break;
            }
        }
    }

    void RequestLevel(GameObject sender)
    {
        // Locked holds the value from the last UpdateLockState call.
        if (Locked == true)
        {
            ShowLockedDialog(sender);
        }
        else
        {
            ShowLevelInfoDialog(sender);
        }
    }
    
    void ShowLockedDialog(GameObject sender)
    {
        GameObject dialogObject = RW_ResourceLoader.Instance.InstantiateResource("LevelLockedDialog");
        var uiCamera = FindObjectOfType(typeof(UICamera)) as UICamera;
        dialogObject.transform.parent = uiCamera.transform;
        dialogObject.transform.localScale = Vector3.one;

        var lockedDialog = dialogObject.GetComponent<RW_UI_LevelLocked>();
        lockedDialog.WorldId = WorldId;
        lockedDialog.LevelId = LevelId;
        lockedDialog.NotificationObject = this.gameObject;
        lockedDialog.NotificationMessage = "UnlockChanged";
    }

    //Updates the lock state of all item in this panel
    void UnlockChanged()
    {
        int highestWorld, highestLevel;
        RW_AppStartup.AppStartup.Settings.GetHighestUnlockedLevel(out highestWorld, out highestLevel);

        // Siblings are found under the parent, and this item is among them, so it refreshes too.
        var parent = transform.parent.gameObject;
        var siblingItems = parent.GetComponentsInChildren<RW_UI_LevelItem>();

        foreach(var item in siblingItems)
        {
            item.UpdateLockState(highestWorld, highestLevel);
        }

        // After refreshing, opens the description for the level that was just unlocked.
        ShowLevelInfoDialog(gameObject);
    }

    /// <summary>
    /// Looked up in game data on every access, and it does not depend on the lock state.
    /// </summary>
    public RW_LevelInformation MyLevel
    {
        get
        {
            var worldLevels = RW_GameData.GameData.GetLevelsForWorld(WorldId);
            return worldLevels[LevelId];
        }
    }

    void ShowLevelInfoDialog(GameObject sender)
    {
        //Instantiate the dialog
        RW_UI_LevelItem knownSender = sender.GetComponent<RW_UI_LevelItem>();

        //Get our worldid/levelid
        var myLevel = knownSender.MyLevel;

        // The selected level is recorded only when a UI manager exists.
        if (RW_UIStateManager.UIManager != null)
        {    
            RW_UIStateManager.UIManager.SelectedLevel = myLevel;
        }

        GameObject dialogObject = RW_ResourceLoader.Instance.InstantiateResource("LevelDescriptionDialog");
        var uiCamera = FindObjectOfType(typeof(UICamera)) as UICamera;
        dialogObject.transform.parent = uiCamera.transform;
        dialogObject.transform.localScale = Vector3.one;

        //Tell it to load the level information
        var levelInfoSetup = dialogObject.GetComponent<RW_UI_LevelInfoSetup>();
        // Assigned right after instantiation; RW_UI_LevelInfoSetup reads it in Start, which Unity
        // runs later, so the value is in place in time.
        levelInfoSetup.LevelInfo = myLevel;
    }
}
