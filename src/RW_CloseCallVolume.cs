using UnityEngine;

// a trigger used for close calls with harmful entities like falling rocks
[RequireComponent(typeof(Collider))]
public class RW_CloseCallVolume : MonoBehaviour {
	
	// the amount of points to give the player if it's a close call
	public int CloseCallPoints = 50;
	
	// flag to see if the explosion pain hit the player
	private bool CloseCallOK = true;
	
	public void OnPlayerHitPainVolume() {
		CloseCallOK = false;
	}
	
	/// <summary>
	/// Any collider leaving the volume awards the points while CloseCallOK is still true; the other
	/// collider is not checked.
	/// </summary>
	public void OnTriggerExit(Collider otherCollider)
	{
		if(CloseCallOK) {
			RW_PlayerManager.Player.OnExplosionCloseCall(CloseCallPoints);
		}
	}
	
	void OnDrawGizmos()
	{
		Collider c = GetComponent<Collider>();
		
		Gizmos.color = new Color(1, 1, 0, c.enabled ? 0.4f : 0.2f);

		if (c is SphereCollider) {
			Gizmos.DrawSphere(c.bounds.center, (c as SphereCollider).radius);
		} else {
			Gizmos.DrawCube(c.bounds.center, c.bounds.size);
		}
	}
	
	void OnDrawGizmosSelected()
	{
		OnDrawGizmos();	
	}
}
