/*
 * The level select screen. On each transition in, it replaces the map with the selected world's
 * prefab, falls back to world 0 when none is selected, and may show an interstitial ad. Choosing a
 * level stores it on the UI manager and broadcasts RequestEquipmentScreen.
 */
using UnityEngine;

public class RW_UI_LevelSelect : MonoBehaviour 
{
    public GameObject DraggableObjectPrefab;
    public GameObject DraggableGrid;
    public UIDraggablePanel DraggablePanel;
    public UIAnchor Anchor;

    GameObject mapObject;

    /// <summary>
    /// Static, so it counts transitions across every instance; the ad check skips the first
    /// transition, when the count is still 0.
    /// </summary>
    public static int AdCount = 0;

    /// <summary>
    /// Per instance, so this component shows at most one interstitial during its lifetime.
    /// </summary>
    bool shownThisLoad;

    /// <summary>
    /// When true at the start of a transition, the ad check is skipped; it is reset to false at the
    /// end of every transition.
    /// </summary>
    public static bool ShowedMovieThisTransition;

    void TransitionOutCompleted()
    {
        Destroy(mapObject);
    }

    void TransitioningOn()
    {
        // Any previous map is destroyed first, so only one map exists at a time.
        if (mapObject != null)
        {
            Destroy(mapObject);
            mapObject = null;
        }

        RW_WorldInformation myWorldInfo = null;
        if (RW_UIStateManager.SelectedWorld != null)
        {
            myWorldInfo = RW_UIStateManager.SelectedWorld;
        }
        else
        {
            RW_Log.Warning("Falling back to manual world pick");
            myWorldInfo = RW_GameData.GameData.GetWorldInformation(0);
        }

        var viewAsset = Resources.Load(myWorldInfo.LevelSelectPrefabName) as GameObject;
        RW_Log.Log("Selected World: " + myWorldInfo + " - " + myWorldInfo.LevelSelectPrefabName);
        // Loaded by the world's prefab name from Resources, instantiated at the origin, then reset
        // to local zero position and unit scale under the anchor.
        mapObject = Instantiate(viewAsset, Vector3.zero, Quaternion.identity) as GameObject;
        mapObject.transform.parent = Anchor.transform;
        mapObject.transform.localScale = Vector3.one;
        mapObject.transform.localPosition = Vector3.zero;

        if (!ShowedMovieThisTransition)
        {
            // On the first transition AdCount is 0, so no ad is shown; on a later one, with ads
            // enabled and none shown yet, the interstitial appears.
            if ((RW_AppStartup.AppStartup.Settings.AdsEnabled == true) && (AdCount != 0) && (!shownThisLoad))
            {
                RW_Log.Log("Tried to show interstitial");
                RW_AdNetworks.ShowInterstitial("Level Select");
                shownThisLoad = true;
            }
        }
                
        AdCount++;

        ShowedMovieThisTransition = false;
    }

    void RequestLevel(GameObject sender)
    {
        var levelItem = sender.GetComponent<RW_UI_LevelItem>();

        RW_Log.Log("requested " + levelItem.LevelId+ " from " + sender.name);

        //Notify the UIStateManager 
        var worldLevels = RW_GameData.GameData.GetLevelsForWorld(levelItem.WorldId);
        // LevelId indexes the world's level array directly.
        RW_LevelInformation selectedLevelInfo = worldLevels[levelItem.LevelId];
        RW_UIStateManager.UIManager.SelectedLevel = selectedLevelInfo;

        //Tell the root object to change to the next transition
        UIRoot.Broadcast("RequestEquipmentScreen");
    }

    /// <summary>
    /// Takes an object so it can receive a single SendMessage argument; the as cast gives null when
    /// the argument is not level information.
    /// </summary>
    void SetSelectedLevel(object levelInfo)
    {
        RW_UIStateManager.UIManager.SelectedLevel = levelInfo as RW_LevelInformation;
        UIRoot.Broadcast("RequestEquipmentScreen");
    }
}
