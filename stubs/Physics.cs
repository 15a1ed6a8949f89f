// Stand-in for part of Unity 4's engine, not the engine: rigid bodies, plain sphere and box colliders,
// ray casts and trigger messages, with the members that src/ calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag, angularDrag = 0.05f;
		Vector3 force, torque, angularVelocity;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void AddRelativeForce(Vector3 f) { force += transform.rotation * f; }
		public void AddRelativeTorque(Vector3 t) { torque += transform.rotation * t; }

		/// <summary>Pushes away from position, fading to nothing at radius.</summary>
		public void AddExplosionForce(float power, Vector3 position, float radius, float upwards)
		{
			// upwards is ignored here, while Unity uses it to lift the point that the push comes
			// from.
			Vector3 away = this.position - position;
			if (away.magnitude < radius)
				force += away.normalized * power * (1 - away.magnitude / radius);
		}

		internal void Step(float dt)
		{
			// There is no gravity and no mass: force adds straight to velocity, while a default
			// Unity Rigidbody also falls under gravity.
			velocity = (velocity + force * dt) * Math.Max(0, 1 - drag * dt);
			angularVelocity = (angularVelocity + torque * dt) * Math.Max(0, 1 - angularDrag * dt);
			position += velocity * dt;
			transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			force = torque = Vector3.zero;
		}
	}

	/// <summary>A box of size round its transform's position when size is set, else a sphere of radius.</summary>
	public class Collider : Component
	{
		public float radius;
		public Vector3 size;
		bool box { get { return size.magnitude > 0; } }

		Vector3 Closest(Vector3 p)
		{
			Vector3 c = transform.position, d = p - c;
			if (box)
				return new Vector3(Mathf.Clamp(p.x, c.x - size.x / 2, c.x + size.x / 2), Mathf.Clamp(p.y, c.y - size.y / 2, c.y + size.y / 2), Mathf.Clamp(p.z, c.z - size.z / 2, c.z + size.z / 2));
			return d.magnitude <= radius ? p : c + d.normalized * radius;
		}

		internal bool Touches(Vector3 centre, float r) { return (Closest(centre) - centre).magnitude <= r; }

		internal bool Overlaps(Collider o)
		{
			if (!box)
				return o.Touches(transform.position, radius);
			if (!o.box)
				return Touches(o.transform.position, o.radius);
			Vector3 d = o.transform.position - transform.position, s = (size + o.size) / 2;
			return Math.Abs(d.x) <= s.x && Math.Abs(d.y) <= s.y && Math.Abs(d.z) <= s.z;
		}

		/// <summary>The distance along the ray to where it enters this collider, or -1.</summary>
		internal float Cast(Ray ray)
		{
			Vector3 c = transform.position, o = ray.origin - c;
			if (!box)
			{
				float b = Vector3.Dot(o, ray.direction), disc = b * b - Vector3.Dot(o, o) + radius * radius;
				return disc < 0 ? -1 : -b - (float)Math.Sqrt(disc);
			}
			float near = float.MinValue, far = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float t1 = (-size[i] / 2 - o[i]) / ray.direction[i], t2 = (size[i] / 2 - o[i]) / ray.direction[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public static class Physics
	{
		internal static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>The nearest collider that the ray enters within distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			foreach (var c in GameObject.All<Collider>())
			{
				float t = c.Cast(ray);
				if (t >= 0 && t <= distance)
				{
					distance = t;
					hit = new RaycastHit { collider = c, point = ray.origin + ray.direction * t };
				}
			}
			return hit.collider;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return GameObject.All<Collider>().Where(c => c.Touches(position, radius)).ToArray(); }

		public static void IgnoreCollision(Collider a, Collider b)
		{
			ignored.Add((a, b));
			ignored.Add((b, a));
		}

		/// <summary>Moves every body, then sends OnTriggerEnter to both colliders of each pair that starts to overlap.</summary>
		internal static void Step(float dt)
		{
			foreach (var body in GameObject.All<Rigidbody>())
				body.Step(dt);
			var all = GameObject.All<Collider>();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					var pair = (all[i], all[j]);
					if (ignored.Contains(pair) || !all[i].Overlaps(all[j]))
						continue;
					now.Add(pair);
					if (touching.Contains(pair))
						continue;
					// Every new overlap sends OnTriggerEnter and the bodies pass through each
					// other, while Unity sends trigger messages only when one collider is a
					// trigger and otherwise makes the bodies collide.
					Engine.Send(all[i].gameObject, "OnTriggerEnter", all[j]);
					Engine.Send(all[j].gameObject, "OnTriggerEnter", all[i]);
				}
			touching = now;
		}
	}
}
