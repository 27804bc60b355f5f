/*
 * Plays a particle system, and optionally a one-shot sound at this object's position, whenever any
 * collider enters this trigger.
 */
using UnityEngine;

public class RW_ParticleTrigger : MonoBehaviour
{
	public ParticleSystem system;
	public AudioClip preferredClip;
	
	public void OnTriggerEnter(Collider other)
	{
		system.Play();
		if(preferredClip != null)
		{
			// The sound plays at the trigger's position, not at the entering collider.
			AudioSource.PlayClipAtPoint(preferredClip, transform.position);
		}
	}
}
