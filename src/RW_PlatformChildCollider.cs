/*
 * Passes this object's visibility on to every platform collider script in its hierarchy, switching
 * them on and off.
 */
using UnityEngine;

public class RW_PlatformChildCollider : MonoBehaviour
{
	public RW_PlatformChildCollider()
	{
}

	private void Start()
	{
		// Turns all of them off at start until this object's renderer becomes visible.
		this.OnBecameInvisible();
	}

	private void OnBecameInvisible()
	{
		// GetComponentsInChildren includes this object itself but, by default, skips inactive
		// children.
		foreach (RW_PlatformBoxCollider boxPlatform in base.GetComponentsInChildren<RW_PlatformBoxCollider>())
		{
			boxPlatform.enabled = false;
		}
		foreach (RW_PlatformMeshCollider meshPlatform in base.GetComponentsInChildren<RW_PlatformMeshCollider>())
		{
			meshPlatform.enabled = false;
		}
	}

	private void OnBecameVisible()
	{
		foreach (RW_PlatformBoxCollider boxPlatform in base.GetComponentsInChildren<RW_PlatformBoxCollider>())
		{
			boxPlatform.enabled = true;
		}
		foreach (RW_PlatformMeshCollider meshPlatform in base.GetComponentsInChildren<RW_PlatformMeshCollider>())
		{
			meshPlatform.enabled = true;
		}
	}
}
