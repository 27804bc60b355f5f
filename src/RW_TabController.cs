/*
 * Shows one panel out of tabButtons by telling every button whether its panelObject is the chosen
 * one.
 */
using UnityEngine;
public class RW_TabController : MonoBehaviour
{
    public RW_TabButton[] tabButtons;
    public GameObject currentTab;
    public int startIndex;

    public void Start()
    {
        // Both Start and OnEnable reselect tabButtons[startIndex], so the tab last chosen by
        // SwitchTabsByName returns when the object is re-enabled. startIndex must lie within the
        // array.
        SwitchTabs(tabButtons[startIndex].panelObject);
    }

    private void OnEnable()
    {
        SwitchTabs(tabButtons[startIndex].panelObject);
    }
    public void SwitchTabs(GameObject newTab)
    {
        currentTab = newTab;
        foreach (RW_TabButton tabButton in tabButtons)
        {
            // Buttons are matched by panel, not by index, so buttons sharing one panel are all
            // selected.
            if (newTab == tabButton.panelObject)
            {
                tabButton.OnTabSelected(gameObject);
            }
            else
            {
                tabButton.OnTabDeselected(gameObject);
            }
        }
    }

    /// <summary>
    /// Matches GameObject names; for example, with buttons A, B and C, "B" sets startIndex to 1 and
    /// selects B's panel. An unknown name changes nothing.
    /// </summary>
    public void SwitchTabsByName(string tabName)
    {
        int iIndex = 0;
        foreach (RW_TabButton tabButton in tabButtons)
        {
            if(tabButton.name == tabName)
            {
                this.startIndex = iIndex;
                SwitchTabs(tabButton.panelObject);
                break;
            }
            ++iIndex;
        }
    }

    public GameObject GetTabByName(string tabName)
    {
        foreach (RW_TabButton tabButton in tabButtons)
        {
            if (tabButton.name == tabName)
            {
                return tabButton.panelObject;
            }
        }
        // Null when no button has that name.
        return null;
    }
}
