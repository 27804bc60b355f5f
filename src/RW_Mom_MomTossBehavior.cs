using UnityEngine;

/// <summary>
/// Mom of the Mom Toss boost (the "MOMToss" resource), driven by RW_Player_MomToss: she walks in
/// to targetPosition, charges while the player aims, throws on her toss clip's "Toss" event and
/// walks back out once the player lands. Each step is reported back to playerMovement.
/// </summary>
public class RW_Mom_MomTossBehavior : MonoBehaviour
{
    private enum State
    {
        Hidden,
        Entering,
        Waiting,
        Tossing,
        Thrown,
        Leaving
    }

    /// <summary>
    /// Set by the movement before TransitionMomOn.
    /// </summary>
    [HideInInspector]
    public RW_Player_MomToss playerMovement;
    [HideInInspector]
    public Vector3 targetPosition;

    /// <summary>
    /// Walking speed in units per second, in and out.
    /// </summary>
    public float WalkSpeed = 30.0f;
    public AnimationClip EntranceAnimation;
    public AnimationClip IdleAnimation;
    public AnimationClip ChargeUpAnimation;
    public AnimationClip ChargeLoopAnimation;
    public AnimationClip TossAnimation;
    public AnimationClip ExitAnimation;

    private State mState = State.Hidden;
    private Vector3 entryPosition;
    private Animation animation;
    private float tossTime;

    /// <summary>
    /// Shows Mom (spawned inactive) and starts her walk from where she stands to targetPosition.
    /// </summary>
    public void TransitionMomOn()
    {
        gameObject.SetActive(true);
        animation = gameObject.GetComponentInChildren<Animation>();
        entryPosition = transform.position;
        mState = State.Entering;
        Play(EntranceAnimation);
    }

    /// <summary>
    /// Starts or stops the charge-up clip; called while the player holds to charge.
    /// </summary>
    public void ToggleChargeUp(bool on)
    {
        Toggle(ChargeUpAnimation, on);
    }

    /// <summary>
    /// Starts or stops the charged loop; called every frame while fully charged, so it keeps a
    /// playing clip running.
    /// </summary>
    public void ToggleChargeLoop(bool on)
    {
        Toggle(ChargeLoopAnimation, on);
    }

    /// <summary>
    /// The player let go: plays the toss, whose "Toss" event throws the player.
    /// </summary>
    public void OnTossStart()
    {
        if (mState != State.Waiting)
        {
            return;
        }
        mState = State.Tossing;
        tossTime = 0.0f;
        Play(TossAnimation);
    }

    /// <summary>
    /// The player landed: Mom walks back out and the movement finishes.
    /// </summary>
    public void OnTossComplete()
    {
        if (mState == State.Leaving)
        {
            return;
        }
        mState = State.Leaving;
        Play(ExitAnimation);
        playerMovement.MOMTossComplete();
    }

    public void OnAnimationEvent(string eventName)
    {
        if (eventName == "Toss")
        {
            Toss();
        }
    }

    void Update()
    {
        switch (mState)
        {
            case State.Entering:
                transform.position = Vector3.MoveTowards(transform.position, targetPosition, WalkSpeed * Time.deltaTime);
                if (transform.position == targetPosition)
                {
                    mState = State.Waiting;
                    Play(IdleAnimation);
                    playerMovement.MOMTransitionCompleted();
                }
                break;
            case State.Tossing:
                // If the toss event never arrives, the throw happens 0.1 s after the clip's
                // length, as the transformations do.
                tossTime += Time.deltaTime;
                float tossLength = (TossAnimation != null) ? TossAnimation.length : 0.0f;
                if (tossTime > tossLength + 0.1f)
                {
                    RW_Log.Log("Animation Event for Mom toss probably didn't fire...", null);
                    Toss();
                }
                break;
            case State.Leaving:
                transform.position = Vector3.MoveTowards(transform.position, entryPosition, WalkSpeed * Time.deltaTime);
                break;
        }
    }

    /// <summary>
    /// Throws the player once per toss.
    /// </summary>
    private void Toss()
    {
        if (mState != State.Tossing)
        {
            return;
        }
        mState = State.Thrown;
        playerMovement.TossPlayer();
    }

    private void Play(AnimationClip clip)
    {
        if (animation != null && clip != null)
        {
            animation.Play(clip.name);
        }
    }

    private void Toggle(AnimationClip clip, bool on)
    {
        if (animation == null || clip == null)
        {
            return;
        }
        if (on)
        {
            // Play keeps a clip that is already playing where it is.
            animation.Play(clip.name);
        }
        else
        {
            animation.Stop(clip.name);
        }
    }
}
