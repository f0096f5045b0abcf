// Stand-in for the Unity engine's built-in components: rendering (Renderer, Material, Texture),
// sound (AudioSource, no sound is made), physics without simulation (Collider, BoxCollider,
// Rigidbody, Physics queries), Camera (orthographic, looking along +z) and Animation (clips advance
// with the frames and send their events to the object).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Color color = Color.white;
		public Material() { }
		public Material(Material source)
		{
			name = source.name; color = source.color;
			foreach (var t in source.textures) textures[t.Key] = t.Value;
			foreach (var o in source.offsets) offsets[o.Key] = o.Value;
		}
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return textures.TryGetValue(propertyName, out t) ? t : null; }
		public Vector2 mainTextureOffset
		{
			get { Vector2 o; return offsets.TryGetValue("_MainTex", out o) ? o : Vector2.zero; }
			set { offsets["_MainTex"] = value; }
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		/// <summary>Each renderer gets its own copy of the material, as in Unity.</summary>
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
		internal override void OnCloned() { if (mat != null) mat = new Material(mat); }
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time = 5f; }

	public class AudioClip : Object { public float length; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		/// <summary>No sound is made: a source plays from Play until Stop.</summary>
		public bool isPlaying { get; private set; }
		/// <summary>Host-side: every clip started on this source, in order.</summary>
		public readonly List<AudioClip> played = new List<AudioClip>();
		/// <summary>
		/// isPlaying stays true until Stop, even after the clip's length has passed, unlike Unity,
		/// where a non-looping source stops at its clip's end.
		/// </summary>
		public void Play() { isPlaying = true; played.Add(clip); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot) { played.Add(oneShot); }
		internal override void OnCloned() { isPlaying = false; played.Clear(); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		/// <summary>The world box: centre and half extents.</summary>
		internal virtual void Box(out Vector3 centre, out Vector3 half) { centre = transform.position; half = Vector3.zero; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		/// <summary>
		/// The box takes only the object's localScale and ignores rotation, unlike Unity, where a
		/// box collider follows the full world transform.
		/// </summary>
		internal override void Box(out Vector3 centre, out Vector3 half)
		{
			Vector3 s = transform.localScale;
			centre = transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
			half = new Vector3(Mathf.Abs(size.x * s.x) / 2, Mathf.Abs(size.y * s.y) / 2, Mathf.Abs(size.z * s.z) / 2);
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic, useGravity = true;
		public Vector3 velocity;
		public float mass = 1f;
		/// <summary>Pushes away from the explosion, weaker with distance, nothing beyond the radius; the upward modifier lifts the push's origin.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			Vector3 away = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
			float distance = Vector3.Distance(transform.position, explosionPosition);
			if (isKinematic || distance > explosionRadius) return;
			velocity += away.normalized * explosionForce * (1f - distance / explosionRadius) / mass;
		}
	}

	public static class Physics
	{
		static IEnumerable<Collider> Colliders(int layerMask)
		{
			return World.Live().Where(g => g.activeInHierarchy && ((layerMask >> (g.layer & 31)) & 1) == 1)
				.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled);
		}

		/// <summary>
		/// A layer mask of -1 here includes every layer, unlike Unity, whose default raycast mask
		/// leaves out the Ignore Raycast layer.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, -1); }
		/// <summary>The nearest enabled collider of an active object on the ray.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = distance;
			bool hit = false;
			foreach (Collider c in Colliders(layerMask))
			{
				Vector3 centre, half;
				c.Box(out centre, out half);
				// Because near starts at 0, a ray whose origin is inside a box hits it at distance
				// 0, unlike Unity, where a raycast does not detect a collider it starts inside.
				float near = 0f, far = float.PositiveInfinity;
				if (!Slab(ray.origin.x, ray.direction.x, centre.x, half.x, ref near, ref far)
					|| !Slab(ray.origin.y, ray.direction.y, centre.y, half.y, ref near, ref far)
					|| !Slab(ray.origin.z, ray.direction.z, centre.z, half.z, ref near, ref far)) continue;
				if (near > best || (hit && near == best)) continue;
				best = near;
				hit = true;
				hitInfo = new RaycastHit { collider = c, distance = near, point = ray.GetPoint(near) };
			}
			return hit;
		}

		static bool Slab(float origin, float dir, float centre, float half, ref float near, ref float far)
		{
			if (Mathf.Abs(dir) < 1e-8f) return origin >= centre - half && origin <= centre + half;
			float t1 = (centre - half - origin) / dir, t2 = (centre + half - origin) / dir;
			near = Mathf.Max(near, Mathf.Min(t1, t2));
			far = Mathf.Min(far, Mathf.Max(t1, t2));
			return near <= far;
		}

		/// <summary>Every enabled collider of an active object whose box the sphere touches.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders(-1).Where(c =>
			{
				Vector3 centre, half;
				c.Box(out centre, out half);
				Vector3 d = position - centre;
				Vector3 outside = new Vector3(Mathf.Max(Mathf.Abs(d.x) - half.x, 0), Mathf.Max(Mathf.Abs(d.y) - half.y, 0), Mathf.Max(Mathf.Abs(d.z) - half.z, 0));
				return outside.magnitude <= radius;
			}).ToArray();
		}
	}

	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		public float orthographicSize = 5f;
		public float depth;
		public float nearClipPlane = 0.3f;
		/// <summary>The part of the screen the camera draws to, as fractions.</summary>
		public Rect rect = new Rect(0, 0, 1, 1);
		public float aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }

		public static Camera[] allCameras
		{
			get { return World.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).OrderBy(c => c.depth).ToArray(); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float vx = (position.x / Screen.width - rect.x) / rect.width, vy = (position.y / Screen.height - rect.y) / rect.height;
			Vector3 p = transform.position;
			return new Vector3(p.x + (vx * 2 - 1) * orthographicSize * aspect, p.y + (vy * 2 - 1) * orthographicSize, p.z + position.z);
		}
		/// <summary>
		/// The ray always points along world +z, whatever the camera's rotation, unlike Unity,
		/// where it follows the camera's facing.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), Vector3.forward);
		}
	}

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter = "";
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f, time;
		public WrapMode wrapMode;
		public bool enabled;
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		List<string> queued = new List<string>();
		public AnimationClip clip;
		public WrapMode wrapMode;

		public void AddClip(AnimationClip clip, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode });
			if (this.clip == null) this.clip = clip;
		}
		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			// A clip already playing goes on without rewinding; the others stop.
			foreach (AnimationState s in states) if (s != state) { s.enabled = false; s.time = 0; }
			state.enabled = true;
			return true;
		}
		/// <summary>No blending here: the clip plays at once.</summary>
		public void CrossFade(string animation) { Play(animation); }
		public void PlayQueued(string animation) { PlayQueued(animation, QueueMode.CompleteOthers); }
		public void PlayQueued(string animation, QueueMode queue)
		{
			if (this[animation] == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return; }
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation); else queued.Add(animation);
		}
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } queued.Clear(); }

		/// <summary>Moves each playing clip on and sends the events it passes; a finished clip stops and the next queued one starts.</summary>
		internal void Advance(float deltaTime)
		{
			foreach (AnimationState s in states.Where(s => s.enabled).ToList())
			{
				float from = s.time;
				s.time += deltaTime * s.speed;
				foreach (AnimationEvent e in s.clip.events.ToList())
					if ((e.time > from || (from == 0 && e.time == 0)) && e.time <= s.time && s.enabled && gameObject.activeInHierarchy)
						gameObject.SendMessage(e.functionName, e.stringParameter);
				if (s.time < s.clip.length || !s.enabled) continue;
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (mode == WrapMode.Loop) s.time = Mathf.Repeat(s.time, s.clip.length);
				else if (mode != WrapMode.ClampForever) { s.enabled = false; s.time = 0; }
			}
			if (!isPlaying && queued.Count > 0) { string next = queued[0]; queued.RemoveAt(0); Play(next); }
		}

		internal override void OnCloned()
		{
			states = states.Select(s => new AnimationState { name = s.name, clip = s.clip, wrapMode = s.wrapMode, speed = s.speed }).ToList();
			queued = new List<string>();
		}
	}
}
