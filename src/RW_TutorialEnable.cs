/*
 * A trigger volume that offers to turn tutorials off. Start enables double jump at once when
 * tutorials are already off. Entering asks the question only when tutorials are on and a level
 * past the very first is unlocked. The dialog calls OnUserSelectedOption on this GameObject by
 * name. Yes turns tutorials off, enables double jump and the boost button, and activates the HUD
 * boost button if it exists.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class RW_TutorialEnable : MonoBehaviour {
	
	public string TitleText;
	public string MessageText;
	
	#region Unity Methods
	void Start()
	{
        if (!RW_AppStartup.AppStartup.Settings.TutorialsEnabled)
        {
            RW_PlayerManager.Instance.EnableDoubleJump = true;
        }
    }
    
	void OnTriggerEnter(Collider hitCollider)
	{
		int currentLevelIndex;
		int currentLevelSet;
		RW_AppStartup.AppStartup.Settings.GetHighestUnlockedLevel(out currentLevelSet, out currentLevelIndex);
		
		// For example, set 0 with index 0 shows nothing, and set 0 with index 1 or any later set
		// shows the dialog. Any collider can trigger it, because no tag is checked.
		if (currentLevelSet > 0 || currentLevelIndex >= 1)
		{
	        if (RW_AppStartup.AppStartup.Settings.TutorialsEnabled)
	        {
                RW_Utility.ShowAlertDialog(this.TitleText,
                                         this.MessageText,
                                         Localization.Localize("Yes"),
                                         Localization.Localize("No"),
                                         this.gameObject,
                                         "OnUserSelectedOption");				
			}
		}
	}
	
	void OnUserSelectedOption(string option)
	{
		RW_Log.Log("Tutorial state set to: " + option);
		// The dialog returns the button label, so the answer is compared with the same localized
		// Yes text it was given.
		if (Localization.Localize("Yes") == option)
		{		
			RW_AppStartup.AppStartup.Settings.TutorialsEnabled = false;
	        RW_PlayerManager.Instance.EnableDoubleJump = true;
	        
	        // Enable the Boost HUD and try to equip the initial boost if it hasn't already
	        PersistentPlayerSettings settings = RW_AppStartup.AppStartup.Settings;
	        int boostRank = settings.GetBoostRank(settings.EquippedBoost);
	        // A negative rank for the equipped boost is raised to 0 so the boost can be used.
	        if (boostRank < 0)
	        {
	        	settings.SetBoostRank(settings.EquippedBoost, 0);
	        }
	        
            RW_PlayerManager.BoostButtonDisabled = false;
	        RW_HUDMessages hud = 
	        	(RW_HUDMessages) FindObjectOfType(typeof(RW_HUDMessages));
	        
	        // Returning here leaves tutorials off and the boost enabled, but the HUD button is not
	        // activated.
	        if (hud == null)
	        {
	        	return;
	        }
	        	
	        // Passing true includes inactive children, which matters because the button is being
	        // activated from an inactive state.
	        RW_HUDBoostButtonFill[] buttons = 
	        	hud.GetComponentsInChildren<RW_HUDBoostButtonFill>(true);
	        if (buttons == null || buttons.Length == 0)
	        {
	        	return;
	        }
	        
	        // Only the first boost button found is activated.
	        buttons[0].gameObject.SetActive(true);
		}
	}
	
	void OnDrawGizmos()
	{
		BoxCollider collider = this.GetComponent<BoxCollider>();
		
		// Draws the box collider as a translucent cube so the volume can be seen in the editor.
		Gizmos.color = new Color(0.0f, 0.66f, 1.0f, 0.4f);
		Gizmos.DrawCube(collider.bounds.center, collider.bounds.size);
	}
	
	void OnDrawGizmosSelected()
	{
		OnDrawGizmos();
	}
	#endregion
}
