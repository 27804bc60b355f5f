using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The Bigfoot of the Ground Pound boost (BoostInfo.GroundPound.BigfootPrefab), placed on the
/// ground by RW_Player_GroundPound. It plays its stomp; each "GroundSlam" event spawns a
/// concussion sphere at its feet, and "GroundSlamFinished" ends the boost through
/// RW_Player_GroundPound.DoneStomping and removes the Bigfoot.
/// </summary>
public class RW_Bigfoot_GroundPound : MonoBehaviour
{
    /// <summary>
    /// Objects the spheres of the current ground pound have hit, so each is hit once.
    /// </summary>
    public static List<GameObject> alreadyHitList = new List<GameObject>();

    /// <summary>
    /// The RW_ConcussionSphere prefab spawned by each stomp.
    /// </summary>
    public GameObject ConcussionSphere;
    /// <summary>
    /// Where the sphere spawns; the Bigfoot's own position if unset.
    /// </summary>
    public Transform StompPoint;
    public AnimationClip StompAnimation;

    private Animation animation;
    private float currentTime;
    private bool finished;

    void Awake()
    {
        // A new ground pound may hit everything again.
        alreadyHitList.Clear();
    }

    void Start()
    {
        animation = gameObject.GetComponentInChildren<Animation>();
        animation.Play(StompAnimation.name);
    }

    void Update()
    {
        // If the finishing event never arrives, the boost is ended 0.1 s after the clip's length,
        // as the transformations do.
        if (!finished && currentTime > StompAnimation.length + 0.1f)
        {
            RW_Log.Log("Animation Event for Bigfoot stomp probably didn't fire...", null);
            FinishStomping();
        }
        currentTime += Time.deltaTime;
    }

    public void OnAnimationEvent(string eventName)
    {
        switch (eventName)
        {
            case "GroundSlam":
                Stomp();
                break;
            case "GroundSlamFinished":
                FinishStomping();
                break;
            default:
                break;
        }
    }

    private void Stomp()
    {
        if (finished)
        {
            return;
        }
        Vector3 position = (StompPoint != null) ? StompPoint.position : transform.position;
        Instantiate(ConcussionSphere, position, Quaternion.identity);
    }

    /// <summary>
    /// Hands the player back (DoneStomping) if it is still ground pounding, then leaves.
    /// </summary>
    private void FinishStomping()
    {
        if (finished)
        {
            return;
        }
        finished = true;

        RW_Player player = RW_PlayerManager.Player;
        if (player != null)
        {
            RW_Player_GroundPound groundPound = player.currentMovement as RW_Player_GroundPound;
            if (groundPound != null)
            {
                groundPound.DoneStomping();
            }
        }

        Destroy(gameObject);
    }
}
