/*
 * A projectile that moves at a constant Velocity each frame and explodes on its first hit. A hit
 * is either a raycast hit not in its ignore list or a trigger that lacks RW_SpikeTrapIgnore.
 * Exploding swaps its model for the explosion and pain trigger, then the projectile is destroyed
 * after RemovalTime.
 */
using UnityEngine;
using System.Collections.Generic;


public class RW_LinearProjectile : MonoBehaviour {
	
	public Vector3 Velocity;
	
	public float RaycastDistance;
	
	public LayerMask HitLayers;
	
	public float RemovalTime;
	
	public GameObject ExplosionObject;
	public GameObject MainObject;
	public GameObject PainTrigger;
	
	List<Collider> ignoreColliders;
	
	public void Awake()
	{	
		ignoreColliders = new List<Collider>();
		
		MainObject.SetActive(true);
		ExplosionObject.SetActive(false);
		PainTrigger.SetActive(false);
	}
	
	public void Update()
	{
		// While AI movement is frozen, nothing is cast and the projectile does not move.
		if (RW_AI_Base.MovementFrozen) {
			return;
		}
		
		// push the raycasts out a little bit to account for floating point errors
		Vector3 offset = Velocity.normalized * 1.5f;
		// Casts ahead along the velocity direction, up to RaycastDistance, against HitLayers.
		RaycastHit[] hits = Physics.RaycastAll(transform.position, offset, RaycastDistance, HitLayers.value);
		foreach (RaycastHit hit in hits)
		{
			// don't blow up if we are supposed to ignore
			if (ignoreColliders.Contains(hit.collider))
				continue;
			
			BlowUp(hit.collider);	
			
			// regardless of what we hit, delete after a short delay
			Destroy(gameObject, RemovalTime);
			break;
		}
		
		// After a hit, BlowUp has already zeroed Velocity, so this step leaves the projectile
		// where it hit.
		transform.position += Velocity * Time.deltaTime;
	}

	public void OnTriggerEnter(Collider other)
	{
		// ignore spiketraps
		if (other.GetComponent<RW_SpikeTrapIgnore>() != null)
		{
			return;
		}
		
		collider.enabled = false;
		BlowUp(other);	
		Destroy(gameObject, RemovalTime);
	}	
	
	void BlowUp(Collider hitCollider)
	{
		ExplosionObject.SetActive(true);
		MainObject.SetActive(false);
		PainTrigger.SetActive(true);
		
		// Disabling stops Update, so no more raycasts run after the explosion.
		enabled = false;
		Velocity = Vector3.zero;
	}
	
	public void SetExplosionRadius(float radius)
	{
		// Only a sphere pain trigger is resized; other collider types are left unchanged.
		SphereCollider sphere = PainTrigger.collider as SphereCollider;
		if (sphere != null)
		{
			sphere.radius = radius;	
		}
	}
	
	public void SetIgnoreColliders(List<Collider> colliders)
	{
		// The caller's list is stored by reference, so later changes to it affect what is ignored.
		ignoreColliders = colliders;
	}
}
