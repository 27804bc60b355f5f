/*
 * Handles the options and credits buttons: closing the dialog, logging and opening the support
 * page, and re-enabling tutorials with a confirmation alert.
 */
using UnityEngine;

public class RW_UI_OptionCreditsDialog : MonoBehaviour {
    public void OnClose(GameObject sender) {
        Destroy(gameObject);
    }
    
    public void ShowSupportPage(GameObject sender) {
        RW_FlurryWrapper.LogEvent("Visited Support Page");
        Application.OpenURL("http://support.example/");
    }
    
    public void EnableTutorials() {
        RW_AppStartup.AppStartup.Settings.TutorialsEnabled = true;
        RW_Utility.ShowAlertDialog("", Localization.Localize("Tutorials are now enabled!"), Localization.Localize("OK"), null, null);
    }
}
