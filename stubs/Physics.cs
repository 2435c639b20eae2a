// Stand-in for Unity's physics: Rigidbody, Collider, BoxCollider, Collision, ContactPoint, RaycastHit and Physics.
// Each fixed step moves the bodies (forces, gravity, frozen axes), then finds the overlapping box colliders (treated
// as axis-aligned, no penetration resolved) and sends OnTriggerEnter, OnCollisionEnter and OnCollisionStay. Raycast
// tests the same boxes.
using System;
using System.Collections.Generic;
using UnityHost;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
		FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		[NonSerialized] Vector3 acceleration;	// from Force and Acceleration since the last step

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (isKinematic) return;
			if (mode == ForceMode.Force) acceleration += force / mass;
			else if (mode == ForceMode.Acceleration) acceleration += force;
			else if (mode == ForceMode.Impulse) velocity += force / mass;
			else velocity += force;
		}
		// Pushes away from a point upwardsModifier below the explosion, falling off linearly to nothing at radius
		// (radius 0: no falloff).
		public void AddExplosionForce(float force, Vector3 explosionPosition, float radius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
		{
			float distance = Vector3.Distance(position, explosionPosition);
			if (radius > 0 && distance > radius) return;
			Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
			AddForce((position - from).normalized * force * (radius > 0 ? 1 - distance / radius : 1), mode);
		}
		public void MovePosition(Vector3 p) { position = p; }
		public void MoveRotation(Quaternion r) { rotation = r; }

		internal void Integrate(float dt)
		{
			Vector3 a = acceleration;
			acceleration = Vector3.zero;
			if (isKinematic) return;
			if (useGravity) a += Physics.gravity;
			velocity += a * dt;
			for (int i = 0; i < 3; i++)
				if ((constraints & (RigidbodyConstraints)(2 << i)) != 0) velocity[i] = 0;
			if (velocity != Vector3.zero) position += velocity * dt;
		}
	}

	public class Collider : Component
	{
		[NonSerialized] bool isEnabled = true;
		public bool isTrigger;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// The world box, axis-aligned: rotation is ignored.
		internal void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.position + center, half = Vector3.Scale(size, transform.lossyScale) * 0.5f;
			half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
			min = c - half;
			max = c + half;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public ContactPoint[] contacts;
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// The nearest box hit within maxDistance, triggers included; a ray starting inside a box hits it at 0.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return false;
			foreach (BoxCollider box in Boxes(null))
			{
				if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
				box.Bounds(out Vector3 min, out Vector3 max);
				float t = Entry(min, max, origin, d);
				if (t >= 0 && t <= maxDistance && (hit.collider == null || t < hit.distance))
					hit = new RaycastHit { collider = box, distance = t, point = origin + d * t };
			}
			return hit.collider != null;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(origin, direction, out hit, maxDistance, layerMask);
		}

		// Slab method: the distance at which the ray enters the box, 0 from inside, -1 when it misses. A ray leaving
		// from the surface outward misses, as a body's rays cast from its own faces do in Unity.
		static float Entry(Vector3 min, Vector3 max, Vector3 o, Vector3 d)
		{
			float near = 0, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0) { if (o[i] < min[i] || o[i] > max[i]) return -1; continue; }
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && far > 0 ? near : -1;
		}

		// The enabled box colliders of the active objects; the bodies found on the way are put in bodies.
		static List<BoxCollider> Boxes(List<Rigidbody> bodies)
		{
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
					{
						if (c is BoxCollider box && box.enabled && !c.destroyed) boxes.Add(box);
						if (c is Rigidbody rb && !c.destroyed && bodies != null) bodies.Add(rb);
					}
			return boxes;
		}

		static bool Live(Collider c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }

		internal static void Step(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<BoxCollider> boxes = Boxes(bodies);
			foreach (Rigidbody rb in bodies) rb.Integrate(dt);

			int n = boxes.Count;
			Vector3[] min = new Vector3[n], max = new Vector3[n];
			bool[] hasBody = new bool[n];
			for (int i = 0; i < n; i++) { boxes[i].Bounds(out min[i], out max[i]); hasBody[i] = boxes[i].attachedRigidbody != null; }

			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					BoxCollider a = boxes[i], b = boxes[j];
					if (!hasBody[i] && !hasBody[j] || a.transform.root == b.transform.root) continue;
					Vector3 lo = new Vector3(Math.Max(min[i].x, min[j].x), Math.Max(min[i].y, min[j].y), Math.Max(min[i].z, min[j].z));
					Vector3 hi = new Vector3(Math.Min(max[i].x, max[j].x), Math.Min(max[i].y, max[j].y), Math.Min(max[i].z, max[j].z));
					if (hi.x <= lo.x || hi.y <= lo.y || hi.z <= lo.z || !Live(a) || !Live(b)) continue;
					var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : ((Collider)b, (Collider)a);
					now.Add(key);
					bool began = !touching.Contains(key);
					if (a.isTrigger || b.isTrigger)
					{
						if (!began) continue;
						Engine.Send(a.gameObject, "OnTriggerEnter", b);
						Engine.Send(b.gameObject, "OnTriggerEnter", a);
						continue;
					}
					// The normal, along the axis of least penetration, points from the other box toward the receiver.
					Vector3 depth = hi - lo, normal = Vector3.zero, point = (lo + hi) * 0.5f;
					int k = depth.x <= depth.y && depth.x <= depth.z ? 0 : depth.y <= depth.z ? 1 : 2;
					normal[k] = min[i][k] + max[i][k] >= min[j][k] + max[j][k] ? 1 : -1;
					string message = began ? "OnCollisionEnter" : "OnCollisionStay";
					Engine.Send(a.gameObject, message, Hit(b, point, normal));
					Engine.Send(b.gameObject, message, Hit(a, point, -normal));
				}
			touching = now;
		}

		static Collision Hit(Collider other, Vector3 point, Vector3 normal)
		{
			return new Collision { gameObject = other.gameObject, collider = other, contacts = new[] { new ContactPoint { point = point, normal = normal } } };
		}
	}
}
