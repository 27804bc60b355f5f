using UnityEngine;

public class RW_UI_ModeButton : MonoBehaviour {
	
	public RW_LevelMode LevelMode;
	public RW_UI_LevelInfoSetup LevelInfoSetup;
	
	public GameObject LockedIcon;
	public UIButton MyButton;
	
	/// <summary>
	/// Modes other than Normal unlock once the level has been passed, meaning a higher world is
	/// unlocked or the highest level is past this one. Normal is always enabled.
	/// </summary>
	public void Start() {
		if (LevelInfoSetup.LevelInfo == null) {
			return;
		}
		
		int highestWorld = 0;
		int highestLevel = 0;
		
		RW_AppStartup.AppStartup.Settings.GetHighestUnlockedLevel(out highestWorld, out highestLevel);
		
		bool unlocked = false;
		if (highestWorld > LevelInfoSetup.LevelInfo.WorldId) {
			unlocked = true;
		} else if (highestLevel >= LevelInfoSetup.LevelInfo.LevelId + 1) {
			unlocked = true;
		}
		
		if (!unlocked && LevelMode != RW_LevelMode.Normal) {
			MyButton.enabled = false;
			MyButton.GetComponent<UIButtonMessage>().enabled = false;
			LockedIcon.SetActive(true);
		} else {
			MyButton.enabled = true;
			MyButton.GetComponent<UIButtonMessage>().enabled = true;
			LockedIcon.SetActive(false);
		}
	}
}
