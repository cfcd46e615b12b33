// Part of the stand-in for Unity's engine: the player loop that Unity runs (Awake, OnEnable, Start,
// FixedUpdate and physics, Update, coroutines, Invoke, LateUpdate, camera renders, destruction),
// scene objects, prefabs and scene loading. The host program (example/ or a test) drives it with Host.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class InvokeEntry { public string method; public float due; public float rate; }

		static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<ScriptableObject> scriptableObjects = new List<ScriptableObject>();
		static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
		static readonly List<Component> pendingStart = new List<Component>();
		static readonly List<Component> pendingAwake = new List<Component>();
		static int loadingDepth;
		static float fixedAccumulator;

		/// <summary>Every live (not destroyed, not prefab) GameObject, in creation order.</summary>
		public static IEnumerable<GameObject> LiveObjects() => objects.Where(g => !g.destroyed && !g.isPrefab).ToList();
		/// <summary>Components of type T on live objects.</summary>
		public static IEnumerable<T> AllComponents<T>() => LiveObjects().SelectMany(g => g.components).Where(c => !c.destroyed).OfType<T>();

		internal static void Register(GameObject go) => objects.Add(go);

		/// <summary>Clears every object, prefab, resource and timer: a fresh start for a test.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToList()) if (!go.destroyed) DestroyNow(go, false);
			objects.Clear();
			scriptableObjects.Clear();
			destroyQueue.Clear();
			pendingStart.Clear();
			pendingAwake.Clear();
			loadingDepth = 0;
			fixedAccumulator = 0;
			Time.Reset();
			Input.ResetAll();
			Resources.Clear();
			Physics2D.ResetAll();
			SceneManagement.SceneManager.Reset();
		}

		/// <summary>While a scene is being built, Awake/OnEnable wait until the whole scene is set up, as in Unity
		/// where a scene's fields are deserialized before its scripts wake.</summary>
		public static IDisposable Loading() { loadingDepth++; return new LoadingScope(); }
		class LoadingScope : IDisposable
		{
			bool disposed;
			public void Dispose()
			{
				if (disposed) return;
				disposed = true;
				if (--loadingDepth > 0) return;
				var list = pendingAwake.ToList();
				pendingAwake.Clear();
				foreach (Component c in list) if (!c.destroyed && !c.gameObject.isPrefab) Wake(c);
			}
		}

		/// <summary>Marks a hierarchy built in code as a prefab asset: never woken or updated, not found by Find,
		/// kept across scene loads; Instantiate of it makes live objects.</summary>
		public static T MakePrefab<T>(T obj) where T : Object
		{
			GameObject go = obj as GameObject ?? (obj as Component).gameObject;
			if (go.GetComponentsInChildren<Component>(true).Any(c => c.awoken))
				throw new InvalidOperationException("Build prefabs inside Host.Loading(), before their scripts wake.");
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.isPrefab = true;
			pendingAwake.RemoveAll(c => c.gameObject.isPrefab);
			return obj;
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject.isPrefab) return;
			if (loadingDepth > 0) { pendingAwake.Add(c); return; }
			Wake(c);
		}

		static void Wake(Component c)
		{
			if (!c.gameObject.activeInHierarchy || c.destroyed) return;
			if (!c.awoken)
			{
				c.awoken = true;
				if (c is MonoBehaviour) Message(c, "Awake");
			}
			if (c is Behaviour b && b.enabled && !c.enabledCalled)
			{
				c.enabledCalled = true;
				if (c is MonoBehaviour) Message(c, "OnEnable");
			}
			if (c is MonoBehaviour && !c.started && !pendingStart.Contains(c)) pendingStart.Add(c);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.owner == null || b.gameObject.isPrefab || !b.awoken || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) Wake(b);
			else if (b.enabledCalled) { b.enabledCalled = false; if (b is MonoBehaviour) Message(b, "OnDisable"); }
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (go.isPrefab) return;
			var all = new List<Component>();
			Collect(go, all);
			if (active)
			{
				if (loadingDepth > 0) { pendingAwake.AddRange(all); return; }
				foreach (Component c in all) Wake(c);
			}
			else foreach (Component c in all) Deactivate(c);
		}
		// Components of the object and of the children whose own active flags follow it.
		static void Collect(GameObject go, List<Component> list)
		{
			list.AddRange(go.components.Where(c => !c.destroyed));
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObject.activeSelf) Collect(child.gameObject, list);
		}
		static void Deactivate(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				foreach (Coroutine co in mb.coroutines) co.done = true;
				mb.coroutines.Clear();
			}
			if (c.enabledCalled) { c.enabledCalled = false; if (c is MonoBehaviour) Message(c, "OnDisable"); }
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			if (obj.destroyPending && t > 0) return;
			if (t <= 0) obj.destroyPending = true;
			destroyQueue.Add((obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj, bool sendMessages = true)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject, sendMessages);
				if (sendMessages && go.activeInHierarchy) foreach (Component c in go.components.ToList()) Deactivate(c);
				foreach (Component c in go.components.ToList()) DestroyComponent(c, sendMessages);
				go.transform.parent?.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject, sendMessages); return; }
				if (sendMessages && c.gameObject.activeInHierarchy) Deactivate(c);
				DestroyComponent(c, sendMessages);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}
		static void DestroyComponent(Component c, bool sendMessages)
		{
			if (c.destroyed) return;
			if (sendMessages && c.awoken && c is MonoBehaviour) Message(c, "OnDestroy");
			c.OnDetach();
			c.destroyed = true;
			if (c is MonoBehaviour mb) { mb.coroutines.Clear(); mb.invokes.Clear(); }
			pendingStart.Remove(c);
		}

		/// <summary>Runs one frame of dt seconds: fixed steps with physics, Start, Update, coroutines, Invoke,
		/// LateUpdate, each camera's render, then due destruction and any scene load.</summary>
		public static void Frame(float dt)
		{
			Time.BeginFrame(dt);
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				// A script created since the last RunStarts, such as one made by a scene load at
				// the end of the previous frame, has not started yet. It therefore gets no
				// FixedUpdate in this frame's fixed steps and receives Start only after them.
				// Unity calls Start before a script's first FixedUpdate.
				foreach (MonoBehaviour mb in Behaviours()) if (mb.started) Message(mb, "FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
				Time.inFixedStep = false;
				Time.fixedTime += Time.fixedDeltaTime;
			}
			RunStarts();
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Message(mb, "Update");
			foreach (MonoBehaviour mb in AllScripts()) StepTimers(mb);
			RunStarts();
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled) Message(mb, "LateUpdate");
			foreach (Camera cam in Camera.allCameras) cam.Render();
			EndFrame();
			Input.EndFrame();
		}

		/// <summary>Runs frames of dt seconds until the given time has passed.</summary>
		public static void Run(float seconds, float dt = 0.02f)
		{
			for (float t = 0; t < seconds - 1e-5f; t += dt) Frame(dt);
		}

		static void RunStarts()
		{
			while (pendingStart.Count > 0)
			{
				var list = pendingStart.ToList();
				pendingStart.Clear();
				foreach (Component c in list)
				{
					if (c.destroyed || c.started) continue;
					if (!((Behaviour)c).isActiveAndEnabled) continue; // started later, when enabled
					c.started = true;
					Message(c, "Start");
				}
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours() =>
			objects.Where(g => !g.destroyed && !g.isPrefab && g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => m.enabled && !m.destroyed).ToList();
		static IEnumerable<MonoBehaviour> AllScripts() =>
			objects.Where(g => !g.destroyed && !g.isPrefab).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => !m.destroyed && (m.coroutines.Count > 0 || m.invokes.Count > 0)).ToList();

		static void StepTimers(MonoBehaviour mb)
		{
			foreach (Coroutine co in mb.coroutines.ToList())
				if (!co.done && !mb.destroyed && mb.gameObject.activeInHierarchy) co.Step();
			mb.coroutines.RemoveAll(c => c.done);
			foreach (InvokeEntry inv in mb.invokes.ToList())
			{
				if (mb.destroyed || Time.time < inv.due - 1e-5f || !mb.invokes.Contains(inv)) continue;
				if (inv.rate > 0) inv.due += inv.rate; else mb.invokes.Remove(inv);
				Message(mb, inv.method);
			}
		}

		static void EndFrame()
		{
			foreach (var entry in destroyQueue.ToList())
			{
				if (entry.due > Time.time + 1e-5f) continue;
				destroyQueue.Remove(entry);
				DestroyNow(entry.obj);
			}
			SceneManagement.SceneManager.LoadPending();
		}

		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
					.OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			methodCache[(type, name)] = m;
			return m;
		}

		/// <summary>Calls a message method (public or private) on a script; one that returns IEnumerator starts as a coroutine.</summary>
		internal static bool Message(object target, string name, object arg = null)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			object result;
			try
			{
				result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return true;
			}
			if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
			return true;
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }

	/// <summary>A running coroutine: stepped once a frame after Update, waiting on what it yields.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		float waitUntil = -1;
		Coroutine waitFor;
		int lastFrame = -1;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

		internal void Step()
		{
			if (done || lastFrame == Time.frameCount) return;
			lastFrame = Time.frameCount;
			if (waitUntil >= 0 && Time.time < waitUntil - 1e-5f) return;
			if (waitFor != null && !waitFor.done) return;
			waitUntil = -1; waitFor = null;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); done = true; return; }
				if (done) return;
				if (!more) { stack.Pop(); continue; }
				object y = top.Current;
				switch (y)
				{
					case WaitForSeconds w: waitUntil = Time.time + w.seconds; return;
					case Coroutine c: if (!c.done) { waitFor = c; return; } continue;
					case IEnumerator nested: stack.Push(nested); continue;
					// Any yielded value other than these resumes the next frame after Update,
					// including a custom YieldInstruction. Unity gives WaitForFixedUpdate and
					// WaitForEndOfFrame their own points in the frame.
					default: return; // null: next frame
				}
			}
			done = true;
		}
	}

	/// <summary>Unity's serialization rules as far as the scripts depend on them.</summary>
	internal static class Serialization
	{
		internal static bool IsSerialized(FieldInfo f) =>
			!f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized &&
			(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType, 0);

		/// <summary>The types Unity serializes: primitives, enums, strings, its own value types, Object
		/// references, [Serializable] classes and structs, and one-dimensional arrays and lists of them
		/// (not dictionaries, delegates, interfaces or nested collections).</summary>
		static bool IsSerializableType(Type t, int depth)
		{
			if (t.IsArray) return depth == 0 && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), 1);
			if (t.IsGenericType) return depth == 0 && t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(t.GetGenericArguments()[0], 1);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
				t.IsValueType && IsEngineType(t) || !t.IsInterface && !t.IsAbstract && t.Assembly != typeof(object).Assembly &&
				t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
		}

		internal static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

		static bool IsSerializableClass(Type t) =>
			t.IsClass && !t.IsAbstract && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) &&
			t.IsDefined(typeof(SerializableAttribute), false) && !t.IsArray && !t.IsGenericType &&
			t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

		internal static IEnumerable<FieldInfo> Fields(Type type, Func<FieldInfo, bool> filter)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (filter(f)) yield return f;
		}

		/// <summary>A new script or asset has non-null empty arrays, lists and strings and new instances of [Serializable] class fields.</summary>
		internal static void ApplyDefaults(object obj, int depth = 0)
		{
			if (depth > 7 || IsEngineType(obj.GetType()) && !(obj is MonoBehaviour)) return;
			foreach (FieldInfo f in Fields(obj.GetType(), IsSerialized))
			{
				if (f.GetValue(obj) != null) continue;
				Type ft = f.FieldType;
				if (ft == typeof(string)) f.SetValue(obj, "");
				else if (ft.IsArray) f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(ft));
				else if (IsSerializableClass(ft) && ft != obj.GetType())
				{
					object inner = Activator.CreateInstance(ft, true);
					ApplyDefaults(inner, depth + 1);
					f.SetValue(obj, inner);
				}
			}
		}
	}

	/// <summary>Instantiate: clones a whole hierarchy with its components, copying serialized values and
	/// pointing references inside the original at the matching parts of the clone.</summary>
	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldSpace = false)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is ScriptableObject so)
			{
				var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
				var map0 = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
				CopyFields(so, copy, map0);
				copy.name = so.name + "(Clone)";
				Host.scriptableObjects.Add(copy);
				return copy;
			}
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var created = new List<GameObject>();
			GameObject root = CloneStructure(source, map, created);
			root.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component src && !(src is Transform))
					CopyFields(src, (Component)pair.Value, map);
			foreach (var pair in map.ToList())
				if (pair.Key is Component src) ((Component)pair.Value).OnCloned(src);
			Transform rt = root.transform;
			if (parent != null) rt.SetParent(parent, worldSpace || position.HasValue);
			if (position.HasValue) { rt.position = position.Value; rt.rotation = rotation.Value; }
			else if (parent == null) { rt.localPosition = source.transform.position; rt.localRotation = source.transform.rotation; }
			foreach (GameObject go in created)
				foreach (Component c in go.components.ToList()) Host.ComponentAdded(c);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CloneStructure(GameObject src, Dictionary<object, object> map, List<GameObject> created)
		{
			var go = new GameObject(src.name, src.transform is RectTransform);
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelfFlag = src.activeSelfFlag;
			created.Add(go);
			map[src] = go;
			map[src.transform] = go.transform;
			Transform t = go.transform;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = copy;
				go.Attach(copy);
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cgo = CloneStructure(child.gameObject, map, created);
				cgo.transform.SetParent(t, false);
			}
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Serialization.Fields(src.GetType(), f => !f.IsStatic && !f.IsLiteral))
			{
				bool copy = Serialization.IsEngineType(f.DeclaringType) || Serialization.IsSerialized(f);
				if (!copy) continue;
				f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
			}
			if (src is Behaviour sb) ((Behaviour)dst).SetEnabledSilently(sb.enabled);
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type t = v.GetType();
			// A struct is returned as it is, so an Object reference held inside a [Serializable]
			// struct still points at the original rather than at its copy in the clone. Unity
			// remaps such references wherever it serializes them.
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType && !t.IsGenericType) return v;
			if (depth > 8) return v;
			if (v is Array arr)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)v) list.Add(CopyValue(item, map, depth + 1));
				return list;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.IsClass && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t))
			{
				// An instance reached through several fields is copied once and shared in the
				// clone, and a cycle stays a cycle. Unity serializes these classes inline by
				// value, so without SerializeReference each field gets its own copy.
				if (map.TryGetValue(v, out object done)) return done;
				object copy = Activator.CreateInstance(t, true);
				map[v] = copy;
				// Every instance field that is not static, const or readonly is copied here,
				// including private fields and fields of types that are not serializable. Unity
				// copies only the fields its serialization rules cover and leaves the rest at the
				// new instance's defaults.
				foreach (FieldInfo f in Serialization.Fields(t, f => !f.IsStatic && !f.IsLiteral && !f.IsInitOnly))
					f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
				return copy;
			}
			return v;
		}
	}
}
