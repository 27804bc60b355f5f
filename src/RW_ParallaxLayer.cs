/*
 * Moves a layer by a scaled share of camera motion to give a parallax effect.
 */
using UnityEngine;

public class RW_ParallaxLayer : MonoBehaviour
{
	public float xMoveScale;
	
	public float yMoveScale;
	
	public RW_ParallaxLayer()
	{
}

	public void CameraMoved(Vector3 diff)
	{
		// The layer shifts by (1 - scale) × diff. With scale 0.5 and diff.x 10, it moves +5. Scale
		// 1 keeps it fixed in the world, and scale 0 makes it follow the camera.
		Vector3 movement = new Vector3((xMoveScale - 1f) * diff.x, (yMoveScale - 1f) * diff.y, 0f);
		base.transform.position -= movement;
	}

	private void OnDrawGizmos()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box != null)
		{
			Gizmos.color = new Color(1f, 0f, 0f, 0.1f);
			Gizmos.DrawCube(box.bounds.center, box.size);
		}
	}

	private void OnDrawGizmosSelected()
	{
		this.OnDrawGizmos();
	}
}
