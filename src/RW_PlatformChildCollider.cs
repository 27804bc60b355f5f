using UnityEngine;

public class RW_PlatformChildCollider : MonoBehaviour
{
	public RW_PlatformChildCollider()
	{
}

	/// <summary>
	/// Starts with every platform script under this object switched off until this object's
	/// renderer is visible.
	/// </summary>
	private void Start()
	{
		this.OnBecameInvisible();
	}

	/// <summary>
	/// Toggles the child platform scripts as a group, following this object's own visibility rather
	/// than each child's.
	/// </summary>
	private void OnBecameInvisible()
	{
		RW_PlatformBoxCollider[] componentsInChildren = base.GetComponentsInChildren<RW_PlatformBoxCollider>();
		foreach (RW_PlatformBoxCollider mb in componentsInChildren)
		{
			mb.enabled = false;
		}
		RW_PlatformMeshCollider[] componentsInChildren2 = base.GetComponentsInChildren<RW_PlatformMeshCollider>();
		foreach (RW_PlatformMeshCollider mc in componentsInChildren2)
		{
			mc.enabled = false;
		}
	}

	private void OnBecameVisible()
	{
		RW_PlatformBoxCollider[] componentsInChildren = base.GetComponentsInChildren<RW_PlatformBoxCollider>();
		foreach (RW_PlatformBoxCollider mb in componentsInChildren)
		{
			mb.enabled = true;
		}
		RW_PlatformMeshCollider[] componentsInChildren2 = base.GetComponentsInChildren<RW_PlatformMeshCollider>();
		foreach (RW_PlatformMeshCollider mc in componentsInChildren2)
		{
			mc.enabled = true;
		}
	}
}
