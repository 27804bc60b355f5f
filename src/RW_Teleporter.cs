using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class RW_Teleporter : MonoBehaviour
{
	public Transform targetTransform;
	
	public bool InstantTeleport;

	public RW_Teleporter()
	{
	}

	/// <summary>
	/// Fires for any collider entering, not only the player.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		RW_PlayerManager.Player.OnTeleporterEntered(this);
	}
}
