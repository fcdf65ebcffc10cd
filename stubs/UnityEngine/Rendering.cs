// Stand-in for the Unity engine: Camera projection and state-only rendering types (Renderer, Material, Mesh, ...).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		[SerializeField] float aspectSet = -1f;
		[field: SerializeField] public float fov { get; set; } = 60f;
		[field: SerializeField] public float orthographicSize { get; set; } = 5f;
		[field: SerializeField] public bool orthographic { get; set; }
		[field: SerializeField] public int cullingMask { get; set; } = -1;
		[field: SerializeField] public float nearClipPlane { get; set; } = 0.3f;
		public float aspect { get { return aspectSet > 0f ? aspectSet : (float)Screen.width / Screen.height; } set { aspectSet = value; } }

		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
					if (c.tag == "MainCamera")
						return c;
				return null;
			}
		}

		internal static Camera[] allCameras
		{
			get
			{
				List<Camera> found = new List<Camera>();
				foreach (GameObject g in Engine.objects)
					foreach (Component c in g.comps)
						if (c is Camera cam && cam.enabled && !g.dead && g.activeInHierarchy)
							found.Add(cam);
				return found.ToArray();
			}
		}

		// Half the view's height and width at camera-space depth z.
		Vector2 HalfView(float z)
		{
			float h = orthographic ? orthographicSize : z * Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Vector2 half = HalfView(c.z);
			return new Vector3((0.5f + c.x / (2f * half.x)) * Screen.width, (0.5f + c.y / (2f * half.y)) * Screen.height, c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfView(position.z);
			Vector3 c = new Vector3((position.x / Screen.width - 0.5f) * 2f * half.x, (position.y / Screen.height - 0.5f) * 2f * half.y, position.z);
			return transform.position + transform.rotation * c;
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(near, orthographic ? transform.forward : near - transform.position);
		}
	}

	public class Renderer : Component
	{
		[SerializeField] Material shared;
		bool own;
		[field: SerializeField] public bool enabled { get; set; } = true;
		/// <summary>
		/// Unity's isVisible is true only while some camera renders the renderer, but this stub
		/// only checks that it is enabled and that its object is active in the hierarchy.
		/// </summary>
		public bool isVisible => enabled && gameObject.activeInHierarchy;
		public Material sharedMaterial { get { return shared; } set { shared = value; own = false; } }

		// Like Unity, the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!own)
				{
					shared = shared == null ? new Material() : new Material(shared);
					own = true;
				}
				return shared;
			}
			set { shared = value; own = true; }
		}

		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				Mesh m = f == null ? null : f.sharedMesh;
				return m == null ? new Bounds(transform.position, Vector3.zero) : Physics.WorldBounds(transform, m.bounds);
			}
		}
	}

	public sealed class MeshRenderer : Renderer { }
	public sealed class TrailRenderer : Renderer { }
	public sealed class ParticleRenderer : Renderer { }

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();

		public Material() { color = Color.white; }

		public Material(Material source)
		{
			name = source.name + " (Instance)";
			colors = new Dictionary<string, Color>(source.colors);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
			mainTexture = source.mainTexture;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get; set; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : new Color(0, 0, 0, 0);
		}
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName)
		{
			Vector2 v;
			return scales.TryGetValue(propertyName, out v) ? v : Vector2.one;
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public sealed class Texture2D : Texture { }

	public sealed class MovieTexture : Texture
	{
		float started = float.NegativeInfinity;
		public float duration { get; set; }
		public AudioClip audioClip { get; set; }
		/// <summary>
		/// Always true in this stub, while Unity's MovieTexture reports whether enough of the movie
		/// has loaded to play.
		/// </summary>
		public bool isReadyToPlay => true;
		public bool isPlaying => Time.realtimeSinceStartup - started < duration;
		public void Play() { started = Time.realtimeSinceStartup; }
		public void Stop() { started = float.NegativeInfinity; }
	}

	public sealed class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		public Mesh() { }
		public Bounds bounds { get; set; }
		/// <summary>
		/// Unity's mesh array getters return copies, but these stub properties, vertices included,
		/// hand back the stored arrays, so editing one changes the mesh itself.
		/// </summary>
		public Vector2[] uv { get; set; }
		public Color[] colors { get; set; }
		public int[] triangles { get; set; }
		public Vector3[] vertices { get { return verts; } set { verts = value; RecalculateBounds(); } }
		public void Clear()
		{
			verts = new Vector3[0];
			uv = null;
			colors = null;
			triangles = null;
			bounds = default(Bounds);
		}
		public void RecalculateBounds()
		{
			Bounds b = new Bounds(verts.Length > 0 ? verts[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 v in verts)
				b.Encapsulate(v);
			bounds = b;
		}
		/// <summary>
		/// Empty in this stub, while Unity recomputes the normals from the mesh's vertices and
		/// triangles.
		/// </summary>
		public void RecalculateNormals() { }
	}

	public sealed class MeshFilter : Component
	{
		[SerializeField] Mesh shared;
		bool own;
		public Mesh sharedMesh { get { return shared; } set { shared = value; own = false; } }

		// Like Unity, the first read gives this filter its own copy of the shared mesh.
		public Mesh mesh
		{
			get
			{
				if (!own)
				{
					Mesh m = new Mesh();
					if (shared != null)
					{
						m.name = shared.name + " Instance";
						m.vertices = (Vector3[])shared.vertices.Clone();
						m.uv = shared.uv;
						m.colors = shared.colors;
						m.triangles = shared.triangles;
						m.bounds = shared.bounds;
					}
					shared = m;
					own = true;
				}
				return shared;
			}
			set { shared = value; own = true; }
		}
	}

	public sealed class Font : Object { }

	public sealed class TextMesh : Component
	{
		[field: SerializeField] public string text { get; set; }
		[field: SerializeField] public Font font { get; set; }
	}

	public sealed class RenderSettings : Object
	{
		public static bool fog { get; set; }
	}

	public class ParticleEmitter : Component
	{
		[field: SerializeField] public bool emit { get; set; } = true;
		/// <summary>
		/// Does nothing here, while Unity's legacy emitter removes all of its live particles.
		/// </summary>
		public void ClearParticles() { }
	}

	public class Collider : Component
	{
		[field: SerializeField] public bool enabled { get; set; } = true;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public sealed class BoxCollider : Collider
	{
		[field: SerializeField] public Vector3 center { get; set; }
		[field: SerializeField] public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds => Physics.WorldBounds(transform, new Bounds(center, size));
	}

	public class Physics
	{
		// World-space box around a transform's local bounds.
		internal static Bounds WorldBounds(Transform t, Bounds local)
		{
			Bounds b = new Bounds(t.TransformPoint(local.min), Vector3.zero);
			Vector3 lo = local.min, hi = local.max;
			for (int i = 0; i < 8; i++)
				b.Encapsulate(t.TransformPoint(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z)));
			return b;
		}

		/// <summary>
		/// Unity's overload without a layer mask uses the default raycast layers and skips Ignore
		/// Raycast, but this stub passes -1 and so tests every layer.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) =>
			Raycast(new Ray(origin, direction), out hitInfo, distance, -1);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			float best = distance;
			bool hit = false;
			foreach (GameObject g in Engine.objects)
			{
				if (g.dead || !g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0)
					continue;
				foreach (Component c in g.comps)
				{
					float d;
					// Hits are tested against each collider's world-aligned bounds box, unlike
					// Unity, which tests the collider's own shape, so a rotated box is hit across
					// its larger enclosing box.
					if (c is Collider col && col.enabled && col.bounds.IntersectRay(ray, out d) && d <= best)
					{
						best = d;
						hit = true;
						hitInfo = new RaycastHit { point = ray.GetPoint(d), collider = col };
					}
				}
			}
			return hit;
		}
	}
}
