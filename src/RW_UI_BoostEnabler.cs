/*
 * Shows LockedObject or UnlockedObject depending on the rank of a boost, either the fixed
 * BoostItem or the currently equipped one.
 */
using UnityEngine;
public class RW_UI_BoostEnabler : MonoBehaviour
{
    public GameObject LockedObject;
    public GameObject UnlockedObject;
    public Boost BoostItem;
    public bool UseEquippedBoost;
	
	
	void Awake () 
	{
        RW_AppStartup appstart = RW_AppStartup.AppStartup;
        PersistentPlayerSettings settings = appstart.Settings;
        // A negative rank counts as locked. The check runs only in Awake, so later rank changes
        // are not reflected until the object is recreated.
        int rank = settings.GetBoostRank(UseEquippedBoost ? settings.EquippedBoost : BoostItem);
        if (rank < 0)
        {
            if (LockedObject != null) { LockedObject.SetActive(true); }
            if (UnlockedObject != null) { UnlockedObject.SetActive(false); }
        }
        else
        {
            if (LockedObject != null) { LockedObject.SetActive(false); }
            if (UnlockedObject != null) { UnlockedObject.SetActive(true); }
        }
	}
}
