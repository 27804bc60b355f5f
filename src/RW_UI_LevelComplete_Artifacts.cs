/*
 * Reveals the collected artifacts on the level-complete screen one at a time, half a second apart,
 * and raises the coin label by one CoinBonus for each. When all have been shown, or at once if
 * none were collected, it sends CoinCountComplete to NotificationObject so the next stage can
 * start.
 */
using UnityEngine;
using System.Collections;

public class RW_UI_LevelComplete_Artifacts : MonoBehaviour {
    
    public GameObject Artifact1;
    public GameObject Artifact2;
    public GameObject Artifact3;
    public RW_UI_LevelComplete_CoinLabel CoinLabel;
    public GameObject NotificationObject;

    public bool DebugMe = false;

    public void Awake()
    {
        // Started by name, so it can also be stopped by name with StopCoroutine.
        StartCoroutine("DoArtifacts");
    }

    IEnumerator DoArtifacts()
    {
        bool artifact1 = RW_Stats.Stats.LevelStats.HasCollectedArtifact(ArtifactId.Artifact_1);
        bool artifact2 = RW_Stats.Stats.LevelStats.HasCollectedArtifact(ArtifactId.Artifact_2);
        bool artifact3 = RW_Stats.Stats.LevelStats.HasCollectedArtifact(ArtifactId.Artifact_3);

        // Debug option that forces the first and third artifacts to show as collected.
        if (DebugMe == true)
        {
            artifact1 = true;
            artifact3 = true;
        }

        int numBonuses = 0;

        if (artifact1 == true)
        {
            yield return new WaitForSeconds(0.5f);

            numBonuses++;
            // The bonus is cumulative, so the second artifact revealed shows the coins plus 2 ×
            // CoinBonus, whichever artifacts were collected.
            CoinLabel.UpdateCoinsWithBonus(numBonuses * RW_Artifact.CoinBonus);

            Artifact1.SetActive(true);
        }

        if (artifact2 == true)
        {
            yield return new WaitForSeconds(0.5f);

            numBonuses++;
            CoinLabel.UpdateCoinsWithBonus(numBonuses * RW_Artifact.CoinBonus);

            Artifact2.SetActive(true);
        }

        if (artifact3 == true)
        {
            yield return new WaitForSeconds(0.5f);

            numBonuses++;
            CoinLabel.UpdateCoinsWithBonus(numBonuses * RW_Artifact.CoinBonus);

            Artifact3.SetActive(true);
        }

        // Without a notification object, the coin stage never reports completion.
        if (NotificationObject != null)
        {
            NotificationObject.SendMessage("CoinCountComplete");
        }
    }
}
