// Stand-in for the Unity engine's objects and frame loop (not the real engine): only what the game's
// scripts and the example host call, done plainly. The host registers its levels in Engine.build.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		/// <summary>
		/// Only a GameObject can be copied. Unity also clones from a component and returns the
		/// clone's matching component, while here a component original fails inside Copy.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = Engine.Copy(original as GameObject, map);
			// Fields that pointed inside the original now point at the copy's parts.
			foreach (Component c in map.Values.OfType<Component>())
				for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
					foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object moved))
							f.SetValue(c, moved);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Wake(copy);
			return copy as T;
		}

		public static void Destroy(Object obj) { Engine.destroyed.Add(obj); }
		/// <summary>
		/// Only a GameObject is accepted here, and a component throws an invalid cast; Unity also
		/// takes a component and keeps its object.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) { ((GameObject)obj).kept = true; }
		internal Object Clone() { return (Object)MemberwiseClone(); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept, destroyed;
		public string tag = "Untagged";

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(transform);
			Engine.roots.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active { get => activeSelf; set => SetActive(value); }

		public void SetActive(bool value)
		{
			activeSelf = value;
			Engine.Wake(this);
		}

		public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
		public static GameObject FindWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
		public bool CompareTag(string t) => tag == t;
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			// During a level build, Awake is held back until LoadLevel wakes every root. Unity
			// runs Awake as soon as a component is added to an active object.
			if (!Engine.loading)
				Engine.Wake(this);
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}
	}

	public class Component : Object
	{
		internal bool awoken, started, destroyed;

		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag => gameObject.tag;
		public bool CompareTag(string t) => gameObject.CompareTag(t);
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: changing it calls no OnEnable or OnDisable, which Unity's enabled
		/// property does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this, routine = routine, frame = Time.frameCount };
			co.Advance();
			Engine.coroutines.Add(co);
			return co;
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get; private set; }
		public Vector3 position
		{
			// Adds only the parent's position and ignores the parent's rotation and scale, which
			// Unity's world position applies.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 world = position;
			if (parent == null) Engine.roots.Remove(gameObject); else parent.children.Remove(this);
			parent = p;
			if (p == null) Engine.roots.Add(gameObject); else p.children.Add(this);
			if (worldPositionStays)
				position = world;
		}
	}

	public class RectTransform : Transform { }

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal bool done;
		object wait;
		double until;

		internal void Advance()
		{
			if (!routine.MoveNext()) { done = true; return; }
			wait = routine.Current;
			if (wait is WaitForSeconds w)
				until = Time.now + w.seconds;
		}

		internal void Step()
		{
			// Stopped with the object (destroyed or deactivated), not when the script is disabled.
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
				done = true;
			else if (frame != Time.frameCount && !(wait is Coroutine c && !c.done) && Time.now >= until - 1e-6)
				Advance();
		}
	}

	public static class Time
	{
		internal static double now, levelStart;
		internal static int frameCount;

		public static float timeScale = 1;
		public static float time => (float)now;
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad => (float)(now - levelStart);
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		// Per-user by default; the setting GAME_SAVE_DIR points it elsewhere.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_SAVE_DIR")
					?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "boat-game");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// Takes effect at the end of the frame.
		public static void LoadLevel(int level) { Engine.pendingLevel = level; }
	}

	public static class Resources
	{
		/// <summary>
		/// Returns a new empty object named after the file when a matching file exists in a
		/// Resources folder beside the program, without reading the file. Unity loads the asset's
		/// content.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if (!Directory.Exists(dir) || Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Length == 0)
				return null;
			var found = (Object)Activator.CreateInstance(type);
			found.name = Path.GetFileName(path);
			return found;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		// Draws nothing: there is no editor view.
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public static class Input
	{
		static bool mouseDown, mouseUp;
		static readonly HashSet<string> keys = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// Only button 0 is ever reported; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
		public static bool GetKeyDown(string name) => keys.Contains(name);
		/// <summary>
		/// Returns the value the host set, at once; Unity smooths keyboard axes over time.
		/// </summary>
		public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;

		// The host's side: a button or key goes down for one frame; an axis keeps its value.
		public static void Mouse(float x, float y, bool? down)
		{
			mousePosition = new Vector3(x, y, 0);
			mouseDown = down == true;
			mouseUp = down == false;
		}
		public static void Key(string name) { keys.Add(name); }
		public static void Axis(string name, float value) { axes[name] = value; }

		internal static void EndFrame()
		{
			mouseDown = mouseUp = false;
			keys.Clear();
		}

		internal static void Reset()
		{
			EndFrame();
			axes.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 800 by 600, unlike Unity, which reports the real window size.
		/// </summary>
		public const int width = 800, height = 600;
	}

	// The host's side of the loop: 50 frames a second of game time.
	public static class Engine
	{
		public static Action<int> build;
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Object> destroyed = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool loading;
		internal static int pendingLevel = -1;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static void Reset()
		{
			roots.Clear();
			destroyed.Clear();
			coroutines.Clear();
			pendingLevel = -1;
			Time.now = Time.levelStart = 0;
			Time.timeScale = 1;
			Input.Reset();
			Physics.Reset();
		}

		public static void LoadLevel(int level)
		{
			foreach (GameObject g in roots.ToArray())
				if (!g.kept)
					Remove(g);
			Application.loadedLevel = level;
			Time.levelStart = Time.now;
			loading = true;
			build(level);
			loading = false;
			// Every Awake of the level runs before its first Start.
			foreach (GameObject g in roots.ToArray())
				Wake(g);
			EndOfFrame();
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / 0.02f); i > 0; i--)
				Frame();
		}

		public static void Frame()
		{
			Time.frameCount++;
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.now += Time.deltaTime;
			for (Behaviour[] todo = Enabled(false); todo.Length > 0; todo = Enabled(false))
				foreach (Behaviour b in todo)
				{
					b.started = true;
					Call(b, "Start");
				}
			// FixedUpdate runs once per frame here. Unity runs it on its own fixed clock, zero or
			// more times per frame.
			if (Time.timeScale > 0)
			{
				Each("FixedUpdate");
				Physics.Step(Time.deltaTime);
			}
			Each("Update");
			foreach (Coroutine co in coroutines.ToArray())
				co.Step();
			coroutines.RemoveAll(co => co.done);
			Input.EndFrame();
			EndOfFrame();
			if (pendingLevel >= 0)
			{
				int level = pendingLevel;
				pendingLevel = -1;
				LoadLevel(level);
			}
		}

		public static IEnumerable<GameObject> Live() => roots.ToArray().SelectMany(Tree);

		static IEnumerable<GameObject> Tree(GameObject g) => g.activeSelf && !g.destroyed
			? g.transform.children.ToArray().SelectMany(t => Tree(t.gameObject)).Prepend(g)
			: Enumerable.Empty<GameObject>();

		static Behaviour[] Enabled(bool started) =>
			Live().SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.enabled && b.started == started).ToArray();

		static void Each(string method)
		{
			foreach (Behaviour b in Enabled(true))
				if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
					Call(b, method);
		}

		internal static void Call(Component c, string method, object arg = null)
		{
			if (!methods.TryGetValue((c.GetType(), method), out MethodInfo m))
				methods[(c.GetType(), method)] = m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
		}

		// Awake for each component of a newly live object and its live children.
		internal static void Wake(GameObject g)
		{
			if (!g.activeInHierarchy || loading)
				return;
			foreach (Component c in g.components.ToArray())
				if (!c.awoken)
				{
					c.awoken = true;
					Call(c, "Awake");
				}
			foreach (Transform t in g.transform.children.ToArray())
				Wake(t.gameObject);
		}

		internal static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
		{
			Transform from = original.transform;
			var copy = new GameObject(original.name, from is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { tag = original.tag };
			copy.transform.localPosition = from.localPosition;
			copy.transform.rotation = from.rotation;
			copy.transform.localScale = from.localScale;
			map[original] = copy;
			map[from] = copy.transform;
			foreach (Component c in original.components.Where(c => c != from))
			{
				var k = (Component)c.Clone();
				k.awoken = k.started = k.destroyed = false;
				if (k is Renderer r)
					r.material = new Material { color = r.material.color };
				copy.Attach(k);
				map[c] = k;
			}
			foreach (Transform child in from.children)
				Copy(child.gameObject, map).transform.SetParent(copy.transform, false);
			copy.activeSelf = original.activeSelf;
			return copy;
		}

		static void EndOfFrame()
		{
			Object[] queue = destroyed.ToArray();
			destroyed.Clear();
			foreach (Object o in queue)
				if (o is GameObject g)
					Remove(g);
				else if (o is Component c)
				{
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
		}

		/// <summary>
		/// Marks the object, its components and its children as destroyed but calls no OnDestroy,
		/// which Unity does.
		/// </summary>
		static void Remove(GameObject g)
		{
			g.destroyed = true;
			g.components.ForEach(c => c.destroyed = true);
			foreach (Transform child in g.transform.children.ToArray())
				Remove(child.gameObject);
			if (g.transform.parent == null) roots.Remove(g); else g.transform.parent.children.Remove(g.transform);
		}
	}
}
