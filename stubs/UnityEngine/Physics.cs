// Stand-in for Unity's physics (not the real engine): rigidbodies with gravity along -z, impulses and
// drag, axis-aligned box colliders, enter events, raycasts and an orthographic side-view camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Unity's ForceMode also has Force, Acceleration and VelocityChange; this stub's AddForce
	/// ignores the mode and always applies force / mass as an impulse.
	/// </summary>
	public enum ForceMode { Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true;
		public float mass = 1, drag;

		public void AddForce(Vector3 force, ForceMode mode) { velocity += force / mass; }
	}

	public class Collider : Component
	{
		public bool isTrigger;

		internal Rigidbody body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() is Rigidbody rb)
						return rb;
				return null;
			}
		}
		internal bool solid => !isTrigger && body == null;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;

		internal Vector3 min => transform.position + center - size * 0.5f;
		internal Vector3 max => transform.position + center + size * 0.5f;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject;

		internal Collision(Collider other)
		{
			collider = other;
			gameObject = other.body?.gameObject ?? other.gameObject;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>
		/// Gravity points along -z in this stub, while Unity's default is (0, -9.81, 0).
		/// </summary>
		public static Vector3 gravity = new Vector3(0, 0, -9.81f);
		static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

		internal static void Reset() { contacts.Clear(); }

		static BoxCollider[] Boxes() => Engine.Live().SelectMany(g => g.GetComponents<BoxCollider>()).ToArray();

		internal static void Step(float dt)
		{
			foreach (Rigidbody rb in Engine.Live().SelectMany(g => g.GetComponents<Rigidbody>()))
			{
				// A body that touches a collider with no rigidbody rests on it.
				bool resting = contacts.Any(p => (p.Item1.body == rb && p.Item2.solid) || (p.Item2.body == rb && p.Item1.solid));
				if (rb.useGravity && !resting)
					rb.velocity += gravity * dt;
				rb.velocity = rb.velocity * (1 / (1 + rb.drag * dt));
				rb.transform.position += rb.velocity * dt;
			}
			BoxCollider[] boxes = Boxes();
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Length; i++)
				for (int j = i + 1; j < boxes.Length; j++)
				{
					BoxCollider a = boxes[i], b = boxes[j];
					if ((a.body == null && b.body == null) || a.body == b.body || !Overlap(a, b))
						continue;
					now.Add((a, b));
					if (!contacts.Contains((a, b)) && !contacts.Contains((b, a)))
						Enter(a, b);
				}
			contacts = now;
		}

		static bool Overlap(BoxCollider a, BoxCollider b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			for (int i = 0; i < 3; i++)
				if (amin[i] >= bmax[i] || bmin[i] >= amax[i])
					return false;
			return true;
		}

		static void Enter(BoxCollider a, BoxCollider b)
		{
			if (a.isTrigger || b.isTrigger)
			{
				Send(a, "OnTriggerEnter", b);
				Send(b, "OnTriggerEnter", a);
				return;
			}
			// Hitting a collider with no rigidbody sets the body's velocity to zero outright,
			// rather than resolving the contact as Unity's solver does.
			if (a.body == null) b.body.velocity = Vector3.zero;
			if (b.body == null) a.body.velocity = Vector3.zero;
			Send(a, "OnCollisionEnter", new Collision(b));
			Send(b, "OnCollisionEnter", new Collision(a));
		}

		// To the collider's object and to its rigidbody's object, enabled scripts only.
		static void Send(Collider to, string method, object arg)
		{
			foreach (GameObject g in new[] { to.gameObject, to.body?.gameObject }.Where(g => g != null).Distinct())
				foreach (Behaviour b in g.GetComponents<Behaviour>())
					if (b.enabled && !b.destroyed)
						Engine.Call(b, method, arg);
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			foreach (BoxCollider c in Boxes())
			{
				float near = 0, far = maxDistance;
				Vector3 min = c.min, max = c.max;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					float o = ray.origin[i], d = ray.direction[i];
					if (Math.Abs(d) < 1e-6f)
					{
						if (o < min[i] || o > max[i]) near = far + 1;
						continue;
					}
					float t1 = (min[i] - o) / d, t2 = (max[i] - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far)
				{
					hit = new RaycastHit { point = ray.origin + ray.direction * near, collider = c };
					maxDistance = near;
				}
			}
			return hit.collider != null;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

		// Looks along +y, the depth of the side view: screen x maps to world x and screen y to world z.
		public Ray ScreenPointToRay(Vector3 point)
		{
			float unit = 2 * orthographicSize / Screen.height;
			var offset = new Vector3(point.x - Screen.width / 2f, 0, point.y - Screen.height / 2f);
			// The ray always points along +y whatever the camera's rotation, unlike Unity, which
			// uses the camera's orientation.
			return new Ray(transform.position + offset * unit, Vector3.up);
		}
	}
}
