/*
 * Makes a box platform solid for the player only from one side. This is done by switching
 * Physics.IgnoreCollision each frame while the platform is visible. A timed disable can force
 * collisions off whatever side the player is on.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class RW_PlatformBoxCollider : MonoBehaviour
{
	/// <summary>
	/// Static, so it picks the test for every instance: a dot product against the platform's up
	/// axis, or a plain height check with ActivationOffset.
	/// </summary>
	private static bool useDotProductCollision = true;
	public bool DebugDrawPlayerLine;
	public Vector3 ActivationOffset;
	private float disabledTimePeriod;
	
	public RW_PlatformBoxCollider()
	{
	}

	private void Start()
	{
		// Starts disabled, so Update only runs after OnBecameVisible.
		base.enabled = false;
		this.disabledTimePeriod = 0f;
	}

	private void OnBecameInvisible()
	{
		base.enabled = false;
	}

	private void OnBecameVisible()
	{
		base.enabled = true;
	}

	private void Update()
	{
		bool active = false;
		if (useDotProductCollision)
		{
			Vector3 toPlayer = (RW_PlayerManager.Player.transform.position - collider.bounds.center);
			// Solid when the player is on the up-axis side of the box center, including exactly on
			// that plane. This works for tilted platforms too.
			active = (Vector3.Dot(base.transform.up, toPlayer) >= 0f);
		}
		else
		{
			float y = (collider.bounds.center + this.ActivationOffset).y;
			active = (RW_PlayerManager.Player.transform.position.y > y);
		}
		if (active)
		{
			if (RW_PlayerManager.Player.gameObject.activeInHierarchy)
			{
				Physics.IgnoreCollision(collider, RW_PlayerManager.Player.collider, false);
			}
			if (this.DebugDrawPlayerLine)
			{
				Debug.DrawLine(collider.bounds.center, RW_PlayerManager.Player.transform.position, Color.blue);
			}
		}
		else
		{
			if (RW_PlayerManager.Player.gameObject.activeInHierarchy)
			{
				Physics.IgnoreCollision(collider, RW_PlayerManager.Player.collider, true);
			}
			if (this.DebugDrawPlayerLine)
			{
				Debug.DrawLine(collider.bounds.center, RW_PlayerManager.Player.transform.position, Color.red);
			}
		}
		// Runs after the side test, so while the timer is above zero it overrides it. This call
		// skips the activeInHierarchy check used above.
		if (this.disabledTimePeriod > 0f)
		{
			this.disabledTimePeriod -= Time.deltaTime;
			Physics.IgnoreCollision(collider, RW_PlayerManager.Player.collider, true);
		}
	}

	public void DisableForTimePeriod(float timePeriod)
	{
		this.disabledTimePeriod = timePeriod;
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawRay(collider.bounds.center + this.ActivationOffset, Vector3.up);
		Gizmos.color = Color.red;
		Gizmos.DrawRay(collider.bounds.center + this.ActivationOffset, Vector3.forward);
		Gizmos.color = Color.blue;
		Gizmos.DrawRay(collider.bounds.center + this.ActivationOffset, Vector3.right);
	}

	private void OnDrawGizmosSelected()
	{
		this.OnDrawGizmos();
	}
}
