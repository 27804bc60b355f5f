/*
 * Sets a label once, on Awake, to the localized visible name of the current level, or to a
 * placeholder with a warning when no level is current.
 */
using UnityEngine;

public class RW_UILevelCompleteLevelName : MonoBehaviour
{
    public UILabel myLabel;

    public void Awake()
    {
        RW_AppStartup appStartup = RW_AppStartup.AppStartup;
        RW_LevelInformation levelInformation = appStartup.CurrentLevel;

        if (levelInformation == null)
        {
            RW_Log.Warning("No level information found for \"" + appStartup.CurrentLevel + "\"");
            myLabel.text = "<Unnamed>";
        }
        else
        {
            myLabel.text = Localization.Localize(levelInformation.VisibleName);
        }
    }
}
