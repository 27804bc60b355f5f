/*
 * Switches the sprite to a rank's art and makes it pixel-perfect, then passes the scale captured
 * in Awake together with the new scale to ResizeAndKeepAspect.
 */
using UnityEngine;

public class RW_UI_RankSprite : MonoBehaviour {
	private Vector3 initialScale;
	
	public void Awake() {
		initialScale = transform.localScale;
	}
    public void Start() {
        RankChanged(RW_AppStartup.AppStartup.Settings.RankLevel);
    }
    
    public void RankChanged(int rankLevel) {
        RW_RankData rankData = RW_GameData.GameData.RankInformation[rankLevel];
        UISprite sprite = GetComponent<UISprite>();
        sprite.spriteName = rankData.RankSprite;
        sprite.MakePixelPerfect();
		transform.localScale = RW_Utility.ResizeAndKeepAspect(initialScale, transform.localScale);
    }
}
