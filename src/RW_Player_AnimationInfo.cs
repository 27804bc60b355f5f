/*
 * A serializable set of clips that RW_Player_AnimationLegacy plays, cross-fades and checks by clip
 * name. The single clips each cover one action. The Slam, SlamRecovery and Attack lists hold
 * variants, and one of them is picked by index or at random.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RW_Player_AnimationInfo 
{
    public AnimationClip BounceBack;
    public AnimationClip Run;

    public AnimationClip JumpIn;
    public AnimationClip JumpOut;
    public AnimationClip DoubleJump;

    /// <summary>
    /// These four transform clips may be left empty, because the animation wrapper checks each one
    /// for null and returns a length of 0.
    /// </summary>
    public AnimationClip ToBigBurt;
    public AnimationClip FromBigBurt;

    public AnimationClip ToBurt;
    public AnimationClip FromBurt;

    public AnimationClip Idle;
    
    public AnimationClip GroundSlamPose;
    public AnimationClip GroundSlam;

    public AnimationClip ButtSlam;
    public AnimationClip LevelStart;
    public AnimationClip LevelEnd;

    public List<AnimationClip> Slam;
	public List<AnimationClip> SlamRecovery;

    public List<AnimationClip> Attack;

    public AnimationClip BigfootCheer;
    public AnimationClip BigfootCheerInAir;

    public AnimationClip CannonShoot;
}
