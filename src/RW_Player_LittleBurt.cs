/*
 * The normal-size player variant. It adds quick-succession emotes to RW_Player for kills and for
 * destroyed objects, and both draw from LittleBurtRandomEmotes. Each tracker keeps a last-event
 * time and a count. Events closer together than the static window build a streak, which plays one
 * emote when the count reaches the static threshold.
 */
using UnityEngine;
using System.Collections;

public class RW_Player_LittleBurt : RW_Player
{
    public string[] LittleBurtRandomEmotes;
    public float LittleBurtEmoteMinTime;
    public float LittleBurtEmoteMaxTime;
    public float LittleBurtTimeToNextEmote;
    public string[] EndLevelSounds;
    private float LastKill;
    private int CountKills = 0;
    private float LastDestructible;
    private int CountDestructibles = 0;

	public static float ChatTolerance = 2.0f;
	public static float TimeBetweenKills = 1.0f;
	public static int CountKillsToTriggerSound = 3;
	
	public static float TimeBetweenDestructibles = 1.0f;
	public static int CountDestructiblesToTriggerSound = 3;

    public new void Start()
    {
        base.Start();
    }

    public void OnDestroy()
    {
    }

	public override void OnAIKilled(GameObject gameObject, DeathReason reason)
	{
		base.OnAIKilled(gameObject, reason);
		
		// For example, with the 1.0 second window, kills 0.8 seconds apart go 1, 2, 3 and play on
		// the third. A 1.5 second gap resets the count to 1.
		if (Time.time - this.LastKill > TimeBetweenKills)
        {
            this.CountKills = 1;
        }
        else
        {
            this.CountKills++;
            if (this.CountKills == CountKillsToTriggerSound)
            {
                RW_RandomVocalEmotePlayback.Play(this.LittleBurtRandomEmotes, this.transform.position);
            }
        }
        this.LastKill = Time.time; 
	}
	
	public override void OnDestructibleDestroyed()
	{
		base.OnDestructibleDestroyed();
		
		// Destroyed objects follow the same rule, with their own timestamp and counter.
		if (Time.time - this.LastDestructible > TimeBetweenDestructibles)
        {
            this.CountDestructibles = 1;
        }
        else
        {
            this.CountDestructibles++;
            if (this.CountDestructibles == CountDestructiblesToTriggerSound)
            {
                RW_RandomVocalEmotePlayback.Play(this.LittleBurtRandomEmotes, this.transform.position);
            }
        }

        this.LastDestructible = Time.time; 	
	}

    /// <summary>
    /// As an iterator coroutine, this runs only when started with StartCoroutine. It waits 0.5
    /// seconds before playing the end-of-level sound at the player's current position.
    /// </summary>
    private IEnumerator PlayEndGameEmoteSound()
    {
        yield return new WaitForSeconds(0.5f);
        RW_RandomVocalEmotePlayback.Play(this.EndLevelSounds, this.transform.position);
    }
}
