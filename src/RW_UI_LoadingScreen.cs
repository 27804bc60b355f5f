/*
 * Shows a loading scene with a random hint while another scene loads in the background. LoadLevel
 * stores the target scene and an optional movie in static fields and then switches to the
 * LoadingUI scene. Awake fills in the hint, and Start reads the statics to drive the load. The bar
 * fills in two stages: either a cosmetic first second up to 0.2 or a jump to 0.8 when a movie is
 * given, and then the remainder follows the async load progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RW_UI_LoadingScreen : MonoBehaviour {
	static string SceneToLoad;
	static string MovieToPlay;
	
	public UIFilledSprite LoadingSprite;
	public UITexture HintTexture;
	public UILabel HintText;
	
	RW_LoadingScreenInfo loadingInfo;
	
	/// <summary>
	/// The statics carry the request across the scene change, because this component exists only in
	/// the newly loaded scene.
	/// </summary>
	public static void LoadLevel(string scene, string movie = "") {
		SceneToLoad = scene;
		MovieToPlay = movie;
		Application.LoadLevel("LoadingUI");
	}
	
	public void Awake() {
		LoadingSprite.fillAmount = 0.0f;
		
		List<RW_LoadingScreenInfo> hints = RW_GameData.GameData.LoadingScreenHints;
		loadingInfo = hints[UnityEngine.Random.Range(0, hints.Count)];
		HintTexture.mainTexture = Resources.Load(loadingInfo.TextureName) as Texture2D;
		HintText.text = Localization.Localize(loadingInfo.DescriptionText);
	}
	
	IEnumerator Start() {
		// Loads of LevelComplete or MainUI skip the one-second artificial fill.
		bool isValidScene = ((SceneToLoad != "LevelComplete") && (SceneToLoad != "MainUI"));
		if (string.IsNullOrEmpty(MovieToPlay)) {
			if (isValidScene) {
				float startTime = Time.time;
				float time = 0.0f;
				while (time < 1.0f) {
					LoadingSprite.fillAmount = 0.2f * (time);
					yield return 0;
					time = Time.time - startTime;
				}
			}
		} else {
			LoadingSprite.fillAmount = 0.8f;
		}
		
		AsyncOperation op = Application.LoadLevelAsync(SceneToLoad);
		
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if (!string.IsNullOrEmpty(MovieToPlay) && RW_AppStartup.AppStartup.Settings.ShouldPlayMovie(MovieToPlay)) {
				RW_Log.Log("Playing movie");
				RW_AppStartup.AppStartup.Settings.OnMoviePlayed(MovieToPlay);
				// NeverSleep keeps the screen from dimming while the movie plays; the screen manager sets
				// it back to -2 (system setting).
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				RW_Utility.PlayFullScreenMovie(MovieToPlay);	
				yield return new WaitForSeconds(1f);
			}
			
		}
		
		float initialAmount = LoadingSprite.fillAmount;
		while (op.isDone == false) {
			// The remaining range is scaled by load progress; with initialAmount 0.2 and progress
			// 0.5 the fill is 0.2 + 0.5 * 0.8 = 0.6.
			LoadingSprite.fillAmount = (initialAmount + op.progress * (1.0f - initialAmount));
			yield return 0;
		}
	}

}
