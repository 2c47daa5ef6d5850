// Stand-in for the Unity engine: the components the scripts use. 2D physics moves rigidbodies and
// reports overlaps of circle colliders; cameras are orthographic; audio, animation, text, sprites
// and particles are plain data with no rendering or sound output; WWW has no network.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
	}

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1f;
		public float gravityScale = 1f;
		Vector2 force;

		/// <summary>Unity's default force mode: the force acts over the next fixed step.</summary>
		public void AddForce(Vector2 f) { force += f; }

		internal void Step(float dt)
		{
			float m = Math.Max(mass, 0.0001f);
			velocity += (Physics2D.gravity * gravityScale + force / m) * dt;
			force = Vector2.zero;
			Vector3 p = transform.position;
			transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
					if (rb) return rb;
				}
				return null;
			}
		}

		internal virtual float WorldRadius { get { return 0; } }
		internal virtual Vector2 WorldCenter { get { return transform.position; } }

		internal bool Overlaps(Collider2D other)
		{
			return (WorldCenter - other.WorldCenter).magnitude <= WorldRadius + other.WorldRadius;
		}
	}

	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
		}
	}

	public sealed class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		/// <summary>The world box from the position and the scale; rotation is left out.</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
			}
		}
	}

	/// <summary>An orthographic camera; its rotation is left out.</summary>
	public sealed class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Snapshot())
				{
					Camera c = go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (c && c.enabled) return c;
				}
				return null;
			}
		}

		float HalfWidth { get { return orthographicSize * aspect; } }

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 p = transform.position;
			return new Vector3(p.x + (s.x / Screen.width - 0.5f) * 2f * HalfWidth, p.y + (s.y / Screen.height - 0.5f) * 2f * orthographicSize, p.z + s.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 p = transform.position;
			return new Vector3((w.x - p.x) / (2f * HalfWidth) + 0.5f, (w.y - p.y) / (2f * orthographicSize) + 0.5f, w.z - p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 v = WorldToViewportPoint(w);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
	}

	/// <summary>A blank clip: the sounds are missing art.</summary>
	public sealed class AudioClip : Object { }

	/// <summary>Plays nothing: a blank clip ends at once.</summary>
	public sealed class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float pitch = 1f;
		public AudioClip clip;
		public bool isPlaying { get { return false; } }
		public void Play() { }
		public void PlayOneShot(AudioClip oneShot) { }
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	/// <summary>Holds the parameters; the player program sends the animation events.</summary>
	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		public float speed = 1f;
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { bool v; return parameters.TryGetValue(name, out v) && v; }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters[name] = false; }
	}

	public sealed class TextMesh : Component
	{
		public string text = "";
	}

	public sealed class Material : Object
	{
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;
		public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
	}

	public sealed class Sprite : Object { }

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public sealed class ParticleEmitter : Component
	{
		public bool emit;
	}

	/// <summary>Emits its maxParticles as one burst on the first read; the particles fall under gravity.</summary>
	public sealed class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public Vector3 velocity;
			public float lifetime;
		}

		public int maxParticles = 1000;
		readonly List<Particle> live = new List<Particle>();
		bool emitted;
		float simulatedTo;

		void Simulate()
		{
			if (!emitted)
			{
				emitted = true;
				simulatedTo = Time.time;
				for (int i = 0; i < maxParticles; i++)
					live.Add(new Particle { position = transform.position, velocity = new Vector3(Random.Range(-2f, 2f), Random.Range(2f, 6f), 0), lifetime = 3f });
			}
			float dt = Time.time - simulatedTo;
			simulatedTo = Time.time;
			for (int i = live.Count - 1; i >= 0; i--)
			{
				Particle p = live[i];
				p.velocity += (Vector3)Physics2D.gravity * dt;
				p.position += p.velocity * dt;
				p.lifetime -= dt;
				if (p.lifetime <= 0) live.RemoveAt(i); else live[i] = p;
			}
		}

		public int GetParticles(Particle[] particles)
		{
			Simulate();
			int n = Math.Min(particles.Length, live.Count);
			live.CopyTo(0, particles, 0, n);
			return n;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			live.Clear();
			for (int i = 0; i < size; i++)
				if (particles[i].lifetime > 0) live.Add(particles[i]);
		}
	}

	public enum TextureFormat { RGB24 = 3 }

	/// <summary>A blank picture: there is no rendered screen to read.</summary>
	public sealed class Texture2D : Object
	{
		readonly int width, height;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
		}

		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		/// <summary>The blank (black) picture's pixels, three bytes each: nothing is drawn, so there is no image to encode.</summary>
		public byte[] EncodeToPNG() { return new byte[width * height * 3]; }
	}

	public sealed class WWWForm
	{
		public void AddField(string fieldName, string value) { }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { }
	}

	/// <summary>The stand-in has no network: every request ends at once with an error.</summary>
	public sealed class WWW
	{
		public WWW(string url, WWWForm form)
		{
			error = "Could not resolve host: the engine stand-in has no network (" + url.Split('?')[0] + ")";
		}

		public bool isDone { get { return true; } }
		public string error { get; private set; }
	}

	public sealed class WaitForEndOfFrame { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
