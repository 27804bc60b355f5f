/*
 * Deletes a particle effect, or a chosen target object, once the particles and any attached audio
 * have finished.
 */
using UnityEngine;

public class RW_SelfRemovingParticle : MonoBehaviour
{
	public GameObject objectToDestroy;

	public RW_SelfRemovingParticle()
	{
}

	public void Update()
	{
		if (!base.particleSystem.IsAlive())
		{
			// If an AudioSource is attached, cleanup also waits for it to stop playing.
			if (base.audio)
			{
				if (!base.audio.isPlaying)
				{
					this.Cleanup();
				}
			}
			else
			{
				this.Cleanup();
			}
		}
	}

	private void Cleanup()
	{
		if (this.objectToDestroy != null)
		{
			GameObject.Destroy(this.objectToDestroy);
		}
		else
		{
			GameObject.Destroy(base.gameObject);
		}
	}
}
