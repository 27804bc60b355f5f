/*
 * Plays one clip picked at random from a list, at a given position.
 */
using UnityEngine;

public class RW_RandomSoundPlayback : MonoBehaviour
{
	public AudioClip[] AudioClips;

	public RW_RandomSoundPlayback()
	{
	}

	public void Awake()
	{
		Play(this.AudioClips, base.transform.position);
	}

	public static AudioClip Play(AudioClip[] clips, Vector3 position)
	{
		if (clips == null || clips.Length == 0)
		{
			return null;
		}
		// The integer Random.Range excludes its upper bound, so any index from 0 to Length − 1 can
		// be chosen.
		AudioClip audioClip = clips[Random.Range(0, clips.Length)];
		AudioSource.PlayClipAtPoint(audioClip, position);
		return audioClip;
	}
}
