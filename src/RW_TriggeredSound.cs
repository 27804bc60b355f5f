/*
 * Plays the attached AudioSource whenever any collider enters this trigger.
 */
using UnityEngine;

public class RW_TriggeredSound : MonoBehaviour
{
	public RW_TriggeredSound()
	{
	}

	private void OnTriggerEnter(Collider hitCollider)
	{
		base.audio.Play();
	}
}
