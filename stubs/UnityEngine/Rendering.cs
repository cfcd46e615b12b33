// Part of the stand-in for Unity's engine (UnityEngine.dll): the rendering-side components and
// assets that src/ uses (renderers, sprites, textures, materials, shaders, meshes, lights, cameras,
// the animator). They hold their values and draw nothing. Textures keep a real pixel store, the
// camera really maps world to screen (orthographic), and the animator keeps its parameters and a
// small state table the host sets up (AddState/AddTransition) so GetCurrentAnimatorStateInfo answers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, RGBAFloat = 20 }
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

	// ---------------------------------------------------------------- assets

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		internal string[] declared = new string[0];

		/// <summary>Any name gives a shader (one per name); Unity's built-in names declare their usual properties.</summary>
		public static Shader Find(string name)
		{
			name = name ?? "";
			if (found.TryGetValue(name, out var s)) return s;
			s = new Shader { name = name };
			if (name.IndexOf("Particles", StringComparison.OrdinalIgnoreCase) >= 0) s.declared = new[] { "_TintColor", "_MainTex", "_InvFade" };
			else if (name.Length > 0) s.declared = new[] { "_Color", "_MainTex" };
			found[name] = s;
			return s;
		}
		public static int PropertyToID(string name) => Animator.StringToHash(name);
	}

	public class Material : Object
	{
		// A list of structs, so that copying the list copies the values (Instantiate copies lists element by element).
		[Serializable]
		internal struct Prop { public string name; public Color value; public Texture texture; } // value holds a colour, or a float in r, or a vector in r,g
		internal List<Prop> props = new List<Prop>();
		Shader shaderRef;

		Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			if (source == null) return;
			name = source.name;
			shaderRef = source.shaderRef;
			props = new List<Prop>(source.props);
			renderQueue = source.renderQueue;
		}

		public Shader shader
		{
			get => shaderRef;
			set
			{
				shaderRef = value;
				if (value == null) return;
				foreach (var p in value.declared)
					if (Find(p) < 0)
						props.Add(new Prop { name = p, value = p == "_TintColor" ? new Color(0.5f, 0.5f, 0.5f, 0.5f) : p == "_Color" ? Color.white : default });
			}
		}
		public int renderQueue { get; set; } = 2000;
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }

		int Find(string n) { for (int i = 0; i < props.Count; i++) if (props[i].name == n) return i; return -1; }
		Prop Get(string n) { int i = Find(n); return i < 0 ? default : props[i]; }
		void Set(string n, Color? v = null, Texture t = null, bool setTexture = false)
		{
			int i = Find(n);
			var p = i < 0 ? new Prop { name = n } : props[i];
			if (v.HasValue) p.value = v.Value;
			if (setTexture) p.texture = t;
			if (i < 0) props.Add(p); else props[i] = p;
		}

		/// <summary>True when the shader declares the property or it was set on this material.</summary>
		public bool HasProperty(string name) => Find(name) >= 0;
		public void SetColor(string name, Color value) => Set(name, value);
		public Color GetColor(string name) => Get(name).value;
		public void SetFloat(string name, float value) => Set(name, new Color(value, 0f, 0f, 0f));
		public float GetFloat(string name) => Get(name).value.r;
		public void SetInt(string name, int value) => SetFloat(name, value);
		public int GetInt(string name) => (int)GetFloat(name);
		public void SetTexture(string name, Texture value) => Set(name, null, value, true);
		public Texture GetTexture(string name) => Get(name).texture;
		public void SetTextureOffset(string name, Vector2 value) => Set(name + "_ST.offset", new Color(value.x, value.y, 0f, 0f));
		public Vector2 GetTextureOffset(string name) { var v = Get(name + "_ST.offset").value; return new Vector2(v.r, v.g); }
		public void SetTextureScale(string name, Vector2 value) => Set(name + "_ST.scale", new Color(value.x, value.y, 0f, 0f));
		public Vector2 GetTextureScale(string name) { int i = Find(name + "_ST.scale"); return i < 0 ? Vector2.one : new Vector2(props[i].value.r, props[i].value.g); }
		public void CopyPropertiesFromMaterial(Material mat) { if (mat != null) props = new List<Prop>(mat.props); }
	}

	public class Texture : Object
	{
		internal int w, h;
		public virtual int width { get => w; set => w = value; }
		public virtual int height { get => h; set => h = value; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
		public int anisoLevel { get; set; } = 1;
		public float mipMapBias { get; set; }
	}

	public class Texture2D : Texture
	{
		internal Color[] pixels;
		public TextureFormat format { get; private set; }
		public int mipmapCount { get; private set; } = 1;
		public bool isReadable => true;

		Texture2D() { pixels = new Color[0]; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
		{
			w = Math.Max(0, width); h = Math.Max(0, height);
			format = textureFormat;
			pixels = new Color[w * h]; // blank: every pixel Color.clear
			if (mipChain) mipmapCount = 1 + (int)Math.Floor(Math.Log(Math.Max(1, Math.Max(w, h)), 2));
		}

		public override int width { get => w; set => throw new InvalidOperationException("Texture2D width is read-only; use Resize."); }
		public override int height { get => h; set => throw new InvalidOperationException("Texture2D height is read-only; use Resize."); }

		static Texture2D Solid(Color c) { var t = new Texture2D(4, 4, TextureFormat.RGBA32, false); for (int i = 0; i < t.pixels.Length; i++) t.pixels[i] = c; return t; }
		public static Texture2D whiteTexture => Solid(Color.white);
		public static Texture2D blackTexture => Solid(Color.black);

		int Wrap(int v, int size)
		{
			if (size <= 0) return 0;
			if (wrapMode == TextureWrapMode.Clamp) return v < 0 ? 0 : v >= size ? size - 1 : v;
			int m = ((v % size) + size) % size;
			if (wrapMode == TextureWrapMode.Mirror && ((v < 0 ? -v - 1 : v) / size) % 2 == 1) m = size - 1 - m;
			return m;
		}

		public Color GetPixel(int x, int y) => w == 0 || h == 0 ? Color.clear : pixels[Wrap(y, h) * w + Wrap(x, w)];
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }
		public Color GetPixelBilinear(float u, float v)
		{
			float fx = u * w - 0.5f, fy = v * h - 0.5f;
			int x0 = (int)Math.Floor(fx), y0 = (int)Math.Floor(fy);
			float tx = fx - x0, ty = fy - y0;
			Color a = Color.LerpUnclamped(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
			Color b = Color.LerpUnclamped(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
			return Color.LerpUnclamped(a, b, ty);
		}
		public Color[] GetPixels() => (Color[])pixels.Clone();
		public Color[] GetPixels(int miplevel) => GetPixels();
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					r[j * blockWidth + i] = GetPixel(x + i, y + j);
			return r;
		}
		public Color32[] GetPixels32() => pixels.Select(c => (Color32)c).ToArray();
		public void SetPixels(Color[] colors) => SetPixels(0, 0, w, h, colors);
		public void SetPixels(Color[] colors, int miplevel) => SetPixels(colors);
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors == null || colors.Length < blockWidth * blockHeight)
				throw new ArgumentException("Array size must be at least width*height");
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}
		public void SetPixels32(Color32[] colors) => SetPixels(colors.Select(c => (Color)c).ToArray());
		public void Apply() { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
		public bool Resize(int width, int height)
		{
			w = width; h = height; pixels = new Color[w * h];
			return true;
		}
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { this.format = format; return Resize(width, height); }
	}

	public sealed class Sprite : Object
	{
		internal Sprite() { }
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect => rect;
		/// <summary>The pivot in pixels from the rect's bottom-left corner (as in Unity).</summary>
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100f;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot, pixelsPerUnit, 0u);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) =>
			Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight);
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
		{
			if (texture == null) return null;
			return new Sprite
			{
				texture = texture,
				rect = rect,
				pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
				pixelsPerUnit = pixelsPerUnit <= 0f ? 100f : pixelsPerUnit,
			};
		}
	}
	public enum SpriteMeshType { FullRect = 0, Tight = 1 }

	public sealed class Mesh : Object
	{
		Vector3[] vertexArray = new Vector3[0];
		Vector3[] normalArray = new Vector3[0];
		Vector2[] uvArray = new Vector2[0];
		Vector2[] uv2Array = new Vector2[0];
		Color[] colorArray = new Color[0];
		int[] triangleArray = new int[0];

		public Mesh() { }
		static T[] Copy<T>(T[] a) => a == null ? new T[0] : (T[])a.Clone();

		// As in Unity, the getters hand out copies: change the array, then assign it back.
		public Vector3[] vertices { get => Copy(vertexArray); set => vertexArray = Copy(value); }
		public Vector3[] normals { get => Copy(normalArray); set => normalArray = Copy(value); }
		public Vector2[] uv { get => Copy(uvArray); set => uvArray = Copy(value); }
		public Vector2[] uv2 { get => Copy(uv2Array); set => uv2Array = Copy(value); }
		public Color[] colors { get => Copy(colorArray); set => colorArray = Copy(value); }
		public Color32[] colors32 { get => colorArray.Select(c => (Color32)c).ToArray(); set => colorArray = value == null ? new Color[0] : value.Select(c => (Color)c).ToArray(); }
		public int[] triangles { get => Copy(triangleArray); set => triangleArray = Copy(value); }
		public int vertexCount => vertexArray.Length;
		public int subMeshCount { get; set; } = 1;

		public int[] GetTriangles(int submesh) => triangles;
		public void SetTriangles(int[] triangles, int submesh) => this.triangles = triangles;
		public void SetTriangles(List<int> triangles, int submesh) => this.triangles = triangles?.ToArray();
		public void SetVertices(List<Vector3> inVertices) => vertices = inVertices?.ToArray();
		public void GetVertices(List<Vector3> vertices) { vertices.Clear(); vertices.AddRange(vertexArray); }
		public void SetNormals(List<Vector3> inNormals) => normals = inNormals?.ToArray();
		public void SetColors(List<Color> inColors) => colors = inColors?.ToArray();
		public void GetColors(List<Color> colors) { colors.Clear(); colors.AddRange(colorArray); }
		public void SetUVs(int channel, List<Vector2> uvs) { if (channel == 0) uv = uvs?.ToArray(); else if (channel == 1) uv2 = uvs?.ToArray(); }
		public void Clear() => Clear(true);
		public void Clear(bool keepVertexLayout)
		{
			vertexArray = new Vector3[0]; normalArray = new Vector3[0];
			uvArray = new Vector2[0]; uv2Array = new Vector2[0]; colorArray = new Color[0]; triangleArray = new int[0];
		}
		public void RecalculateBounds() { }
		public void RecalculateNormals()
		{
			var n = new Vector3[vertexArray.Length];
			for (int i = 0; i + 2 < triangleArray.Length; i += 3)
			{
				int a = triangleArray[i], b = triangleArray[i + 1], c = triangleArray[i + 2];
				if (a >= n.Length || b >= n.Length || c >= n.Length) continue;
				var f = Vector3.Cross(vertexArray[b] - vertexArray[a], vertexArray[c] - vertexArray[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normalArray = n;
		}
		public void MarkDynamic() { }
		public void UploadMeshData(bool markNoLongerReadable) { }

		internal Mesh CopyMesh() => new Mesh
		{
			name = name, vertexArray = Copy(vertexArray), normalArray = Copy(normalArray),
			uvArray = Copy(uvArray), uv2Array = Copy(uv2Array), colorArray = Copy(colorArray), triangleArray = Copy(triangleArray),
			subMeshCount = subMeshCount,
		};
	}

	// ---------------------------------------------------------------- components

	public class Renderer : Component
	{
		Material shared;
		bool instanced; // material already gave this renderer its own copy
		public bool enabled { get; set; } = true;
		public bool isVisible => enabled && gameObject != null && gameObject.activeInHierarchy;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingLayerID { get; set; }
		public bool receiveShadows { get; set; } = true;

		public Material sharedMaterial { get => shared; set { shared = value; instanced = false; } }
		/// <summary>Gives this renderer its own copy of the shared material on first use, as Unity does.</summary>
		public Material material
		{
			get
			{
				if (shared != null && !instanced)
				{
					shared = new Material(shared) { name = shared.name + " (Instance)" };
					instanced = true;
				}
				return shared;
			}
			set { shared = value; instanced = value != null; }
		}
		public Material[] sharedMaterials { get => shared == null ? new Material[0] : new[] { shared }; set => sharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
		public Material[] materials { get => shared == null ? new Material[0] : new[] { material }; set => material = value != null && value.Length > 0 ? value[0] : null; }

		// A clone shares the asset, and makes its own copy the first time its material is asked for.
		internal override void OnCloned(Component source)
		{
			if (source is Renderer r && r.instanced) { shared = r.shared == null ? null : new Material(r.shared) { name = r.shared.name }; instanced = true; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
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
		Mesh shared;
		bool instanced;
		public Mesh sharedMesh { get => shared; set { shared = value; instanced = false; } }
		/// <summary>Gives this filter its own copy of the shared mesh on first use, as Unity does.</summary>
		public Mesh mesh
		{
			get
			{
				if (shared == null) { shared = new Mesh(); instanced = true; }
				else if (!instanced) { var n = shared.name; shared = shared.CopyMesh(); shared.name = n + " Instance"; instanced = true; }
				return shared;
			}
			set { shared = value; instanced = value != null; }
		}
		internal override void OnCloned(Component source)
		{
			if (source is MeshFilter f && f.instanced && f.shared != null) { shared = f.shared.CopyMesh(); instanced = true; }
		}
	}

	public sealed class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
	}

	public sealed class Camera : Behaviour
	{
		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main => Host.AllComponents<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
		public static Camera current => main;
		public static Camera[] allCameras => Host.AllComponents<Camera>().Where(c => c.isActiveAndEnabled).ToArray();
		public static int allCamerasCount => allCameras.Length;

		// A 2D project's camera: orthographic unless told otherwise.
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; } = -1f;
		public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public int cullingMask { get; set; } = -1;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public int pixelWidth => Math.Max(1, (int)(Screen.width * rect.width));
		public int pixelHeight => Math.Max(1, (int)(Screen.height * rect.height));
		public Rect pixelRect => new Rect(Screen.width * rect.x, Screen.height * rect.y, pixelWidth, pixelHeight);
		float aspectOverride = -1f;
		public float aspect { get => aspectOverride > 0f ? aspectOverride : (float)pixelWidth / pixelHeight; set => aspectOverride = value; }
		public void ResetAspect() => aspectOverride = -1f;

		// Half the view's height in world units at the given distance in front of the camera.
		float HalfHeight(float distance) => orthographic ? orthographicSize : Math.Abs(distance) * (float)Math.Tan(fieldOfView * Math.PI / 360.0);

		/// <summary>Viewport (0..1, bottom-left origin; z = distance in front of the camera) of a world point. The camera is unrotated, looking down +z.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float dz = position.z - c.z, hh = HalfHeight(dz), hw = hh * aspect;
			return new Vector3((position.x - c.x) / (2f * hw) + 0.5f, (position.y - c.y) / (2f * hh) + 0.5f, dz);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float hh = HalfHeight(position.z), hw = hh * aspect;
			return new Vector3(c.x + (position.x - 0.5f) * 2f * hw, c.y + (position.y - 0.5f) * 2f * hh, c.z + position.z);
		}
		/// <summary>Screen pixels, (0,0) at the bottom-left; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect p = pixelRect;
			return new Vector3(p.x + v.x * p.width, p.y + v.y * p.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return ViewportToWorldPoint(new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z));
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}
		/// <summary>Draws nothing; as in Unity, the scripts on each visible renderer this camera sees (by layer)
		/// get OnWillRenderObject first.</summary>
		public void Render()
		{
			foreach (Renderer r in Host.AllComponents<Renderer>().ToList())
				if (r.isVisible && (cullingMask & 1 << r.gameObject.layer) != 0)
					foreach (MonoBehaviour mb in r.GetComponents<MonoBehaviour>())
						if (mb.isActiveAndEnabled) Host.Message(mb, "OnWillRenderObject");
		}
	}

	// ---------------------------------------------------------------- animator

	public struct AnimatorStateInfo
	{
		internal string stateName;
		public int shortNameHash => Animator.StringToHash(stateName ?? "");
		public int fullPathHash => Animator.StringToHash("Base Layer." + stateName);
		public int nameHash => fullPathHash;
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public float speed { get; internal set; }
		public float speedMultiplier => 1f;
		public bool loop { get; internal set; }
		public int tagHash => 0;
		/// <summary>Matches the state's short name or its full path ("Base Layer.Name").</summary>
		public bool IsName(string name) => name != null && stateName != null && (name == stateName || name == "Base Layer." + stateName);
		public bool IsTag(string tag) => false;
	}

	public class RuntimeAnimatorController : Object { }

	/// <summary>
	/// Keeps its parameters and a small state machine the host sets up: states start at the default
	/// state ("Idle" unless changed), AddTransition(from or "Any", trigger, to) moves the current state
	/// when the trigger is set. A trigger that matches no transition stays set until one matches or it is
	/// reset (as in Unity). Time in a state is measured with Time.time.
	/// </summary>
	public sealed class Animator : Behaviour
	{
		public const string AnyState = "Any";
		struct Transition { public string from, trigger, to; }

		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, int> ints = new Dictionary<string, int>();
		HashSet<string> triggers = new HashSet<string>();
		List<Transition> transitions = new List<Transition>();
		Dictionary<string, float> stateLengths = new Dictionary<string, float>();
		Dictionary<string, bool> stateLoops = new Dictionary<string, bool>();
		string defaultState = "Idle";
		string state = "Idle";
		float stateEnterTime;
		float stateEnterOffset; // normalized time the state started at (Play's normalizedTime)

		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public bool isInitialized => true;
		public int layerCount => 1;

		// ---- host set-up (not Unity API)
		/// <summary>The state the animator starts in and returns to when a clone is made.</summary>
		public string DefaultState { get => defaultState; set { defaultState = value ?? "Idle"; Enter(defaultState, 0f); } }
		/// <summary>The name of the current state.</summary>
		public string CurrentState => state;
		/// <summary>Declares a state's clip length in seconds (default 1) and whether it loops.</summary>
		public void AddState(string stateName, float length = 1f, bool loop = false) { stateLengths[stateName] = length; stateLoops[stateName] = loop; }
		/// <summary>Setting <paramref name="trigger"/> while in <paramref name="fromState"/> (or "Any") moves to <paramref name="toState"/>.</summary>
		public void AddTransition(string fromState, string trigger, string toState)
		{
			transitions.Add(new Transition { from = fromState ?? AnyState, trigger = trigger, to = toState });
			Evaluate();
		}

		// ---- parameters
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out var v) ? v : triggers.Contains(name);
		public void SetFloat(string name, float value) => floats[name] = value;
		public void SetFloat(string name, float value, float dampTime, float deltaTime) => floats[name] = value;
		public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
		public void SetInteger(string name, int value) => ints[name] = value;
		public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
		public void SetTrigger(string name) { triggers.Add(name); Evaluate(); }
		public void ResetTrigger(string name) => triggers.Remove(name);

		// ---- states
		public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
		public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
		public void Play(string stateName, int layer, float normalizedTime)
		{
			if (stateName == null) return;
			if (stateName.StartsWith("Base Layer.")) stateName = stateName.Substring("Base Layer.".Length);
			if (stateName == state && float.IsNegativeInfinity(normalizedTime)) return;
			Enter(stateName, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
		}
		public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName);
		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) => Play(stateName, layer);
		public void Rebind() { triggers.Clear(); Enter(defaultState, 0f); }
		public bool IsInTransition(int layerIndex) => false;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Evaluate();
			float len = stateLengths.TryGetValue(state, out var l) && l > 0f ? l : 1f;
			return new AnimatorStateInfo
			{
				stateName = state,
				length = len,
				speed = speed,
				loop = stateLoops.TryGetValue(state, out var lp) && lp,
				normalizedTime = stateEnterOffset + (Time.time - stateEnterTime) * speed / len,
			};
		}
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;
		public void Update(float deltaTime) => Evaluate();

		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (char ch in name ?? "")
			{
				crc ^= (byte)ch;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return unchecked((int)~crc);
		}

		void Enter(string s, float normalizedTime) { state = s; stateEnterTime = Time.time; stateEnterOffset = normalizedTime; }

		// Follows transitions whose trigger is set (consuming it), a few steps at most.
		void Evaluate()
		{
			if (!enabled) return;
			for (int step = 0; step < 8 && triggers.Count > 0; step++)
			{
				int i = transitions.FindIndex(t => (t.from == state || t.from == AnyState) && triggers.Contains(t.trigger));
				if (i < 0) return;
				triggers.Remove(transitions[i].trigger);
				Enter(transitions[i].to, 0f);
			}
		}

		// A clone gets its own parameter and transition tables and starts in the default state.
		internal override void OnCloned(Component source)
		{
			bools = new Dictionary<string, bool>(bools);
			floats = new Dictionary<string, float>(floats);
			ints = new Dictionary<string, int>(ints);
			triggers = new HashSet<string>();
			transitions = new List<Transition>(transitions);
			stateLengths = new Dictionary<string, float>(stateLengths);
			stateLoops = new Dictionary<string, bool>(stateLoops);
			Enter(defaultState, 0f);
		}
	}
}
