/*
 * A kill zone: the player gets a queued OnDeath message with a fall-death reason, and any other
 * collider gets DeathVolumeHit. Gizmos draw the box in the editor.
 */
using UnityEngine;

public class RW_DeathVolume : MonoBehaviour {
	
	void OnTriggerEnter(Collider collider) {
		if(collider.CompareTag("Player") == true) {
			RW_DelayedMessage.QueueMessage(collider.gameObject, "OnDeath", false, DeathReason.FallDeath);
		}
		else {
			RW_DelayedMessage.QueueMessage(collider.gameObject, "DeathVolumeHit", true);
		}
	}
	
	void OnDrawGizmos()
	{
		BoxCollider c = GetComponent<BoxCollider>();
		
		Gizmos.color = new Color(1, 0.87f, 0.26f, 0.4f);

		Gizmos.DrawCube(c.bounds.center, c.bounds.size);
	}
	
	void OnDrawGizmosSelected()
	{
		OnDrawGizmos();	
	}
}
