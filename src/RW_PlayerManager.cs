/*
 * Holds player-wide game state on one scene object reached through static members. That state is a
 * stack of player objects whose top is the current player, the boost cooldown and button flags,
 * counted effect flags, a list of spawned game-effect objects, and a points meter that drives a
 * transformation cycle. Awake stores the instance, subscribes to RW_Stats point events and calls
 * Reset, which loads the transformation settings for the saved rank and clears the stack and
 * effects. Each Update counts down the boost recharge, reports grounded changes and steps
 * PlayerState. The state goes from Normal to BurtToBigBurt, then Burtout, then BigBurtToBurt, and
 * back to Normal. The two in-between states end only through BigBurtTransformDone,
 * BurtTransformDone or Reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RW_PlayerManager : MonoBehaviour
{
    public delegate void PlayerChangedHandler(RW_Player oldPlayer, RW_Player newPlayer);
    public delegate void PlayerGrounded(bool grounded);
    public delegate void BurtoutPointsChangeHandler(int current, int max);
    public delegate void PlayerBounced(string enemyType);
    public delegate void PlayerTransformationComplete(PlayerState state);

    /// <summary>
    /// These events are static, so subscribers stay attached across manager instances.
    /// </summary>
    public static event PlayerGrounded PlayerGroundedChanged;
    public static event PlayerBounced PlayerPerformedBounce;  // string - enemyType
    public static event PlayerChangedHandler CurrentPlayerChanged;
    public static event PlayerTransformationComplete TransformationComplete;
    public static event BurtoutPointsChangeHandler BurtoutPointsChanged;

    /// <summary>
    /// Set by each Awake; OnDestroy clears it only if it still refers to the destroyed manager.
    /// </summary>
    public static RW_PlayerManager Instance { get; private set; }

    /// <summary>
    /// Filled by PointCollected while in Normal and held at zero during BurtToBigBurt.
    /// </summary>
    private int currentBurtoutPoints = 0;

    /// <summary>
    /// The transformation cycle, in the order Update and the transform methods move through it.
    /// </summary>
    public enum PlayerState
    {
        Normal,
        BurtToBigBurt,
        Burtout,
        BigBurtToBurt
    }
    private PlayerState mState = PlayerState.Normal;
    public PlayerState State { get { return mState; } }
    /// <summary>
    /// Seconds spent in Burtout; zeroed during BigBurtToBurt.
    /// </summary>
    private float currentBurtTimer;

    /// <summary>
    /// The previous frame's grounded value, so PlayerGroundedChanged fires only on a change.
    /// </summary>
    private bool wasGrounded;

    private float burtoutMaxPointPercent;
    private float burtoutMinPointPercent;
    private int burtoutActivationPoints;
    private float burtoutDuration;

    /// <summary>
    /// The gate for vocal emotes is static, so it is shared by every caller and survives manager
    /// changes.
    /// </summary>
    private static float TimeBetweenSounds = 2f;
    private static float NextAllowableVocalEmoteTime = 0f;

    /// <summary>
    /// Cached on the first read of EquippedBoostData; Reset does not clear it.
    /// </summary>
    private BoostInformation.RankData equippedBoostData;

    private float boostRechargeTimeLeft = 0;

    private bool boostButtonDisabled;

    public bool EnableSlam = true;
    public bool EnableJump = true;
    public bool EnableDoubleJump = true;
    /// <summary>
    /// When false, points still raise BurtoutPointsChanged but add nothing to the meter.
    /// </summary>
    public bool EnableBurtout = true;

    /// <summary>
    /// A 1.5-second clip started at time 10 blocks emotes until after 13.5, adding the 2-second
    /// gap.
    /// </summary>
    public static void UpdateNextAllowableVocalEmoteTime(float clipLength)
    {
        NextAllowableVocalEmoteTime = Time.time + clipLength + TimeBetweenSounds;
    }

    public static bool IsOkToPlayVocalEmote()
    {
        return Time.time > NextAllowableVocalEmoteTime;
    }

    /// <summary>
    /// A negative rank is clamped to 0. Missing data disables the boost button, and since the cache
    /// check tests for null, the lookup is retried on each read. With no instance this returns
    /// null.
    /// </summary>
    public static BoostInformation.RankData EquippedBoostData
    {
        get
        {
            if (Instance != null)
            {
                if (Instance.equippedBoostData == null)
                {
                    Boost equippedBoost = RW_AppStartup.AppStartup.Settings.EquippedBoost;
                    int boostRank = RW_AppStartup.AppStartup.Settings.GetBoostRank(equippedBoost);

                    if(boostRank < 0)
                    {
                        boostRank = 0;
                    }

                    Instance.equippedBoostData = RW_GameData.GameData.GetBoostData(equippedBoost, boostRank);

                    if(Instance.equippedBoostData == null)
                    {
                        Instance.boostButtonDisabled = true;
                    }
                }
                return Instance.equippedBoostData;
            }
            return null;
        }
    }

    /// <summary>
    /// Without an instance, the static wrappers here and below read 0 or false and ignore writes.
    /// </summary>
    public static float BoostRechargeTimeLeft
    {
        get
        {
            if (Instance != null)
            {
                return Instance.boostRechargeTimeLeft;
            }
            return 0.0f;
        }
        set
        {
            if (Instance != null)
            {
                Instance.boostRechargeTimeLeft = value;
            }
        }
    }

    public static bool BoostButtonDisabled
    {
        get
        {
            if (Instance != null)
            {
                return Instance.boostButtonDisabled;
            }
            return false;
        }
        set
        {
            if (Instance != null)
            {
                Instance.boostButtonDisabled = value;
            }
        }
    }

    private RW_Player _player;
    /// <summary>
    /// When the cached player is null, it is rebuilt from the object on top of the stack. This
    /// includes a destroyed Unity object, which compares equal to null.
    /// </summary>
    public static RW_Player Player
    {
        get
        {
            if (Instance == null)
            {
                return null;
            }

            if (Instance._player == null && Instance.playerStack.Count > 0)
            {
                GameObject playerObject = Instance.playerStack.Peek() as GameObject;
                if (playerObject != null)
                {
                    Instance._player = playerObject.GetComponent<RW_Player>();
                }
            }

            return Instance._player;
        }
    }

    /// <summary>
    /// Holds player GameObjects, with the current player on top. effectFlags keeps one counter for
    /// each EffectFlag value cast to an index, so those values must stay below 10.
    /// </summary>
    private System.Collections.Stack playerStack = new System.Collections.Stack();
    private int[] effectFlags = new int[10];

    /// <summary>
    /// Effect objects created by ApplyGameEffect, each parented to the manager.
    /// </summary>
    List<GameObject> activePowerups = new List<GameObject>();

    /// <summary>
    /// AddComponent runs the new manager's Awake, so Instance is set when this returns.
    /// </summary>
    public static void Instantiate()
    {
        if (Instance == null)
        {
            GameObject managerObject = new GameObject("PlayerManager");
            managerObject.AddComponent<RW_PlayerManager>();
        }
    }

    /// <summary>
    /// Does nothing without an instance. Otherwise it reloads the transformation settings and
    /// empties the stack, the effect counters and the game-effect objects.
    /// </summary>
    public static void Reset()
    {
        if (Instance != null)
        {
            Instance.boostButtonDisabled = false;
            Instance.boostRechargeTimeLeft = 0f;

            Instance.currentBurtoutPoints = 0;
            Instance.currentBurtTimer = 0;

            Instance.mState = PlayerState.Normal;

            BurtoutInformation burtoutInfo = RW_GameData.GameData.BurtoutInfo;
            // The saved rank indexes rankData directly, so it must be within its range.
            BurtoutInformation.RankData burtData = burtoutInfo.rankData[RW_AppStartup.AppStartup.Settings.GetBurtoutRank()];
            Instance.burtoutActivationPoints = burtData.ModifierIntValue("ActivationPoints");
            Instance.burtoutMinPointPercent = burtData.ModifierFloatValue("MinPointPercent");
            Instance.burtoutMaxPointPercent = burtData.ModifierFloatValue("MaxPointPercent");
            Instance.burtoutDuration = burtData.Duration;

            Instance.playerStack.Clear();
            ClearEffects();
            ClearGameEffects();
        }
    }

	private void Awake()
	{
        // Instance is set before Reset, because Reset does nothing without it.
        Instance = this;
        RW_Stats.Stats.PointCollected += PointCollected;
        mState = PlayerState.Normal;
        Reset();
	}

    private void Update()
    {
        // Counts down and clamps at zero: 0.3 seconds left with a 0.5-second frame gives 0.
        boostRechargeTimeLeft = Mathf.Max(boostRechargeTimeLeft - Time.deltaTime, 0.0f);

        // Uses the cached _player rather than Player, so nothing below runs until a player has
        // been pushed or looked up.
        if (_player != null)
        {
            bool grounded = _player.characterController.isGrounded;
            if(grounded != wasGrounded && PlayerGroundedChanged != null)
            {
                PlayerGroundedChanged(grounded);
            }
            wasGrounded = grounded;

            switch (mState)
            {
                case PlayerState.Normal:
                    {
                        // Starts the transformation once the meter reaches the activation points,
                        // but only when the current movement allows it.
                        if (_player.currentMovement.CanTransform() &&
                            currentBurtoutPoints >= burtoutActivationPoints)
                        {
                            StartBigBurtTransformation();
                        }
                        break;
                    }
                case PlayerState.BurtToBigBurt:
                    {
                        currentBurtoutPoints = 0;
                        break;
                    }
                case PlayerState.Burtout:
                    {
                        // The timer is checked before it grows, and it keeps growing past the
                        // duration until the movement allows the change.
                        if (_player.currentMovement.CanTransform() &&
                            currentBurtTimer >= burtoutDuration)
                        {
                            StartBurtTransformation();
                        }
                        currentBurtTimer += Time.deltaTime;
                        break;
                    }
                case PlayerState.BigBurtToBurt:
                    {
                        // The timer and the meter event are refreshed every frame of this state.
                        currentBurtTimer = 0;
                        if (BurtoutPointsChanged != null)
                        {
                            BurtoutPointsChanged(currentBurtoutPoints, burtoutActivationPoints);
                        }
                        break;
                    }
            }

        }
    }

    /// <summary>
    /// Pushes the timer past the duration, so Burtout ends on the next Update at which the movement
    /// allows it.
    /// </summary>
    private void ForceLittleBurt()
    {
        if (mState == PlayerState.Burtout)
        {
            currentBurtTimer = burtoutDuration + 1;
        }
    }

    /// <summary>
    /// Adds a random percentage of the points to the meter, rounded down. With a 10 to 20 range and
    /// a roll of 15, 40 points add floor(40 * 0.15) = 6.
    /// </summary>
    void PointCollected(int pointValue, int realValue)
    {
        if (Instance.mState == PlayerState.Normal)
        {
            float percentageToAdd = UnityEngine.Random.Range(burtoutMinPointPercent, burtoutMaxPointPercent) / 100.0f;
            if (EnableBurtout)
            {
                currentBurtoutPoints += Mathf.FloorToInt(pointValue * percentageToAdd);
            }

            if (BurtoutPointsChanged != null)
            {
                BurtoutPointsChanged(currentBurtoutPoints, burtoutActivationPoints);
            }
        }
    }

    /// <summary>
    /// Needs an instance and an RW_Player on the object. wasGrounded is synced to the new player
    /// only when CurrentPlayerChanged has subscribers.
    /// </summary>
    public static void PushPlayer(GameObject newPlayer)
    {
        RW_Player oldPlayer = Instance._player;
        RW_Player player = newPlayer.GetComponent<RW_Player>();
        Instance._player = player;
        Instance.playerStack.Push(newPlayer);

        if (CurrentPlayerChanged != null)
        {
            if (player.characterController != null)
            {
                Instance.wasGrounded = player.characterController.isGrounded;
            }

            CurrentPlayerChanged(oldPlayer, player);
        }
    }

    /// <summary>
    /// Removes the top object and returns it without destroying it. If objects remain, the one
    /// below becomes current and, with syncPosition, is moved to where the popped one stood. If
    /// none remain, _player keeps its previous value.
    /// </summary>
    public static GameObject PopPlayer(bool syncPosition = true)
    {
        RW_Player oldPlayer = Instance._player;
        GameObject activePlayerObject = Instance.playerStack.Pop() as GameObject;
        if (Instance.playerStack.Count > 0)
        {
            Instance._player = null;
            GameObject revealedObject = Instance.playerStack.Peek() as GameObject;
            if (revealedObject != null)
            {
                RW_Player revealedPlayer = revealedObject.GetComponent<RW_Player>();
                Instance._player = revealedPlayer;
                if (syncPosition)
                {
                    revealedObject.transform.position = activePlayerObject.transform.position;
                }

                if (CurrentPlayerChanged != null)
                {
                    CurrentPlayerChanged(oldPlayer, revealedPlayer);
                }
            }
        }
        return activePlayerObject;
    }

    /// <summary>
    /// When the prefab carries RW_Player, its Awake pushes the new object, making it the current
    /// player.
    /// </summary>
    public static GameObject SpawnPlayer(GameObject playerPrefab, Vector3 spawnPosition, Quaternion spawnRotation)
    {
        return Instantiate(playerPrefab, spawnPosition, spawnRotation) as GameObject;
    }

    /// <summary>
    /// Creates the effect at the manager's position, parents it to the manager and tracks it until
    /// ClearGameEffects.
    /// </summary>
    public static void ApplyGameEffect(string prefabName)
    {
        GameObject effectInstance = RW_ResourceLoader.Instance.InstantiateResource(prefabName,
            Instance.transform.position, Instance.transform.rotation);

        effectInstance.transform.parent = Instance.transform;
        Instance.activePowerups.Add(effectInstance);
    }

    public static void ApplyGameEffect(GameObject effectObject)
    {
        GameObject effectInstance = Instantiate(effectObject, Instance.transform.position, Instance.transform.rotation) as GameObject;
        effectInstance.transform.parent = Instance.transform;
        Instance.activePowerups.Add(effectInstance);
    }

    /// <summary>
    /// True if any tracked effect object has a component of type T; needs an instance.
    /// </summary>
    public static bool HasGameEffect<T>() where T : RW_EffectBase
    {
        foreach(var powerup in Instance.activePowerups)
        {
            T gameEffect = powerup.GetComponent<T>();
            if(gameEffect != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only stops tracking the object; it is not destroyed.
    /// </summary>
    public static void RemoveGameEffect(GameObject effectObject)
    {
        if(Instance == null)
        {
            return;
        }
        if(Instance.activePowerups.Contains(effectObject))
        {
            Instance.activePowerups.Remove(effectObject);
        }
    }

    /// <summary>
    /// Destroys every tracked effect object immediately, then empties the list.
    /// </summary>
    public static void ClearGameEffects()
    {
        for (int i = 0; i < Instance.activePowerups.Count; ++i)
        {
            GameObject powerup = Instance.activePowerups[i];
            DestroyImmediate(powerup);
        }

        Instance.activePowerups.Clear();
    }

    public static bool HasEffect(EffectFlag flag)
    {
        if (Instance == null)
        {
            return false;
        }
        return Instance.effectFlags[(int)flag] > 0;
    }

    /// <summary>
    /// All returns true only when every flag is set and the list is not empty. Any returns on the
    /// first set flag. An empty list returns false either way.
    /// </summary>
    public static bool HasEffects(EffectFlag[] flags, FlagCheckType checkType = FlagCheckType.Any)
    {
        foreach (EffectFlag flag in flags)
        {
            if (checkType == FlagCheckType.All)
            {
                if (!HasEffect(flag))
                {
                    return false;
                }
            }
            else if (checkType == FlagCheckType.Any)
            {
                if (HasEffect(flag))
                {
                    return true;
                }
            }
        }
        return checkType == FlagCheckType.All && flags.Length > 0;
    }

    /// <summary>
    /// Flags are counted: two enables and one disable leave the effect on. DisableEffect never goes
    /// below zero.
    /// </summary>
    public static void EnableEffect(EffectFlag flag)
    {
        if (Instance == null)
        {
            return;
        }

        Instance.effectFlags[(int)flag]++;
    }

    public static void DisableEffect(EffectFlag flag)
    {
        if (Instance == null)
        {
            return;
        }

        Instance.effectFlags[(int)flag] = Mathf.Max(0, Instance.effectFlags[(int)flag] - 1);
    }

    public static void ClearEffects()
    {
        for (int i = 0; i < Instance.effectFlags.Length; i++)
        {
            Instance.effectFlags[i] = 0;
        }
    }

    /// <summary>
    /// Disables the boost button, enters BurtToBigBurt and queues the growing movement on the
    /// current player.
    /// </summary>
    public static void StartBigBurtTransformation()
    {
        BoostButtonDisabled = true;
        Instance.mState = PlayerState.BurtToBigBurt;
        Player.nextMovement = new RW_Player_Movement_BurtToBigBurt();

        if (TransformationComplete != null)
        {
            TransformationComplete(Instance.mState);
        }
    }

    /// <summary>
    /// The flash effects are spawned at the centre of the current player's collider.
    /// </summary>
    public static void ShowBurtoutFXIn()
    {
        RW_ResourceLoader.Instance.InstantiateResource("BurtFlashIn", Player.collider.bounds.center, Quaternion.identity);
    }

    public static void ShowBurtoutFXOut()
    {
        RW_ResourceLoader.Instance.InstantiateResource("BurtFlashOut", Player.collider.bounds.center, Quaternion.identity);
    }

    /// <summary>
    /// Hides the current player, which stays on the stack, and spawns the selected costume's big
    /// prefab at its position. The arguments are read before the spawn, so they come from the
    /// player being hidden.
    /// </summary>
    public static void TransformIntoBigBurt()
    {
        Player.gameObject.SetActive(false);
        string costumeType = RW_AppStartup.AppStartup.Settings.SelectedPlayer;
        RW_Costume costumeData = RW_GameData.GameData.GetCostume(costumeType);
        SpawnPlayer(RW_ResourceLoader.Instance.GetResource(costumeData.BigBurtPrefabName), Player.transform.position, Player.transform.rotation);

        RW_Stats.Stats.LevelStats.GiveBurtOut();
    }

    /// <summary>
    /// Ends BurtToBigBurt. Burtout starts with the timer that BigBurtToBurt last zeroed, and the
    /// transformation effect is applied.
    /// </summary>
    public static void BigBurtTransformDone()
    {
        BoostButtonDisabled = false;
        Instance.mState = PlayerState.Burtout;

        if (TransformationComplete != null)
        {
            TransformationComplete(Instance.mState);
        }

        RW_Powerup transformationData = RW_GameData.GameData.GetPowerup(PowerupType.PT_Transformation);
        ApplyGameEffect(transformationData.Ranks[0].PlayerPrefabName);
    }

    /// <summary>
    /// Disables the boost button, enters BigBurtToBurt and queues the shrinking movement on the big
    /// player.
    /// </summary>
    public static void StartBurtTransformation()
    {
        BoostButtonDisabled = true;
        Instance.mState = PlayerState.BigBurtToBurt;
        Player.nextMovement = new RW_Player_Movement_BigBurtOut();

        if (TransformationComplete != null)
        {
            TransformationComplete(Instance.mState);
        }
    }

    /// <summary>
    /// Hides and pops the big player, which moves the small player to its position, then destroys
    /// it. After the pop, Player refers to the small player, which is shown again and given the
    /// closing movement.
    /// </summary>
    public static void TransformIntoBurt()
    {
        Player.gameObject.SetActive(false);
        GameObject bigBurtObject = RW_PlayerManager.PopPlayer();
        Object.Destroy(bigBurtObject);

        Player.gameObject.SetActive(true);

        Player.nextMovement = new RW_Player_Movement_BigBurtToBurt();
    }

    /// <summary>
    /// Ends the cycle in Normal, where PointCollected starts filling the meter again, and applies
    /// the transformation effect once more.
    /// </summary>
    public static void BurtTransformDone()
    {
        BoostButtonDisabled = false;
        Instance.mState = PlayerState.Normal;

        if (TransformationComplete != null)
        {
            TransformationComplete(Instance.mState);
        }

        RW_Powerup transformationData = RW_GameData.GameData.GetPowerup(PowerupType.PT_Transformation);
        ApplyGameEffect(transformationData.Ranks[0].PlayerPrefabName);
    }

    public static void PlayerDidBounced(string enemyType)
    {
        if (PlayerPerformedBounce != null)
        {
            PlayerPerformedBounce(enemyType);
        }
    }

    /// <summary>
    /// Unsubscribing keeps RW_Stats from calling into this destroyed manager. Instance is cleared
    /// only if it still refers to this manager.
    /// </summary>
    public void OnDestroy()
    {
        _player = null;
        RW_Stats.Stats.PointCollected -= PointCollected;

        if (Instance == this)
        {
            Instance = null;
        }
    }
}
