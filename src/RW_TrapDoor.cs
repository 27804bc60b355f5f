/*
 * When the player's tag enters, the trap door plays its sound. After delayToTrigger seconds it
 * disables its trigger and collision object and plays the door animation.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class RW_TrapDoor : MonoBehaviour
{
	public GameObject AnimationObject;
	
	public GameObject CollisionObject;
	
	public AudioSource TriggerSound;
	public float delayToTrigger = 0.5f;

	public RW_TrapDoor()
	{
}

	public void OnTriggerEnter(Collider otherCollider)
	{
		// This matches on the player object's tag, so any collider with the same tag springs the
		// door.
		if (otherCollider.tag != RW_PlayerManager.Player.gameObject.tag)
		{
			return;
		}
		this.TriggerSound.Play();
		// Each entry before the delay runs out starts another coroutine and plays the sound again.
		base.StartCoroutine("TriggerAnimation");
	}

	public IEnumerator TriggerAnimation()
	{
		yield return new WaitForSeconds(delayToTrigger);
		// Disabling the trigger stops any entries after the door has opened.
		collider.enabled = false;
		this.CollisionObject.SetActive(false);
		this.AnimationObject.animation.Play();
	}
}
