/*
 * Plays a rising run of coin sounds for quick pickups, one AudioSource per step.
 */
using UnityEngine;

public class RW_CoinSoundHandler : MonoBehaviour {
	
	public float timeToResetCoinSounds = 1.0f;
	
	public AudioSource[] AudioSources;
	
	float lastCoinSoundTime = -100.0f;
	
	int coinCountSinceReset = 0;
	
	public void Play()
	{
		// E.g. with 3 sources, coins 0.2 s apart play sources 0, 1, 2, 2; a gap longer than
		// timeToResetCoinSounds starts again at 0.
		if (Time.time - lastCoinSoundTime > timeToResetCoinSounds)
		{
			coinCountSinceReset = 0;
		}
		else if (coinCountSinceReset < AudioSources.Length - 1)
		{
			coinCountSinceReset++;
		}
		lastCoinSoundTime = Time.time;
		
		AudioSources[coinCountSinceReset].Play();
	}
}
