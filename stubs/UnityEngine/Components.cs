// Stand-in for Unity's engine (UnityEngine): physics, rendering, sound and animation components. No simulation,
// rendering or sound: a Rigidbody moves by its velocity; colliders send no messages (the host delivers them), rays
// meet box colliders.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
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
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}
	public class BoxCollider : Collider { public Vector3 center; public Vector3 size = Vector3.one; }

	public struct ContactPoint { public Vector3 point; public Collider otherCollider; }

	/// <summary>What the host hands to OnCollisionEnter: the other object.</summary>
	public class Collision
	{
		readonly GameObject m_other;
		public Collision() { contacts = new ContactPoint[0]; }
		public Collision(GameObject other) { m_other = other; contacts = new[] { new ContactPoint { point = other.transform.position, otherCollider = other.GetComponent<Collider>() } }; }
		public GameObject gameObject { get { return m_other; } }
		public Collider collider { get { return m_other == null ? null : m_other.GetComponent<Collider>(); } }
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}

	/// <summary>No physics world: rays meet the box colliders of the scene.</summary>
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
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
	}
	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
	}
	public class Renderer : Component
	{
		public bool enabled = true;
	}
	public class MeshRenderer : Renderer { }

	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, mute;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}
	public static class AudioListener
	{
		public static bool pause;
	}

	public class Animator : Behaviour
	{
		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minEmission, maxEmission;
	}
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Camera : Behaviour
	{
		public float nearClipPlane = 0.3f;
		public float orthographicSize = 1f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		// An orthographic mapping: screen centre at the camera, half the height = orthographicSize.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float x = (p.x / Screen.width * 2f - 1f) * orthographicSize * aspect;
			float y = (p.y / Screen.height * 2f - 1f) * orthographicSize;
			return transform.TransformPoint(new Vector3(x, y, p.z));
		}
	}

	/// <summary>Downloads nothing: done at once, with an empty text and a blank picture.</summary>
	public class WWW : IDisposable
	{
		public WWW(string url) { this.url = url; }
		public string url { get; private set; }
		public string error { get { return null; } }
		public Texture2D texture { get { return new Texture2D(1, 1) { name = url }; } }
		public void Dispose() { }
	}
}
