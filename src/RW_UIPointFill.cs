/*
 * Animates a row of filled sprites, one per points tier, up to the level's score. UpdateState
 * resets the sprites and works out which tier is partly filled and by how much. It then fills them
 * at once, waits for StartTimedPointsFill to reveal them in steps, or enables Update to sweep each
 * tier in turn with SmoothDamp. EventReceiver gets CallWhenTierFinished for each full tier and
 * CallWhenFinished when the sweep ends, or StarShowComplete after the timed reveal. CurrentPoints
 * turns the animation's progress back into a point count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class RW_UIPointFill : MonoBehaviour
{
    [HideInInspector]
    public RW_LevelInformation LevelInformation
    {
        get;
        set;
    }

    public UIFilledSprite[] filledSprites;
    public GameObject[] FilledActivationObjects;
    public GameObject PartialFillActivationObject;
    public float Delay;
    public bool FillInstantly;
    public bool FillTimed;

    /// <summary>
    /// Update's progress, the tier being filled and its fraction, which CurrentPoints also reads.
    /// </summary>
    private int currentFillIndex = 0;
    private float currentPercentage = 0;
    private float currentVelocity = 0;
    private float currentDelay = 0;
    /// <summary>
    /// Index of the partly filled tier and its fraction; these defaults hold only until UpdateState
    /// gets real values from LevelInformation.
    /// </summary>
    private int lastFillIndex = 1;
    private float lastFillAmount = 0.4f;

    public GameObject EventReceiver;
    public string CallWhenTierFinished;
    public string CallWhenFinished;
    public bool DebugMe = false;

    public float timeToFill = 0.5f;

    /// <summary>
    /// Interpolates within the tier being filled; for example, if GetPointsForTier gives 100 for
    /// tier 0 and 250 for tier 1, tier 1 at 0.4 gives 100 + ceil(150 * 0.4) = 160. Once the sweep
    /// passes lastFillIndex it reports the final value from lastFillAmount. It returns 0 without
    /// level information.
    /// </summary>
    public int CurrentPoints
    {
        get
        {
            if (LevelInformation == null)
            {
                return 0;
            }

            int filledIndex = currentFillIndex > lastFillIndex ? lastFillIndex : currentFillIndex;
            float filled = currentFillIndex > lastFillIndex ? lastFillAmount : currentPercentage;

            int currentTierPoints = LevelInformation.GetPointsForTier(filledIndex);
            int previousTierPoints = filledIndex > 0 ? LevelInformation.GetPointsForTier(filledIndex - 1) : 0;
            float pointsInTier = currentTierPoints - previousTierPoints;

            int fillPoints = Mathf.CeilToInt(pointsInTier * filled);
            return previousTierPoints + fillPoints;
        }
    }

    public void Start()
    {
        UpdateState();
    }

    public void UpdateState()
    {
        
        // Every sprite starts empty, whatever mode follows.
        foreach (UIFilledSprite sprite in filledSprites)
        {
            sprite.fillAmount = 0;
        }


        RW_AppStartup appStartup = RW_AppStartup.AppStartup;
        if (LevelInformation == null)
        {
            LevelInformation = appStartup.CurrentLevel;
            if (LevelInformation == null)
            {
                RW_Log.Warning("No level information found for \"" + appStartup.CurrentLevel + "\"");
            }
        }

        if (LevelInformation != null)
        {
            // While a level is current, the points come from this run's stats; otherwise the saved
            // points for LevelInformation.InternalName are used.
            if (appStartup.CurrentLevel != null)
            {
                LevelInformation.GetLastFillInfo(RW_Stats.Stats.LevelStats.Points, out lastFillIndex, out lastFillAmount);
            }
            else
            {
                int savedPoints = appStartup.Settings.GetPointsForLevel(LevelInformation.InternalName);
                LevelInformation.GetLastFillInfo(savedPoints, out lastFillIndex, out lastFillAmount);
            }
                
        }

        if (DebugMe)
        {
            lastFillAmount = 0.7f;
            lastFillIndex = 1;
            enabled = true;
        }


        // Tiers below lastFillIndex become full and switch to the UIStarFullComplete sprite, the
        // tier at lastFillIndex gets its fraction, and the rest stay empty.
        if (FillInstantly)
        {
            enabled = false;
            for (int i = 0; i < filledSprites.Length; i++)
            {
                if (i < lastFillIndex)
                {
                    filledSprites[i].fillAmount = 1;
                    filledSprites[i].spriteName = "UIStarFullComplete";
                }
                else if(lastFillIndex == i)
                {
                    filledSprites[i].fillAmount = lastFillAmount;
                }
                else
                {
                    filledSprites[i].fillAmount = 0;
                }
            }
        }
        else if (FillTimed)
        {
            // Timed mode does nothing until StartTimedPointsFill is called.
            enabled = false;
        }
        else
        {
            
            enabled = true;
        }
    }

    public void StartTimedPointsFill()
    {
        StartCoroutine("FillTimedRoutine");
    }

    public IEnumerator FillTimedRoutine()
    {
        // After just over a second, full tiers appear one by one with a 0.5 s gap, and each
        // activates its FilledActivationObjects entry, which must exist for every full tier. The
        // partial tier waits 0.1 s before PartialFillActivationObject is activated.
        yield return new WaitForSeconds(1.01f);
        for (int i = 0; i < filledSprites.Length; i++)
        {
            bool done = false;
            if (i < lastFillIndex)
            {
                filledSprites[i].fillAmount = 1;
            }
            else if(lastFillIndex == i)
            {
                filledSprites[i].fillAmount = lastFillAmount;
            }
            else
            {
                // Tiers above the partial one skip the 0.5 s gap, though the 0.1 s partial-object
                // step still runs for each of them when that object is set.
                done = true;
                filledSprites[i].fillAmount = 0;
            }

            if (filledSprites[i].fillAmount == 1)
            {
                FilledActivationObjects[i].SetActive(true);
            }
            else if (PartialFillActivationObject != null)
            {
                yield return new WaitForSeconds(0.1f);
                PartialFillActivationObject.SetActive(true);
            }

            if (!done)
            {
                yield return new WaitForSeconds(0.5f);
            }
        }
        if (EventReceiver != null)
        {
            EventReceiver.SendMessage("StarShowComplete");
        }
    }

    public void Update()
    {
        // Delay counts scaled frame time, so it does not advance while the game is paused.
        if (currentDelay < Delay)
        {
            currentDelay += Time.deltaTime;
            return;
        }

        // Ends after the partial tier or the last sprite, whichever comes first.
        if (currentFillIndex == filledSprites.Length || currentFillIndex > lastFillIndex)
        {
            Stop();
            return;
        }

        // Tiers before lastFillIndex fill to 1, and the partial tier fills to lastFillAmount.
        float percentage = currentFillIndex == lastFillIndex ? lastFillAmount : 1;

        currentPercentage = Mathf.SmoothDamp(currentPercentage, percentage, ref currentVelocity, timeToFill);

        filledSprites[currentFillIndex].fillAmount = currentPercentage;

        // Within 0.01 of the target the tier snaps to it, and the tier-finished message goes out
        // only when that target is full. The next tier then starts from zero speed and zero fill.
        if ((percentage - currentPercentage) < 0.01f)
        {
            if ((1 - currentPercentage) < 0.01f && EventReceiver != null && !string.IsNullOrEmpty(CallWhenTierFinished))
            {
                EventReceiver.SendMessage(CallWhenTierFinished, SendMessageOptions.DontRequireReceiver);
            }

            filledSprites[currentFillIndex].fillAmount = percentage;
            currentVelocity = 0;
            currentPercentage = 0;
            currentFillIndex++;
        }
    }

    /// <summary>
    /// Sends CallWhenFinished if set and disables Update, which stops further frames from calling
    /// it again.
    /// </summary>
    public void Stop()
    {
        if (EventReceiver != null && !string.IsNullOrEmpty(CallWhenFinished))
        {
            EventReceiver.SendMessage(CallWhenFinished, SendMessageOptions.DontRequireReceiver);
        }
        enabled = false;
    }
}
