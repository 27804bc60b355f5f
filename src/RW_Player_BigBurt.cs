/*
 * The large player variant. Start enables the WorldObjectDestroyer and DeathTouch effects through
 * RW_PlayerManager, and OnDestroy disables them. Update counts down to one random vocal emote,
 * which plays at most once per instance. Kills and destroyed objects that come close together
 * build up streaks, and reaching the set count plays a streak sound. Damage only records death
 * stats and does not call the base handler.
 */
using UnityEngine;

public class RW_Player_BigBurt : RW_Player
{
    /// <summary>
    /// BigBurt data and tuning: the streak windows and counts are static and shared by all
    /// instances, while the emote timer and kill and destructible counters belong to each instance.
    /// </summary>
    public string GroundSlamFXName;
    public string[] BigBurtRandomEmotes;
    public AudioClip[] SmashSounds;
    public string[] StreakSounds;
    public string[] DestructibleStreakSounds;

	public static float ChatTolerance = 2.0f;
	public static float TimeBetweenKills = 1.0f;
	public static int CountKillsToTriggerSound = 3;
	
	public static float TimeBetweenDestructibles = 1.0f;
	public static int CountDestructiblesToTriggerSound = 3;

    public float BigBurtEmoteMinTime;
    public float BigBurtEmoteMaxTime;
    public float BigBurtTimeToNextEmote;
    private float LastKill;
    private int CountKills = 0;
    private float LastDestructible;
    private int CountDestructibles = 0;
    private bool HasPlayedEmote = false;	

	public override bool ShouldAttack
    {
        // Attacking follows AlwaysAttacks, and the setter discards whatever is assigned.
        get { return this.AlwaysAttacks; }
        set {}
    }

    /// <summary>
    /// This hides the base Start with new, so it calls base.Start before enabling the effects.
    /// </summary>
    public new void Start()
    {
        base.Start();

        RW_PlayerManager.EnableEffect(EffectFlag.WorldObjectDestroyer);
        RW_PlayerManager.EnableEffect(EffectFlag.DeathTouch);
		
		this.ResetEmoteTime();
    }
    public void OnDestroy()
    {
        RW_PlayerManager.DisableEffect(EffectFlag.WorldObjectDestroyer);
        RW_PlayerManager.DisableEffect(EffectFlag.DeathTouch);
    }

    public override void Update()
    {
        base.Update();

        // The countdown stops while the world is paused. HasPlayedEmote is set once and never
        // cleared, so only one emote plays.
        if (!this.HasPlayedEmote && !RW_WorldLoad.IsPaused)
        {
            this.BigBurtTimeToNextEmote -= Time.deltaTime;
            if (this.BigBurtTimeToNextEmote < 0)
            {
                if (RW_PlayerManager.IsOkToPlayVocalEmote())
                {
                    AudioClip clip = RW_RandomVocalEmotePlayback.Play(this.BigBurtRandomEmotes, this.transform.position);
                    if (clip != null)
                    {
                        RW_PlayerManager.UpdateNextAllowableVocalEmoteTime(clip.length);
                    }
                }

                // The flag is set even when the emote gate refused playback, so a blocked emote is
                // skipped rather than retried.
                this.HasPlayedEmote = true;
            }
        }
    }

    private void ResetEmoteTime()
    {
        this.BigBurtTimeToNextEmote = Random.Range(this.BigBurtEmoteMinTime, this.BigBurtEmoteMaxTime);
    }

    public override void OnDamage(DeathReason reason)
    {
        // Base damage handling is not called here; only the death position and reason are
        // recorded.
        RW_Stats.Stats.OnPlayerDeath(this.transform.position, reason);
    }

    public void PlaySlamSound()
    {
        RW_RandomVocalEmotePlayback.Play(this.SmashSounds, this.transform.position);
    }

	public override void OnAIKilled(GameObject gameObject, DeathReason reason)
	{
		base.OnAIKilled(gameObject, reason);
		
		// A gap longer than TimeBetweenKills starts a new streak at 1. With kills at 0, 0.6 and
		// 1.1 seconds the count goes 1, 2, 3, and the third plays the sound. The test is for
		// equality, so a fourth quick kill stays silent.
		if (Time.time - this.LastKill > TimeBetweenKills)
        {
            this.CountKills = 1;
        }
        else
        {
            this.CountKills++;
            if (this.CountKills == CountKillsToTriggerSound)
            {
                RW_RandomVocalEmotePlayback.Play(this.StreakSounds, this.transform.position);
            }
        }

        this.LastKill = Time.time; 
	}

	public override void OnDestructibleDestroyed()
	{
		base.OnDestructibleDestroyed();
		
		// Destroyed objects use the same streak rule with their own timestamp, counter and sound
		// list.
		if (Time.time - this.LastDestructible > TimeBetweenDestructibles)
        {
            this.CountDestructibles = 1;
        }
        else
        {
            this.CountDestructibles++;
            if (this.CountDestructibles == CountDestructiblesToTriggerSound)
            {
                RW_RandomVocalEmotePlayback.Play(this.DestructibleStreakSounds, this.transform.position);
            }
        }

        this.LastDestructible = Time.time; 		
	}
}
