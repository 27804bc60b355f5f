using UnityEngine;

/// <summary>
/// A UI button handler script. Physical interface - just toggles sound mute status.
/// </summary>
[RequireComponent(typeof(UIButton))]
public class RW_HUDSoundToggle : MonoBehaviour
{
	public GameObject FullVolumeObject;
	public GameObject MuteObject;
	
	// Use this for initialization
	private void Awake()
	{
		// Shows the icon for the saved mute setting when the button is created.
		UpdateStatus();
	}
	
	private void UpdateStatus()
	{
		if (RW_AppStartup.AppStartup.Settings.SoundMuted)
		{
			FullVolumeObject.SetActive(false);
			MuteObject.SetActive(true);
		}
		else
		{
			FullVolumeObject.SetActive(true);
			MuteObject.SetActive(false);
		}		
	}
	
	public void ToggleSound(GameObject sender)
	{
		RW_AppStartup.AppStartup.Settings.SoundMuted = !RW_AppStartup.AppStartup.Settings.SoundMuted;
		UpdateStatus();
		
		// Both pause and volume follow the setting, so muting stops playback and also silences
		// anything that plays.
		AudioListener.pause = RW_AppStartup.AppStartup.Settings.SoundMuted;
		AudioListener.volume = RW_AppStartup.AppStartup.Settings.SoundMuted ? 0 : 1;
	}
}
