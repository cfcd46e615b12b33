// Part of the stand-in for Unity's engine (UnityEngine.dll): objects, game objects, components,
// transforms, the script lifecycle and Instantiate. Plain, but it really runs the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int nextId = 1;
		readonly int instanceId = nextId++;
		internal bool destroyed;
		internal bool destroyPending;
		string objectName = "";

		public virtual string name { get => objectName; set => objectName = value ?? ""; }
		public int GetInstanceID() => instanceId;
		public override string ToString() => name + " (" + GetType().Name + ")";
		public override int GetHashCode() => instanceId;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);

		static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (ReferenceEquals(a, null)) return !Alive(b);
			if (ReferenceEquals(b, null)) return !Alive(a);
			return false;
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static Object Instantiate(Object original) => Cloner.Clone(original, null, null, null);
		public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, null, null);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Clone(original, parent, null, null, instantiateInWorldSpace);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Clone(original, parent, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, null, null);
		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Cloner.Clone(original, parent, null, null, instantiateInWorldSpace);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, position, rotation);

		/// <summary>Destroys the object at the end of the frame (or after t seconds).</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (!Alive(obj)) return;
			Host.ScheduleDestroy(obj, t);
		}
		/// <summary>
		/// allowDestroyingAssets is ignored in this stub, unlike Unity, which refuses to destroy an
		/// asset unless that argument is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => Host.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}
		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type type)
		{
			if (typeof(GameObject).IsAssignableFrom(type))
				return Host.LiveObjects().Where(g => g.activeInHierarchy).ToArray();
			if (typeof(ScriptableObject).IsAssignableFrom(type))
				return Host.scriptableObjects.Where(s => Alive(s) && type.IsInstanceOfType(s)).ToArray();
			return Host.LiveObjects().Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject => owner;
		public Transform transform => owner?.transform;
		public string tag { get => owner.tag; set => owner.tag = value; }
		public override string name { get => owner != null ? owner.name : base.name; set { if (owner != null) owner.name = value; else base.name = value; } }

		public T GetComponent<T>() => owner.GetComponent<T>();
		public Component GetComponent(Type type) => owner.GetComponent(type);
		public Component GetComponent(string type) => owner.GetComponent(type);
		public T[] GetComponents<T>() => owner.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => owner.GetComponentsInParent<T>(includeInactive);
		public bool CompareTag(string t) => owner.CompareTag(t);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => owner.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => owner.SendMessage(methodName, null, options);

		/// <summary>Called right after the component is added to a GameObject.</summary>
		internal virtual void OnAttach() { }
		/// <summary>Called when the component or its GameObject is destroyed.</summary>
		internal virtual void OnDetach() { }
		/// <summary>Called on a clone after Instantiate copied its fields.</summary>
		internal virtual void OnCloned(Component source) { }
		// The lifecycle state the host keeps for scripts.
		internal bool awoken;
		internal bool started;
		internal bool enabledCalled;
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				Host.EnabledChanged(this);
			}
		}
		internal void SetEnabledSilently(bool value) => isEnabled = value;
		public bool isActiveAndEnabled => isEnabled && owner != null && owner.activeInHierarchy && !destroyed;
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal readonly List<Host.InvokeEntry> invokes = new List<Host.InvokeEntry>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}

		public void Invoke(string methodName, float time) => invokes.Add(new Host.InvokeEntry { method = methodName, due = Time.time + time, rate = -1 });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes.Add(new Host.InvokeEntry { method = methodName, due = Time.time + time, rate = repeatRate });
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			Serialization.ApplyDefaults(so);
			Host.scriptableObjects.Add(so);
			Host.Message(so, "Awake");
			Host.Message(so, "OnEnable");
			return so;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool dontDestroyOnLoad;
		internal bool isPrefab;
		string tagName = "Untagged";

		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when a tag is
		/// set that is not defined in the project's tag list.
		/// </summary>
		public string tag { get => tagName; set => tagName = value; }
		public Transform transform { get; private set; }
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfFlag;
		public bool activeInHierarchy => activeSelfFlag && !destroyed && (transform.parent == null ? true : transform.parent.gameObject.activeInHierarchy);

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components) : this(name, false, components) { }
		internal GameObject(string name, bool rect, params Type[] components)
		{
			this.name = name;
			transform = rect ? new RectTransform() : new Transform();
			transform.owner = this;
			this.components.Add(transform);
			Host.Register(this);
			foreach (Type t in components) AddComponent(t);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) || type == typeof(Transform))
			{
				if (type == typeof(RectTransform) && !(transform is RectTransform)) ReplaceTransform(new RectTransform());
				return transform;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Serialization.ApplyDefaults(c);
			Attach(c);
			Host.ComponentAdded(c);
			return c;
		}
		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			c.OnAttach();
		}
		void ReplaceTransform(Transform t)
		{
			Transform old = transform;
			t.owner = this;
			t.CopyFrom(old);
			components[components.IndexOf(old)] = t;
			transform = t;
		}

		public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);
		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed);
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			CollectInChildren(this, includeInactive, list);
			return list.ToArray();
		}
		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children.ToArray()) CollectInChildren(child.gameObject, includeInactive, list);
		}
		/// <summary>
		/// This stub always searches inactive parents too, unlike Unity, whose parameterless
		/// GetComponentInParent skips inactive GameObjects.
		/// </summary>
		public T GetComponentInParent<T>() => GetComponentsInParent<T>(true).FirstOrDefault();
		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			for (Transform t = transform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
			return list.ToArray();
		}

		/// <summary>
		/// This stub only compares strings, so an undefined tag just gives false, unlike Unity,
		/// which also logs an error for a tag that is not defined.
		/// </summary>
		public bool CompareTag(string t) => tagName == t;

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool wasActive = activeInHierarchy;
			activeSelfFlag = value;
			if (wasActive != activeInHierarchy) Host.ActiveChanged(this, activeInHierarchy);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed) received |= Host.Message(mb, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		/// <summary>Finds an active GameObject by name, or by a path like "Parent/Child".</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject root in Host.LiveObjects().Where(g => g.transform.parent == null && g.name == parts[0]))
				{
					Transform t = root.transform;
					for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Host.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindGameObjectWithTag(string tag) => Host.LiveObjects().FirstOrDefault(g => g.tagName == tag && g.activeInHierarchy);
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal void CopyFrom(Transform other)
		{
			localPosition = other.localPosition;
			localRotation = other.localRotation;
			localScale = other.localScale;
			parentTransform = other.parentTransform;
			children.AddRange(other.children);
			if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(other)] = this;
			foreach (Transform c in children) c.parentTransform = this;
		}

		public Transform parent { get => parentTransform; set => SetParent(value, true); }
		public Transform root => parentTransform == null ? this : parentTransform.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentTransform) if (t == p) return true; return false; }
		public Transform Find(string n)
		{
			if (n.Contains("/"))
			{
				Transform t = this;
				foreach (string part in n.Split('/')) { t = t?.Find(part); }
				return t;
			}
			return children.FirstOrDefault(c => c.gameObject.name == n);
		}

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this) return;
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (wasActive != gameObject.activeInHierarchy) Host.ActiveChanged(gameObject, gameObject.activeInHierarchy);
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
			set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
	}
}
