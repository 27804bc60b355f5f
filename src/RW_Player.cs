/*
 * Runs one player character: it keeps the active movement behaviour, swaps in a queued one each
 * frame, and turns pickups, kills, damage and boost requests into coins, points, sounds and stat
 * updates. Awake builds the basic movement by reflection from a type name and pushes this object
 * onto RW_PlayerManager's player stack. Start then places the player through Respawn. Other code
 * switches movement by assigning nextMovement, and UpdateMovement then stops the old movement,
 * starts the new one and updates whichever is current. Boost cooldown, the boost button flag and
 * game effects live in RW_PlayerManager's static state, which this class reads and writes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class RW_Player : MonoBehaviour, IAnimationEventReceiver
{
    /// <summary>
    /// Pairs a boost with the clip played when that boost cannot be used; PlayBoostFailureSound
    /// plays the first entry whose boost matches the equipped one.
    /// </summary>
    [Serializable]
    public class BoostSound
    {
        public Boost boost;
        public AudioClip clip;
    }

    private CharacterController controller;
    private GameObject spawnPoint;

    public MovementSettings movementSettings;
    public JumpSettings jumpSettings;

    public bool SpawnAtSpawner = true;
    public ParticleSystem CoinReactParticles;
    public ParticleSystem CoinDropEffect;
    public string LandPoofFXName;

    [HideInInspector]
    public float currentFallToDeathTime = 0;
    public float fallToDeathMaxTime;

    /// <summary>
    /// Base points for an artifact. They go through GivePoints, so the level-mode bonus applies:
    /// 250 in NoShield mode gives ceil(250 * 1.25) = ceil(312.5) = 313.
    /// </summary>
    public static int ArtifactPoints = 250;

    public AudioClip deathClip;
    public AudioClip fallToDeathClip;
    public string[] FallToDeathSounds;
    public string[] SpikeDeathSounds;
    public AudioClip CannonClip;
    public List<BoostSound> BoostFailureClips;

    /// <summary>
    /// OnDamage acts only when DeathMode is Lifes; with CoinEmit it does nothing.
    /// </summary>
    private enum DEATH_MODE
    {
        CoinEmit,
        Lifes
    };
    public List<string> fallToDeathAnimations;

    private DEATH_MODE DeathMode = DEATH_MODE.Lifes;
    /// <summary>
    /// Added to the global coin multiplier in GiveCoins, so 0 leaves coin values at the global
    /// rate.
    /// </summary>
    public float CurrentCoinMultiplierAdd;
    /// <summary>
    /// Set by Respawn from the level mode and added to 1 in GivePoints.
    /// </summary>
    public float CurrentPointMultiplierAdd;

    public List<InputZones> TouchExclusionZones;

    /// <summary>
    /// Resolved with Type.GetType. A name that does not resolve makes GetType return null, and
    /// Activator.CreateInstance then throws.
    /// </summary>
    public string InitialMovementType;
    public string BasicMovementType;

    /// <summary>
    /// The default movement that Respawn and ResetToBasicMovement return to; SetJumpModifier writes
    /// into its jump settings.
    /// </summary>
    [HideInInspector]
    public RW_Player_Movement basicMovement;

    public RW_Player_Movement_Base currentMovement;
    /// <summary>
    /// Assigning this field or nextMovement only queues a switch, which UpdateMovement takes on the
    /// next Update.
    /// </summary>
    public RW_Player_Movement_Base _nextMovement;
    public RW_Player_Movement_Base nextMovement
    {
        get
        {
            return _nextMovement;
        }
        set
        {
            _nextMovement = value;
        }
    }

    public RW_Player_Animation animationManager { get; private set; }

    public Animation animation;
    public RW_Player_AnimationInfo animationInfo;

    public RW_LifeMarker lifeMarker;

    public Transform HipJoint;

    public CharacterController characterController
    {
        get
        {
            return controller;
        }
    }

    public Vector3 lastMoveVector { get; set; }

    public Vector3 center
    {
        get
        {
            return characterController.collider.bounds.center;
        }
    }

    /// <summary>
    /// Counts the requests to attack so that several sources can each turn attacking on and off.
    /// For example, two true sets and one false set leave 1, and ShouldAttack stays true; a false
    /// set at 0 keeps it at 0.
    /// </summary>
    private int shouldAttackCount = 0;

    public bool AlwaysAttacks = false;
    public virtual bool ShouldAttack
    {
        get
        {
            return shouldAttackCount > 0;
        }
        set
        {
            if (value)
            {
                shouldAttackCount++;
            }
            else if (shouldAttackCount > 0)
            {
                shouldAttackCount--;
            }
        }
    }

    /// <summary>
    /// The controller and spawn point are fetched here because Respawn, called from Start, uses
    /// both. SpawnAtSpawner needs an object tagged Respawn in the scene.
    /// </summary>
    void Awake()
    {
        if (!string.IsNullOrEmpty(BasicMovementType))
        {
            Type t = Type.GetType(BasicMovementType);
            // The as cast gives null when the created type is not an RW_Player_Movement.
            basicMovement = (Activator.CreateInstance(t) as RW_Player_Movement);
        }
        else
        {
            RW_Log.Warning("No BasicMovementType specified, RW_Player_Movement will be used!");
            basicMovement = new RW_Player_Movement();
        }

        animationManager = new RW_Player_AnimationLegacy(animation, animationInfo);

        RW_Utility.UpdateToLowResCharacterShader(gameObject);

        controller = GetComponent<CharacterController>();
        spawnPoint = GameObject.FindGameObjectWithTag("Respawn");

        // Makes this object the manager's current player and raises CurrentPlayerChanged with the
        // previous one.
        RW_PlayerManager.PushPlayer(gameObject);
    }

    /// <summary>
    /// Respawn makes basicMovement current without going through UpdateMovement, so it must be
    /// started here. If InitialMovementType is set, the next UpdateMovement stops basicMovement
    /// again and starts the queued one.
    /// </summary>
    protected void Start()
    {
        basicMovement.Start();
        Respawn();
    }

    public virtual void Update()
    {
        UpdateMovement();
        UpdateUI();
    }

    /// <summary>
    /// Pops only when this object is the manager's current player; destroying a player lower in the
    /// stack leaves the stack as it is.
    /// </summary>
    void OnDestroy()
    {
        if (RW_PlayerManager.Player == this)
        {
            RW_PlayerManager.PopPlayer();
        }
    }

    private void Respawn()
    {
        if (SpawnAtSpawner)
        {
            controller.transform.position = spawnPoint.transform.position;
            controller.transform.rotation = spawnPoint.transform.rotation;
        }
        nextMovement = basicMovement;
        currentMovement = basicMovement;

        // A level mode not listed here keeps the previous CurrentPointMultiplierAdd.
        switch (RW_AppStartup.AppStartup.CurrentLevelMode)
        {
            case RW_LevelMode.Normal: CurrentPointMultiplierAdd = 0f; break;
            case RW_LevelMode.NoShield: CurrentPointMultiplierAdd = 0.25f; break;
            case RW_LevelMode.NoPowerups: CurrentPointMultiplierAdd = 0.5f; break;
        }

        // The initial movement is queued while basicMovement stays current, so the first
        // UpdateMovement stops the basic one and starts this one.
        if (!string.IsNullOrEmpty(InitialMovementType))
        {
            Type t = Type.GetType(InitialMovementType);
            nextMovement = (Activator.CreateInstance(t) as RW_Player_Movement_Base);
        }

        if (currentMovement != null)
        {
            currentMovement.Reset();
        }

        if (lifeMarker != null)
        {
            lifeMarker.MarkerReset();
        }

        // The counter is zeroed first, so the set below leaves exactly 1 with AlwaysAttacks and 0
        // without.
        shouldAttackCount = 0;
        ShouldAttack = AlwaysAttacks;

        EnableCollision(true);
    }

    /// <summary>
    /// The queued switch happens before the update, so a movement assigned during this frame runs
    /// from the next frame. A null nextMovement stops the current movement and leaves the player
    /// with none.
    /// </summary>
    private void UpdateMovement()
    {
        if (nextMovement != currentMovement)
        {
            if (currentMovement != null)
            {
                currentMovement.Stopped();
            }

            currentMovement = nextMovement;

            if (currentMovement != null)
            {
                currentMovement.Start();
            }
        }

        if (currentMovement != null)
        {
            currentMovement.Update();
        }
    }

    private void UpdateUI()
    {
    }

    public void ResetToBasicMovement()
    {
        nextMovement = basicMovement;
    }

    /// <summary>
    /// Changes only the basic movement's jump, even while another movement is current.
    /// </summary>
    public void SetJumpModifier(float modifier)
    {
        basicMovement.jump.JumpModifier = modifier;
    }

    public void EnableCollision(bool enable)
    {
        EnableCollision(enable, enable);
    }

    /// <summary>
    /// Physics.IgnoreLayerCollision is a setting for whole layers, so this affects every object on
    /// the Player layer and not only this player.
    /// </summary>
    public void EnableCollision(bool enablePlayer, bool enableGlobal)
    {
        int playerLayer = LayerMask.NameToLayer("Player");
        int playerTriggerLayer = LayerMask.NameToLayer("PlayerTriggers");
        int triggerLayer = LayerMask.NameToLayer("GlobalTriggers");

        Physics.IgnoreLayerCollision(playerLayer, playerTriggerLayer, !enablePlayer);
        Physics.IgnoreLayerCollision(playerLayer, triggerLayer, !enableGlobal);
    }

    // Boosts
    public void ExecuteBoost()
    {
        // While the button is disabled, because a boost is running or no boost data exists, the
        // request is dropped.
        if (RW_PlayerManager.BoostButtonDisabled)
        {
            return;
        }

        if (RW_AppStartup.AppStartup.Settings.EquippedBoost == Boost.GroundPound)
        {
            // Ground pound needs a landing spot. The ray goes down from the camera's x at the
            // height of the screen's top edge, at z 0, up to 500 units against the Platforms
            // layer. With no hit, the boost aborts before any coin is spent or cooldown changes.
            int groundLayerMask = (1 << LayerMask.NameToLayer("Platforms"));
            RaycastHit hit;

            Vector3 topLeftScreen = Camera.main.ScreenToWorldPoint(new Vector3(0, Camera.main.pixelHeight, 0));

            if (!Physics.Raycast(new Vector3(Camera.main.transform.position.x, topLeftScreen.y, 0), (-transform.up),
                out hit, 500, groundLayerMask))
            {
                RW_Log.Log("Boost Exeuction: Didn't find a place to land, aborting!");
                return;
            }
        }

        // Using the boost while it is still recharging costs coins in proportion to the remaining
        // cooldown. With a maximum cost of 100 and 3 of 10 seconds left, the cost is 100 * 0.3 =
        // 30, and the int cast truncates fractions.
        bool isBoostFastUse = false;
        if (RW_PlayerManager.BoostRechargeTimeLeft > 0)
        {
            float cooldownPercent = RW_PlayerManager.BoostRechargeTimeLeft / RW_PlayerManager.EquippedBoostData.CooldownTime;
            int coinCost = (int)(RW_GameData.GameData.BoostInfo.FastUseMaxCoinCost * cooldownPercent);

            if (RW_Stats.Stats.LevelStats.Coins < coinCost)
            {
                PlayBoostFailureSound();
                return;
            }
            else
            {
                RW_Stats.Stats.LevelStats.Coins -= coinCost;
                isBoostFastUse = true;
            }
        }

        BoostApplicator.ApplyBoostToPlayer(this, isBoostFastUse);

        // Disables the button and clears the recharge. OnBoostTerminated later starts the full
        // cooldown, and OnBoostCancelled re-enables the button with no cooldown.
        RW_PlayerManager.BoostButtonDisabled = true;
        RW_PlayerManager.BoostRechargeTimeLeft = 0f;
    }

    /// <summary>
    /// Plays only the first matching clip, and nothing when no entry matches the equipped boost.
    /// </summary>
    public void PlayBoostFailureSound()
    {
        foreach (var boostSound in BoostFailureClips)
        {
            if (boostSound.boost == RW_AppStartup.AppStartup.Settings.EquippedBoost)
            {
                AudioSource.PlayClipAtPoint(boostSound.clip, transform.position);
                break;
            }
        }
    }

    public bool ResurrectPlayer()
    {
        // Resurrecting costs the game data's coins from the player's savings; without enough the
        // player stays dead.
        PersistentPlayerSettings settings = RW_AppStartup.AppStartup.Settings;
        if (settings.AvailableCoins < RW_GameData.GameData.BaseResurrectCost)
        {
            return false;
        }
        settings.AvailableCoins -= RW_GameData.GameData.BaseResurrectCost;

        // Resurrection is carried out by instantiating the first rank's prefab as a game effect
        // under the manager.
        RW_Powerup resurrectData = RW_GameData.GameData.GetPowerup(PowerupType.PT_Resurrect);
        RW_PlayerManager.ApplyGameEffect(resurrectData.Ranks[0].PlayerPrefabName);
        return true;
    }

    /// <summary>
    /// Asks the HUD to show the death dialog by SendMessage; nothing happens if no RW_HUDMessages
    /// exists.
    /// </summary>
    private void ShowDeathDialog()
    {
        RW_HUDMessages messages = FindObjectOfType(typeof(RW_HUDMessages)) as RW_HUDMessages;

        if (messages != null)
        {
            messages.SendMessage("OnDeathRequested", gameObject);
        }
    }

    /// <summary>
    /// An unpopped life marker absorbs the hit: the marker pops and the resurrect effect is applied
    /// instead of the death dialog. Without one, the hit is fatal and the dialog is shown. Both
    /// paths play the sound for the reason and record the death in stats.
    /// </summary>
    public virtual void OnDamage(DeathReason reason)
    {
        if (DeathMode == DEATH_MODE.Lifes)
        {
            if (lifeMarker != null && lifeMarker.HasPopped == false)
            {
                lifeMarker.MarkerPopped();

                switch (reason)
                {
                    case DeathReason.SpikeTrap:
                        {
                            RW_RandomVocalEmotePlayback.PlayForced(SpikeDeathSounds, transform.position);
                            break;
                        }
                    case DeathReason.FallDeath:
                        {
                            RW_RandomVocalEmotePlayback.PlayForced(FallToDeathSounds, transform.position); break;
                        }
                    default:
                        {
                            AudioSource.PlayClipAtPoint(deathClip, transform.position);
                            break;
                        }
                }

                RW_Powerup resurrectData = RW_GameData.GameData.GetPowerup(PowerupType.PT_Resurrect);
                RW_PlayerManager.ApplyGameEffect(resurrectData.Ranks[0].PlayerPrefabName);

                RW_Stats.Stats.OnPlayerDeath(transform.position, reason);
            }
            else
            {
                switch (reason)
                {
                    case DeathReason.SpikeTrap:
                        {
                            RW_RandomVocalEmotePlayback.PlayForced(SpikeDeathSounds, transform.position);
                            break;
                        }
                    case DeathReason.FallDeath:
                        {
                            RW_RandomVocalEmotePlayback.PlayForced(FallToDeathSounds, transform.position); break;
                        }
                    default:
                        {
                            AudioSource.PlayClipAtPoint(deathClip, transform.position);
                            break;
                        }
                }

                RW_Stats.Stats.OnPlayerDeath(transform.position, reason);

                ShowDeathDialog();
            }
        }
    }

    /// <summary>
    /// Same as the fatal path of OnDamage, but with no life-marker check.
    /// </summary>
    public void OnDeath(DeathReason reason)
    {
        switch (reason)
        {
            case DeathReason.SpikeTrap:
                {
                    RW_RandomVocalEmotePlayback.PlayForced(SpikeDeathSounds, transform.position);
                    break;
                }
            case DeathReason.FallDeath:
                {
                    RW_RandomVocalEmotePlayback.PlayForced(FallToDeathSounds, transform.position); break;
                }
            default:
                {
                    AudioSource.PlayClipAtPoint(deathClip, transform.position);
                    break;
                }
        }

        RW_Stats.Stats.OnPlayerDeath(transform.position, reason);

        ShowDeathDialog();
    }

    /// <summary>
    /// Multiplies by the global multiplier plus CurrentCoinMultiplierAdd and rounds up: 3 coins at
    /// 1.5 gives 4.5, which becomes 5. Stats receive both the base and the final value, and the
    /// final value is returned.
    /// </summary>
    private int GiveCoins(int coins)
    {
        float calculatedCoins = coins;
        calculatedCoins *= RW_AppStartup.AppStartup.Settings.GlobalCoinMultiplier + CurrentCoinMultiplierAdd;

        int ceilCoins = Mathf.CeilToInt(calculatedCoins);
        RW_Stats.Stats.OnCoinCollected(coins, ceilCoins);

        return ceilCoins;
    }

    /// <summary>
    /// Multiplies by 1 plus CurrentPointMultiplierAdd and rounds up: 10 points in NoPowerups mode
    /// (0.5) gives 15.
    /// </summary>
    private int GivePoints(int points)
    {
        float calculatedPoints = points;
        calculatedPoints *= 1f + CurrentPointMultiplierAdd;

        int ceilPoints = Mathf.CeilToInt(calculatedPoints);
        RW_Stats.Stats.OnPointCollected(points, ceilPoints);

        return ceilPoints;
    }

    public void OnExplosionCloseCall(int basePoints)
    {
        GivePoints(basePoints);
    }

    /// <summary>
    /// Broadcasts the final amounts to this object and its children, with no receiver required, and
    /// emits one particle for each final coin.
    /// </summary>
    public void OnPickupCoin(int baseCoinValue, int basePoints)
    {
        int coins = GiveCoins(baseCoinValue);
        int points = GivePoints(basePoints);

        BroadcastMessage("HandlePickupCoin", coins, SendMessageOptions.DontRequireReceiver);
        BroadcastMessage("HandlePickupPoint", points, SendMessageOptions.DontRequireReceiver);
        CoinReactParticles.Emit(coins);
    }

    public void OnPickupArtifact(ArtifactId id)
    {
        RW_Stats.Stats.OnArtifactCollected(id);
        GivePoints(ArtifactPoints);
        CoinReactParticles.Emit(10);
    }

    /// <summary>
    /// The killed object must carry RW_AI_Base. The kill is then passed on to the current movement.
    /// </summary>
    public virtual void OnAIKilled(GameObject gameObject, DeathReason reason)
    {
        RW_AI_Base enemy = gameObject.GetComponent<RW_AI_Base>();
        GivePoints(enemy.basePoints);

        RW_Stats.Stats.OnAIDeath(enemy.name, reason);

        currentMovement.OnAIKilled(gameObject, reason);
    }

    /// <summary>
    /// Routes the hit through OnDamage as DeathTouch, which falls to the default death sound there.
    /// </summary>
    public void OnAIHit()
    {
        if (deathClip != null)
        {
            AudioSource.PlayClipAtPoint(deathClip, transform.position);
        }
        OnDamage(DeathReason.DeathTouch);
    }

    public void OnDestructibleHit()
    {
    }

    public virtual void OnDestructibleDestroyed()
    {
    }

    public void OnCannonTriggered()
    {
        AudioSource.PlayClipAtPoint(CannonClip, transform.position);
    }

    /// <summary>
    /// Builds a fresh teleport movement for each entry and queues it, so it takes over on the next
    /// Update.
    /// </summary>
    public void OnTeleporterEntered(RW_Teleporter teleporter)
    {
        var teleporterMovement = new RW_Player_Teleport();
        teleporterMovement.targetTransform = teleporter.targetTransform;
        teleporterMovement.InstantTeleport = teleporter.InstantTeleport;

        nextMovement = teleporterMovement;
    }

    /// <summary>
    /// Called when a boost ends normally; it starts the full cooldown, which the manager's Update
    /// counts down.
    /// </summary>
    public void OnBoostTerminated()
    {
        RW_PlayerManager.BoostRechargeTimeLeft = RW_PlayerManager.EquippedBoostData.CooldownTime;
        RW_PlayerManager.BoostButtonDisabled = false;
    }

    public void OnBoostCancelled()
    {
        PlayBoostFailureSound();
        RW_PlayerManager.BoostRechargeTimeLeft = 0f;
        RW_PlayerManager.BoostButtonDisabled = false;
    }

    /// <summary>
    /// Unity calls this when the CharacterController hits something during Move; the hit is passed
    /// to the current movement.
    /// </summary>
    public void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (currentMovement != null)
        {
            currentMovement.OnHitObject(hit);
        }
    }

    /// <summary>
    /// Animation events are passed straight to the current movement.
    /// </summary>
    public virtual void OnAnimationEvent(string parameter)
    {
        currentMovement.OnAnimationEvent(parameter);
    }
}
