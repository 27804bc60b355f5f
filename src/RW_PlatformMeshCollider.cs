/*
 * Makes a mesh platform solid for the player only from above. At start it strips any triangles
 * from the collision mesh that don't face mostly upward. Each frame it then switches
 * Physics.IgnoreCollision on the player's height against the bounds center plus ActivationOffset,
 * with a timed override. When the debug flags are set, it also draws the collider's vertices,
 * edges and face normals.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshCollider))]
public class RW_PlatformMeshCollider : MonoBehaviour
{
	public bool DebugDrawCollision;
	
	public bool DebugDrawVertex;
	
	public bool DebugDrawPivotPoint;
	
	public Vector3 ActivationOffset;
	
	private MeshCollider meshCollider;
	
	private float disabledTimePeriod;

	public RW_PlatformMeshCollider()
	{
	}

	private void Start()
	{
		base.enabled = false;
		this.disabledTimePeriod = 0f;
		this.meshCollider = (base.collider as MeshCollider);
		MeshFilter filter = base.GetComponent<MeshFilter>();
		// The mesh is rebuilt only when the collider shares the render mesh. A collision mesh
		// assigned separately is left as it is.
		if (this.meshCollider != null && filter != null && this.meshCollider.sharedMesh == filter.sharedMesh)
		{
			// A triangle is kept only if its world-space normal's dot with up is above this value.
			float minUpDot = Mathf.Cos(45f);
			Mesh mesh = new Mesh();
			Vector3[] vertices = filter.sharedMesh.vertices;
			List<int> triangles = new List<int>(filter.sharedMesh.triangles);
			// Walks the index list backwards one triangle at a time, with i pointing at the last
			// of its three indices. Removing from the end means the triangles not yet visited keep
			// their positions.
			for (int i = triangles.Count - 1; i >= 0; i -= 3)
			{
				// The corners are moved into world space so the normal reflects the object's
				// rotation and scale.
				Vector3 corner0 = base.transform.TransformPoint(vertices[triangles[i - 2]]);
				Vector3 corner1 = base.transform.TransformPoint(vertices[triangles[i - 1]]);
				Vector3 corner2 = base.transform.TransformPoint(vertices[triangles[i]]);
				// The direction depends on the winding order of corner0, corner1 and corner2. A
				// triangle wound the other way gives a downward normal and is dropped.
				Vector3 faceNormal = Vector3.Cross(corner2 - corner1, corner0 - corner1).normalized;
				if (Vector3.Dot(faceNormal, Vector3.up) <= minUpDot)
				{
					// Removes the highest index first so that i - 1 and i - 2 still point at the
					// same entries.
					triangles.RemoveAt(i);
					triangles.RemoveAt(i - 1);
					triangles.RemoveAt(i - 2);
				}
			}
			// Every vertex is kept, including ones no surviving triangle uses. Only the index list
			// shrinks.
			mesh.vertices = vertices;
			mesh.triangles = triangles.ToArray();
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			// Only the collider gets the new mesh. The MeshFilter still renders the full original
			// mesh.
			this.meshCollider.sharedMesh = mesh;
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
		// Unlike the box platform, only the height test is used here.
		float y = (collider.bounds.center + this.ActivationOffset).y;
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
		// While the counter is zero or above, it counts down and forces collisions off. Because it
		// starts at 0, this also happens on the first frame Update runs.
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
			if (this.meshCollider != null)
			{
				Vector3[] vertices = this.meshCollider.sharedMesh.vertices;
				if (this.DebugDrawVertex)
				{
					for (int i = 0; i < this.meshCollider.sharedMesh.vertexCount; i++)
					{
						// Shades vertices from black at index 0 toward white at the last index, so
						// their order can be seen.
						float shade = (float)i / this.meshCollider.sharedMesh.vertexCount;
						Color vertexColor = new Color(shade, shade, shade);
						Vector3 worldVertex = base.transform.TransformPoint(vertices[i]);
						Debug.DrawRay(worldVertex, Vector3.up * 5f, vertexColor);
						Debug.DrawRay(worldVertex, Vector3.right * 5f, vertexColor);
						Debug.DrawRay(worldVertex, Vector3.forward * 5f, vertexColor);
					}
				}
				// Uses the same backward walk over triangles as Start, but here it only draws.
				List<int> triangles = new List<int>(this.meshCollider.sharedMesh.triangles);
				for (int j = triangles.Count - 1; j >= 0; j -= 3)
				{
					int vertexIndex0 = triangles[j - 2];
					int vertexIndex1 = triangles[j - 1];
					int vertexIndex2 = triangles[j];
					Vector3 corner0 = base.transform.TransformPoint(vertices[vertexIndex0]);
					Vector3 corner1 = base.transform.TransformPoint(vertices[vertexIndex1]);
					Vector3 corner2 = base.transform.TransformPoint(vertices[vertexIndex2]);
					Debug.DrawLine(corner0, corner1, color);
					Debug.DrawLine(corner0, corner2, color);
					Debug.DrawLine(corner1, corner2, color);
					Vector3 centroid = RW_Utility.CalcCentroid(corner0, corner1, corner2);
					Vector3 faceNormal = Vector3.Cross(corner2 - corner1, corner0 - corner1).normalized;
					Debug.DrawRay(centroid, faceNormal * 10f, color);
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
