// Stand-in for Unity's built-in components (UnityEngine): camera, colliders and the ray test, character controller,
// renderer, materials, textures, meshes, text mesh, animation, audio and movie texture. No rendering, no physics
// beyond the ray test.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public bool orthographic; // a GUI camera: orthographicSize is half the screen's height in world units
		public float orthographicSize = 5;

		Vector3 Direction(float sx, float sy)
		{
			float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float w = h * Screen.width / Screen.height;
			float nx = (sx / Screen.width) * 2 - 1, ny = (sy / Screen.height) * 2 - 1;
			return transform.rotation * new Vector3(nx * w, ny * h, 1);
		}
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(transform.position, Direction(p.x, p.y)); }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			if (orthographic)
			{
				float nx = (p.x / Screen.width) * 2 - 1, ny = (p.y / Screen.height) * 2 - 1;
				return transform.position + transform.rotation * new Vector3(nx * orthographicSize * Screen.width / Screen.height, ny * orthographicSize, p.z);
			}
			return transform.position + Direction(p.x, p.y) * p.z;
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			if (orthographic)
			{
				float oh = orthographicSize, ow = oh * Screen.width / Screen.height;
				return new Vector3((l.x / ow + 1) / 2 * Screen.width, (l.y / oh + 1) / 2 * Screen.height, l.z);
			}
			float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float w = h * Screen.width / Screen.height;
			if (Math.Abs(l.z) < 1e-5f) l.z = 1e-5f;
			return new Vector3((l.x / l.z / w + 1) / 2 * Screen.width, (l.y / l.z / h + 1) / 2 * Screen.height, l.z);
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public abstract class Collider : Component
	{
		bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		internal abstract Bounds LocalBox();
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Bounds LocalBox() { return new Bounds(center, size); }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		internal override Bounds LocalBox() { return sharedMesh == null ? new Bounds(Vector3.zero, Vector3.one) : sharedMesh.bounds; }
	}

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class CharacterController : Collider
	{
		public float radius = 0.3f;
		public float height = 1;
		public Vector3 center;
		/// <summary>
		/// This is always None here, whereas Unity reports which sides touched something during the
		/// last Move.
		/// </summary>
		public CollisionFlags collisionFlags { get { return CollisionFlags.None; } }
		internal override Bounds LocalBox() { return new Bounds(center, new Vector3(radius * 2, height, radius * 2)); }
		/// <summary>
		/// Moves by the whole motion with no collision or sliding and returns None, whereas Unity's
		/// version stops at colliders and returns the sides it hit.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position = transform.position + motion;
			return CollisionFlags.None;
		}
	}

	public static class Physics
	{
		// The nearest enabled collider of an active object along the ray, each tested as a box in its own space.
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float best = distance;
			foreach (GameObject go in Engine.Objects)
			{
				if (!go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0) continue;
				foreach (Component c in go.m_Components)
				{
					Collider col = c as Collider;
					if (col == null || !col.enabled) continue;
					Matrix4x4 toLocal = go.transform.worldToLocalMatrix;
					Vector3 o = toLocal.MultiplyPoint(ray.origin), d = toLocal.MultiplyVector(ray.direction);
					Bounds b = col.LocalBox();
					float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
					bool miss = false;
					for (int i = 0; i < 3 && !miss; i++)
					{
						float oi = i == 0 ? o.x : (i == 1 ? o.y : o.z), di = i == 0 ? d.x : (i == 1 ? d.y : d.z);
						float lo = i == 0 ? b.min.x : (i == 1 ? b.min.y : b.min.z), hi = i == 0 ? b.max.x : (i == 1 ? b.max.y : b.max.z);
						if (Math.Abs(di) < 1e-9f) { if (oi < lo || oi > hi) miss = true; continue; }
						float a = (lo - oi) / di, z = (hi - oi) / di;
						if (a > z) { float s = a; a = z; z = s; }
						t0 = Math.Max(t0, a); t1 = Math.Min(t1, z);
						if (t0 > t1) miss = true;
					}
					if (miss || t1 < 0) continue;
					Vector3 p = go.transform.localToWorldMatrix.MultiplyPoint(o + d * Math.Max(t0, 0));
					float dist = (p - ray.origin).magnitude;
					if (dist < best)
					{
						best = dist;
						hit.point = p;
						hit.distance = dist;
						hit.collider = col;
					}
				}
			}
			return hit.collider != null;
		}
	}

	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material[] m_Materials = new Material[1];
		[NonSerialized] bool m_Instanced;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material sharedMaterial { get { return m_Materials.Length > 0 ? m_Materials[0] : null; } set { m_Materials[0] = value; m_Instanced = false; } }
		public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); } }
		public Material material
		{
			get
			{
				if (!m_Instanced)
				{
					m_Materials[0] = m_Materials[0] == null ? new Material() : new Material(m_Materials[0]);
					m_Instanced = true;
				}
				return m_Materials[0];
			}
			set { m_Materials[0] = value; m_Instanced = true; }
		}
	}

	public class Texture : Object
	{
		public Texture() { }
		public Texture(string name) { this.name = name; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { name = "Texture " + width + "x" + height; }
		public Texture2D(string name) : base(name) { }
		/// <summary>
		/// Neither of these keeps pixels here, whereas Unity stores them and uploads them.
		/// </summary>
		public void SetPixel(int x, int y, Color c) { }
		public void Apply() { }
	}

	public class MovieTexture : Texture
	{
		public float duration;
		float m_Start = -1;
		public MovieTexture(string name, float duration) : base(name) { this.duration = duration; }
		public void Play() { m_Start = Time.time; }
		public void Stop() { m_Start = -1; }
		public bool isPlaying { get { return m_Start >= 0 && Time.time - m_Start < duration; } }
	}

	public class Material : Object
	{
		public Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		public Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		public Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		public Material() { name = "Material"; }
		public Material(string name) { this.name = name; }
		public Material(Material m)
		{
			name = m.name;
			m_Textures = new Dictionary<string, Texture>(m.m_Textures);
			m_Offsets = new Dictionary<string, Vector2>(m.m_Offsets);
			m_Colors = new Dictionary<string, Color>(m.m_Colors);
		}
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string prop, Texture t) { m_Textures[prop] = t; }
		public Texture GetTexture(string prop) { Texture t; return m_Textures.TryGetValue(prop, out t) ? t : null; }
		public void SetTextureOffset(string prop, Vector2 o) { m_Offsets[prop] = o; }
		public void SetColor(string prop, Color c) { m_Colors[prop] = c; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Mesh() { name = "Mesh"; }
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
		public void RecalculateBounds() { }
		/// <summary>
		/// Does nothing here, since no normals are kept; bounds, by contrast, are worked out from
		/// the vertices on every read.
		/// </summary>
		public void RecalculateNormals() { }
		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0) return new Bounds();
				Vector3 lo = vertices[0], hi = vertices[0];
				foreach (Vector3 v in vertices)
				{
					lo = new Vector3(Math.Min(lo.x, v.x), Math.Min(lo.y, v.y), Math.Min(lo.z, v.z));
					hi = new Vector3(Math.Max(hi.x, v.x), Math.Max(hi.y, v.y), Math.Max(hi.z, v.z));
				}
				return new Bounds((lo + hi) / 2, hi - lo);
			}
		}
		/// <summary>
		/// mergeSubMeshes is ignored, so all triangles go into one list, whereas Unity keeps one
		/// submesh per entry when it is false.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> v = new List<Vector3>();
			List<int> t = new List<int>();
			List<Vector2> u = new List<Vector2>();
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null) continue;
				int first = v.Count;
				foreach (Vector3 p in ci.mesh.vertices) v.Add(useMatrices ? ci.transform.MultiplyPoint(p) : p);
				foreach (int i in ci.mesh.triangles) t.Add(first + i);
				u.AddRange(ci.mesh.uv);
			}
			vertices = v.ToArray();
			triangles = t.ToArray();
			uv = u.ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh
		{
			get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public enum PlayMode { StopSameLayer, StopAll }

	public class AnimationEvent
	{
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public List<AnimationEvent> m_Events = new List<AnimationEvent>();
		public float length; // a clip given a length plays once, then stops; without one it plays until stopped
		public AnimationClip(string name) { this.name = name; }
		public void AddEvent(AnimationEvent e) { m_Events.Add(e); }
	}

	[Serializable]
	public class AnimationState
	{
		public string name;
		public float speed = 1;
		public AnimationClip clip;
		internal bool m_Playing;
		internal float m_Start;
		internal bool Playing { get { return m_Playing && (clip == null || clip.length <= 0 || Time.time - m_Start < clip.length); } }
		internal bool m_EventsDue;
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();

		public void AddClip(AnimationClip clip, string name)
		{
			AnimationState s = new AnimationState();
			s.name = name;
			s.clip = clip;
			m_States.Add(s);
		}
		public AnimationState this[string name]
		{
			get { foreach (AnimationState s in m_States) if (s.name == name) return s; return null; }
		}
		public IEnumerator GetEnumerator() { return m_States.GetEnumerator(); }
		public bool isPlaying { get { foreach (AnimationState s in m_States) if (s.Playing) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.Playing; }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		/// <summary>
		/// mode is ignored: every other state stops whatever its layer, unlike Unity's
		/// StopSameLayer.
		/// </summary>
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState o in m_States) o.m_Playing = false;
			s.m_Playing = true;
			s.m_Start = Time.time;
			s.m_EventsDue = s.clip != null;
			return true;
		}
		// As in Unity, a clip's events are sent in the animation update after the scripts' Update, not inside Play.
		internal void SendEvents()
		{
			foreach (AnimationState s in m_States.ToArray())
			{
				if (!s.m_EventsDue) continue;
				s.m_EventsDue = false;
				if (s.Playing) foreach (AnimationEvent e in s.clip.m_Events) gameObject.SendMessage(e.functionName);
			}
		}
		/// <summary>
		/// Switches at once and ignores the fade time, whereas Unity blends over that time.
		/// </summary>
		public void CrossFade(string name, float fade, PlayMode mode) { Play(name, mode); }
		public void Stop() { foreach (AnimationState s in m_States) s.m_Playing = false; }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.m_Playing = false; }
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public float minDistance = 1;
		public float maxDistance = 500;
		public bool playOnAwake = true;
		float m_Start = -1;
		float m_Length;
		public bool isPlaying { get { return m_Start >= 0 && (loop || Time.time - m_Start < m_Length); } }
		public void Play()
		{
			m_Start = Time.time;
			m_Length = clip == null ? 0 : clip.length;
			if (clip != null) Audio.Played(this, clip);
		}
		public void Stop() { m_Start = -1; }
		/// <summary>
		/// volumeScale is ignored and the clip is only written to the log.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale = 1)
		{
			if (c != null) Audio.Played(this, c);
		}
	}

	// What was played, for the host and tests to read.
	public static class Audio
	{
		public static List<string> m_Log = new List<string>();
		internal static void Played(AudioSource s, AudioClip c)
		{
			m_Log.Add(s.gameObject.name + ": " + c.name);
			if (m_Log.Count > 200) m_Log.RemoveAt(0);
		}
	}
}
