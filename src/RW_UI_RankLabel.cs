/*
 * Shows the localized name of a rank, using the saved rank level on wake and any level passed to
 * RankChanged later.
 */
using UnityEngine;

public class RW_UI_RankLabel : MonoBehaviour {
    public void Awake() {
        RankChanged(RW_AppStartup.AppStartup.Settings.RankLevel);
    }
    
    public void RankChanged(int rankLevel) {
        RW_RankData rankData = RW_GameData.GameData.RankInformation[rankLevel];
        UILabel label = GetComponent<UILabel>();
        label.text = Localization.Localize(rankData.Name);
    }
}
