/*
 * A breakable wall. It breaks when the player touches its trigger while having any effect in
 * EffectsToDestroy, or when a radial destruction message arrives. Breaking plays the success sound
 * and pooled effect, notifies the player and stats, and swaps WallObject for DestroyedObject.
 * Without a matching effect, the player gets a failure sound, a failure prefab and an
 * OnDestructibleHit call instead.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class RW_DestructibleObject : MonoBehaviour {
	
	public GameObject OnDestructionPrefab;
	public GameObject OnFailedPrefab;
	public GameObject PrefabPosition;
	public GameObject WallObject;
	public GameObject DestroyedObject;
	
	public AudioClip SuccessClip;
	public AudioClip FailureClip;
	
	public EffectFlag[] EffectsToDestroy;
	
	void Awake()
	{
		if (WallObject != null)
		{
			WallObject.SetActive(true);	
		}
		
		if (DestroyedObject != null)
		{
			DestroyedObject.SetActive(false);	
		}
		
		// An empty list is replaced by a single WallDestroyer entry.
		if (EffectsToDestroy.Length == 0)
		{
			EffectsToDestroy = new EffectFlag[1];
			EffectsToDestroy[0] = EffectFlag.WallDestroyer;	
		}
	}
	
	/// <summary>
	/// The death reason is ignored; every radial destruction breaks the wall.
	/// </summary>
	public void OnRadialDestruction(DeathReason deathReason)
	{
		OnDestroyed();	
	}
	
	void OnDestroyed()
	{
		if (SuccessClip != null)
		{
			AudioSource.PlayClipAtPoint(SuccessClip, transform.position);
		}
		
		if (OnDestructionPrefab != null)
		{
			Vector3 position = transform.position;
			
			if (PrefabPosition != null)
			{
				position = PrefabPosition.transform.position;
			}
			
			// Only the prefab's name is handed to the pool, and the effect spawns at
			// PrefabPosition when one is set.
			RW_FXPool.Instance.ActivateFX(OnDestructionPrefab.name, position, Quaternion.identity, null);
		}
		
		RW_PlayerManager.Player.OnDestructibleDestroyed();
		RW_Stats.Stats.OnDestructibleDestroyed(name);
		
		if (WallObject != null)
		{
			WallObject.SetActive(false);	
		}
		
		if (DestroyedObject != null)
		{
			DestroyedObject.SetActive(true);	
		}
		
		// With the component and collider off, later trigger entries can't break the wall a second
		// time.
		enabled = false;
		collider.enabled = false;
	}
	
	public void OnTriggerEnter(Collider collider)
	{
		RW_Player player = collider.GetComponent<RW_Player>();
		if (player == null)
		{
			return;
		}
		
		if (RW_PlayerManager.HasEffects(EffectsToDestroy, FlagCheckType.Any))
		{
			OnDestroyed();	
		}
		else
		{
			if (FailureClip != null)
			{
				AudioSource.PlayClipAtPoint(FailureClip, transform.position);
			}
			
			if (OnFailedPrefab != null)
			{
				Vector3 failedPosition = PrefabPosition != null ? PrefabPosition.transform.position : transform.position;
				Instantiate(OnFailedPrefab, failedPosition, Quaternion.identity);
			}
			
			player.OnDestructibleHit();
		}
	}
	
	void OnDrawGizmos()
	{
		BoxCollider c = collider as BoxCollider;
		Gizmos.color = new Color(0.8f, 0, 1, 0.4f);
	
		Gizmos.DrawCube(c.bounds.center, c.bounds.size);
	}
	
	void OnDrawGizmosSelected()
	{
		OnDrawGizmos();	
	}
}
