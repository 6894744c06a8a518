// Stand-in for the Unity engine (not Unity itself): 2D bodies that move by their velocity, circle and box colliders
// centred on their objects, enter messages, and raycasts. There is no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D
	{
		Force,
		Impulse,
	}

	/// <summary>
	/// Nothing here applies gravity, so velocity changes only through AddForce or direct
	/// assignment, unlike a Unity Rigidbody2D, which falls under Physics2D.gravity by default.
	/// </summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.deltaTime;
		}
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;

		/// <summary>
		/// Both shapes are centred on the transform's position and ignore its rotation, its scale
		/// and any collider offset, unlike Unity's colliders, which apply all three.
		/// </summary>
		internal Vector2 center => transform.position;

		/// <summary>The point of this shape nearest to p; p itself when inside.</summary>
		internal abstract Vector2 Nearest(Vector2 p);

		/// <summary>Where the ray first meets the shape, 0 when it starts inside, or -1.</summary>
		internal abstract float Ray(Vector2 origin, Vector2 direction);
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Vector2 Nearest(Vector2 p)
		{
			Vector2 d = p - center;
			return d.magnitude <= radius ? p : center + d.normalized * radius;
		}

		internal override float Ray(Vector2 origin, Vector2 direction)
		{
			Vector2 d = origin - center;
			float b = d.x * direction.x + d.y * direction.y, c = d.x * d.x + d.y * d.y - radius * radius;
			if (c <= 0)
				return 0;
			float disc = b * b - c;
			return disc < 0 || b > 0 ? -1 : -b - Mathf.Sqrt(disc);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override Vector2 Nearest(Vector2 p)
		{
			Vector2 min = center - size / 2, max = center + size / 2;
			return new Vector2(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y));
		}

		internal override float Ray(Vector2 origin, Vector2 direction)
		{
			Vector2 min = center - size / 2, max = center + size / 2;
			float near = 0, far = float.MaxValue;
			float[] o = { origin.x, origin.y }, d = { direction.x, direction.y }, lo = { min.x, min.y }, hi = { max.x, max.y };
			for (int i = 0; i < 2; i++)
			{
				if (d[i] == 0)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
						return -1;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public float distance;
	}

	public struct ContactFilter2D
	{
		public bool useTriggers, useLayerMask, useDepth, useNormalAngle;
	}

	public static class Physics2D
	{
		internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>The nearest collider on the ray, triggers included; a zero direction tests the point.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			return Hits(origin, direction, true).FirstOrDefault();
		}

		/// <summary>Fills results nearest first and returns how many it filled.</summary>
		public static int Raycast(Vector2 origin, Vector2 direction, ContactFilter2D contactFilter, RaycastHit2D[] results)
		{
			// Only useTriggers is read here, unlike Unity's overload, which also filters by layer
			// mask, depth and normal angle when those flags are set.
			RaycastHit2D[] hits = Hits(origin, direction, contactFilter.useTriggers).Take(results.Length).ToArray();
			hits.CopyTo(results, 0);
			return hits.Length;
		}

		private static IEnumerable<RaycastHit2D> Hits(Vector2 origin, Vector2 direction, bool useTriggers)
		{
			Vector2 d = direction.normalized;
			return Host.Live<Collider2D>()
				.Where(c => useTriggers || !c.isTrigger)
				.Select(c => new RaycastHit2D { collider = c, distance = d == Vector2.zero ? (c.Nearest(origin) == origin ? 0 : -1) : c.Ray(origin, d) })
				.Where(h => h.distance >= 0)
				.OrderBy(h => h.distance);
		}

		private static bool Overlap(Collider2D a, Collider2D b)
		{
			if (a is CircleCollider2D circle)
				return (b.Nearest(a.center) - a.center).magnitude < circle.radius;
			if (b is CircleCollider2D)
				return Overlap(b, a);
			Vector2 d = a.center - b.center, reach = (((BoxCollider2D)a).size + ((BoxCollider2D)b).size) / 2;
			return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y;
		}

		/// <summary>Moves every body, then sends the enter message for each pair that began to overlap.</summary>
		internal static void Step()
		{
			foreach (Rigidbody2D body in Host.Live<Rigidbody2D>())
				body.transform.position += (Vector3)(body.velocity * Time.deltaTime);

			List<Collider2D> colliders = Host.Live<Collider2D>();
			HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject || (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) || !Overlap(a, b))
						continue;
					touching.Add((a, b));
					if (contacts.Contains((a, b)))
						continue;
					if (a.isTrigger || b.isTrigger)
					{
						Host.Send(a.gameObject, "OnTriggerEnter2D", b);
						Host.Send(b.gameObject, "OnTriggerEnter2D", a);
					}
					else
					{
						Host.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
						Host.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
					}
				}
			}
			// A pair that stays in touch or stops touching sends nothing, unlike Unity, which also
			// sends stay and exit messages.
			contacts = touching;
		}
	}
}
