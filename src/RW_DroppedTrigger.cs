/*
 * Starts the linked projectile by enabling its component. This happens when the player enters the
 * trigger or a radial destruction message arrives. Colliders tagged ExplodingBarrels are skipped.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class RW_DroppedTrigger : MonoBehaviour {
	
	public RW_LinearProjectile LinearProjectile;

	public void OnRadialDestruction(DeathReason deathReason)
	{
		if (LinearProjectile != null)
		{
			LinearProjectile.enabled = true;
		}
	}

	public void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag == "ExplodingBarrels")
			return;
			
		if (collider.gameObject.tag != "Player")
			return;
		
		if (LinearProjectile != null)
		{
			LinearProjectile.enabled = true;
		}
	}
}
