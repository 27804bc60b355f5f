/*
 * Shows the fetched news image, or the default text when there is none, and marks the news as seen
 * on open. The action button opens the destination as a URL when it contains a scheme separator;
 * otherwise it passes the destination to the screen manager as a screen name.
 */
using UnityEngine;
using System;

public class RW_UI_NewsDialog : MonoBehaviour {
	
	public UILabel defaultText;
	public UITexture newsTexture;
    public void Awake() {
		RW_Log.Log("Awake" + RW_NewsFetcher.Image);
		// A material is created when none is set, so the fetched texture has somewhere to go.
		if(newsTexture.material == null)	{
			newsTexture.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		}
		if(RW_NewsFetcher.Image != null) {
			newsTexture.material.mainTexture = RW_NewsFetcher.Image;
			newsTexture.gameObject.SetActive(true);
			defaultText.gameObject.SetActive(false);
		}
		
		newsTexture.MakePixelPerfect();
		RW_NewsFetcher.NewsIsNew = false;
    }
	
    public void OnActionPressed(GameObject sender) {
		
		if (RW_NewsFetcher.Destination == null) {
			return;
		}
		RW_Log.Log("Action pressed for " + RW_NewsFetcher.Destination);
		
		if (RW_NewsFetcher.Destination.Contains("://")) {
			Application.OpenURL(RW_NewsFetcher.Destination);
		} else {
			RW_UI_ScreenManager screenManager = FindObjectOfType(typeof(RW_UI_ScreenManager)) as RW_UI_ScreenManager;
			screenManager.TransitionToScreen(RW_NewsFetcher.Destination, null);
		}
        
        Destroy(gameObject);
    }

    public void OnClose(GameObject sender) {
        Destroy(gameObject);
    }
}
