/*
 * On entry while tutorials are on, makes sure the equipped boost has a rank of at least 0 and
 * clears BoostButtonDisabled. It then shows or hides the first HUD boost button according to
 * ShouldEnable, and sends HUDBoostPointerEnable when showing. If the HUD or button cannot be found
 * yet, WaitForHud enables the component so Update polls every frame until it finds them. Start
 * keeps Update off until then.
 */
using UnityEngine;

public class RW_Tutorial_BoostButtonDisabler : MonoBehaviour {
	
	public bool ShouldEnable = false;
	private bool WaitingOnHud = false;

	public void OnTriggerEnter(Collider hitCollider)
	{
        if (!RW_AppStartup.AppStartup.Settings.TutorialsEnabled)
        {
            this.enabled = false;
            this.collider.enabled = false;
            return;
        }
		
		// While Update is still polling, further entries are ignored so the setup does not repeat.
		if (this.WaitingOnHud)
		{
			return;
		}
        
        PersistentPlayerSettings settings = RW_AppStartup.AppStartup.Settings;
        int boostRank = settings.GetBoostRank(settings.EquippedBoost);
        if (boostRank < 0)
        {
        	settings.SetBoostRank(settings.EquippedBoost, 0);
        }
        
        RW_PlayerManager.BoostButtonDisabled = false;
        RW_HUDMessages hud = 
        	(RW_HUDMessages) FindObjectOfType(typeof(RW_HUDMessages));
        
        if (hud == null)
        {
        	this.WaitForHud();
        	return;
        }
        	
        RW_HUDBoostButtonFill[] buttons = 
        	hud.GetComponentsInChildren<RW_HUDBoostButtonFill>(true);
        if (buttons == null || buttons.Length == 0)
        {
        	this.WaitForHud();
        	return;
        }
        
        // Only the first boost button is changed, and passing true above includes inactive ones.
        buttons[0].gameObject.SetActive(this.ShouldEnable);
		if (this.ShouldEnable)
		{
			RW_HUDMessages.HUD.BroadcastMessage("HUDBoostPointerEnable");
		}
	}
	
	private void WaitForHud()
	{
		WaitingOnHud = true;
		this.enabled = true;
	}
		
	public void Start()
	{
		this.enabled = false;
	}
	
	public void Update()
	{
        RW_HUDMessages hud = 
        	(RW_HUDMessages) FindObjectOfType(typeof(RW_HUDMessages));
        
        if (hud == null)
        {
        	return;
        }
        	
        RW_HUDBoostButtonFill[] buttons = 
        	hud.GetComponentsInChildren<RW_HUDBoostButtonFill>(true);
        if (buttons == null || buttons.Length == 0)
        {
        	return;
        }
        
        buttons[0].gameObject.SetActive(this.ShouldEnable);
		if (this.ShouldEnable)
		{
			hud.BroadcastMessage("HUDBoostPointerEnable");
		}
        // Clearing the flag and disabling the component stops polling and lets a later entry run
        // the setup again.
        this.WaitingOnHud = false;
        this.enabled = false;
	}
}
