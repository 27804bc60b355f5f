using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshCollider))]
public class RW_PlatformMeshCollider : MonoBehaviour
{
	public bool DebugDrawCollision;
	
	public bool DebugDrawVertex;
	
	public bool DebugDrawPivotPoint;
	
	public Vector3 ActivationOffset;
	
	private MeshCollider MC;
	
	private float disabledTimePeriod;

	public RW_PlatformMeshCollider()
	{
	}

	/// <summary>
	/// Disabled until visible, as with the box variant.
	/// </summary>
	private void Start()
	{
		base.enabled = false;
		this.disabledTimePeriod = 0f;
		this.MC = (base.collider as MeshCollider);
		MeshFilter filter = base.GetComponent<MeshFilter>();
		// The mesh is rebuilt only when the collider shares the renderer's mesh. A new Mesh is
		// assigned, so the shared asset is left unmodified.
		if (this.MC != null && filter != null && this.MC.sharedMesh == filter.sharedMesh)
		{
			// Mathf.Cos takes radians, so this is cos(45 rad), about 0.525. That keeps faces whose
			// world normal lies within about 58 degrees of up.
			float num = Mathf.Cos(45f);
			Mesh mesh = new Mesh();
			Vector3[] vertices = filter.sharedMesh.vertices;
			List<int> list = new List<int>(filter.sharedMesh.triangles);
			// Walks the triangles backwards in steps of 3, so RemoveAt never shifts indices that
			// have not been visited yet.
			for (int i = list.Count - 1; i >= 0; i -= 3)
			{
				// Uses world space, so the object's rotation decides which faces count as upward.
				Vector3 lhs = base.transform.TransformPoint(vertices[list[i - 2]]);
				Vector3 b = base.transform.TransformPoint(vertices[list[i - 1]]);
				Vector3 rhs = base.transform.TransformPoint(vertices[list[i]]);
				// This cross-product order gives the face normal for the mesh's winding; swapping
				// the operands flips every normal and would keep the downward faces.
				Vector3 normalized = Vector3.Cross(rhs - b, lhs - b).normalized;
				if (Vector3.Dot(normalized, Vector3.up) <= num)
				{
					list.RemoveAt(i);
					list.RemoveAt(i - 1);
					list.RemoveAt(i - 2);
				}
			}
			// The full vertex array is kept and only the index list shrinks, so vertex indices
			// stay valid.
			mesh.vertices = vertices;
			mesh.triangles = list.ToArray();
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			this.MC.sharedMesh = mesh;
		}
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
		Color color = Color.blue;
		float y = (collider.bounds.center + this.ActivationOffset).y;
		// A single height test against the offset bounds centre decides whether the player
		// collides, for every face at once.
		if (RW_PlayerManager.Player.transform.position.y > y)
		{
			if (RW_PlayerManager.Player.gameObject.activeInHierarchy)
			{
				Physics.IgnoreCollision(collider, RW_PlayerManager.Player.collider, false);
			}
			color = Color.red;
		}
		else
		{
			if (RW_PlayerManager.Player.gameObject.activeInHierarchy)
			{
				Physics.IgnoreCollision(collider, RW_PlayerManager.Player.collider, true);
			}
			color = Color.blue;
		}
		// Runs after the height test, so the timed disable overrides it.
		if (this.disabledTimePeriod >= 0f)
		{
			this.disabledTimePeriod -= Time.deltaTime;
			if (RW_PlayerManager.Player.gameObject.activeInHierarchy)
			{
				Physics.IgnoreCollision(collider, RW_PlayerManager.Player.collider, true);
			}
		}
		if (this.DebugDrawCollision)
		{
			if (this.DebugDrawPivotPoint)
			{
				Debug.DrawRay(collider.bounds.center + this.ActivationOffset, Vector3.up * 10f, Color.green);
				Debug.DrawRay(collider.bounds.center + this.ActivationOffset, Vector3.right * 10f, Color.red);
				Debug.DrawRay(collider.bounds.center + this.ActivationOffset, Vector3.forward * 10f, Color.blue);
			}
			if (this.MC != null)
			{
				Vector3[] vertices = this.MC.sharedMesh.vertices;
				if (this.DebugDrawVertex)
				{
					for (int i = 0; i < this.MC.sharedMesh.vertexCount; i++)
					{
						// Vertices are shaded from black to white by index, so their order is
						// visible when debugging.
						float num = (float)i / (float)this.MC.sharedMesh.vertexCount;
						Color color2 = new Color(num, num, num);
						Vector3 vector = base.transform.TransformPoint(vertices[i]);
						Debug.DrawRay(vector, Vector3.up * 5f, color2);
						Debug.DrawRay(vector, Vector3.right * 5f, color2);
						Debug.DrawRay(vector, Vector3.forward * 5f, color2);
					}
				}
				List<int> list = new List<int>(this.MC.sharedMesh.triangles);
				for (int j = list.Count - 1; j >= 0; j -= 3)
				{
					int index = list[j - 2];
					int index2 = list[j - 1];
					int index3 = list[j];
					Vector3 start = base.transform.TransformPoint(vertices[index]);
					Vector3 end = base.transform.TransformPoint(vertices[index2]);
					Vector3 end2 = base.transform.TransformPoint(vertices[index3]);
					Debug.DrawLine(start, end, color);
					Debug.DrawLine(start, end2, color);
					Debug.DrawLine(end, end2, color);
					Vector3 start2 = RW_Utility.CalcCentroid(start, end, end2);
					// The same cross order as in Start, so the drawn normals match the faces that
					// were kept.
					Vector3 normalized = Vector3.Cross(end2 - end, start - end).normalized;
					Debug.DrawRay(start2, normalized * 10f, color);
				}
			}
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
