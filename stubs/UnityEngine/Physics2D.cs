// Part of the stand-in for Unity's engine: 2D physics (Box2D in Unity). Plain, but it really works:
// box and circle colliders, raycasts and linecasts with layer masks, rigid bodies that fall, take
// forces and land on colliders, and the trigger and collision messages.
// Simplifications: boxes and circles are resolved as their axis-aligned bounding boxes, there is no
// bouncing, friction, torque or sleeping, and two dynamic bodies push only themselves out.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force = 0, Impulse = 1 }

	[Flags]
	public enum RigidbodyConstraints2D { None = 0, FreezeRotation = 4, FreezeAll = 7 }

	/// <summary>3D physics settings; only the gravity the scripts read.</summary>
	public static class Physics
	{
		public static Vector3 gravity => new Vector3(0f, -9.81f, 0f);
	}

	/// <summary>The result of a 2D raycast; true as a bool when something was hit.</summary>
	public struct RaycastHit2D
	{
		internal float distance;
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		public Collider2D collider { get; internal set; }
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public struct ContactPoint2D
	{
		public Vector2 point { get; internal set; }
	}

	/// <summary>What OnCollisionEnter2D receives: collider is the other one.</summary>
	public class Collision2D
	{
		internal ContactPoint2D contact;

		public Collider2D collider { get; internal set; }
		public GameObject gameObject
		{
			get
			{
				Rigidbody2D body = collider.attachedRigidbody;
				return body != null ? body.gameObject : collider.gameObject;
			}
		}
		public int GetContacts(ContactPoint2D[] contacts)
		{
			contacts[0] = contact;
			return 1;
		}
	}

	/// <summary>Base of the 2D colliders. Takes part in physics while enabled on an active object.</summary>
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		/// <summary>The Rigidbody2D on this object or its nearest ancestor that has one.</summary>
		internal Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					foreach (Component k in t.gameObject.components)
						if (k is Rigidbody2D body && !body.destroyed) return body;
				return null;
			}
		}

		/// <summary>Fills the array with the colliders touching or overlapping this one at the last physics step
		/// (triggers included); returns how many were written.</summary>
		public int GetContacts(Collider2D[] colliders) => Physics2D.GetContacts(this, colliders);

		internal override void OnAttach() => Physics2D.colliders.Add(this);
		internal override void OnDetach() => Physics2D.colliders.Remove(this);
	}

	/// <summary>A box of size × the transform's scale, centred on the transform's position plus offset.</summary>
	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
	}

	/// <summary>A circle whose radius is scaled by the larger of the transform's x/y scale.</summary>
	public sealed class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	/// <summary>A 2D rigid body of mass 1; moved by Physics2D each fixed step.</summary>
	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public bool isKinematic;
		public RigidbodyConstraints2D constraints = RigidbodyConstraints2D.None;

		internal Vector2 accumulatedForce; // not copied by Instantiate (reset in OnCloned)

		public bool freezeRotation
		{
			set => constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation;
		}

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (isKinematic) return;
			if (mode == ForceMode2D.Impulse) velocity += force;
			else accumulatedForce += force;
		}

		internal override void OnAttach() => Physics2D.bodies.Add(this);
		internal override void OnDetach() => Physics2D.bodies.Remove(this);
		internal override void OnCloned(Component source) => accumulatedForce = Vector2.zero;
	}

	public static partial class Physics2D
	{
		const int DefaultRaycastLayers = ~(1 << 2); // all but Ignore Raycast
		const float ContactOffset = 0.01f; // solid colliders this close count as touching

		public static Vector2 gravity => new Vector2(0f, -9.81f);

		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		static readonly HashSet<long> ignoredPairs = new HashSet<long>();
		static readonly int[] layerCollisionMasks = Enumerable.Repeat(~0, 32).ToArray();
		static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

		/// <summary>Restores the layer matrix and forgets ignored pairs and contacts.</summary>
		internal static void ResetAll()
		{
			ignoredPairs.Clear();
			for (int i = 0; i < 32; i++) layerCollisionMasks[i] = ~0;
			contacts.Clear();
		}

		// ------------------------------------------------------------------ ignoring

		public static void IgnoreCollision(Collider2D collider1, Collider2D collider2) => ignoredPairs.Add(Key(collider1, collider2));

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) { layerCollisionMasks[layer1] &= ~(1 << layer2); layerCollisionMasks[layer2] &= ~(1 << layer1); }
			else { layerCollisionMasks[layer1] |= 1 << layer2; layerCollisionMasks[layer2] |= 1 << layer1; }
		}
		static bool IgnoresLayers(Collider2D a, Collider2D b) => (layerCollisionMasks[a.gameObject.layer] & (1 << b.gameObject.layer)) == 0;

		static long Key(Collider2D a, Collider2D b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x << 32) | (uint)y : (y << 32) | (uint)x;
		}

		// ------------------------------------------------------------------ shapes

		/// <summary>A collider's world shape: a parallelogram (center + half axes) or a circle, and its AABB.</summary>
		struct Shape
		{
			public bool circle;
			public Vector2 center, ex, ey, min, max;
			public float radius;

			public bool Contains(Vector2 p)
			{
				if (circle) return (p - center).sqrMagnitude <= radius * radius;
				Vector2 l = ToLocal(p - center);
				return Math.Abs(l.x) <= 1f + 1e-6f && Math.Abs(l.y) <= 1f + 1e-6f;
			}

			// Coordinates of a world vector in units of the half axes.
			public Vector2 ToLocal(Vector2 v)
			{
				float det = ex.x * ey.y - ey.x * ex.y;
				return new Vector2((v.x * ey.y - ey.x * v.y) / det, (ex.x * v.y - v.x * ex.y) / det);
			}
		}

		static Shape MakeShape(Collider2D c)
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
				shape.radius = circle.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
				Vector2 rr = new Vector2(shape.radius, shape.radius);
				shape.min = shape.center - rr;
				shape.max = shape.center + rr;
			}
			else
			{
				Vector2 size = ((BoxCollider2D)c).size;
				Vector3 ax = r * Vector3.right, ay = r * Vector3.up;
				shape.ex = new Vector2(ax.x, ax.y) * (Math.Abs(s.x) * size.x / 2f);
				shape.ey = new Vector2(ay.x, ay.y) * (Math.Abs(s.y) * size.y / 2f);
				Vector2 h = new Vector2(Math.Abs(shape.ex.x) + Math.Abs(shape.ey.x), Math.Abs(shape.ex.y) + Math.Abs(shape.ey.y));
				shape.min = shape.center - h;
				shape.max = shape.center + h;
			}
			return shape;
		}

		/// <summary>True when the collider takes part in physics: alive, enabled, on an active live object.</summary>
		static bool Participates(Collider2D c)
		{
			if (c.destroyed || !c.enabled) return false;
			GameObject go = c.gameObject;
			return !go.isPrefab && go.activeInHierarchy;
		}

		static bool PendingDestroy(Component c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
				if (t.gameObject.destroyPending) return true;
			return c.destroyPending;
		}

		// Ray against a shape; dir is a unit vector. Distance of the hit and the surface normal there.
		// A ray starting inside a shape hits it at distance 0.
		static bool RayShape(in Shape s, Vector2 origin, Vector2 dir, float maxDistance, out float distance, out Vector2 normal)
		{
			distance = 0f; normal = Vector2.zero;
			if (s.Contains(origin))
			{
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
			// Box: slab test in the box's own axes (handles rotation and scale).
			Vector2 o = s.ToLocal(origin - s.center), d = s.ToLocal(dir);
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = 0; float sign = 0f;
			for (int a = 0; a < 2; a++)
			{
				float oa = o[a], da = d[a];
				if (Math.Abs(da) < 1e-12f)
				{
					if (oa < -1f || oa > 1f) return false;
					continue;
				}
				float t1 = (-1f - oa) / da, t2 = (1f - oa) / da;
				float enterSign = -1f;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; enterSign = 1f; }
				if (t1 > tmin) { tmin = t1; axis = a; sign = enterSign; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmin < 0f || tmin > maxDistance) return false;
			distance = tmin;
			// Normal of the face: the inverse-transpose of the axes applied to the local face normal.
			Vector2 faceAxis = axis == 0 ? s.ex : s.ey, otherAxis = axis == 0 ? s.ey : s.ex;
			Vector2 perp = new Vector2(-otherAxis.y, otherAxis.x);
			if (Vector2.Dot(perp, faceAxis) < 0f) perp = -perp;
			normal = perp.normalized * sign;
			return true;
		}

		// ------------------------------------------------------------------ queries

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
			Cast(origin, direction, distance, layerMask).FirstOrDefault();

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end) =>
			Cast(start, end - start, (end - start).magnitude, DefaultRaycastLayers).FirstOrDefault();

		/// <summary>Every collider the segment crosses, nearest first.</summary>
		public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end) =>
			Cast(start, end - start, (end - start).magnitude, DefaultRaycastLayers).ToArray();

		// All hits along the ray, nearest first (ties in creation order). Raycasts ignore IgnoreCollision, as in Unity.
		static IEnumerable<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var hits = new List<RaycastHit2D>();
			if (direction.sqrMagnitude < 1e-12f) return hits;
			Vector2 dir = direction.normalized;
			foreach (Collider2D c in colliders)
			{
				if (!Participates(c) || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (!RayShape(MakeShape(c), origin, dir, distance, out float d, out Vector2 n)) continue;
				hits.Add(new RaycastHit2D { collider = c, point = origin + dir * d, normal = n, distance = d });
			}
			return hits.OrderBy(h => h.distance);
		}

		// ------------------------------------------------------------------ contacts

		// A touching or overlapping pair at the last step; a has the lower instance id.
		sealed class Contact
		{
			public Collider2D a, b;
			public bool trigger;
			public Vector2 point;
		}

		internal static int GetContacts(Collider2D self, Collider2D[] results)
		{
			if (!Participates(self)) return 0;
			int n = 0;
			foreach (Contact c in contacts.Values)
			{
				if (n >= results.Length) break;
				Collider2D other = c.a == self ? c.b : c.b == self ? c.a : null;
				if (other != null && Participates(other)) results[n++] = other;
			}
			return n;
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

		// The contact point of two touching shapes: the nearest point of the box to a circle's center,
		// else on b's face along the axis of least penetration.
		static Vector2 ContactPoint(in Shape a, in Shape b)
		{
			if (a.circle || b.circle)
			{
				Shape circle = a.circle ? a : b, box = a.circle ? b : a;
				Vector2 p = Clamp(circle.center, box.min, box.max);
				if ((circle.center - p).magnitude > 1e-6f) return p;
			}
			float ox = Math.Min(a.max.x - b.min.x, b.max.x - a.min.x);
			float oy = Math.Min(a.max.y - b.min.y, b.max.y - a.min.y);
			Vector2 ca = (a.min + a.max) / 2f, cb = (b.min + b.max) / 2f;
			if (ox < oy)
				return new Vector2(ca.x >= cb.x ? b.max.x : b.min.x, (Math.Max(a.min.y, b.min.y) + Math.Min(a.max.y, b.max.y)) / 2f);
			return new Vector2((Math.Max(a.min.x, b.min.x) + Math.Min(a.max.x, b.max.x)) / 2f, ca.y >= cb.y ? b.max.y : b.min.y);
		}

		// ------------------------------------------------------------------ the step

		static partial void StepPhysics(float dt)
		{
			foreach (Rigidbody2D body in bodies.ToList())
				if (!body.gameObject.isPrefab && body.gameObject.activeInHierarchy) StepBody(body, dt);
			UpdateContacts();
		}

		static void StepBody(Rigidbody2D body, float dt)
		{
			Transform t = body.transform;
			Vector2 force = body.accumulatedForce;
			body.accumulatedForce = Vector2.zero;
			if (body.isKinematic)
			{
				if (body.velocity != Vector2.zero) t.position += (Vector3)(body.velocity * dt);
				return;
			}
			if (body.constraints == RigidbodyConstraints2D.FreezeAll)
			{
				body.velocity = Vector2.zero;
				return; // held in place: nothing pushes it either
			}
			body.velocity += (gravity * body.gravityScale + force) * dt;
			MoveAndResolve(body, body.velocity * dt);
		}

		// Moves the body in small sub-steps, pushing it out of solid colliders of other objects along the
		// axis it came in by (or of least penetration) and stopping its velocity into the surface.
		static void MoveAndResolve(Rigidbody2D body, Vector2 displacement)
		{
			Transform bt = body.transform;
			List<Collider2D> own = colliders.Where(c => !c.isTrigger && Participates(c) && c.attachedRigidbody == body).ToList();
			if (own.Count == 0)
			{
				bt.position += (Vector3)displacement;
				return;
			}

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
				if (c.attachedRigidbody == body || c.transform.IsChildOf(bt)) continue;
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
							if (ignoredPairs.Contains(Key(mine, oc)) || IgnoresLayers(mine, oc)) continue;
							Shape ms = MakeShape(mine);
							float ox = Math.Min(ms.max.x - os.min.x, os.max.x - ms.min.x);
							float oy = Math.Min(ms.max.y - os.min.y, os.max.y - ms.min.y);
							if (ox <= 1e-5f || oy <= 1e-5f) continue;
							// Where was this collider before the sub-step's move?
							Vector2 pmin = ms.min - stepMove, pmax = ms.max - stepMove;
							bool wasApartX = pmax.x <= os.min.x + 1e-4f || pmin.x >= os.max.x - 1e-4f;
							bool wasApartY = pmax.y <= os.min.y + 1e-4f || pmin.y >= os.max.y - 1e-4f;
							bool alongY = wasApartY != wasApartX ? wasApartY : oy <= ox;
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

		// Finds the touching pairs after the step and sends the trigger enter / stay and collision enter messages.
		static void UpdateContacts()
		{
			var live = new List<(Collider2D c, Shape s, Rigidbody2D rb)>();
			foreach (Collider2D c in colliders)
				if (Participates(c)) live.Add((c, MakeShape(c), c.attachedRigidbody));

			var now = new Dictionary<long, Contact>();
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
						if (A.rb.isKinematic && (B.rb == null || B.rb.isKinematic)) continue;
						if (B.c.transform.IsChildOf(A.rb.transform) || B.rb != null && A.c.transform.IsChildOf(B.rb.transform)) continue;
					}
					if (IgnoresLayers(A.c, B.c)) continue;
					long key = Key(A.c, B.c);
					if (ignoredPairs.Contains(key)) continue;
					if (!Overlap(A.s, B.s, trigger ? 0f : ContactOffset)) continue;

					bool aFirst = A.c.GetInstanceID() < B.c.GetInstanceID();
					var first = aFirst ? A : B;
					var second = aFirst ? B : A;
					now[key] = new Contact
					{
						a = first.c, b = second.c, trigger = trigger,
						point = trigger ? default : ContactPoint(first.s, second.s),
					};
				}
			}

			Dictionary<long, Contact> before = contacts;
			contacts = now;

			foreach (var pair in now.ToList())
			{
				bool stay = before.ContainsKey(pair.Key);
				if (pair.Value.trigger) SendTrigger(pair.Value, stay ? "OnTriggerStay2D" : "OnTriggerEnter2D");
				else if (!stay) SendCollisionEnter(pair.Value);
			}
		}

		static bool CanReceive(Contact c) => Participates(c.a) && !PendingDestroy(c.a) && Participates(c.b) && !PendingDestroy(c.b);

		// Both sides get the message: on the collider's object and, if different, its body's object.
		static void Deliver(Collider2D receiver, string message, object arg)
		{
			GameObject go = receiver.gameObject;
			go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody2D rb = receiver.attachedRigidbody;
			if (rb != null && rb.gameObject != go) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		static void SendTrigger(Contact c, string message)
		{
			if (CanReceive(c)) Deliver(c.a, message, c.b);
			if (CanReceive(c)) Deliver(c.b, message, c.a);
		}

		static void SendCollisionEnter(Contact c)
		{
			foreach (Collider2D self in new[] { c.a, c.b })
			{
				if (!CanReceive(c)) return;
				var collision = new Collision2D { collider = self == c.a ? c.b : c.a, contact = new ContactPoint2D { point = c.point } };
				Deliver(self, "OnCollisionEnter2D", collision);
			}
		}
	}
}
