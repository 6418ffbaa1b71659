// Stand-in for UnityEngine's built-in components and services: rendering, colliders and physics,
// the orthographic camera, animation, audio, textures, the legacy GUI elements and immediate GUI.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Takes width and height from the PNG header.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() { }
		public Material(Material source)
		{
			mainTexture = source.mainTexture;
			floats = new Dictionary<string, float>(source.floats);
			colors = new Dictionary<string, Color>(source.colors);
		}

		public void SetFloat(string property, float value) { floats[property] = value; }
		public float GetFloat(string property) { float v; return floats.TryGetValue(property, out v) ? v : 0f; }
		public void SetColor(string property, Color value) { colors[property] = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material() };
		public Material material { get { return materials[0]; } }

		/// <summary>Each copy gets its own materials.</summary>
		internal override Component CloneFor(GameObject owner)
		{
			Renderer r = (Renderer)base.CloneFor(owner);
			r.materials = materials.Select(m => new Material(m)).ToArray();
			return r;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		/// <summary>
		/// Rays run along one axis (the cameras look straight along one). Of the enabled BoxColliders of
		/// active objects on a layer in the mask that the ray passes through, the nearest.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			int axis = ray.direction.x != 0 ? 0 : ray.direction.y != 0 ? 1 : 2;
			float sign = ray.direction[axis], best = float.PositiveInfinity;
			foreach (BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider)))
			{
				if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
				Vector3 c = box.transform.position, s = box.transform.lossyScale;
				Vector3 half = new Vector3(box.size.x * s.x, box.size.y * s.y, box.size.z * s.z) * 0.5f;
				bool inside = true;
				for (int k = 0; k < 3; k++)
					if (k != axis && System.Math.Abs(ray.origin[k] - c[k]) > System.Math.Abs(half[k])) inside = false;
				float along = (c[axis] - ray.origin[axis]) * sign;
				if (inside && along + System.Math.Abs(half[axis]) >= 0 && along <= distance && along < best)
				{
					best = along;
					hit.collider = box;
					hit.point = ray.origin + ray.direction * along;
				}
			}
			return hit.collider != null;
		}
	}

	/// <summary>
	/// Orthographic. Rotated 90 degrees about x it looks straight down the y axis (screen up is
	/// world z), else along z (screen up is world y), as Unity's cameras do.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public int cullingMask = -1;

		public static Camera main { get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }

		bool Down { get { return transform.rotation.eulerAngles.x == 90f; } }
		Vector3 Up { get { return Down ? new Vector3(0, 0, 1) : new Vector3(0, 1, 0); } }
		float Scale { get { return orthographicSize / (Screen.height / 2f); } }

		public Ray ScreenPointToRay(Vector3 point)
		{
			Vector3 origin = transform.position + new Vector3(1, 0, 0) * ((point.x - Screen.width / 2f) * Scale) + Up * ((point.y - Screen.height / 2f) * Scale);
			return new Ray(origin, Down ? new Vector3(0, -1, 0) : new Vector3(0, 0, 1));
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 d = world - transform.position;
			return new Vector3(d.x / Scale + Screen.width / 2f, Vector3.Dot(d, Up) / Scale + Screen.height / 2f, Down ? -d.y : d.z);
		}
	}

	public class Animation : Behaviour
	{
		/// <summary>The clip playing, empty when stopped.</summary>
		public string playing = string.Empty;
		public bool Play(string clip) { playing = clip; return true; }
		public void Stop() { playing = string.Empty; }
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>Plays on real time; each sound played is recorded for the host's screen.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f, panLevel = 1f;
		public bool playOnAwake = true;
		float from, to = -1f;

		public bool isPlaying { get { return Time.realtimeSinceStartup >= from && Time.realtimeSinceStartup < to; } }

		public void PlayDelayed(float delay)
		{
			if (clip == null) return;
			from = Time.realtimeSinceStartup + delay;
			to = from + clip.length;
			Engine.Sounds.Add(clip.name + (pitch != 1f ? " x" + pitch : string.Empty));
		}

		public void Stop() { to = -1f; }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null && volumeScale > 0) Engine.Sounds.Add(clip.name);
		}
	}

	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;
	}

	public class GUIText : GUIElement
	{
		public string text = string.Empty;
		public int fontSize;
		public Vector2 pixelOffset;
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
	}

	/// <summary>Immediate GUI: what is drawn in a frame is kept for the host's screen.</summary>
	public static class GUI
	{
		public static Color color = Color.white;

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Engine.Boxes.Add("box " + position + " alpha " + color.a.ToString("0.00") + (text != string.Empty ? " \"" + text + "\"" : string.Empty));
		}

		/// <summary>True on the frame the pointer is released inside; GUI y counts from the top.</summary>
		public static bool Button(Rect position, string text)
		{
			Engine.Boxes.Add("button \"" + text + "\" " + position);
			return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}
	}
}
