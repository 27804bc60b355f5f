/*
 * Shows a tutorial dialog the first two times RW_Stats raises BurtedOut, each one second after the
 * event. The first dialog uses the normal texture and the second uses the smash texture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RW_TutorialBurtout : MonoBehaviour
{
    public string TutorialText;
    public Texture BurtoutNormalTexture;
    public Texture BurtoutSmashTexture;
    public RW_TutorialDialog.PauseType pauseType;

    int burtOutCount;
	
    void Awake()
    {
        RW_Stats.Stats.LevelStats.BurtedOut += BurtedOut;
    }

    private void BurtedOut()
    {
        if (RW_AppStartup.AppStartup.Settings.TutorialsEnabled)
        {
            // Counts only while tutorials are enabled, and third and later events just increase
            // the count.
            if (burtOutCount == 0)
            {
                StartCoroutine("ShowTutorialNormal");
            }
            else if (burtOutCount == 1)
            {
                StartCoroutine("ShowTutorialSmash");
            }
            burtOutCount++;
        }
        else
        {
            // Once tutorials are found disabled it stops listening for good, even if they are
            // later turned back on.
            RW_Stats.Stats.LevelStats.BurtedOut -= BurtedOut;
        }
    }

    IEnumerator ShowTutorialNormal()
    {
        yield return new WaitForSeconds(1);

        RW_TutorialDialog.Instantiate(TutorialText, BurtoutNormalTexture, pauseType);
    }
    IEnumerator ShowTutorialSmash()
    {
        yield return new WaitForSeconds(1);

        RW_TutorialDialog.Instantiate(TutorialText, BurtoutSmashTexture, pauseType);
    }

    /// <summary>
    /// Unsubscribes so the stats event no longer calls into a destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        RW_Stats.Stats.LevelStats.BurtedOut -= BurtedOut;
    }
}
