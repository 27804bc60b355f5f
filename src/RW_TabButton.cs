/*
 * One tab of a tab strip. Pressing it asks the scene's RW_TabController to switch to its panel.
 * The controller then calls back OnTabSelected to show the panel and active tab graphic, or
 * OnTabDeselected to show the disabled tab graphic.
 */
using UnityEngine;
public class RW_TabButton : MonoBehaviour
{
    public GameObject panelObject;
    public GameObject tabObject;
    public GameObject tabDisabledObject;

    RW_TabController tabController = null;

    public void Awake()
    {
        tabController = FindObjectOfType(typeof(RW_TabController)) as RW_TabController;
    }

    public void TabSelectPressed(GameObject sender)
    {
        // Sent with RequireReceiver before the switch, so locked-state listeners update first.
        UIRoot.Broadcast("OnUpdateLockedState", SendMessageOptions.RequireReceiver);
        tabController.SwitchTabs(panelObject);
    }

    public void OnTabSelected(GameObject sender)
    {
        panelObject.SetActive(true);
        tabObject.SetActive(true);
        tabDisabledObject.SetActive(false);
        panelObject.BroadcastMessage("OnRefresh", SendMessageOptions.DontRequireReceiver);
        RW_FlurryWrapper.OnStoreTabSelected(name);
    }

    public void OnTabDeselected(GameObject sender)
    {
        panelObject.SetActive(false);
        tabObject.SetActive(false);
        tabDisabledObject.SetActive(true);
    }
}
