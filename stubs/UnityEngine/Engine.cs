// Stand-in for the Unity engine: the frame loop and the script lifecycle, with a small API of the
// stand-in's own (Engine) through which the player program and the tests register levels and
// prefabs, load levels, run frames and feed touches and keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> world = new List<GameObject>();
		static readonly List<string> levelNames = new List<string>();
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly List<(MonoBehaviour owner, MethodInfo method, float due)> invokes = new List<(MonoBehaviour, MethodInfo, float)>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		static List<GameObject> built = new List<GameObject>();
		static int building;
		static float fixedTime;
		internal static string pendingLevel;
		internal static AsyncOperation pendingAsync;

		/// <summary>Exceptions thrown by scripts; each is also logged, and the frame goes on.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>Every line written through Debug.</summary>
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;
		public static int VibrateCount;
		public static int FrameCount { get; private set; }

		public static void RegisterLevel(string name, Action build)
		{
			if (!levels.ContainsKey(name)) levelNames.Add(name);
			levels[name] = build;
		}

		public static void RegisterPrefab(string path, Func<GameObject> build) { prefabs[path] = build; }

		internal static GameObject[] Snapshot() { return world.ToArray(); }

		internal static void Add(GameObject go)
		{
			world.Add(go);
			if (building > 0) built.Add(go);
		}

		internal static GameObject Build(Func<GameObject> build)
		{
			building++;
			return build();
		}

		internal static void EndBuild()
		{
			if (--building > 0) return;
			List<GameObject> done = built;
			built = new List<GameObject>();
			foreach (GameObject go in done) Refresh(go);
		}

		/// <summary>Runs Awake, OnEnable and OnDisable on one object's scripts as its state asks.</summary>
		internal static void Refresh(GameObject go)
		{
			if (building > 0 || go.destroyed || go.prefabBuild != null) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (ReferenceEquals(mb, null) || mb.destroyed) continue;
				if (!mb.awoken && go.activeInHierarchy)
				{
					mb.awoken = true;
					Call(mb, "Awake");
				}
				bool on = mb.awoken && go.activeInHierarchy && mb.enabled && !mb.destroyed;
				if (on && !mb.isOn) { mb.isOn = true; Call(mb, "OnEnable"); }
				else if (!on && mb.isOn) { mb.isOn = false; Call(mb, "OnDisable"); }
			}
		}

		internal static void Refresh(Transform t)
		{
			Refresh(t.gameObject);
			foreach (Transform child in t) Refresh(child);
		}

		static MethodInfo Find(Type type, string name, int args)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name, args), out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && (m.GetParameters().Length == args || (found == null && m.GetParameters().Length == 0)))
						found = m;
			methods[(type, name, args)] = found;
			return found;
		}

		/// <summary>Calls a script's message method, if it has one; an exception is logged and recorded.</summary>
		internal static void Call(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = Find(mb.GetType(), name, args.Length);
			if (m != null) Run(mb, m, m.GetParameters().Length == 0 ? null : args);
		}

		static void Run(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		internal static void Invoke(MonoBehaviour mb, string name, float time)
		{
			MethodInfo m = Find(mb.GetType(), name, 0);
			if (m == null) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
			else invokes.Add((mb, m, Time.time + time));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { coroutines.Remove(c); return; }
			c.waitFor = c.routine.Current;
			c.resumeAfterFrame = FrameCount;
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
				WWW www = c.waitFor as WWW;
				// A coroutine goes on only after yielding null, a WWW that is done, or
				// WaitForEndOfFrame. Any other yielded value, such as a number or a nested
				// Coroutine, leaves it waiting forever here. Unity resumes on these, treating a
				// number like null and waiting one frame.
				if (endOfFrame ? c.waitFor is WaitForEndOfFrame : (FrameCount > c.resumeAfterFrame && (c.waitFor == null || (www != null && www.isDone))))
					Step(c);
			}
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (!ReferenceEquals(obj, null)) destroys.Add((obj, Time.time + t));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (!ReferenceEquals(go, null))
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.transform.Detach();
				world.Remove(go);
			}
			else if (!ReferenceEquals(component, null))
			{
				MonoBehaviour mb = component as MonoBehaviour;
				if (!ReferenceEquals(mb, null) && mb.isOn) { mb.isOn = false; Call(mb, "OnDisable"); }
				if (!ReferenceEquals(mb, null) && mb.awoken) Call(mb, "OnDestroy");
				if (!(component is Transform)) component.gameObject.components.Remove(component);
			}
			obj.destroyed = true;
		}

		static void Broadcast(string name, bool startedOnly = true, params object[] args)
		{
			foreach (GameObject go in Snapshot())
				if (!go.destroyed && go.activeInHierarchy) SendTo(go, name, startedOnly, args);
		}

		static void StartPending()
		{
			foreach (GameObject go in Snapshot())
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (!ReferenceEquals(mb, null) && mb.isOn && !mb.started && !mb.destroyed)
					{
						mb.started = true;
						Call(mb, "Start");
					}
				}
		}

		/// <summary>Runs one frame: Start, FixedUpdate and 2D physics steps, Update, Invoke and coroutines, LateUpdate, destroys, a level load.</summary>
		public static void Frame()
		{
			FrameCount++;
			// Time here is simulated rather than measured. Every frame lasts one step of
			// 1/targetFrameRate seconds, or 1/60 when the rate is not above 0, and
			// realtimeSinceStartup grows by that same step instead of following the wall clock as
			// it does in Unity. For example, at a rate of 30 with timeScale 1, each frame's
			// deltaTime is about 0.0333.
			float step = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			Time.realtimeSinceStartup += step;
			Time.deltaTime = Math.Min(step, Time.maximumDeltaTime) * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			StartPending();
			float frameDelta = Time.deltaTime;
			fixedTime += frameDelta;
			while (fixedTime >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0)
			{
				fixedTime -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				StepPhysics(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;
			StartPending();
			Broadcast("Update");
			foreach (var inv in invokes.ToArray())
				if (inv.due <= Time.time)
				{
					invokes.Remove(inv);
					if (inv.owner) Run(inv.owner, inv.method, null);
				}
			StepCoroutines(false);
			Broadcast("LateUpdate");
			StepCoroutines(true);
			foreach (var d in destroys.ToArray())
				if (d.due <= Time.time) { destroys.Remove(d); DestroyNow(d.obj); }
			if (pendingAsync != null && pendingAsync.allowSceneActivation)
			{
				pendingLevel = pendingAsync.levelName;
				pendingAsync = null;
			}
			if (pendingLevel != null) LoadLevel(pendingLevel);
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++) Frame();
		}

		/// <summary>Runs frames until the given seconds of unscaled time have passed.</summary>
		public static void RunSeconds(float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds - 1e-4f;
			while (Time.realtimeSinceStartup < end) Frame();
		}

		static void StepPhysics(float dt)
		{
			List<Collider2D> colliders = new List<Collider2D>();
			foreach (GameObject go in Snapshot())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray())
				{
					Rigidbody2D rb = c as Rigidbody2D;
					if (!ReferenceEquals(rb, null)) rb.Step(dt);
					Collider2D col = c as Collider2D;
					if (!ReferenceEquals(col, null) && col.enabled) colliders.Add(col);
				}
			}
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || (ra != null && ra == rb) || !a.Overlaps(b)) continue;
					now.Add((a, b));
					if (!contacts.Contains((a, b))) entered.Add((a, b));
				}
			// Only OnTriggerEnter2D and OnCollisionEnter2D are sent, on the step where a pair
			// starts to overlap. Unlike Unity, there are no Stay or Exit messages, so a pair that
			// parts and touches again only gets a fresh Enter.
			contacts = now;
			foreach (var (a, b) in entered)
			{
				if (!a || !b) continue;
				if (a.isTrigger || b.isTrigger)
				{
					SendTo(a.gameObject, "OnTriggerEnter2D", false, b);
					SendTo(b.gameObject, "OnTriggerEnter2D", false, a);
				}
				else
				{
					SendTo(a.gameObject, "OnCollisionEnter2D", false, new Collision2D { collider = b });
					SendTo(b.gameObject, "OnCollisionEnter2D", false, new Collision2D { collider = a });
				}
			}
		}

		/// <summary>Calls a message on the object's enabled scripts (with startedOnly, those whose Start has run).</summary>
		static void SendTo(GameObject go, string name, bool startedOnly, params object[] args)
		{
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (!ReferenceEquals(mb, null) && mb.isOn && !mb.destroyed && (mb.started || !startedOnly)) Call(mb, name, args);
			}
		}

		/// <summary>Loads a level now: destroys the current objects, builds the level, then Awake, OnEnable and OnLevelWasLoaded.</summary>
		public static void LoadLevel(string name)
		{
			pendingLevel = null;
			Action build;
			if (!levels.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in Snapshot())
				if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			contacts.Clear();
			Application.loadedLevel = levelNames.IndexOf(name);
			Application.loadedLevelName = name;
			Build(() => { build(); return null; });
			EndBuild();
			Broadcast("OnLevelWasLoaded", false, Application.loadedLevel);
		}

		public static void TouchDown(int fingerId, Vector2 screenPosition) { Input.Queue(fingerId, screenPosition, TouchPhase.Began); }
		public static void TouchMove(int fingerId, Vector2 screenPosition) { Input.Queue(fingerId, screenPosition, TouchPhase.Moved); }
		public static void TouchUp(int fingerId) { Input.Queue(fingerId, Vector2.zero, TouchPhase.Ended); }
		public static void PressKey(KeyCode key) { Input.QueueKey(key); }

		/// <summary>Back to a new process's state: no objects, no prefs, time 0, the fixed Random seed, nothing recorded.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Snapshot())
				if (go.transform.parent == null) DestroyNow(go);
			world.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroys.Clear();
			contacts.Clear();
			building = 0;
			built.Clear();
			pendingLevel = null;
			pendingAsync = null;
			fixedTime = 0;
			FrameCount = 0;
			Time.Reset();
			Input.Reset();
			Application.targetFrameRate = -1;
			Application.loadedLevel = -1;
			Application.loadedLevelName = null;
			AudioListener.pause = false;
			PlayerPrefs.DeleteAll();
			Random.Reseed();
			Social.Reset();
			NotificationServices.Reset();
			Exceptions.Clear();
			Log.Clear();
			OpenedUrls.Clear();
			QuitRequested = false;
			VibrateCount = 0;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float maximumDeltaTime = 1f / 3f;
		public static float timeScale = 1f;

		internal static void Reset()
		{
			deltaTime = time = realtimeSinceStartup = 0;
			fixedDeltaTime = 0.02f;
			maximumDeltaTime = 1f / 3f;
			timeScale = 1f;
		}
	}

	public enum KeyCode { Escape = 27 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		static readonly List<Touch> current = new List<Touch>();
		static readonly List<Touch> queued = new List<Touch>();
		static readonly List<KeyCode> keysQueued = new List<KeyCode>();
		static readonly List<KeyCode> keysUp = new List<KeyCode>();

		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		public static int touchCount { get { return current.Count; } }
		public static Touch GetTouch(int index) { return current[index]; }

		internal static void Queue(int id, Vector2 p, TouchPhase phase) { queued.Add(new Touch { fingerId = id, position = p, phase = phase }); }
		internal static void QueueKey(KeyCode key) { keysQueued.Add(key); }

		internal static void BeginFrame()
		{
			keysUp.Clear();
			keysUp.AddRange(keysQueued);
			keysQueued.Clear();
			current.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < current.Count; i++)
				current[i] = new Touch { fingerId = current[i].fingerId, position = current[i].position, phase = TouchPhase.Stationary };
			List<Touch> later = new List<Touch>();
			foreach (Touch q in queued)
			{
				int i = current.FindIndex(t => t.fingerId == q.fingerId);
				if (q.phase == TouchPhase.Began) { if (i >= 0) current.RemoveAt(i); current.Add(q); continue; }
				if (i < 0) continue;
				// a touch that began this frame moves or ends from the next frame on
				if (current[i].phase == TouchPhase.Began) { later.Add(q); continue; }
				Vector2 p = q.phase == TouchPhase.Ended ? current[i].position : q.position;
				current[i] = new Touch { fingerId = q.fingerId, position = p, phase = q.phase };
			}
			queued.Clear();
			queued.AddRange(later);
		}

		internal static void Reset()
		{
			current.Clear();
			queued.Clear();
			keysQueued.Clear();
			keysUp.Clear();
		}
	}
}
