using UnityEngine;

/// <summary>
/// A trigger volume that changes how RW_PlayerCamera follows the player while the player is
/// inside: an extra offset eased in at its own speed, an optional stop, and an optional floor.
/// </summary>
public class RW_CameraInfluence : MonoBehaviour
{
	/// <summary>
	/// The camera stops following and holds where the player was (once grounded) on entering.
	/// </summary>
	public bool StopCamera;
	
	/// <summary>
	/// The camera's y is kept at or above MinY.
	/// </summary>
	public bool SetMinY;
	public float MinY;
	
	/// <summary>
	/// Added to the camera's own offset while inside.
	/// </summary>
	public Vector2 InfluenceOffset;
	
	/// <summary>
	/// Easing speed toward the offset (the camera's fraction a second; 1 is the camera's default).
	/// </summary>
	public float InfluenceLerpSpeed = 1.0f;
	
	public void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player") && RW_PlayerCamera.PlayerCamera != null)
		{
			RW_PlayerCamera.PlayerCamera.SetInfluence(this);
		}
	}
	
	public void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Player") && RW_PlayerCamera.PlayerCamera != null)
		{
			RW_PlayerCamera.PlayerCamera.ClearInfluence(this);
		}
	}
}
