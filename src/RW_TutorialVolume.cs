/*
 * A trigger volume that shows a tutorial dialog, either as soon as something enters or after it
 * stays inside for stayTriggerTime seconds. In Enter mode the entry sets triggered, and Update
 * then creates the dialog. In Stay mode OnTriggerStay adds up time and shows the dialog itself.
 * When tutorials are off, entering disables both the component and its collider.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class RW_TutorialVolume : MonoBehaviour {
	
	public enum TriggerType
	{
		Enter,
		Stay,
	}
	
	public TriggerType triggerType;
	public string TutorialText;
	public Texture TutorialTexture;
	public RW_TutorialDialog.PauseType pauseType;
	
	/// <summary>
	/// triggered means a dialog is due or has been shown; entered stops Update from showing it a
	/// second time.
	/// </summary>
	private bool triggered = false;
	private bool entered = false;
	
	public float stayTriggerTime = 2.0f;
	private float stayTime = 0.0f;
	
	#region Unity Methods
	void OnTriggerEnter(Collider hitCollider)
	{
        if (!RW_AppStartup.AppStartup.Settings.TutorialsEnabled)
        {
        	this.enabled = false;
        	this.collider.enabled = false;
            return;
        }
        
		// Enabling the component here lets Update run after entry.
		this.enabled = true;
		if (this.triggerType == TriggerType.Enter)
		{
			this.triggered = true;
		}
		else if (this.triggerType == TriggerType.Stay)
		{
			this.stayTime = 0.0f;
			this.triggered = false;
		}
		else
		{
			RW_Log.Error("TriggerType: " + this.triggerType + " is not handled!");
		}
	}
	
	void OnTriggerStay(Collider hitCollider)
	{
		if (this.triggerType == TriggerType.Stay)
		{
			this.stayTime += Time.deltaTime;	
		}
		
		// In Enter mode stayTime stays at 0 and triggered is already true, so this branch never
		// fires. In Stay mode with the default 2.0, it fires once 2 seconds have built up.
		if (this.stayTime >= this.stayTriggerTime && this.triggered == false)
		{
			RW_TutorialDialog.Instantiate(this.TutorialText, 
										this.TutorialTexture, 
										this.pauseType);
			
			this.triggered = true;
			this.enabled = false;
		}
	}
	
	void OnTriggerExit(Collider hitCollider)
	{
		if (this.triggerType == TriggerType.Stay)
		{
			// Leaving resets the timer, so the stay time must be unbroken.
			this.stayTime = 0.0f;
		}
	}
	
	void Update()
	{
		if (this.triggered == true && this.entered == false)
		{
			RW_TutorialDialog.Instantiate(this.TutorialText, 
										this.TutorialTexture, 
										this.pauseType);
			
			this.entered = true;
			this.enabled = false;
		}
	}
	
	void OnDrawGizmos()
	{
		BoxCollider collider = this.GetComponent<BoxCollider>();
		
		Gizmos.color = new Color(0.0f, 0.66f, 1.0f, 0.4f);
		Gizmos.DrawCube(collider.bounds.center, collider.bounds.size);
	}
	
	void OnDrawGizmosSelected()
	{
		OnDrawGizmos();
	}
	#endregion
}
