// Part of the stand-in for Unity's engine: 2D physics (Box2D in Unity). Plain, but it really works:
// box and circle colliders, raycasts and linecasts with layer masks, rigid bodies that fall, take
// forces and land on colliders, and the trigger and collision messages.
// Simplifications: boxes and circles are resolved as their axis-aligned bounding boxes, there is no
// bouncing, friction, torque or automatic sleeping, and two dynamic bodies push only themselves out.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

	[Flags]
	public enum RigidbodyConstraints2D
	{
		None = 0,
		FreezePositionX = 1,
		FreezePositionY = 2,
		FreezeRotation = 4,
		FreezePosition = FreezePositionX | FreezePositionY,
		FreezeAll = FreezePosition | FreezeRotation,
	}

	/// <summary>3D physics settings; only the gravity the scripts read.</summary>
	public static class Physics
	{
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
	}

	/// <summary>The result of a 2D raycast; true as a bool when something was hit.</summary>
	public struct RaycastHit2D
	{
		Collider2D hitCollider;
		public Vector2 centroid { get; set; }
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
		public float distance { get; set; }
		public float fraction { get; set; }
		public Collider2D collider { get => hitCollider; internal set => hitCollider = value; }
		public Rigidbody2D rigidbody => hitCollider != null ? hitCollider.attachedRigidbody : null;
		public Transform transform
		{
			get
			{
				Rigidbody2D body = rigidbody;
				if (body != null) return body.transform;
				return hitCollider != null ? hitCollider.transform : null;
			}
		}
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	/// <summary>One point of contact between two colliders, seen from otherCollider (the receiver's own).</summary>
	public struct ContactPoint2D
	{
		internal Vector2 pointValue, normalValue, relativeVelocityValue;
		internal float separationValue;
		internal Collider2D colliderValue, otherColliderValue;

		public Vector2 point => pointValue;
		/// <summary>Points from the other collider towards the receiver's collider.</summary>
		public Vector2 normal => normalValue;
		public float separation => separationValue;
		public Vector2 relativeVelocity => relativeVelocityValue;
		public float normalImpulse => 0f;
		public float tangentImpulse => 0f;
		public Collider2D collider => colliderValue;
		public Collider2D otherCollider => otherColliderValue;
		public Rigidbody2D rigidbody => colliderValue != null ? colliderValue.attachedRigidbody : null;
		public Rigidbody2D otherRigidbody => otherColliderValue != null ? otherColliderValue.attachedRigidbody : null;
		public bool enabled => true;
	}

	/// <summary>What OnCollisionEnter2D/Stay2D/Exit2D receive: collider is the other one, otherCollider the receiver's.</summary>
	public class Collision2D
	{
		internal Collider2D colliderValue, otherColliderValue;
		internal Vector2 relativeVelocityValue;
		internal ContactPoint2D[] contactPoints = new ContactPoint2D[0];

		public Collider2D collider => colliderValue;
		public Collider2D otherCollider => otherColliderValue;
		public Rigidbody2D rigidbody => colliderValue != null ? colliderValue.attachedRigidbody : null;
		public Rigidbody2D otherRigidbody => otherColliderValue != null ? otherColliderValue.attachedRigidbody : null;
		public Transform transform => rigidbody != null ? rigidbody.transform : colliderValue != null ? colliderValue.transform : null;
		public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : colliderValue != null ? colliderValue.gameObject : null;
		public Vector2 relativeVelocity => relativeVelocityValue;
		public bool enabled => true;
		public ContactPoint2D[] contacts => (ContactPoint2D[])contactPoints.Clone();
		public int contactCount => contactPoints.Length;
		public ContactPoint2D GetContact(int index) => contactPoints[index];
		public int GetContacts(ContactPoint2D[] contacts)
		{
			int n = Math.Min(contacts.Length, contactPoints.Length);
			Array.Copy(contactPoints, contacts, n);
			return n;
		}
	}

	/// <summary>Base of the 2D colliders. Takes part in physics while enabled on an active object.</summary>
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		/// <summary>The Rigidbody2D on this object or its nearest ancestor that has one.</summary>
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				if (owner == null) return null;
				for (Transform t = owner.transform; t != null; t = t.parent)
					foreach (Component k in t.gameObject.components)
						if (k is Rigidbody2D body && !body.destroyed) return body;
				return null;
			}
		}

		/// <summary>Fills the array with the colliders touching or overlapping this one at the last physics step
		/// (triggers included); returns how many were written.</summary>
		public int GetContacts(Collider2D[] colliders) => Physics2D.GetContacts(this, colliders);
		/// <summary>Fills the array with the contact points of this collider at the last physics step.</summary>
		public int GetContacts(ContactPoint2D[] contacts) => Physics2D.GetContacts(this, contacts);
		public bool IsTouching(Collider2D collider) => Physics2D.IsTouching(this, collider);
		public bool OverlapPoint(Vector2 point) => Physics2D.Participates(this) && Physics2D.MakeShape(this).Contains(point);

		internal override void OnAttach() => Physics2D.colliders.Add(this);
		internal override void OnDetach() => Physics2D.Forget(this);
	}

	/// <summary>A box of size × the transform's scale, centred on the transform's position plus offset.</summary>
	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public float edgeRadius;
	}

	/// <summary>A circle whose radius is scaled by the larger of the transform's x/y scale.</summary>
	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	/// <summary>A 2D rigid body; moved by Physics2D each fixed step.</summary>
	public sealed class Rigidbody2D : Component
	{
		Vector2 linearVelocity;
		public float angularVelocity;
		float bodyMass = 1f;
		public float gravityScale = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
		public RigidbodyConstraints2D constraints = RigidbodyConstraints2D.None;
		public bool simulated = true;

		// Transient state, not copied by Instantiate (reset in OnCloned).
		internal Vector2 accumulatedForce;
		internal Vector2 lastStepVelocity;
		internal bool sleeping;
		internal Vector2? pendingPosition;
		internal float? pendingRotation;

		public Vector2 velocity
		{
			get => linearVelocity;
			set { linearVelocity = value; if (value != Vector2.zero) sleeping = false; }
		}
		public float mass { get => bodyMass; set => bodyMass = Math.Max(value, 0.0001f); }
		public bool isKinematic
		{
			get => bodyType == RigidbodyType2D.Kinematic;
			set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
		}
		public bool freezeRotation
		{
			get => (constraints & RigidbodyConstraints2D.FreezeRotation) != 0;
			set => constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation;
		}
		/// <summary>The body's position: its transform's x/y.</summary>
		public Vector2 position
		{
			get => transform.position;
			set { Vector3 p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); }
		}
		/// <summary>The body's rotation about z, in degrees.</summary>
		public float rotation
		{
			get => transform.rotation.eulerAngles.z;
			set => transform.rotation = Quaternion.Euler(0f, 0f, value);
		}

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (bodyType != RigidbodyType2D.Dynamic) return;
			sleeping = false;
			if (mode == ForceMode2D.Impulse) linearVelocity += force / bodyMass;
			else accumulatedForce += force;
		}
		/// <summary>Moves the body to the position during the next physics step.</summary>
		public void MovePosition(Vector2 position) { pendingPosition = position; sleeping = false; }
		public void MoveRotation(float angle) { pendingRotation = angle; sleeping = false; }
		public void Sleep() { sleeping = true; linearVelocity = Vector2.zero; angularVelocity = 0f; accumulatedForce = Vector2.zero; }
		public void WakeUp() => sleeping = false;
		public bool IsSleeping() => sleeping;
		public bool IsAwake() => !sleeping;

		internal override void OnAttach() => Physics2D.bodies.Add(this);
		internal override void OnDetach() => Physics2D.bodies.Remove(this);
		internal override void OnCloned(Component source)
		{
			accumulatedForce = Vector2.zero;
			sleeping = false;
			pendingPosition = null;
			pendingRotation = null;
		}
	}

	public static partial class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
		/// <summary>Raycasts hit trigger colliders (Unity's default: true).</summary>
		public static bool queriesHitTriggers { get; set; } = true;
		/// <summary>A ray starting inside a collider hits it at distance 0 (Unity's default: true).</summary>
		public static bool queriesStartInColliders { get; set; } = true;
		/// <summary>Colliders this close count as touching.</summary>
		public static float defaultContactOffset { get; set; } = 0.01f;

		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		static readonly HashSet<long> ignoredPairs = new HashSet<long>();
		static readonly int[] layerCollisionMasks = Enumerable.Repeat(~0, 32).ToArray();
		static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

		/// <summary>Restores the default settings (gravity, query flags, layer matrix) and forgets ignored pairs.</summary>
		internal static void ResetAll()
		{
			gravity = new Vector2(0f, -9.81f);
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
			queriesHitTriggers = true;
			queriesStartInColliders = true;
			ignoredPairs.Clear();
			for (int i = 0; i < 32; i++) layerCollisionMasks[i] = ~0;
			contacts.Clear();
		}

		// ------------------------------------------------------------------ ignoring

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
		{
			if (collider1 == null || collider2 == null) throw new ArgumentNullException(collider1 == null ? "collider1" : "collider2");
			long key = Key(collider1, collider2);
			if (ignore) { ignoredPairs.Add(key); contacts.Remove(key); }
			else ignoredPairs.Remove(key);
		}
		public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2) =>
			collider1 != null && collider2 != null && ignoredPairs.Contains(Key(collider1, collider2));

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) { layerCollisionMasks[layer1] &= ~(1 << layer2); layerCollisionMasks[layer2] &= ~(1 << layer1); }
			else { layerCollisionMasks[layer1] |= 1 << layer2; layerCollisionMasks[layer2] |= 1 << layer1; }
		}
		public static bool GetIgnoreLayerCollision(int layer1, int layer2) => (layerCollisionMasks[layer1] & (1 << layer2)) == 0;

		static long Key(Collider2D a, Collider2D b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
		}

		internal static void Forget(Collider2D c)
		{
			colliders.Remove(c);
			int id = c.GetInstanceID();
			ignoredPairs.RemoveWhere(k => (int)(k >> 32) == id || (int)(k & 0xffffffff) == id);
			foreach (long k in contacts.Where(p => p.Value.a == c || p.Value.b == c).Select(p => p.Key).ToList()) contacts.Remove(k);
		}

		// ------------------------------------------------------------------ shapes

		/// <summary>A collider's world shape: a parallelogram (center + half axes) or a circle, and its AABB.</summary>
		internal struct Shape
		{
			public bool circle;
			public Vector2 center, ex, ey, min, max;
			public float radius;

			public bool Contains(Vector2 p)
			{
				if (circle) return (p - center).sqrMagnitude <= radius * radius;
				if (!ToLocal(p - center, out Vector2 l)) return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
				return Math.Abs(l.x) <= 1f + 1e-6f && Math.Abs(l.y) <= 1f + 1e-6f;
			}

			// Coordinates of a world vector in units of the half axes; false when the box is flat.
			public bool ToLocal(Vector2 v, out Vector2 local)
			{
				float det = ex.x * ey.y - ey.x * ex.y;
				if (Math.Abs(det) < 1e-9f) { local = Vector2.zero; return false; }
				local = new Vector2((v.x * ey.y - ey.x * v.y) / det, (ex.x * v.y - v.x * ex.y) / det);
				return true;
			}
		}

		internal static Shape MakeShape(Collider2D c)
		{
			Transform t = c.transform;
			Vector3 s = t.lossyScale;
			Quaternion r = t.rotation;
			Vector3 pos = t.position;
			Vector3 off = r * new Vector3(c.offset.x * s.x, c.offset.y * s.y, 0f);
			var shape = new Shape { center = new Vector2(pos.x + off.x, pos.y + off.y) };
			if (c is CircleCollider2D circle)
			{
				shape.circle = true;
				shape.radius = Math.Abs(circle.radius) * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
				Vector2 rr = new Vector2(shape.radius, shape.radius);
				shape.min = shape.center - rr;
				shape.max = shape.center + rr;
			}
			else
			{
				Vector2 size = c is BoxCollider2D box ? box.size : Vector2.one;
				Vector3 ax = r * Vector3.right, ay = r * Vector3.up;
				shape.ex = new Vector2(ax.x, ax.y) * (Math.Abs(s.x) * Math.Abs(size.x) / 2f);
				shape.ey = new Vector2(ay.x, ay.y) * (Math.Abs(s.y) * Math.Abs(size.y) / 2f);
				Vector2 h = new Vector2(Math.Abs(shape.ex.x) + Math.Abs(shape.ey.x), Math.Abs(shape.ex.y) + Math.Abs(shape.ey.y));
				shape.min = shape.center - h;
				shape.max = shape.center + h;
			}
			return shape;
		}

		/// <summary>True when the collider takes part in physics: alive, enabled, on an active live object,
		/// and its body (if any) is simulated.</summary>
		internal static bool Participates(Collider2D c)
		{
			if (ReferenceEquals(c, null) || c.destroyed || !c.enabled) return false;
			GameObject go = c.gameObject;
			if (go == null || go.isPrefab || !go.activeInHierarchy) return false;
			Rigidbody2D rb = c.attachedRigidbody;
			return rb == null || rb.simulated;
		}

		static bool PendingDestroy(Component c)
		{
			if (c.destroyPending) return true;
			for (Transform t = c.transform; t != null; t = t.parent)
				if (t.gameObject.destroyPending) return true;
			return false;
		}

		// Ray against a shape; dir is a unit vector. Distance of the hit and the surface normal there.
		static bool RayShape(in Shape s, Vector2 origin, Vector2 dir, float maxDistance, out float distance, out Vector2 normal)
		{
			distance = 0f; normal = Vector2.zero;
			if (s.Contains(origin))
			{
				if (!queriesStartInColliders) return false;
				normal = -dir;
				return true;
			}
			if (s.circle)
			{
				Vector2 m = origin - s.center;
				float b = Vector2.Dot(m, dir), cc = m.sqrMagnitude - s.radius * s.radius;
				if (b > 0f) return false;
				float disc = b * b - cc;
				if (disc < 0f) return false;
				float t = -b - (float)Math.Sqrt(disc);
				if (t < 0f) t = 0f;
				if (t > maxDistance) return false;
				distance = t;
				normal = (origin + dir * t - s.center).normalized;
				return true;
			}
			// Box: slab test in the box's own axes (handles rotation and scale), or its AABB when flat.
			Vector2 o, d;
			bool local = s.ToLocal(origin - s.center, out o) & s.ToLocal(dir, out d);
			Vector2 lo = new Vector2(-1f, -1f), hi = new Vector2(1f, 1f);
			if (!local)
			{
				o = origin; d = dir;
				lo = s.min; hi = s.max;
			}
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1; float sign = 0f;
			for (int a = 0; a < 2; a++)
			{
				float oa = o[a], da = d[a];
				if (Math.Abs(da) < 1e-12f)
				{
					if (oa < lo[a] || oa > hi[a]) return false;
					continue;
				}
				float t1 = (lo[a] - oa) / da, t2 = (hi[a] - oa) / da;
				float enterSign = -1f;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; enterSign = 1f; }
				if (t1 > tmin) { tmin = t1; axis = a; sign = enterSign; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (axis < 0 || tmax < 0f || tmin < 0f || tmin > maxDistance) return false;
			distance = tmin;
			if (local)
			{
				// Normal of the face: the inverse-transpose of the axes applied to the local face normal.
				Vector2 faceAxis = axis == 0 ? s.ex : s.ey, otherAxis = axis == 0 ? s.ey : s.ex;
				Vector2 perp = new Vector2(-otherAxis.y, otherAxis.x);
				if (Vector2.Dot(perp, faceAxis) < 0f) perp = -perp;
				normal = perp.normalized * sign;
				normal = new Vector2(normal.x + 0f, normal.y + 0f); // no -0
			}
			else normal = axis == 0 ? new Vector2(sign, 0f) : new Vector2(0f, sign);
			return true;
		}

		// ------------------------------------------------------------------ queries

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) =>
			Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers, float.NegativeInfinity, float.PositiveInfinity);
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) =>
			Raycast(origin, direction, distance, DefaultRaycastLayers, float.NegativeInfinity, float.PositiveInfinity);
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
			Raycast(origin, direction, distance, layerMask, float.NegativeInfinity, float.PositiveInfinity);
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth) =>
			Raycast(origin, direction, distance, layerMask, minDepth, float.PositiveInfinity);
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
		{
			List<RaycastHit2D> hits = Cast(origin, direction, distance, layerMask, minDepth, maxDepth);
			return hits.Count > 0 ? hits[0] : default;
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity,
			int layerMask = DefaultRaycastLayers, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
			Cast(origin, direction, distance, layerMask, minDepth, maxDepth).ToArray();

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end) =>
			Linecast(start, end, DefaultRaycastLayers, float.NegativeInfinity, float.PositiveInfinity);
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask) =>
			Linecast(start, end, layerMask, float.NegativeInfinity, float.PositiveInfinity);
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask, float minDepth) =>
			Linecast(start, end, layerMask, minDepth, float.PositiveInfinity);
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask, float minDepth, float maxDepth)
		{
			List<RaycastHit2D> hits = Cast(start, end - start, (end - start).magnitude, layerMask, minDepth, maxDepth);
			return hits.Count > 0 ? hits[0] : default;
		}

		/// <summary>Every collider the segment crosses, nearest first.</summary>
		public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers,
			float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity) =>
			Cast(start, end - start, (end - start).magnitude, layerMask, minDepth, maxDepth).ToArray();

		// All hits along the ray, sorted by distance. Raycasts ignore IgnoreCollision, as in Unity.
		static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
		{
			var hits = new List<RaycastHit2D>();
			if (direction.sqrMagnitude < 1e-12f || !(distance > 0f)) return hits;
			Vector2 dir = direction.normalized;
			foreach (Collider2D c in colliders.ToList())
			{
				if (!Participates(c)) continue;
				if (c.isTrigger && !queriesHitTriggers) continue;
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float z = c.transform.position.z;
				if (z < minDepth || z > maxDepth) continue;
				Shape s = MakeShape(c);
				if (!RayShape(s, origin, dir, distance, out float d, out Vector2 n)) continue;
				Vector2 p = origin + dir * d;
				hits.Add(new RaycastHit2D
				{
					collider = c, point = p, centroid = p, normal = n, distance = d,
					fraction = float.IsInfinity(distance) ? 0f : d / distance,
				});
			}
			// Stable: equal distances keep the order the colliders were created in.
			return hits.Select((h, i) => (h, i)).OrderBy(x => x.h.distance).ThenBy(x => x.i).Select(x => x.h).ToList();
		}

		// ------------------------------------------------------------------ contacts

		// A touching or overlapping pair at the last step. a has the lower instance id; normal points from b to a.
		sealed class Contact
		{
			public Collider2D a, b;
			public bool trigger;
			public Vector2 point, normal, relativeVelocity; // relativeVelocity = velocity of b - velocity of a
			public float separation;
		}

		internal static int GetContacts(Collider2D self, Collider2D[] results)
		{
			if (results == null || !Participates(self)) return 0;
			int n = 0;
			foreach (Contact c in contacts.Values)
			{
				if (n >= results.Length) break;
				Collider2D other = c.a == self ? c.b : c.b == self ? c.a : null;
				if (other != null && Participates(other)) results[n++] = other;
			}
			return n;
		}

		internal static int GetContacts(Collider2D self, ContactPoint2D[] results)
		{
			if (results == null || !Participates(self)) return 0;
			int n = 0;
			foreach (Contact c in contacts.Values)
			{
				if (n >= results.Length) break;
				if (c.a != self && c.b != self) continue;
				Collider2D other = c.a == self ? c.b : c.a;
				if (Participates(other)) results[n++] = PointFor(c, self);
			}
			return n;
		}

		internal static bool IsTouching(Collider2D self, Collider2D other) =>
			self != null && other != null && Participates(self) && Participates(other) && contacts.ContainsKey(Key(self, other));

		// The contact as seen by "self" (its otherCollider): normal points from the other collider to self.
		static ContactPoint2D PointFor(Contact c, Collider2D self)
		{
			bool isA = c.a == self;
			return new ContactPoint2D
			{
				pointValue = c.point,
				normalValue = isA ? c.normal : -c.normal,
				relativeVelocityValue = isA ? c.relativeVelocity : -c.relativeVelocity,
				separationValue = c.separation,
				colliderValue = isA ? c.b : c.a,
				otherColliderValue = self,
			};
		}

		static bool Overlap(in Shape a, in Shape b, float tolerance)
		{
			if (a.max.x + tolerance < b.min.x || b.max.x + tolerance < a.min.x || a.max.y + tolerance < b.min.y || b.max.y + tolerance < a.min.y)
				return false;
			if (a.circle && b.circle)
			{
				float r = a.radius + b.radius + tolerance;
				return (a.center - b.center).sqrMagnitude <= r * r;
			}
			if (a.circle || b.circle)
			{
				Shape circle = a.circle ? a : b, box = a.circle ? b : a;
				Vector2 p = Clamp(circle.center, box.min, box.max);
				float r = circle.radius + tolerance;
				return (p - circle.center).sqrMagnitude <= r * r;
			}
			return true;
		}

		static Vector2 Clamp(Vector2 p, Vector2 min, Vector2 max) =>
			new Vector2(Math.Max(min.x, Math.Min(max.x, p.x)), Math.Max(min.y, Math.Min(max.y, p.y)));

		// Contact point, normal (from b to a) and separation (negative when overlapping) of two touching shapes.
		static void ContactGeometry(in Shape a, in Shape b, out Vector2 point, out Vector2 normal, out float separation)
		{
			if (a.circle && b.circle)
			{
				Vector2 d = a.center - b.center;
				float len = d.magnitude;
				normal = len > 1e-6f ? d / len : Vector2.up;
				separation = len - a.radius - b.radius;
				point = b.center + normal * b.radius;
				return;
			}
			if (a.circle || b.circle)
			{
				Shape circle = a.circle ? a : b, box = a.circle ? b : a;
				Vector2 p = Clamp(circle.center, box.min, box.max);
				Vector2 d = circle.center - p;
				float len = d.magnitude;
				if (len > 1e-6f)
				{
					Vector2 n = d / len; // from box to circle
					normal = a.circle ? n : -n;
					separation = len - circle.radius;
					point = p;
					return;
				}
			}
			// Boxes (and a circle whose center is inside a box): along the axis of least penetration.
			float ox = Math.Min(a.max.x - b.min.x, b.max.x - a.min.x);
			float oy = Math.Min(a.max.y - b.min.y, b.max.y - a.min.y);
			Vector2 ca = (a.min + a.max) / 2f, cb = (b.min + b.max) / 2f;
			if (ox < oy)
			{
				float sx = ca.x >= cb.x ? 1f : -1f;
				normal = new Vector2(sx, 0f);
				separation = -ox;
				float y = (Math.Max(a.min.y, b.min.y) + Math.Min(a.max.y, b.max.y)) / 2f;
				point = new Vector2(sx > 0 ? b.max.x : b.min.x, y);
			}
			else
			{
				float sy = ca.y >= cb.y ? 1f : -1f;
				normal = new Vector2(0f, sy);
				separation = -oy;
				float x = (Math.Max(a.min.x, b.min.x) + Math.Min(a.max.x, b.max.x)) / 2f;
				point = new Vector2(x, sy > 0 ? b.max.y : b.min.y);
			}
		}

		// ------------------------------------------------------------------ the step

		static partial void StepPhysics(float dt)
		{
			var velocityBefore = new Dictionary<Rigidbody2D, Vector2>();
			foreach (Rigidbody2D body in bodies.ToList())
			{
				if (!BodyActive(body)) continue;
				StepBody(body, dt);
				velocityBefore[body] = body.lastStepVelocity;
			}
			UpdateContacts(velocityBefore);
		}

		static bool BodyActive(Rigidbody2D body) =>
			!body.destroyed && body.gameObject != null && !body.gameObject.isPrefab && body.gameObject.activeInHierarchy && body.simulated;

		static void StepBody(Rigidbody2D body, float dt)
		{
			Transform t = body.transform;
			RigidbodyConstraints2D cons = body.constraints;
			bool freezeX = (cons & RigidbodyConstraints2D.FreezePositionX) != 0;
			bool freezeY = (cons & RigidbodyConstraints2D.FreezePositionY) != 0;
			bool freezeRot = (cons & RigidbodyConstraints2D.FreezeRotation) != 0;
			body.lastStepVelocity = body.velocity;

			if (body.bodyType == RigidbodyType2D.Static)
			{
				body.accumulatedForce = Vector2.zero;
				ApplyPending(body);
				return;
			}

			if (body.bodyType == RigidbodyType2D.Kinematic)
			{
				body.accumulatedForce = Vector2.zero;
				if (body.pendingPosition.HasValue) ApplyPending(body);
				else if (body.velocity != Vector2.zero) t.position += (Vector3)(body.velocity * dt);
				if (body.pendingRotation.HasValue) { t.rotation = Quaternion.Euler(0f, 0f, body.pendingRotation.Value); body.pendingRotation = null; }
				else if (body.angularVelocity != 0f) t.rotation = Quaternion.Euler(0f, 0f, body.angularVelocity * dt) * t.rotation;
				return;
			}

			// Dynamic.
			Vector2 displacement = Vector2.zero;
			if (!body.sleeping)
			{
				Vector2 v = body.velocity;
				v += (gravity * body.gravityScale + body.accumulatedForce / body.mass) * dt;
				if (body.drag > 0f) v *= 1f / (1f + dt * body.drag);
				float w = body.angularVelocity;
				if (body.angularDrag > 0f) w *= 1f / (1f + dt * body.angularDrag);
				if (freezeX) v.x = 0f;
				if (freezeY) v.y = 0f;
				if (freezeRot) w = 0f;
				body.velocity = v;
				body.angularVelocity = w;
				body.lastStepVelocity = v;
				displacement = v * dt;
				if (w != 0f) t.rotation = Quaternion.Euler(0f, 0f, w * dt) * t.rotation;
			}
			body.accumulatedForce = Vector2.zero;
			if (body.pendingRotation.HasValue) { t.rotation = Quaternion.Euler(0f, 0f, body.pendingRotation.Value); body.pendingRotation = null; }
			if (body.pendingPosition.HasValue) { ApplyPending(body); displacement = Vector2.zero; }
			if (freezeX && freezeY) return; // held in place: nothing pushes it either

			MoveAndResolve(body, displacement, freezeX, freezeY);
		}

		static void ApplyPending(Rigidbody2D body)
		{
			if (!body.pendingPosition.HasValue) return;
			body.position = body.pendingPosition.Value;
			body.pendingPosition = null;
		}

		// The body's own solid colliders.
		static List<Collider2D> SolidCollidersOf(Rigidbody2D body) =>
			colliders.Where(c => !c.isTrigger && Participates(c) && c.attachedRigidbody == body).ToList();

		static bool SolidPair(Collider2D own, Collider2D other) =>
			!ignoredPairs.Contains(Key(own, other)) && !GetIgnoreLayerCollision(own.gameObject.layer, other.gameObject.layer);

		// Moves the body in small sub-steps, pushing it out of solid colliders of other objects along the
		// axis it came in by (or of least penetration) and stopping its velocity into the surface.
		static void MoveAndResolve(Rigidbody2D body, Vector2 displacement, bool freezeX, bool freezeY)
		{
			List<Collider2D> own = SolidCollidersOf(body);
			if (own.Count == 0)
			{
				body.transform.position += (Vector3)displacement;
				return;
			}
			Transform bt = body.transform;

			// Candidates: solid colliders near the swept area of the body, not part of it.
			Vector2 sweepMin = new Vector2(float.PositiveInfinity, float.PositiveInfinity), sweepMax = -sweepMin;
			foreach (Collider2D c in own)
			{
				Shape s = MakeShape(c);
				sweepMin = Vector2.Min(sweepMin, Vector2.Min(s.min, s.min + displacement));
				sweepMax = Vector2.Max(sweepMax, Vector2.Max(s.max, s.max + displacement));
			}
			Vector2 margin = new Vector2(0.1f, 0.1f);
			sweepMin -= margin; sweepMax += margin;
			var others = new List<(Collider2D c, Shape s)>();
			foreach (Collider2D c in colliders)
			{
				if (c.isTrigger || !Participates(c)) continue;
				Rigidbody2D rb = c.attachedRigidbody;
				if (rb == body || c.transform.IsChildOf(bt)) continue;
				Shape s = MakeShape(c);
				if (s.max.x < sweepMin.x || s.min.x > sweepMax.x || s.max.y < sweepMin.y || s.min.y > sweepMax.y) continue;
				others.Add((c, s));
			}

			const float maxSubstep = 0.1f;
			int steps = Math.Max(1, Math.Min(50, (int)Math.Ceiling(displacement.magnitude / maxSubstep)));
			Vector2 stepMove = displacement / steps;
			for (int i = 0; i < steps; i++)
			{
				if (stepMove != Vector2.zero) bt.position += (Vector3)stepMove;
				for (int pass = 0; pass < 4; pass++)
				{
					bool pushed = false;
					foreach (Collider2D mine in own)
					{
						foreach (var (oc, os) in others)
						{
							if (!SolidPair(mine, oc)) continue;
							Shape ms = MakeShape(mine);
							float ox = Math.Min(ms.max.x - os.min.x, os.max.x - ms.min.x);
							float oy = Math.Min(ms.max.y - os.min.y, os.max.y - ms.min.y);
							if (ox <= 1e-5f || oy <= 1e-5f) continue;
							// Where was this collider before the sub-step's move?
							Vector2 pmin = ms.min - stepMove, pmax = ms.max - stepMove;
							bool wasApartX = pmax.x <= os.min.x + 1e-4f || pmin.x >= os.max.x - 1e-4f;
							bool wasApartY = pmax.y <= os.min.y + 1e-4f || pmin.y >= os.max.y - 1e-4f;
							bool alongY;
							if (wasApartY && !wasApartX) alongY = true;
							else if (wasApartX && !wasApartY) alongY = false;
							else alongY = oy <= ox;
							if (alongY && freezeY && !freezeX) alongY = false;
							if (!alongY && freezeX && !freezeY) alongY = true;
							Vector2 mc = (ms.min + ms.max) / 2f, oc2 = (os.min + os.max) / 2f;
							Vector2 push;
							if (alongY)
							{
								bool up = wasApartY && !wasApartX ? pmin.y >= os.max.y - 1e-4f : mc.y >= oc2.y;
								push = new Vector2(0f, up ? os.max.y - ms.min.y : os.min.y - ms.max.y);
							}
							else
							{
								bool right = wasApartX && !wasApartY ? pmin.x >= os.max.x - 1e-4f : mc.x >= oc2.x;
								push = new Vector2(right ? os.max.x - ms.min.x : os.min.x - ms.max.x, 0f);
							}
							bt.position += (Vector3)push;
							Vector2 v = body.velocity;
							if (push.y > 0f && v.y < 0f || push.y < 0f && v.y > 0f) v.y = 0f;
							if (push.x > 0f && v.x < 0f || push.x < 0f && v.x > 0f) v.x = 0f;
							body.velocity = v;
							if (push.y != 0f && stepMove.y * push.y < 0f) stepMove.y = 0f;
							if (push.x != 0f && stepMove.x * push.x < 0f) stepMove.x = 0f;
							pushed = true;
						}
					}
					if (!pushed) break;
				}
			}
		}

		// Finds the touching pairs after the step and sends enter / stay / exit messages.
		static void UpdateContacts(Dictionary<Rigidbody2D, Vector2> velocities)
		{
			var live = new List<(Collider2D c, Shape s, Rigidbody2D rb)>();
			foreach (Collider2D c in colliders)
				if (Participates(c)) live.Add((c, MakeShape(c), c.attachedRigidbody));

			var now = new Dictionary<long, Contact>();
			float tolerance = defaultContactOffset;
			for (int i = 0; i < live.Count; i++)
			{
				var A = live[i];
				if (A.rb == null) continue; // pairs need a body; static-static never touch
				for (int j = 0; j < live.Count; j++)
				{
					if (j == i) continue;
					var B = live[j];
					if (B.rb != null && j < i) continue; // body-body pairs are visited once
					if (A.rb == B.rb) continue; // colliders of one body never touch each other
					bool trigger = A.c.isTrigger || B.c.isTrigger;
					if (!trigger)
					{
						// Solid contacts need a dynamic body, and not a body against its own children.
						bool aDyn = A.rb.bodyType == RigidbodyType2D.Dynamic, bDyn = B.rb != null && B.rb.bodyType == RigidbodyType2D.Dynamic;
						if (!aDyn && !bDyn) continue;
						if (B.c.transform.IsChildOf(A.rb.transform) || B.rb != null && A.c.transform.IsChildOf(B.rb.transform)) continue;
					}
					if (GetIgnoreLayerCollision(A.c.gameObject.layer, B.c.gameObject.layer)) continue;
					long key = Key(A.c, B.c);
					if (ignoredPairs.Contains(key)) continue;
					if (!Overlap(A.s, B.s, trigger ? 0f : tolerance)) continue;

					bool aFirst = A.c.GetInstanceID() < B.c.GetInstanceID();
					var first = aFirst ? A : B;
					var second = aFirst ? B : A;
					ContactGeometry(first.s, second.s, out Vector2 point, out Vector2 normal, out float separation);
					Vector2 va = first.rb != null && velocities.TryGetValue(first.rb, out Vector2 v1) ? v1 : Vector2.zero;
					Vector2 vb = second.rb != null && velocities.TryGetValue(second.rb, out Vector2 v2) ? v2 : Vector2.zero;
					now[key] = new Contact
					{
						a = first.c, b = second.c, trigger = trigger, point = point, normal = normal,
						separation = separation, relativeVelocity = vb - va,
					};
				}
			}

			Dictionary<long, Contact> before = contacts;
			contacts = now;

			foreach (var pair in now.ToList())
			{
				Contact c = pair.Value;
				bool stay = before.TryGetValue(pair.Key, out Contact old) && old.trigger == c.trigger;
				if (c.trigger) SendTrigger(c, stay ? "OnTriggerStay2D" : "OnTriggerEnter2D");
				else SendCollision(c, stay ? "OnCollisionStay2D" : "OnCollisionEnter2D");
			}
			foreach (var pair in before)
			{
				if (now.ContainsKey(pair.Key)) continue;
				Contact c = pair.Value;
				// A collider that was destroyed or switched off simply drops out, with no message.
				if (!Participates(c.a) || !Participates(c.b)) continue;
				if (c.trigger) SendTrigger(c, "OnTriggerExit2D");
				else SendCollision(c, "OnCollisionExit2D");
			}
		}

		static bool CanReceive(Collider2D c) => Participates(c) && !PendingDestroy(c);

		// Both sides get the message: on the collider's object and, if different, its body's object.
		static void Deliver(Collider2D receiver, string message, object arg)
		{
			GameObject go = receiver.gameObject;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody2D rb = receiver.attachedRigidbody;
			if (rb != null && rb.gameObject != go && !rb.destroyed && !rb.gameObject.destroyed)
				rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		static void SendTrigger(Contact c, string message)
		{
			bool exit = message == "OnTriggerExit2D";
			if (exit || CanReceive(c.a) && CanReceive(c.b)) Deliver(c.a, message, c.b);
			if (exit || CanReceive(c.a) && CanReceive(c.b)) Deliver(c.b, message, c.a);
		}

		static void SendCollision(Contact c, string message)
		{
			bool exit = message == "OnCollisionExit2D";
			foreach (Collider2D self in new[] { c.a, c.b })
			{
				if (!exit && !(CanReceive(c.a) && CanReceive(c.b))) return;
				ContactPoint2D p = PointFor(c, self);
				var collision = new Collision2D
				{
					colliderValue = p.colliderValue,
					otherColliderValue = self,
					relativeVelocityValue = p.relativeVelocityValue,
					contactPoints = exit ? new ContactPoint2D[0] : new[] { p },
				};
				Deliver(self, message, collision);
			}
		}
	}
}
