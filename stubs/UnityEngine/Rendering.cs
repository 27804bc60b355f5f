// Stand-in for Unity's rendering (Camera, Renderer and its kinds, Mesh, Material, Shader, Texture, ParticleSystem):
// nothing is drawn; cameras convert points, renderers have bounds and hear when they enter or leave the main camera's view.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>Components of a kind on the scene's active objects, for the per-frame steps.</summary>
	static class SceneParts
	{
		internal static List<T> Active<T>() where T : Component
		{
			return Engine.ActiveObjects().SelectMany(g => g.components).OfType<T>().Where(c => !c.destroyed).ToList();
		}

		/// <summary>Whether a part seen now was not seen by the step of the frame before (it has just come alive).</summary>
		internal static bool JustSeen(ref int lastFrame)
		{
			bool fresh = lastFrame != Time.frameCount - 1;
			lastFrame = Time.frameCount;
			return fresh;
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		internal Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
		}

		/// <summary>Takes a PNG or JPEG file's bytes (nothing is decoded); false for other data.</summary>
		public bool LoadImage(byte[] data)
		{
			return data != null && data.Length > 8 && ((data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G') || (data[0] == 0xFF && data[1] == 0xD8));
		}
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			if (!found.TryGetValue(name, out Shader shader))
				found[name] = shader = new Shader { name = name };
			return shader;
		}
	}

	public class Material : Object
	{
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }

		internal Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Bounds bounds { get; set; }
		public int vertexCount { get { return vertices.Length; } }

		public void RecalculateNormals()
		{
		}

		public void RecalculateBounds()
		{
			if (vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			var b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices)
				b.Encapsulate(new Bounds(v, Vector3.zero));
			bounds = b;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	public class Renderer : Component
	{
		int seenFrame = -1;

		public bool enabled { get; set; } = true;
		bool isVisible;

		static Renderer()
		{
			Engine.perFrame.Add(Step);
		}

		public Material material { get; set; }

		/// <summary>The mesh's box when there is one, else a unit box, through the transform's position and scale.</summary>
		public virtual Bounds bounds
		{
			get
			{
				Mesh mesh = GetComponent<MeshFilter>()?.sharedMesh;
				Bounds local = mesh != null && mesh.bounds.size != Vector3.zero ? mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
				Vector3 s = transform.lossyScale, size = local.size;
				return new Bounds(transform.TransformPoint(local.center), new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)));
			}
		}

		/// <summary>OnBecameVisible/OnBecameInvisible as each enabled renderer enters or leaves the main camera's view.</summary>
		static void Step()
		{
			Camera cam = Camera.main;
			foreach (Renderer r in SceneParts.Active<Renderer>())
			{
				if (SceneParts.JustSeen(ref r.seenFrame))
					r.isVisible = false;
				bool visible = r.enabled && cam != null && cam.Sees(r.bounds);
				if (visible == r.isVisible)
					continue;
				r.isVisible = visible;
				Engine.Send(r.go, visible ? "OnBecameVisible" : "OnBecameInvisible", null);
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public bool isOrthoGraphic
		{
			get { return orthographic; }
			set { orthographic = value; }
		}

		/// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
		public static Camera main
		{
			get
			{
				return Engine.ActiveObjects().Where(g => g.CompareTag("MainCamera"))
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		public float pixelWidth { get { return Screen.width * rect.width; } }
		public float pixelHeight { get { return Screen.height * rect.height; } }
		public float aspect { get { return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; } }

		/// <summary>Half the view's height at a distance in front of the camera.</summary>
		float HalfHeight(float distance)
		{
			return orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = transform.InverseTransformDirection(position - transform.position);
			float h = HalfHeight(local.z);
			if (h == 0f)
				return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(0.5f + local.x / (2f * h * aspect), 0.5f + local.y / (2f * h), local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			var local = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + transform.TransformDirection(local);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3((position.x - rect.x * Screen.width) / pixelWidth, (position.y - rect.y * Screen.height) / pixelHeight, position.z);
		}

		/// <summary>Whether a box reaches into the view (between the clip planes), judged at the box's depth.</summary>
		internal bool Sees(Bounds b)
		{
			Vector3 local = transform.InverseTransformDirection(b.center - transform.position);
			float dz = Math.Abs(b.extents.z);
			if (local.z + dz < nearClipPlane || local.z - dz > farClipPlane)
				return false;
			float h = HalfHeight(Math.Max(local.z, nearClipPlane));
			return Math.Abs(local.x) <= h * aspect + Math.Abs(b.extents.x) && Math.Abs(local.y) <= h + Math.Abs(b.extents.y);
		}
	}

	/// <summary>Keeps its play state: playing from activation (playOnAwake) until stopped or, when not
	/// looping, for its duration; alive while playing and for a particle's lifetime after.</summary>
	public class ParticleSystem : Component
	{
		float playedFor;
		float aliveUntil = float.NegativeInfinity;
		int seenFrame = -1;

		public bool playOnAwake { get; set; } = true;
		public bool loop { get; set; } = true;
		public float duration { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public bool isPlaying { get; private set; }

		static ParticleSystem()
		{
			Engine.perFrame.Add(Step);
		}

		public void Play()
		{
			if (!isPlaying)
				playedFor = 0f;
			isPlaying = true;
		}

		public void Stop()
		{
			if (isPlaying)
				aliveUntil = Time.time + startLifetime;
			isPlaying = false;
		}

		public void Emit(int count)
		{
			if (count > 0)
				aliveUntil = Math.Max(aliveUntil, Time.time + startLifetime);
		}

		public bool IsAlive()
		{
			return isPlaying || Time.time < aliveUntil;
		}

		static void Step()
		{
			foreach (ParticleSystem p in SceneParts.Active<ParticleSystem>())
			{
				if (SceneParts.JustSeen(ref p.seenFrame) && p.playOnAwake)
					p.Play();
				if (!p.isPlaying)
					continue;
				p.playedFor += Time.deltaTime;
				if (!p.loop && p.playedFor >= p.duration)
					p.Stop();
			}
		}
	}

	public partial class Component
	{
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}
}
