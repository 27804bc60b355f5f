/*
 * Displays rank progress as a fill bar, a points label and the rank name, and takes grenade hits
 * through GiveProgress. Each hit adds one point. The hit that fills the bar, when a higher rank
 * exists, plays four timed smoke bursts, moves to the next rank at zero points, and only then asks
 * the sender for the next grenade.
 */
using UnityEngine;
using System.Collections;

public class RW_UI_RankPoints : MonoBehaviour {
    public UIFilledSprite filledSprite;
    public RW_UI_RankSprite RankSprite;
    public UILabel rankLabel;
    public UILabel rankNameLabel;
    public GameObject fillLocator;
    int RankLevel;
    int RankPoints;
    
    public void Start() {
        RankLevel = RW_AppStartup.AppStartup.Settings.RankLevel;
        RankPoints = RW_AppStartup.AppStartup.Settings.RankPoints;
        Setup();
    }
    
    public void Setup() {
        RW_RankData rankData = RW_GameData.GameData.RankInformation[RankLevel];
        rankNameLabel.text = Localization.Localize(rankData.Name);
        // Points are capped at the rank's target, so 12 points against a target of 10 show as 10 /
        // 10 with a full bar.
        int availablePts = Mathf.Min(RankPoints, rankData.RankPoints);
        filledSprite.fillAmount = (float)availablePts / rankData.RankPoints;
        // Local x is set to the fill fraction, which moves AimTarget along with the fill.
        fillLocator.transform.localPosition = new Vector3(filledSprite.fillAmount, 0.0f, 0.0f);
        rankLabel.text = string.Format("{0} / {1}", availablePts, rankData.RankPoints);
        if (RankSprite != null) {
            RankSprite.RankChanged(RankLevel);
        }
    }
    
    public Vector3 AimTarget {
        get {
            return fillLocator.transform.position;
        }
    }
    
    IEnumerator TriggerRankUpExplosion(GameObject sender) {
        GameObject go = RW_FXPool.Instance.ActivateFX("UIGrenadeSmoke", AimTarget, Quaternion.identity, filledSprite.transform);
        go.transform.localPosition = new Vector3(0.2f, 0.0f, 0.0f);

        yield return new WaitForSeconds(0.2f);
        go = RW_FXPool.Instance.ActivateFX("UIGrenadeSmoke", AimTarget, Quaternion.identity, filledSprite.transform);
        go.transform.localPosition = new Vector3(0.4f, 0.0f, 0.0f);
        
        yield return new WaitForSeconds(0.2f);
        go = RW_FXPool.Instance.ActivateFX("UIGrenadeSmoke", AimTarget, Quaternion.identity, filledSprite.transform);
        go.transform.localPosition = new Vector3(0.6f, 0.0f, 0.0f);
        
        yield return new WaitForSeconds(0.2f);
        go = RW_FXPool.Instance.ActivateFX("UIGrenadeSmoke", AimTarget, Quaternion.identity, filledSprite.transform);
        go.transform.localPosition = new Vector3(0.8f, 0.0f, 0.0f);
        
        // This runs after the bursts; GiveProgress has already added a point by then, and this
        // overwrites it.
        RankPoints = 0;
        RankLevel = Mathf.Min(RW_GameData.GameData.RankInformation.Count-1, RankLevel+1);
        Setup();
        sender.SendMessage("OnNextGrenade");
    }
    
    public void GiveProgress(GameObject sender) {
        RW_RankData rankData = RW_GameData.GameData.RankInformation[RankLevel];
        // With a target of 10, the hit arriving at 9 points ranks up. On the last rank points keep
        // climbing, but the display stays capped.
        if (RankPoints >= rankData.RankPoints-1 && RankLevel+1 <= RW_GameData.GameData.RankInformation.Count-1) {
            StartCoroutine("TriggerRankUpExplosion", sender);    
        } else {
            GameObject go = RW_FXPool.Instance.ActivateFX("UIGrenadeSmoke", AimTarget, Quaternion.identity, filledSprite.transform);
            go.transform.localPosition = new Vector3(filledSprite.fillAmount, 0.0f, 0.0f);
            sender.SendMessage("OnNextGrenade");
        }
        RankPoints++;
        Setup();
    }
}
