/*
 * Plays random vocal emotes through the shared emote gate in RW_PlayerManager. After a clip
 * starts, the next allowed emote time is pushed back by that clip's length. One static overload
 * takes clips directly through RW_RandomSoundPlayback, and the other loads them by name from
 * Resources. PlayForced skips the gate but still pushes the time back. A placed instance plays
 * once in Awake.
 */
using UnityEngine;

public class RW_RandomVocalEmotePlayback : MonoBehaviour
{
    public AudioClip[] AudioClips;
    public string[] AudioClipNames;

    public void Awake()
    {
        // AudioClips wins when it has entries, and otherwise the name list is used.
        if (this.AudioClips.Length > 0)
        {
            Play(this.AudioClips, this.transform.position);
        }
        else
        {
            Play(this.AudioClipNames, this.transform.position);
        }
    }

    public static AudioClip Play(AudioClip[] clips, Vector3 inPosition)
    {
        if (RW_PlayerManager.IsOkToPlayVocalEmote())
        {
            AudioClip clip;
            clip = RW_RandomSoundPlayback.Play(clips, inPosition);
            if (clip != null)
            {
                RW_PlayerManager.UpdateNextAllowableVocalEmoteTime(clip.length);
            }

            return clip;
        }

        return null;
    }

    public static AudioClip Play(string[] clips, Vector3 inPosition)
    {
        if (RW_PlayerManager.IsOkToPlayVocalEmote())
        {
            // The int Random.Range leaves out its upper bound, so the index runs from 0 to
            // Length-1. The array must not be empty.
            string clipName = clips[UnityEngine.Random.Range(0, clips.Length)];
            AudioClip clip = Resources.Load(clipName) as AudioClip;
            // A name that Resources cannot load returns null without touching the emote timer.
            if (clip == null)
            {
                return null;
            }

            AudioSource.PlayClipAtPoint(clip, inPosition);
            if (clip != null)
            {
                RW_PlayerManager.UpdateNextAllowableVocalEmoteTime(clip.length);
            }

            return clip;
        }

        return null;
    }

    /// <summary>
    /// Skips IsOkToPlayVocalEmote but still updates the timer, so a forced clip holds back later
    /// gated emotes.
    /// </summary>
    public static AudioClip PlayForced(string[] clips, Vector3 inPosition)
    {
        string clipName = clips[UnityEngine.Random.Range(0, clips.Length)];

        AudioClip clip = Resources.Load(clipName) as AudioClip;
        if (clip == null)
        {
            return null;
        }
        AudioSource.PlayClipAtPoint(clip, inPosition);

        if (clip != null)
        {
            RW_PlayerManager.UpdateNextAllowableVocalEmoteTime(clip.length);
        }
        return clip;
    }
}
