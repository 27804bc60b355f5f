// Stand-in for Unity's physics (UnityEngine.Physics, colliders, CharacterController, layers): axis-aligned boxes only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	public struct LayerMask
	{
		public int value;

		// Layers 0-4 are the engine's own; the rest are the names the game uses.
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "",
			"Platforms", "Player", "PlayerTriggers", "GlobalTriggers", "DestructibleWalls", "Explosives", "Projectiles" };

		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
		}

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public class Collider : Component
	{
		static int nextId;
		internal readonly int id = ++nextId;

		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		static Collider()
		{
			Engine.perFrame.Add(Physics.Step);
		}


		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
		internal virtual Vector3 LocalSize { get { return Vector3.one; } }

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale, size = LocalSize;
				// The box is never rotated: its size is the scaled local size laid on the world
				// axes, while Unity's bounds enclose the collider as turned by its transform.
				return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)));
			}
		}

		internal bool Live
		{
			get { return !destroyed && enabled && go != null && go.inScene && go.activeInHierarchy; }
		}

		/// <summary>The enabled colliders on the scene's active objects.</summary>
		internal static List<Collider> InScene()
		{
			return Engine.ActiveObjects().SelectMany(g => g.components).OfType<Collider>().Where(c => !c.destroyed && c.enabled).ToList();
		}

		/// <summary>Moving colliders: Unity reports trigger pairs only when one side has one of these.</summary>
		internal bool IsMover
		{
			get { return this is CharacterController || GetComponent<Rigidbody>() != null; }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return size; } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		internal override Vector3 LocalCenter { get { return center; } }
		/// <summary>
		/// A sphere is handled as the cube around it, so its corners block moves and take ray hits
		/// where Unity's sphere would not.
		/// </summary>
		internal override Vector3 LocalSize { get { return Vector3.one * (radius * 2f); } }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }

		internal override Vector3 LocalCenter { get { return sharedMesh != null ? sharedMesh.bounds.center : Vector3.zero; } }
		/// <summary>
		/// Only the box around the mesh is used, where Unity tests against the mesh itself.
		/// </summary>
		internal override Vector3 LocalSize { get { return sharedMesh != null ? sharedMesh.bounds.size : Vector3.one; } }
	}

	/// <summary>
	/// This is empty here. Unlike Unity's, it applies no gravity, forces or velocity; it only makes
	/// the colliders on its object count as movers for triggers.
	/// </summary>
	public class Rigidbody : Component
	{
	}

	public struct RaycastHit
	{
		internal float distance;

		public Vector3 point { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class ControllerColliderHit
	{
		public Collider collider { get; internal set; }
		public Vector3 moveDirection { get; internal set; }
	}

	public class CharacterController : Collider
	{
		public float height { get; set; } = 2f;
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; }
		public bool isGrounded { get; private set; }
		public Vector3 velocity { get; private set; }

		internal override Vector3 LocalCenter { get { return center; } }
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f); } }

		/// <summary>Moves axis by axis (y, x, z), each stopped where it would first enter a solid collider.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			var hits = new List<ControllerColliderHit>();
			CollisionFlags flags = CollisionFlags.None;
			Bounds box = bounds;
			Vector3 moved = Vector3.zero;
			List<Collider> inScene = InScene();
			var solids = inScene.Where(c => c != this && c.go != go && !c.isTrigger && !Physics.Ignored(this, c)).ToList();
			// Unity's controller sweeps a capsule, slides along slopes and climbs steps. Here a
			// box moves one axis at a time and simply stops at the first face, with no sliding or
			// stepping.
			foreach (int axis in new[] { 1, 0, 2 })
			{
				float d = Get(motion, axis);
				if (d == 0f)
					continue;
				Bounds from = box;
				from.center += moved;
				Bounds to = from;
				to.center = Set(to.center, axis, Get(to.center, axis) + d);
				// Each collider the move would newly enter stops it at its face; the nearest stop wins.
				var stops = new List<(Collider c, float at)>();
				foreach (Collider c in solids)
				{
					Bounds other = c.bounds;
					if (!Physics.Overlaps(from, other) && Physics.Overlaps(to, other))
						stops.Add((c, d > 0f ? Math.Max(0f, Get(other.min, axis) - Get(from.max, axis)) : Math.Min(0f, Get(other.max, axis) - Get(from.min, axis))));
				}
				if (stops.Count > 0)
				{
					d = d > 0f ? stops.Min(x => x.at) : stops.Max(x => x.at);
					flags |= axis != 1 ? CollisionFlags.Sides : motion.y > 0f ? CollisionFlags.Above : CollisionFlags.Below;
					foreach (var stop in stops.Where(x => Math.Abs(x.at - d) < 1e-4f))
						hits.Add(new ControllerColliderHit { collider = stop.c, moveDirection = motion.normalized });
				}
				moved = Set(moved, axis, d);
			}
			transform.position += moved;
			isGrounded = (flags & CollisionFlags.Below) != 0;
			velocity = Time.deltaTime > 0f ? moved / Time.deltaTime : Vector3.zero;
			foreach (ControllerColliderHit hit in hits)
				Engine.Send(go, "OnControllerColliderHit", hit);
			Physics.UpdateTriggers(this, inScene);
			return flags;
		}

		static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

		static Vector3 Set(Vector3 v, int axis, float value)
		{
			if (axis == 0) v.x = value; else if (axis == 1) v.y = value; else v.z = value;
			return v;
		}
	}

	public static class Physics
	{
		const int DefaultRaycastLayers = ~4;
		static readonly HashSet<(int, int)> ignoredPairs = new HashSet<(int, int)>();
		static readonly bool[,] ignoredLayers = new bool[32, 32];
		// Trigger pairs now touching (lower collider id first), with the frame they were last seen.
		static readonly Dictionary<(Collider, Collider), int> touching = new Dictionary<(Collider, Collider), int>();

		/// <summary>Forgets ignored pairs and layers and touching triggers (a fresh start of the host).</summary>
		internal static void Reset()
		{
			ignoredPairs.Clear();
			Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
			touching.Clear();
		}

		static (int, int) Key(Collider a, Collider b) { return a.id < b.id ? (a.id, b.id) : (b.id, a.id); }

		public static void IgnoreCollision(Collider a, Collider b, bool ignore)
		{
			if (a == null || b == null)
				return;
			if (ignore)
				ignoredPairs.Add(Key(a, b));
			else
				ignoredPairs.Remove(Key(a, b));
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			if (layer1 < 0 || layer2 < 0 || layer1 > 31 || layer2 > 31)
				return;
			ignoredLayers[layer1, layer2] = ignore;
			ignoredLayers[layer2, layer1] = ignore;
		}

		internal static bool Ignored(Collider a, Collider b)
		{
			return ignoredLayers[a.go.layer & 31, b.go.layer & 31] || ignoredPairs.Contains(Key(a, b));
		}

		/// <summary>True when the boxes overlap by more than a hair on every axis (touching is not overlapping).</summary>
		internal static bool Overlaps(Bounds a, Bounds b)
		{
			const float eps = 1e-4f;
			Vector3 lo = Max(a.min, b.min), hi = Min(a.max, b.max);
			return hi.x - lo.x > eps && hi.y - lo.y > eps && hi.z - lo.z > eps;
		}

		static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
		static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			return Raycast(origin, direction, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(origin, direction, distance, layerMask);
			hitInfo = hits.FirstOrDefault();
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			return RaycastAll(ray.origin, ray.direction, distance, layerMask);
		}

		/// <summary>Every live collider on the mask the ray enters within the distance, nearest first;
		/// one the ray starts inside is not hit.</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			Vector3 dir = direction.normalized;
			var hits = new List<RaycastHit>();
			if (dir == Vector3.zero)
				return hits.ToArray();
			foreach (Collider c in Collider.InScene().Where(c => (layerMask & (1 << c.go.layer)) != 0))
			{
				Bounds b = c.bounds;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				bool entered = false;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
					float d = axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z;
					float lo = axis == 0 ? b.min.x : axis == 1 ? b.min.y : b.min.z;
					float hi = axis == 0 ? b.max.x : axis == 1 ? b.max.y : b.max.z;
					if (Math.Abs(d) < 1e-9f)
					{
						miss = o < lo || o > hi;
						continue;
					}
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (t1 > t2)
						(t1, t2) = (t2, t1);
					enter = Math.Max(enter, t1);
					entered = true;
					exit = Math.Min(exit, t2);
				}
				if (miss || !entered || enter < 0f || enter > exit || enter > distance)
					continue;
				hits.Add(new RaycastHit { collider = c, distance = enter, point = origin + dir * enter });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		/// <summary>Live colliders on the mask whose box the sphere reaches.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			return Collider.InScene().Where(c => (layerMask & (1 << c.go.layer)) != 0).Where(c =>
			{
				Bounds b = c.bounds;
				Vector3 nearest = Min(Max(position, b.min), b.max);
				return (nearest - position).sqrMagnitude <= radius * radius;
			}).ToArray();
		}

		/// <summary>OnTriggerEnter/Stay/Exit for the pairs of a moving collider (a CharacterController or
		/// one with a Rigidbody) and any other collider, when one of the two is a trigger.</summary>
		internal static void UpdateTriggers(Collider mover, List<Collider> inScene)
		{
			if (!mover.Live)
				return;
			Bounds box = mover.bounds;
			foreach (Collider other in inScene)
			{
				if (other == mover || other.go == mover.go || !other.Live || !(mover.isTrigger || other.isTrigger) || Ignored(mover, other))
					continue;
				var key = mover.id < other.id ? (mover, other) : (other, mover);
				bool inside = box.Intersects(other.bounds);
				if (touching.TryGetValue(key, out int frame))
				{
					if (!inside)
					{
						touching.Remove(key);
						SendPair("OnTriggerExit", mover, other);
					}
					else if (frame != Time.frameCount)
					{
						touching[key] = Time.frameCount;
						SendPair("OnTriggerStay", mover, other);
					}
				}
				else if (inside)
				{
					touching[key] = Time.frameCount;
					SendPair("OnTriggerEnter", mover, other);
				}
			}
		}

		static void SendPair(string message, Collider a, Collider b)
		{
			if (a.Live && b.Live)
				Engine.Send(b.go, message, a);
			if (a.Live && b.Live)
				Engine.Send(a.go, message, b);
		}

		internal static void Step()
		{
			List<Collider> inScene = Collider.InScene();
			foreach (Collider c in inScene.Where(c => c.IsMover))
				UpdateTriggers(c, inScene);
			// Pairs whose side went away (destroyed, disabled, left the scene, ignored) end without a message, as in Unity 4.
			var live = new HashSet<Collider>(inScene.Where(c => c.Live));
			foreach (var key in touching.Keys.Where(k => !live.Contains(k.Item1) || !live.Contains(k.Item2) || Ignored(k.Item1, k.Item2)).ToList())
				touching.Remove(key);
		}
	}

	public partial class Component
	{
		public Collider collider { get { return GetComponent<Collider>(); } }
	}

	public partial class GameObject
	{
		public Collider collider { get { return GetComponent<Collider>(); } }
	}
}
