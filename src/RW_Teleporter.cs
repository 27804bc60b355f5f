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
	/// Only the player entering teleports the player.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			RW_PlayerManager.Player.OnTeleporterEntered(this);
		}
	}
}
