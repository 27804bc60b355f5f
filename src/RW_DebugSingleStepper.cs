/*
 * Debug time controls. SingleStep lets one frame run, then Update sets timeScale back to zero and
 * disables itself. NormalTime resumes normal time.
 */
using UnityEngine;

public class RW_DebugSingleStepper : MonoBehaviour {

	// Use this for initialization
	public void Awake () {
	    enabled = false;
	}
	
	public void SingleStep()
	{
		Time.timeScale = 1;
		enabled = true;	
	}
	
	public void NormalTime()
	{
		Time.timeScale = 1;	
	}
	
	public void Update()
	{
		Time.timeScale = 0;
		enabled = false;
	}
	
	public void Screenshot()
	{
		RW_Sharing.SaveScreenshotToPhotoAlbum();
	}
}
