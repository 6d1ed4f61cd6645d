// Stand-in for Unity 3's built-in components and settings (physics, rendering, sound, animation, camera): state only, no simulation or drawing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum QualityLevel { Fastest, Fast, Simple, Good, Beautiful, Fantastic }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public static class Physics { public static Vector3 gravity = new Vector3(0, -9.81f, 0); }
	public static class QualitySettings { public static QualityLevel currentLevel = QualityLevel.Good; }
	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1);
		public static Material skybox;
	}

	// editor drawing: nothing is drawn
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	/// <summary>
	/// Nothing here moves the body or applies gravity; unlike Unity, velocity changes only through
	/// the force calls or direct sets.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true, detectCollisions = true;
		public float mass = 1, drag, angularDrag = 0.05f, sleepVelocity = 0.14f, sleepAngularVelocity = 0.14f;
		bool sleeping;

		public void Sleep() { sleeping = true; velocity = angularVelocity = Vector3.zero; }
		public bool IsSleeping() { return sleeping; }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode) { velocity += Change(force, mode); }
		public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
		public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity += Change(torque, mode); }
		public void AddTorque(float x, float y, float z, ForceMode mode) { AddTorque(new Vector3(x, y, z), mode); }
		// direction from the centre lowered by upwardsModifier; strength falls off linearly to the radius
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
		{
			float distance = Vector3.Distance(transform.position, explosionPosition);
			if (explosionRadius > 0 && distance > explosionRadius) return;
			Vector3 direction = (transform.position - (explosionPosition + Vector3.down * upwardsModifier)).normalized;
			AddForce(direction * explosionForce * (explosionRadius > 0 ? 1 - distance / explosionRadius : 1), mode);
		}
		Vector3 Change(Vector3 f, ForceMode mode)
		{
			if (isKinematic) return Vector3.zero;
			sleeping = false;
			switch (mode)
			{
				// The velocity changes at once, using Time.deltaTime, whereas Unity applies the
				// force during the next physics step over Time.fixedDeltaTime.
				case ForceMode.Force: return f * Time.deltaTime / mass;
				case ForceMode.Acceleration: return f * Time.deltaTime;
				case ForceMode.Impulse: return f / mass;
				default: return f;
			}
		}
	}

	public class ConstantForce : Behaviour { public Vector3 force, torque; }

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		// against a sphere at the object's position with half its largest scale as radius
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!enabled) return false;
			Vector3 c = transform.position, s = transform.lossyScale, oc = ray.origin - c;
			float r = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))) / 2;
			float b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - r * r);
			if (disc < 0) return false;
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0 || t > distance) return false;
			Vector3 p = ray.GetPoint(t);
			hitInfo = new RaycastHit { point = p, normal = (p - c).normalized, distance = t, collider = this };
			return true;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
		public Vector3 relativeVelocity;
		public Collision(GameObject other, Vector3 relativeVelocity) { gameObject = other; this.relativeVelocity = relativeVelocity; }
		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] slots = new Material[0];
		public Material sharedMaterial
		{
			get { return slots.Length > 0 ? slots[0] : null; }
			set { if (slots.Length == 0) slots = new Material[1]; slots[0] = value; }
		}
		// as Unity: reading material(s) gives this renderer its own copies
		public Material material { get { return Own(0); } set { sharedMaterial = value; } }
		public Material[] materials
		{
			get { for (int i = 0; i < slots.Length; i++) Own(i); return (Material[])slots.Clone(); }
			set { slots = (Material[])value.Clone(); }
		}
		Material Own(int i)
		{
			if (slots.Length == 0) slots = new Material[1];
			Material m = slots[i];
			if (m != null && m.owner == this) return m;
			m = m != null ? new Material(m) { name = m.name + " (Instance)" } : new Material((Shader)null);
			m.owner = this;
			return slots[i] = m;
		}
	}

	public class TrailRenderer : Renderer { public float time = 5, startWidth = 1, endWidth = 1; }

	public class Material : Object
	{
		internal Renderer owner;
		readonly Dictionary<string, object> properties = new Dictionary<string, object> { { "_Color", Color.white } };
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; name = source.name; properties = new Dictionary<string, object>(source.properties); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string propertyName, Color color) { properties[propertyName] = color; }
		public Color GetColor(string propertyName) { return properties.TryGetValue(propertyName, out object v) && v is Color c ? c : Color.clear; }
		public void SetTexture(string propertyName, Texture texture) { properties[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return properties.TryGetValue(propertyName, out object v) ? v as Texture : null; }
		public bool HasProperty(string propertyName) { return properties.ContainsKey(propertyName); }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		Shader() { }
		/// <summary>
		/// Any non-empty name gets a shader here, made on first use and shared after that; Unity
		/// returns null for a name no shader has.
		/// </summary>
		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Texture : Object { public int width, height; }
	public class Cubemap : Texture { }
	public class Texture2D : Texture
	{
		public TextureFormat format = TextureFormat.ARGB32;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		public bool Resize(int width, int height) { this.width = width; this.height = height; return true; }
	}

	public class Light : Behaviour
	{
		public int cullingMask = -1;
	}

	// no particles are simulated
	public class ParticleEmitter : Component
	{
		public bool enabled = true, emit = true;
		public float minSize = 0.1f, maxSize = 0.1f, angularVelocity;
		public Vector3 worldVelocity, localVelocity;
		public void ClearParticles() { }
	}

	public class AnimationClip : Object
	{
		public float length { get; private set; }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		public readonly string name;
		public readonly float length;
		public AnimationState(string name, float length) { this.name = name; this.length = length; }
		public static implicit operator bool(AnimationState s) { return !ReferenceEquals(s, null); }
	}

	// a clip plays for its length of game time
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		float endTime = float.NegativeInfinity;

		/// <summary>
		/// Only the single clip is known here, so any other name gives null and Play returns false,
		/// while Unity's Animation can hold several clips.
		/// </summary>
		AnimationClip Find(string name) { return clip != null && clip.name == name ? clip : null; }
		public AnimationState this[string name] { get { AnimationClip c = Find(name); return c == null ? null : new AnimationState(name, c.length); } }
		public bool isPlaying { get { return Time.time < endTime; } }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation)
		{
			AnimationClip c = Find(animation);
			if (c == null) return false;
			endTime = Time.time + c.length;
			return true;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	// a clip plays for its length of game time (looping: until stopped); there is no sound device
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		public bool loop;
		bool playing;
		float endTime;

		public bool isPlaying { get { return playing && clip != null && (loop || Time.time < endTime); } }
		public void Play() { playing = clip != null; if (playing) endTime = Time.time + clip.length; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
		/// <summary>
		/// PlayOneShot does nothing in this stub, while Unity plays the clip once.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	// a pinhole camera at the object's position looking along its forward axis; Render draws nothing
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, depth;
		public int cullingMask = -1;

		public static Camera main
		{
			get
			{
				foreach (GameObject g in EngineLoop.SceneObjects)
				{
					if (!g.active || g.tag != "MainCamera") continue;
					Camera c = g.camera;
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public void Render() { }

		float TanHalf { get { return Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2); } }
		float Aspect { get { return (float)pixelWidth / pixelHeight; } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 local = new Vector3((2 * p.x / pixelWidth - 1) * TanHalf * Aspect * p.z, (2 * p.y / pixelHeight - 1) * TanHalf * p.z, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((l.x / (l.z * TanHalf * Aspect) + 1) * pixelWidth / 2, (l.y / (l.z * TanHalf) + 1) * pixelHeight / 2, l.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 o = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(o, o - transform.position);
		}
	}
}
