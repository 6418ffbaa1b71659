// Stand-in for UnityEngine's object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour): just what the game's scripts call, run the way the Unity player runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o == null ? IsNull(this) : o is Object && this == (Object)o; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Done at the end of the frame.</summary>
		public static void Destroy(Object o) { if (o) Engine.toDestroy.Add(o); }

		public static void DontDestroyOnLoad(Object o) { ((o as GameObject) ?? ((Component)o).gameObject).transform.root.gameObject.keep = true; }

		public static Object Instantiate(Object original) { return Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, (Vector3?)position, rotation); }

		static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = (original as GameObject) ?? ((Component)original).gameObject;
			GameObject copy = src.Clone(null);
			copy.name = src.name + "(Clone)";
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
			if (copy.activeInHierarchy) copy.Activate();
			return original is GameObject ? copy : (Object)copy.comps[src.comps.IndexOf((Component)original)];
		}

		public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }

		/// <summary>The components of active objects, as an array of that very type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			Component[] found = Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.comps).Where(type.IsInstanceOfType).ToArray();
			Object[] result = (Object[])Array.CreateInstance(type, found.Length);
			found.CopyTo(result, 0);
			return result;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool activeSelf = true, keep, prefab;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.go = this;
			comps.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy { get { return !destroyed && activeSelf && (transform.parent == null ? !prefab : transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			// Deactivating calls no OnDisable in this stub, unlike Unity, which calls it on the
			// object's enabled scripts.
			activeSelf = value;
			if (!was && activeInHierarchy && !Engine.loading) Activate();
		}

		/// <summary>Awake (first time only) and OnEnable for this object and its active children.</summary>
		internal void Activate()
		{
			foreach (MonoBehaviour b in comps.OfType<MonoBehaviour>().ToArray()) b.Wake();
			foreach (Transform c in transform.children.ToArray()) if (c.gameObject.activeSelf) c.gameObject.Activate();
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.rotation = transform.rotation;
			foreach (Component c in comps.Skip(1)) copy.comps.Add(c.CloneFor(copy));
			foreach (Transform c in transform.children) c.gameObject.Clone(copy.transform);
			return copy;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.go = this;
			// As the editor's serializer does: public arrays, lists and strings are never null.
			foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (f.GetValue(c) == null)
				{
					if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType == typeof(string)) f.SetValue(c, string.Empty);
					else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
			comps.Add(c);
			if (activeInHierarchy && !Engine.loading && c is MonoBehaviour) ((MonoBehaviour)c).Wake();
			return c;
		}

		public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return Tree(this).SelectMany(g => g.comps).OfType<T>().ToArray(); }

		static IEnumerable<GameObject> Tree(GameObject g)
		{
			if (!g.activeInHierarchy) yield break;
			yield return g;
			foreach (Transform c in g.transform.children.ToArray())
				foreach (GameObject d in Tree(c.gameObject)) yield return d;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public void SendMessage(string method, object value = null)
		{
			object[] args = value == null ? new object[0] : new[] { value };
			foreach (MonoBehaviour b in comps.OfType<MonoBehaviour>().ToArray()) Engine.Call(b, method, args);
		}

		public void BroadcastMessage(string method, object value = null)
		{
			foreach (GameObject g in Tree(this).ToArray()) g.SendMessage(method, value);
		}

		/// <summary>
		/// Matches the whole name only; Unity's GameObject.Find also reads a name containing '/' as
		/// a path.
		/// </summary>
		public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(g => g.activeInHierarchy && g.name == name); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// Any tag string is accepted in this stub, while Unity throws for a tag not defined in its
		/// tag list.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live().Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public AudioSource audio { get { return go.audio; } }
		public Animation animation { get { return go.animation; } }
		public GUIText guiText { get { return go.guiText; } }
		public GUITexture guiTexture { get { return go.guiTexture; } }
		public void SendMessage(string method, object value = null) { go.SendMessage(method, value); }

		internal virtual Component CloneFor(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.go = owner;
			return c;
		}
	}

	public class Transform : Component
	{
		Transform m_Parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		/// <summary>Setting it keeps the world position.</summary>
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				Vector3 world = position;
				if (m_Parent != null) m_Parent.children.Remove(this);
				m_Parent = value;
				if (value != null) value.children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			// World position here is the parents' positions plus localPosition, ignoring the
			// parents' rotation and scale that Unity applies.
			get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
			set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
		}

		public Vector3 lossyScale { get { Vector3 s = m_Parent == null ? Vector3.one : m_Parent.lossyScale; return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z); } }
		public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// Searches direct children by whole name only; Unity's Transform.Find also follows a
		/// '/'-separated path.
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				bool was = m_Enabled;
				m_Enabled = value;
				// Turning a script off calls no OnDisable in this stub, unlike Unity, which calls
				// it.
				if (value && !was && this is MonoBehaviour && go.activeInHierarchy) Engine.Call(this, "OnEnable", new object[0]);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal void Wake()
		{
			if (!awoken) { awoken = true; Engine.Call(this, "Awake", new object[0]); }
			if (enabled && !destroyed) Engine.Call(this, "OnEnable", new object[0]);
		}

		/// <summary>Runs the body at once up to its first yield.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			c.Advance();
			if (!c.done) Engine.coroutines.Add(c);
			return c;
		}

		internal override Component CloneFor(GameObject owner)
		{
			MonoBehaviour b = (MonoBehaviour)base.CloneFor(owner);
			b.awoken = b.started = false;
			return b;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object waitFor;
		internal float until;
		internal int frame = -1;

		internal bool Ready { get { Coroutine c = waitFor as Coroutine; return c != null ? c.done : Time.time >= until; } }

		internal void Advance()
		{
			frame = Engine.frameCount;
			try { done = !routine.MoveNext(); }
			catch (Exception e) { done = true; Engine.Report(e); }
			if (done) return;
			waitFor = routine.Current;
			WaitForSeconds w = waitFor as WaitForSeconds;
			until = w != null ? Time.time + w.seconds : float.MinValue;
		}
	}
}
