// Stand-in for the Unity player: the frame loop, scene loading, messages and the static services
// (Time, Input, Screen, Application, SystemInfo, Debug, PlayerPrefs, Resources). The host
// (example/) registers scene builders and steps frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int frameCount;
		internal static bool loading;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingLevel;
		static GameObject pressed;

		/// <summary>How many scenes have loaded.</summary>
		public static int Loads;

		/// <summary>Sounds played and URLs opened, for the host's screen.</summary>
		public static List<string> Sounds = new List<string>(), Urls = new List<string>();
		/// <summary>GUI boxes and buttons drawn in the last frame's OnGUI.</summary>
		public static List<string> Boxes = new List<string>();

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed).ToArray(); }

		public static IEnumerable<GameObject> Roots() { return Live().Where(g => g.transform.parent == null && !g.prefab); }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>A prefab asset: a GameObject outside the scene, to Instantiate.</summary>
		public static GameObject Prefab(string name) { return new GameObject(name) { prefab = true }; }

		/// <summary>Clears the whole player state, DontDestroyOnLoad objects included.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) DestroyNow(g);
			objects.Clear(); toDestroy.Clear(); coroutines.Clear(); Sounds.Clear(); Urls.Clear(); Boxes.Clear();
			PlayerPrefs.ints.Clear();
			Time.time = Time.realtimeSinceStartup = 0; Time.timeScale = 1; Time.deltaTime = 0;
			Input.Clear(); Input.mousePosition = Vector3.zero; pressed = null;
			ADCP.Reset();
		}

		/// <summary>
		/// Builds the scene as its file would hold it: every object and component first, then Awake
		/// and OnEnable for the active ones.
		/// </summary>
		public static void LoadNow(string name)
		{
			foreach (GameObject g in Roots().Where(g => !g.keep)) DestroyNow(g);
			Application.loadedLevelName = name;
			Loads++;
			GameObject[] kept = Roots().ToArray();
			loading = true;
			try { scenes[name](); }
			finally { loading = false; }
			foreach (GameObject g in Roots().Except(kept).ToArray()) if (g.activeInHierarchy) g.Activate();
		}

		internal static void RequestLoad(string name) { pendingLevel = name; }

		public static void Step()
		{
			frameCount++;
			Time.deltaTime = Time.step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += Time.step;

			ForBehaviours(b => !b.started, b => { b.started = true; Call(b, "Start", new object[0]); });
			PointerEvents();
			ForBehaviours(b => b.started, b => Call(b, "Update", new object[0]));
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner.destroyed || c.owner.go.destroyed) c.done = true;
				else if (c.frame != frameCount && c.Ready) c.Advance();
			}
			coroutines.RemoveAll(c => c.done);
			Boxes.Clear();
			ForBehaviours(b => b.started, b => Call(b, "OnGUI", new object[0]));
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadNow(level); }
			foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
			toDestroy.Clear();
			Input.Clear();
		}

		static void ForBehaviours(Func<MonoBehaviour, bool> when, Action<MonoBehaviour> act)
		{
			foreach (GameObject g in Live())
				foreach (MonoBehaviour b in g.comps.OfType<MonoBehaviour>().ToArray())
					if (g.activeInHierarchy && b.enabled && !b.destroyed && when(b)) act(b);
		}

		static void PointerEvents()
		{
			Camera cam = Camera.main;
			if (cam == null) return;
			RaycastHit hit;
			GameObject under = Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, cam.cullingMask) ? hit.collider.gameObject : null;
			if (Input.GetMouseButtonDown(0) && under != null) { pressed = under; under.SendMessage("OnMouseDown"); }
			if (Input.GetMouseButtonUp(0) && pressed != null)
			{
				GameObject was = pressed;
				pressed = null;
				was.SendMessage("OnMouseUp");
				if (was == under) was.SendMessage("OnMouseUpAsButton");
			}
		}

		static void DestroyNow(Object o)
		{
			GameObject g = o as GameObject;
			if (o.destroyed) return;
			if ((object)g == null)
			{
				Component c = (Component)o;
				c.destroyed = true;
				c.go.comps.Remove(c);
				return;
			}
			foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			g.destroyed = true;
			foreach (Component c in g.comps) c.destroyed = true;
			objects.Remove(g);
		}

		/// <summary>
		/// Calls a method by name at any access level, the most derived class first: the overload whose
		/// parameter count fits the arguments (optional ones take their defaults), else one that takes
		/// none. Exceptions are logged, as the Unity console does, and the frame goes on.
		/// </summary>
		internal static void Call(Component target, string name, object[] args)
		{
			string key = target.GetType().FullName + "." + name + "/" + args.Length;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = target.GetType(); m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				{
					MethodInfo[] all = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.Name == name).ToArray();
					m = all.FirstOrDefault(x => x.GetParameters().Length == args.Length)
						?? all.FirstOrDefault(x => x.GetParameters().Count(p => !p.IsOptional) <= args.Length && x.GetParameters().Length >= args.Length)
						?? all.FirstOrDefault(x => x.GetParameters().Length == 0);
				}
				methods[key] = m;
			}
			if (m == null) return;
			ParameterInfo[] ps = m.GetParameters();
			object[] pass = ps.Select((p, i) => ps.Length == 0 ? null : i < args.Length ? args[i] : p.DefaultValue).ToArray();
			try
			{
				IEnumerator routine = m.Invoke(target, pass) as IEnumerator;
				if (routine != null) ((MonoBehaviour)target).StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		internal static void Report(Exception e) { Debug.Log(e.GetType().Name + ": " + e.Message); }
	}

	public static class Time
	{
		internal const float step = 1f / 30f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1f;
	}

	/// <summary>The host sets the pointer and keys; the down, up and key flags last one frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		static bool down, up;
		static KeyCode keyUp;

		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static bool GetKeyUp(KeyCode key) { return key == keyUp; }

		public static void Press(Vector3 at) { mousePosition = at; down = true; }
		public static void Release(Vector3 at) { mousePosition = at; up = true; }
		public static void ReleaseKey(KeyCode key) { keyUp = key; }
		internal static void Clear() { down = up = false; keyUp = KeyCode.None; }
	}

	public static class Screen
	{
		public static int width = 960, height = 640;
	}

	public static class SystemInfo
	{
		public static string deviceModel = "PC";
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName = string.Empty;

		/// <summary>At the frame's end the scene's roots, less those kept, go and the scene is built.</summary>
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }

		public static void OpenURL(string url)
		{
			Engine.Urls.Add(url);
			Debug.Log("Application.OpenURL " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Break() { Log("Debug.Break"); }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public static class Resources
	{
		/// <summary>The game's art is missing: a blank placeholder texture of that name.</summary>
		public static Object Load(string path) { return new Texture2D(1, 1) { name = path }; }
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android, WP8Player }

	public enum KeyCode { None, LeftArrow, RightArrow }
}
