// Part of the stand-in for Unity's engine (UnityEngine.dll): the rendering-side components and
// assets that src/ uses (renderers, sprites, textures, materials, shaders, meshes, lights, cameras,
// the animator). They hold their values and draw nothing. Textures keep a real pixel store, the
// camera really maps world to screen (orthographic), and the animator keeps its parameters and a
// small state table the host sets up (AddTransition) so GetCurrentAnimatorStateInfo answers.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	// ---------------------------------------------------------------- assets

	public class Shader : Object
	{
		internal bool particles;

		/// <summary>Any name gives a shader; a particle shader declares _TintColor.</summary>
		public static Shader Find(string name) => new Shader { name = name, particles = name.Contains("Particles") };
	}

	public class Material : Object
	{
		Dictionary<string, Color> props = new Dictionary<string, Color>(); // a colour, or a float in r

		public Material(Shader shader)
		{
			if (shader.particles) props["_TintColor"] = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}
		public Material(Material source) { props = new Dictionary<string, Color>(source.props); }

		/// <summary>True when the shader declares the property or it was set on this material.</summary>
		public bool HasProperty(string name) => props.ContainsKey(name);
		public void SetColor(string name, Color value) => props[name] = value;
		public Color GetColor(string name) => props.TryGetValue(name, out var c) ? c : default;
		public void SetFloat(string name, float value) => props[name] = new Color(value, 0f, 0f, 0f);
		public float GetFloat(string name) => GetColor(name).r;
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		readonly int w, h;
		Color[] pixels;
		public int width => w;
		public int height => h;
		public TextureWrapMode wrapMode { get; set; }

		public Texture2D(int width, int height)
		{
			w = width; h = height;
			pixels = new Color[w * h]; // blank: every pixel (0, 0, 0, 0)
		}

		public Color GetPixel(int x, int y) => pixels[y * w + x];
		public void SetPixel(int x, int y, Color color) => pixels[y * w + x] = color;
		public void Apply() { }
	}

	public sealed class Sprite : Object
	{
		internal Sprite() { }
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
	}

	public sealed class Mesh : Object
	{
		Vector3[] vertexArray = new Vector3[0];
		Color[] colorArray = new Color[0];
		int[] triangleArray = new int[0];

		// As in Unity, the getters hand out copies: change the array, then assign it back.
		public Vector3[] vertices { get => (Vector3[])vertexArray.Clone(); set => vertexArray = (Vector3[])value.Clone(); }
		public Color[] colors { get => (Color[])colorArray.Clone(); set => colorArray = (Color[])value.Clone(); }
		public int[] triangles { get => (int[])triangleArray.Clone(); set => triangleArray = (int[])value.Clone(); }
	}

	// ---------------------------------------------------------------- components

	public class Renderer : Component
	{
		Material shared;
		bool instanced; // material already gave this renderer its own copy
		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }

		public Material sharedMaterial { get => shared; set { shared = value; instanced = false; } }
		/// <summary>Gives this renderer its own copy of the shared material on first use, as Unity does.</summary>
		public Material material
		{
			get
			{
				if (shared != null && !instanced)
				{
					shared = new Material(shared);
					instanced = true;
				}
				return shared;
			}
		}

		// A clone shares the asset, and makes its own copy the first time its material is asked for.
		internal override void OnCloned(Component source)
		{
			if (source is Renderer r && r.instanced) shared = new Material(r.shared);
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class SpriteMask : Renderer
	{
		public Sprite sprite { get; set; }
		public int frontSortingOrder { get; set; }
		public int backSortingOrder { get; set; }
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}

	public sealed class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public sealed class Camera : Behaviour
	{
		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main => Host.AllComponents<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
		public static Camera[] allCameras => Host.AllComponents<Camera>().Where(c => c.isActiveAndEnabled).ToArray();

		// A 2D project's camera: orthographic, unrotated, looking down +z, over the whole screen.
		public float orthographicSize { get; set; } = 5f;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public float aspect => (float)pixelWidth / pixelHeight;

		/// <summary>Screen pixels, (0,0) at the bottom-left; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float hh = orthographicSize, hw = hh * aspect;
			return new Vector3(((position.x - c.x) / (2f * hw) + 0.5f) * pixelWidth, ((position.y - c.y) / (2f * hh) + 0.5f) * pixelHeight, position.z - c.z);
		}
		/// <summary>Draws nothing; as in Unity, the scripts on each visible renderer get OnWillRenderObject first.</summary>
		public void Render()
		{
			foreach (Renderer r in Host.AllComponents<Renderer>().ToList())
				if (r.enabled && r.gameObject.activeInHierarchy)
					foreach (MonoBehaviour mb in r.GetComponents<MonoBehaviour>())
						if (mb.isActiveAndEnabled) Host.Message(mb, "OnWillRenderObject");
		}
	}

	// ---------------------------------------------------------------- animator

	public struct AnimatorStateInfo
	{
		internal string stateName;
		public bool IsName(string name) => name == stateName;
	}

	/// <summary>
	/// Keeps its parameters and a small state machine the host sets up: states start at "Idle",
	/// AddTransition(from or "Any", trigger, to) moves the current state when the trigger is set.
	/// A trigger that matches no transition stays set until one matches (as in Unity).
	/// </summary>
	public sealed class Animator : Behaviour
	{
		public const string AnyState = "Any";
		struct Transition { public string from, trigger, to; }

		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		HashSet<string> triggers = new HashSet<string>();
		List<Transition> transitions = new List<Transition>();
		string state = "Idle";

		// ---- host set-up (not Unity API)
		/// <summary>Setting <paramref name="trigger"/> while in <paramref name="fromState"/> (or "Any") moves to <paramref name="toState"/>.</summary>
		public void AddTransition(string fromState, string trigger, string toState)
		{
			transitions.Add(new Transition { from = fromState, trigger = trigger, to = toState });
			Evaluate();
		}

		// ---- parameters
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
		public void SetFloat(string name, float value) { } // nothing reads the floats back
		public void SetTrigger(string name) { triggers.Add(name); Evaluate(); }

		// ---- states
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Evaluate();
			return new AnimatorStateInfo { stateName = state };
		}

		// Follows transitions whose trigger is set (consuming it), a few steps at most.
		void Evaluate()
		{
			if (!enabled) return;
			for (int step = 0; step < 8 && triggers.Count > 0; step++)
			{
				int i = transitions.FindIndex(t => (t.from == state || t.from == AnyState) && triggers.Contains(t.trigger));
				if (i < 0) return;
				triggers.Remove(transitions[i].trigger);
				state = transitions[i].to;
			}
		}

		// A clone gets its own parameter and transition tables and starts in "Idle".
		internal override void OnCloned(Component source)
		{
			bools = new Dictionary<string, bool>(bools);
			triggers = new HashSet<string>();
			transitions = new List<Transition>(transitions);
			state = "Idle";
		}
	}
}
