// Part of the stand-in for Unity's engine: time, input, logging, resources, scenes, player prefs,
// JSON, layers and the inspector attributes. Values the real engine reads from the device are set by
// the host program instead.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	/// <summary>
	/// Runtime state lives in static fields that last for the whole process. Time.BeginFrame moves
	/// the clocks on by one step. Input.EndFrame clears the key changes seen in that frame, and
	/// SceneManager.LoadPending builds a scene that LoadScene asked for. PlayerPrefs read their
	/// JSON file under persistentDataPath on first use. JsonUtility works through Serialization's
	/// field list and defaults.
	/// </summary>
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class PropertyAttribute : Attribute { }
	public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } public string fileName { get; set; } public int order { get; set; } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type t) { } public RequireComponent(Type t, Type t2) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get; internal set; }
		public static int frameCount { get; private set; }
		internal static bool inFixedStep;

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			unscaledTime += dt;
			// deltaTime is the host's step unchanged; Unity scales it by Time.timeScale and caps
			// it at maximumDeltaTime, and neither exists here.
			deltaTime = dt;
			time += deltaTime;
		}
		internal static void Reset() { deltaTime = time = unscaledTime = fixedTime = 0; fixedDeltaTime = 0.02f; }
	}

	public static class Debug
	{
		/// <summary>Where Debug.Log lines go; standard output unless the host points it elsewhere.</summary>
		public static Action<string> output = Console.WriteLine;
		public static void Log(object message) => output(message?.ToString() ?? "Null");
		public static void Log(object message, Object context) => Log(message);
		public static void LogError(object message) => Log("Error: " + message);
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogException(Exception e) => Log("Exception: " + e);
		/// <summary>
		/// DrawLine and DrawRay draw nothing in this stub; Unity draws them in the Scene view for
		/// the given duration.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0, bool depthTest = true) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0, bool depthTest = true) { }
	}

	public static class Application
	{
		/// <summary>The folder named by the environment variable GAME_DATA_DIR, or a folder under the user's home.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".bowgame");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		/// <summary>
		/// Always true here; Unity gives false in the editor outside Play mode.
		/// </summary>
		public static bool isPlaying => true;
		/// <summary>
		/// Only logs a line here; Unity closes the running player.
		/// </summary>
		public static void Quit() => Debug.Log("Application.Quit");
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		/// <summary>Registers an asset (a prefab built in code, a sprite...) under a Resources path.</summary>
		public static void Register(string path, Object asset) => registered[Normalize(path)] = asset;
		internal static void Clear() => registered.Clear();
		static string Normalize(string path) => path.Replace('\\', '/').Trim('/');

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path, Type type)
		{
			if (path != null && registered.TryGetValue(Normalize(path), out Object o))
			{
				if (type.IsInstanceOfType(o)) return o;
				if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			}
			// A path with nothing usable registered gives a blank 4x4 texture or sprite for those
			// types and null for others; Unity gives null for any asset it cannot find.
			return Placeholder(path, type);
		}
		public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
		public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
		public static Object[] LoadAll(string path, Type type)
		{
			string prefix = Normalize(path ?? "");
			return registered.Where(p => prefix == "" || p.Key == prefix || p.Key.StartsWith(prefix + "/"))
				.Select(p => p.Value).Where(type.IsInstanceOfType).ToArray();
		}
		/// <summary>Art that is not here: a Sprite or Texture2D path gives a blank placeholder.</summary>
		static Object Placeholder(string path, Type type)
		{
			if (type == typeof(Texture2D) || type == typeof(Texture))
				return new Texture2D(4, 4) { name = Path.GetFileName(path ?? "") };
			if (type == typeof(Sprite))
			{
				var s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
				s.name = Path.GetFileName(path ?? "");
				return s;
			}
			return null;
		}
	}

	public struct LayerMask
	{
		static readonly string[] names = new string[32];
		static LayerMask()
		{
			names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
			names[8] = "Player"; names[9] = "Frozen"; names[10] = "FrozenCleanup"; names[11] = "Level";
		}
		public int value;
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		/// <summary>Names a layer, as the project's tag manager would.</summary>
		public static void SetLayerName(int layer, string name) => names[layer] = name;
		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
		public static int GetMask(params string[] layerNames) => layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
	}

	public static partial class Physics2D
	{
		internal static void Step(float dt) => StepPhysics(dt);
		static partial void StepPhysics(float dt);
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return values;
			}
		}
		/// <summary>
		/// SetInt and SetString each write the whole file at once; Unity keeps changes in memory
		/// until Save or a normal quit.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); Save(); }
		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		public static void SetString(string key, string value) { Values[key] = value; Save(); }
		public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
		public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		/// <summary>Forgets the values held in memory, so the next read comes from the folder again.</summary>
		public static void Reload() => values = null;
	}

	/// <summary>JSON of an object's public and [SerializeField] fields, as Unity's JsonUtility.</summary>
	public static class JsonUtility
	{
		public static string ToJson(object obj) => ToJson(obj, false);
		public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : ToNode(obj, obj.GetType(), 0).ToJsonString(new JsonSerializerOptions { WriteIndented = prettyPrint });
		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
		public static object FromJson(string json, Type type)
		{
			// Unity's FromJson throws for types derived from UnityEngine.Object; here a
			// ScriptableObject type is made with CreateInstance and filled.
			object obj = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : Activator.CreateInstance(type, true);
			Serialization.ApplyDefaults(obj);
			FromJsonOverwrite(json, obj);
			return obj;
		}
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			if (string.IsNullOrWhiteSpace(json)) return;
			Fill(objectToOverwrite, JsonNode.Parse(json) as JsonObject);
		}

		static IEnumerable<FieldInfo> Fields(Type t) => Serialization.Fields(t, Serialization.IsSerialized).Reverse();

		static JsonNode ToNode(object v, Type type, int depth)
		{
			if (v == null) return type == typeof(string) ? JsonValue.Create("") : null;
			switch (v)
			{
				case string s: return JsonValue.Create(s);
				case bool b: return JsonValue.Create(b);
				case Enum e: return JsonValue.Create(Convert.ToInt64(e));
				case float f: return JsonValue.Create(f);
				case double d: return JsonValue.Create(d);
				case IConvertible c when v.GetType().IsPrimitive: return JsonValue.Create(Convert.ToDecimal(c));
				case Object o: return new JsonObject { ["instanceID"] = o.GetInstanceID() };
			}
			if (v is IList list)
			{
				var arr = new JsonArray();
				Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments().FirstOrDefault() ?? typeof(object);
				foreach (object item in list) arr.Add(ToNode(item, et, depth + 1));
				return arr;
			}
			var node = new JsonObject();
			if (depth > 10) return node;
			foreach (FieldInfo f in Fields(v.GetType())) node[f.Name] = ToNode(f.GetValue(v), f.FieldType, depth + 1);
			return node;
		}

		static void Fill(object obj, JsonObject node)
		{
			if (node == null) return;
			foreach (FieldInfo f in Fields(obj.GetType()))
				if (node.TryGetPropertyValue(f.Name, out JsonNode value)) f.SetValue(obj, FromNode(value, f.FieldType, f.GetValue(obj)));
		}

		static object FromNode(JsonNode node, Type type, object existing)
		{
			if (node == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type == typeof(string)) return node.GetValue<object>().ToString();
			if (type.IsEnum) return Enum.ToObject(type, Convert.ToInt64(node.ToString(), System.Globalization.CultureInfo.InvariantCulture));
			if (type == typeof(bool)) return node.GetValue<bool>();
			if (type.IsPrimitive) return Convert.ChangeType(decimal.Parse(node.ToJsonString(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture), type, System.Globalization.CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(type)) return existing;
			if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				var items = ((JsonArray)node).Select(n => FromNode(n, et, null)).ToList();
				if (type.IsArray)
				{
					Array arr = Array.CreateInstance(et, items.Count);
					for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
					return arr;
				}
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in items) list.Add(item);
				return list;
			}
			object target = existing ?? Activator.CreateInstance(type, true);
			if (type.IsValueType) target = Activator.CreateInstance(type);
			Fill(target, node as JsonObject);
			if (!type.IsValueType) Serialization.ApplyDefaults(target);
			return target;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>Input state; the host sets keys, buttons and pointer (no touches), the scripts read them.
	/// GetKeyDown/GetKeyUp are true for the one frame after the change.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly List<Touch> touches = new List<Touch>();

		public static Vector3 mousePosition { get; set; }
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];

		/// <summary>Host: presses or releases a key.</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
		}
		/// <summary>Host: presses or releases mouse button 0, 1 or 2.</summary>
		public static void SetMouseButton(int button, bool pressed) => SetKey(KeyCode.Mouse0 + button, pressed);
		/// <summary>Host: sets a virtual axis ("Horizontal", "Mouse ScrollWheel"...).</summary>
		public static void SetAxis(string name, float value) => axes[name] = value;
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		internal static void ResetAll() { held.Clear(); down.Clear(); up.Clear(); axes.Clear(); mousePosition = Vector3.zero; }

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetKey(string name) => GetKey(KeyFromName(name));
		public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));
		public static bool GetKeyUp(string name) => GetKeyUp(KeyFromName(name));
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
		public static float GetAxis(string name)
		{
			if (axes.TryGetValue(name, out float v)) return v;
			// Unity throws for an axis not set up in its Input Manager, where this gives 0, and
			// Unity smooths the keyboard axes; here they jump straight to -1, 0 or 1, so D and A
			// held together give 1 - 1 = 0.
			if (name == "Horizontal") return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
			if (name == "Vertical") return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1 : 0);
			return 0;
		}

		/// <summary>Unity's key names: "a", "space", "left shift", "up", "escape", "mouse 0"...</summary>
		public static KeyCode KeyFromName(string name)
		{
			string n = name.Trim().ToLowerInvariant();
			if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return KeyCode.A + (n[0] - 'a');
			if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
			switch (n)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "enter": case "return": return KeyCode.Return;
				case "esc": return KeyCode.Escape;
				// Unity's GetKey does not accept "jump" or "fire1", which are button names, and
				// throws for them; here they map to Space and Mouse0.
				case "jump": return KeyCode.Space;
				case "fire1": return KeyCode.Mouse0;
			}
			if (n.StartsWith("mouse ")) return KeyCode.Mouse0 + int.Parse(n.Substring(6));
			string compact = n.Replace(" ", "");
			foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
				if (k.ToString().ToLowerInvariant() == compact) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static float dpi { get; set; } = 96;
	}

	[Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;
	}

	public enum CursorLockMode { None, Locked, Confined }
	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public int buildIndex { get; internal set; }
		public string name { get; internal set; }
	}
	public enum LoadSceneMode { Single, Additive }

	/// <summary>Scenes are built in code by builders that the host registers by build index.</summary>
	public static class SceneManager
	{
		static readonly Dictionary<int, (string name, Action build)> builders = new Dictionary<int, (string, Action)>();
		static int? pending;
		static Scene active = new Scene { buildIndex = -1, name = "" };
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		/// <summary>Host: registers the code that builds scene index (its objects, fields and prefabs).</summary>
		public static void RegisterScene(int index, string name, Action build) => builders[index] = (name, build);
		internal static void Reset() { pending = null; active = new Scene { buildIndex = -1, name = "" }; }

		public static Scene GetActiveScene() => active;
		/// <summary>Loads at the end of the current frame, as Unity does.</summary>
		public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

		internal static void LoadPending()
		{
			if (pending == null) return;
			int index = pending.Value;
			pending = null;
			LoadNow(index);
		}

		/// <summary>Host: destroys every object that is not kept by DontDestroyOnLoad and builds scene index.</summary>
		public static void LoadNow(int index)
		{
			foreach (GameObject go in Host.LiveObjects())
				if (go.transform.parent == null && !go.dontDestroyOnLoad && !go.destroyed) Host.DestroyNow(go);
			active = new Scene { buildIndex = index, name = builders[index].name };
			using (Host.Loading()) builders[index].build();
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
		}
	}
}
