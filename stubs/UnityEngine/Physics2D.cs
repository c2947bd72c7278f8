// Stand-in for the Unity engine: plain 2D physics (bodies move by velocity and stop at solid colliders; axis-aligned boxes and circles).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
		/// <summary>
		/// Mass and force mode are ignored, so the force changes velocity as if the mass were 1,
		/// where Unity divides by the body's mass.
		/// </summary>
		public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
		internal virtual Physics2D.Shape Shape => default;
		internal Vector2 Center { get { Vector3 s = transform.lossyScale; return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Physics2D.Shape Shape { get { Vector3 s = transform.lossyScale; return Physics2D.Box(Center, new Vector2(size.x * s.x, size.y * s.y)); } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Physics2D.Shape Shape { get { Vector3 s = transform.lossyScale; return Physics2D.Circle(Center, radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y))); } }
	}

	public struct ContactPoint2D
	{
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public ContactPoint2D[] contacts { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
		public static implicit operator bool(RaycastHit2D hit) => hit.collider;
	}

	public struct LayerMask
	{
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		static readonly List<string> names = new List<string>();
		public int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };

		internal static void Reset() { names.Clear(); names.AddRange(builtIn); names.AddRange(new string[2]); }
		// A name not met before becomes the next user layer (from 8 on).
		public static int NameToLayer(string name)
		{
			if (names.Count == 0) Reset();
			int i = names.IndexOf(name);
			// Unity returns -1 for a layer name it does not know instead of adding one.
			if (i < 0) { i = names.Count; names.Add(name); }
			return i;
		}
		public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));
	}

	public static class Physics2D
	{
		const int DefaultRaycastLayers = ~(1 << 2);

		internal struct Shape { public Vector2 center, half; public float radius; public bool circle; }
		internal static Shape Box(Vector2 center, Vector2 size) => new Shape { center = center, half = new Vector2(Mathf.Abs(size.x), Mathf.Abs(size.y)) / 2 };
		internal static Shape Circle(Vector2 center, float radius) => new Shape { center = center, radius = radius, half = new Vector2(radius, radius), circle = true };

		// Each contact with its kind (trigger or solid): a collider that turns solid while it overlaps starts a
		// collision, as Unity recreates its contacts.
		static HashSet<(Collider2D, Collider2D, bool trigger)> touching = new HashSet<(Collider2D, Collider2D, bool)>();
		internal static void Reset() => touching.Clear();

		static Collider2D[] live;
		static int liveVersion = -1;
		static IEnumerable<Collider2D> Colliders(int mask)
		{
			if (liveVersion != Host.version)
			{
				live = Host.SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Collider2D>()).Where(c => c.enabled).ToArray();
				liveVersion = Host.version;
			}
			return live.Where(c => (mask & 1 << c.gameObject.layer) != 0);
		}

		static Vector2 Closest(Shape s, Vector2 p) => s.circle
			? s.center + (p - s.center).normalized * s.radius
			: new Vector2(Mathf.Clamp(p.x, s.center.x - s.half.x, s.center.x + s.half.x), Mathf.Clamp(p.y, s.center.y - s.half.y, s.center.y + s.half.y));

		static bool Overlap(Shape a, Shape b)
		{
			if (a.circle && b.circle) return (a.center - b.center).sqrMagnitude < (a.radius + b.radius) * (a.radius + b.radius);
			if (a.circle) return (Closest(b, a.center) - a.center).sqrMagnitude < a.radius * a.radius;
			if (b.circle) return Overlap(b, a);
			return Mathf.Abs(a.center.x - b.center.x) < a.half.x + b.half.x && Mathf.Abs(a.center.y - b.center.y) < a.half.y + b.half.y;
		}

		// The normal points away from b, towards a.
		static Vector2 Normal(Shape a, Shape b)
		{
			Vector2 d = a.center - b.center;
			if (a.circle && b.circle) return d.normalized;
			float px = a.half.x + b.half.x - Mathf.Abs(d.x), py = a.half.y + b.half.y - Mathf.Abs(d.y);
			return px < py ? new Vector2(Mathf.Sign(d.x), 0) : new Vector2(0, Mathf.Sign(d.y));
		}

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			foreach (GameObject go in Host.SceneObjects())
			{
				Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
				// Bodies move by velocity alone and no gravity is applied here, unlike Unity,
				// which pulls each dynamic body by gravity times its gravity scale.
				if (rb && go.activeInHierarchy) go.transform.position += (Vector3)(rb.velocity * dt);
			}

			// Pairs with a body on one side at least.
			Collider2D[] all = Colliders(~0).ToArray();
			Shape[] shapes = all.Select(c => c.Shape).ToArray();
			Rigidbody2D[] bodies = all.Select(c => c.attachedRigidbody).ToArray();
			bool[] moving = bodies.Select(b => (bool)b).ToArray();
			var now = new HashSet<(Collider2D, Collider2D, bool trigger)>();
			for (int i = 0; i < all.Length; i++)
				if (moving[i])
					for (int j = 0; j < all.Length; j++)
						if ((!moving[j] || i < j) && Mathf.Abs(shapes[i].center.x - shapes[j].center.x) < shapes[i].half.x + shapes[j].half.x
							&& bodies[i] != bodies[j] && Overlap(shapes[i], shapes[j])) now.Add((all[i], all[j], all[i].isTrigger || all[j].isTrigger));
			// Solid contacts get only the Enter message and triggers get Enter and Exit; Unity
			// also sends OnCollisionExit2D and the Stay messages for both kinds.
			foreach (var (a, b, trigger) in now)
				if (!touching.Contains((a, b, trigger)) && !touching.Contains((b, a, trigger)))
				{
					if (trigger) { Send(a, "OnTriggerEnter2D", b); Send(b, "OnTriggerEnter2D", a); }
					else { Send(a, "OnCollisionEnter2D", Hit(a, b)); Send(b, "OnCollisionEnter2D", Hit(b, a)); }
				}
			foreach (var (a, b, trigger) in touching)
				if (trigger && !now.Contains((a, b, true)) && !now.Contains((b, a, true)))
				{
					Send(a, "OnTriggerExit2D", b); Send(b, "OnTriggerExit2D", a);
				}
			touching = now;

			// Solid contacts, the deepest first: a body is put back out along the normal and loses the velocity
			// into it (two bodies share the way out).
			foreach (var (a, b, _) in now.OrderByDescending(p => Area(p.Item1.Shape, p.Item2.Shape)))
			{
				Shape sa = a.Shape, sb = b.Shape;
				if (a.isTrigger || b.isTrigger || !a.enabled || !b.enabled || !Overlap(sa, sb)) continue;
				Vector2 n = Normal(sa, sb);
				Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
				float depth = Depth(sa, sb, n) * (rb ? 0.5f : 1);
				Separate(ra, n, depth);
				if (rb) Separate(rb, -n, depth);
			}
		}

		static float Area(Shape a, Shape b) =>
			Mathf.Max(0, a.half.x + b.half.x - Mathf.Abs(a.center.x - b.center.x)) * Mathf.Max(0, a.half.y + b.half.y - Mathf.Abs(a.center.y - b.center.y));

		// How far a must go along the normal to leave b.
		static float Depth(Shape a, Shape b, Vector2 n)
		{
			Vector2 d = a.center - b.center;
			if (a.circle && b.circle) return a.radius + b.radius - d.magnitude;
			return n.x != 0 ? a.half.x + b.half.x - Mathf.Abs(d.x) : a.half.y + b.half.y - Mathf.Abs(d.y);
		}

		static void Separate(Rigidbody2D body, Vector2 n, float depth)
		{
			body.transform.position += (Vector3)(n * depth);
			body.velocity -= n * MathF.Min(0, Vector2.Dot(body.velocity, n));
		}

		static Collision2D Hit(Collider2D self, Collider2D other)
		{
			Shape s = self.Shape, o = other.Shape;
			return new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { point = Closest(o, s.center), normal = Normal(s, o) } } };
		}

		// To the collider's object, and to its rigidbody's object when that is another one.
		static void Send(Collider2D to, string message, object arg)
		{
			if (to.destroyed || !to.gameObject.activeInHierarchy) return;
			Host.Send(to.gameObject, message, arg);
			Rigidbody2D rb = to.attachedRigidbody;
			if (rb && rb.gameObject != to.gameObject) Host.Send(rb.gameObject, message, arg);
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) => Overlapping(Circle(point, radius), layerMask);
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) => AllOverlapping(Circle(point, radius), layerMask).ToArray();
		/// <summary>
		/// The angle is ignored here, so the box stays axis-aligned, while Unity rotates the box by
		/// it.
		/// </summary>
		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers) => Overlapping(Box(point, size), layerMask);
		static Collider2D Overlapping(Shape shape, int mask) => AllOverlapping(shape, mask).FirstOrDefault();
		static IEnumerable<Collider2D> AllOverlapping(Shape shape, int mask) => Colliders(mask).Where(c => Overlap(shape, c.Shape));

		// The nearest hit along the ray; a ray that starts inside a collider hits it at once.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			Vector2 d = direction.normalized;
			var best = new RaycastHit2D { distance = distance };
			foreach (Collider2D c in Colliders(layerMask))
			{
				Shape s = c.Shape;
				float t = s.circle ? CircleEntry(s, origin, d) : BoxEntry(s, origin, d);
				if (t >= 0 && t <= best.distance && (!best.collider || t < best.distance))
				{
					best = new RaycastHit2D { collider = c, point = origin + d * t, distance = t };
				}
			}
			return best.collider ? best : default;
		}

		static float CircleEntry(Shape s, Vector2 o, Vector2 d)
		{
			Vector2 m = o - s.center;
			float b = Vector2.Dot(m, d), c = m.sqrMagnitude - s.radius * s.radius;
			if (c <= 0) return 0;
			float disc = b * b - c;
			if (b > 0 || disc < 0) return -1;
			return -b - MathF.Sqrt(disc);
		}

		static float BoxEntry(Shape s, Vector2 o, Vector2 d)
		{
			float near = 0, far = float.PositiveInfinity;
			for (int axis = 0; axis < 2; axis++)
			{
				float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y, lo = (axis == 0 ? s.center.x - s.half.x : s.center.y - s.half.y), hi = lo + 2 * (axis == 0 ? s.half.x : s.half.y);
				if (MathF.Abs(da) < 1e-9f) { if (oa < lo || oa > hi) return -1; continue; }
				float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
				near = MathF.Max(near, MathF.Min(t1, t2));
				far = MathF.Min(far, MathF.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}
	}
}
