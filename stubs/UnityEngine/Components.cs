// Stand-in for Unity's engine (UnityEngine): physics, rendering, sound and animation components. No simulation,
// rendering or sound: a Rigidbody moves by its velocity; colliders send no messages (the host delivers them), rays
// meet box colliders.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	[Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool freezeRotation;
		public RigidbodyConstraints constraints;
		public Vector3 centerOfMass;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			switch (mode)
			{
				case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
				case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				default: velocity += force; break;
			}
		}
		// No rotation is simulated: a force at a position only moves the body.
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { AddForce(force, mode); }
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier)
		{
			Vector3 away = transform.position - position;
			if (radius > 0f && away.magnitude > radius) return;
			AddForce(away.normalized * force * (radius > 0f ? 1f - away.magnitude / radius : 1f), ForceMode.Force);
		}
		public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }
		public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force), ForceMode.Force); }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
		public void AddTorque(Vector3 torque) { }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		public void Sleep() { velocity = Vector3.zero; }
		public void WakeUp() { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
	}
	public class BoxCollider : Collider { public Vector3 center; public Vector3 size = Vector3.one; }
	public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; }
	public class CapsuleCollider : Collider { public Vector3 center; public float radius = 0.5f; public float height = 2f; }
	public class MeshCollider : Collider { }

	public struct ContactPoint { public Vector3 point, normal; public Collider thisCollider, otherCollider; }

	/// <summary>What the host hands to OnCollisionEnter: the other object.</summary>
	public class Collision
	{
		readonly GameObject m_other;
		public Collision() { contacts = new ContactPoint[0]; }
		public Collision(GameObject other) { m_other = other; contacts = new[] { new ContactPoint { point = other.transform.position, otherCollider = other.GetComponent<Collider>() } }; }
		public GameObject gameObject { get { return m_other; } }
		public Transform transform { get { return m_other == null ? null : m_other.transform; } }
		public Collider collider { get { return m_other == null ? null : m_other.GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return m_other == null ? null : m_other.GetComponent<Rigidbody>(); } }
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	/// <summary>No physics world: rays meet the box colliders of the scene.</summary>
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit hit; return Raycast(origin, direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit hit; return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit hit; return Raycast(origin, direction, out hit, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray.origin, ray.direction, out hit, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hit, distance, layerMask); }

		/// <summary>
		/// The nearest enabled box collider on the mask's layers that the ray enters within the distance; each box is
		/// taken as axis-aligned (as the host's contacts take them), and a ray starting inside a box does not hit it.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit { distance = distance };
			Vector3 dir = direction.normalized;
			foreach (GameObject go in Engine.SceneObjects())
			{
				if ((layerMask & (1 << go.layer)) == 0) continue;
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null || !box.enabled || !go.activeInHierarchy) continue;
				Vector3 center = box.transform.TransformPoint(box.center), half = Vector3.Scale(box.size, box.transform.lossyScale) * 0.5f;
				float near = 0f, far = hit.distance;
				int axis = -1;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					float lo = center[i] - half[i] - origin[i], hi = center[i] + half[i] - origin[i];
					if (Math.Abs(dir[i]) < 1e-6f) { if (lo > 0f || hi < 0f) far = -1f; continue; }
					float t0 = Math.Min(lo / dir[i], hi / dir[i]), t1 = Math.Max(lo / dir[i], hi / dir[i]);
					if (t0 > near) { near = t0; axis = i; }
					far = Math.Min(far, t1);
				}
				if (near > far || axis < 0) continue;
				Vector3 normal = Vector3.zero;
				normal[axis] = dir[axis] > 0f ? -1f : 1f;
				hit = new RaycastHit { point = origin + dir * near, normal = normal, distance = near, collider = box };
			}
			return hit.collider != null;
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Texture : Object
	{
		public int width, height;
	}
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
		public void Apply() { }
	}
	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; }
		public void SetColor(string property, Color c) { color = c; }
		public void SetFloat(string property, float v) { }
		public void SetTextureOffset(string property, Vector2 offset) { mainTextureOffset = offset; }
	}
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public Material material { get { if (sharedMaterial == null) sharedMaterial = new Material(); return sharedMaterial; } set { sharedMaterial = value; } }
		public Material[] materials { get { return new[] { material }; } set { if (value != null && value.Length > 0) sharedMaterial = value[0]; } }
		public bool isVisible { get { return enabled; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time; }
	public class LineRenderer : Renderer { }

	public class AudioClip : Object { public float length; }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		public float time;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}
	public static class AudioListener
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public class AnimationState
	{
		public string name;
		public float speed = 1f, time, normalizedTime, length = 1f, weight;
		public WrapMode wrapMode;
	}
	public class Animation : Behaviour
	{
		readonly System.Collections.Generic.Dictionary<string, AnimationState> m_states = new System.Collections.Generic.Dictionary<string, AnimationState>();
		public WrapMode wrapMode;
		public bool isPlaying { get; private set; }
		public AnimationState this[string n] { get { AnimationState s; if (!m_states.TryGetValue(n, out s)) m_states[n] = s = new AnimationState { name = n }; return s; } }
		public bool Play() { isPlaying = true; return true; }
		public bool Play(string n) { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
		public void Stop(string n) { isPlaying = false; }
		public void CrossFade(string n) { isPlaying = true; }
		public bool IsPlaying(string n) { return isPlaying; }
	}
	public class Animator : Behaviour
	{
		readonly System.Collections.Generic.Dictionary<int, object> m_params = new System.Collections.Generic.Dictionary<int, object>();
		public float speed = 1f;
		public bool applyRootMotion;
		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}
		public void SetFloat(int id, float v) { m_params[id] = v; }
		public void SetFloat(string n, float v) { m_params[StringToHash(n)] = v; }
		public float GetFloat(int id) { object v; return m_params.TryGetValue(id, out v) ? (float)v : 0f; }
		public void SetBool(int id, bool v) { m_params[id] = v; }
		public void SetBool(string n, bool v) { m_params[StringToHash(n)] = v; }
		public bool GetBool(int id) { object v; return m_params.TryGetValue(id, out v) && (bool)v; }
		public bool GetBool(string n) { return GetBool(StringToHash(n)); }
		public void SetInteger(string n, int v) { m_params[StringToHash(n)] = v; }
		public void SetTrigger(string n) { m_params[StringToHash(n)] = true; }
		public void Play(string state) { }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public bool enabled = true;
		public float minEmission, maxEmission;
		public void Emit() { }
		public void ClearParticles() { }
	}
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool enableEmission = true;
		public float emissionRate;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
	}

	public class Camera : Behaviour
	{
		public float nearClipPlane = 0.3f, farClipPlane = 1000f, fieldOfView = 60f, depth;
		public bool orthographic;
		public float orthographicSize = 1f;
		public int cullingMask = -1;
		public Color backgroundColor;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.FindObjects(typeof(Camera)))
					if (((Camera)o).CompareTag("MainCamera") && ((Camera)o).enabled) return (Camera)o;
				return null;
			}
		}
		// An orthographic mapping: screen centre at the camera, half the height = orthographicSize.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float x = (p.x / Screen.width * 2f - 1f) * orthographicSize * aspect;
			float y = (p.y / Screen.height * 2f - 1f) * orthographicSize;
			return transform.TransformPoint(new Vector3(x, y, p.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 l = transform.InverseTransformPoint(w);
			return new Vector3((l.x / (orthographicSize * aspect) + 1f) / 2f * Screen.width, (l.y / orthographicSize + 1f) / 2f * Screen.height, l.z);
		}
	}
	public class Light : Behaviour { public float intensity = 1f; public Color color = Color.white; }

	/// <summary>Downloads nothing: done at once, with an empty text and a blank picture.</summary>
	public class WWW : IDisposable
	{
		public WWW(string url) { this.url = url; }
		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public string error { get { return null; } }
		public string text { get { return ""; } }
		public byte[] bytes { get { return new byte[0]; } }
		public Texture2D texture { get { return new Texture2D(1, 1) { name = url }; } }
		public void LoadImageIntoTexture(Texture2D tex) { }
		public void Dispose() { }
	}
}
