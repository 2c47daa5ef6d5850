// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !(o == null); }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>Clones a prefab that Resources.Load gave, by running its registered builder again.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject prefab = original as GameObject;
			if (ReferenceEquals(prefab, null) || prefab.prefabBuild == null)
				throw new NotSupportedException("The engine stand-in instantiates registered prefabs only");
			GameObject clone = Engine.Build(prefab.prefabBuild);
			clone.name = prefab.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			Engine.EndBuild();
			return clone;
		}

		public static void Destroy(Object obj, float t = 0f) { Engine.ScheduleDestroy(obj, t); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (!ReferenceEquals(go, null)) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.Snapshot())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
					if (type.IsInstanceOfType(c) && c) found.Add(c);
			}
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool keepOnLoad;
		internal Func<GameObject> prefabBuild;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.Add(this);
		}

		internal GameObject(string name, Func<GameObject> build)
		{
			this.name = name;
			prefabBuild = build;
			transform = new Transform();
			Attach(transform);
		}

		public Transform transform { get; private set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.Refresh(transform);
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Refresh(this);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		/// <summary>Finds an active object by name, or by a path from a root ("A/B").</summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.Snapshot())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				while (i > 0 && t.parent != null && t.parent.name == parts[i - 1]) { t = t.parent; i--; }
				if (i == 0 && (parts.Length == 1 || !name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}

		/// <summary>Calls the named method on every MonoBehaviour of this object, as animation events do.</summary>
		public void SendMessage(string methodName)
		{
			// A method name that no script has is silently ignored here. Unity's SendMessage logs
			// an error by default when nothing receives it.
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb) Engine.Call(mb, methodName);
			}
		}

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Collider collider { get { return gameObject.collider; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Camera camera { get { return gameObject.camera; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
		public ParticleEmitter particleEmitter { get { return gameObject.particleEmitter; } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				Engine.Refresh(gameObject);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, isOn;

		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitFor;
		internal int resumeAfterFrame;
	}

	public sealed class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

		public Quaternion localRotation { get { return localRot; } set { localRot = value.Normalized(); } }

		/// <summary>Setting the parent keeps the world position and rotation, as in Unity.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
				Engine.Refresh(this);
			}
		}

		internal void Detach()
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = null;
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : (parentTransform.rotation * localRot).Normalized(); }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
		}

		/// <summary>Finds a child, active or not, by name or by a path ("A/B").</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.children)
					if (child.name == part) { next = child; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string path) { return Find(path); }
	}
}
