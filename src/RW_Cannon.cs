/*
 * When the player enters this trigger, notifies the player and disables the collider so it fires
 * only once.
 */
using UnityEngine;

public class RW_Cannon : MonoBehaviour {
	
	void OnTriggerEnter (Collider otherCollider) {
		if (otherCollider.CompareTag("Player"))
		{
			RW_PlayerManager.Player.OnCannonTriggered();
			collider.enabled = false;
		}
	}
}
