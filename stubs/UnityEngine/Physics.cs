// Stand-in for Unity's engine (UnityEngine): plain physics. Rigidbody under gravity and drag with a
// ground plane at y = 0 (the body's position is its bottom) where it bounces and rolls to rest;
// colliders (sphere, box) as world bounds; trigger and collision messages; Physics.Raycast.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Collider collider { get; internal set; }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true;
		public float drag, angularDrag = 0.05f;
		/// <summary>
		/// Torque goes straight into angularVelocity with no inertia or time step, and Move never
		/// turns a body by angularVelocity or uses angularDrag; Unity integrates both.
		/// </summary>
		public void AddRelativeTorque (float x, float y, float z) { angularVelocity += transform.rotation * new Vector3 (x, y, z); }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Vector3 center;

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					var r = t.GetComponent<Rigidbody> ();
					if (r != null) return r;
				}
				return null;
			}
		}

		// World axis-aligned bounds.
		internal virtual void Bounds (out Vector3 min, out Vector3 max) { min = max = transform.TransformPoint (center); }
		// Distance along the ray to the shape, or -1.
		internal virtual float Hit (Ray r) { return -1; }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max (Math.Abs (s.x), Math.Max (Math.Abs (s.y), Math.Abs (s.z))); } }

		internal override void Bounds (out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint (center), e = Vector3.one * WorldRadius;
			min = c - e;
			max = c + e;
		}

		internal override float Hit (Ray r)
		{
			Vector3 oc = r.origin - transform.TransformPoint (center);
			float b = Vector3.Dot (oc, r.direction), c = Vector3.Dot (oc, oc) - WorldRadius * WorldRadius, disc = b * b - c;
			if (disc < 0) return -1;
			float t = -b - (float)Math.Sqrt (disc);
			// A ray that starts inside the sphere hits at distance 0 here; Unity's raycasts skip
			// colliders that contain the ray's origin.
			return t >= 0 ? t : c <= 0 ? 0 : -1;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override void Bounds (out Vector3 min, out Vector3 max)
		{
			min = Vector3.one * float.MaxValue;
			max = -min;
			for (int i = 0; i < 8; i++) {
				var corner = new Vector3 ((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f);
				Vector3 p = transform.TransformPoint (center + Vector3.Scale (size, corner));
				min = new Vector3 (Math.Min (min.x, p.x), Math.Min (min.y, p.y), Math.Min (min.z, p.z));
				max = new Vector3 (Math.Max (max.x, p.x), Math.Max (max.y, p.y), Math.Max (max.z, p.z));
			}
		}

		// Slab test in the box's own space (an oriented box; the ray parameter is kept).
		internal override float Hit (Ray r)
		{
			Vector3 o = transform.InverseTransformPoint (r.origin) - center;
			Vector3 d = transform.InverseTransformPoint (r.origin + r.direction) - center - o;
			float t0 = 0, t1 = float.MaxValue;
			for (int a = 0; a < 3; a++) {
				float oa = a == 0 ? o.x : a == 1 ? o.y : o.z, da = a == 0 ? d.x : a == 1 ? d.y : d.z;
				float h = (a == 0 ? size.x : a == 1 ? size.y : size.z) / 2;
				if (Math.Abs (da) < 1e-9f) { if (oa < -h || oa > h) return -1; continue; }
				float ta = (-h - oa) / da, tb = (h - oa) / da;
				t0 = Math.Max (t0, Math.Min (ta, tb));
				t1 = Math.Min (t1, Math.Max (ta, tb));
				if (t0 > t1) return -1;
			}
			// An origin inside the box also gives 0 here, unlike Unity.
			return t0;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
		const float Friction = 5f, Bounce = 0.5f, Touch = 0.01f;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();
		static HashSet<(int, int)> ignored = new HashSet<(int, int)> ();

		public static void IgnoreLayerCollision (int layer1, int layer2, bool ignore = true)
		{
			var k = (Math.Min (layer1, layer2), Math.Max (layer1, layer2));
			if (ignore) ignored.Add (k); else ignored.Remove (k);
		}

		internal static void Reset ()
		{
			gravity = new Vector3 (0, -9.81f, 0);
			touching.Clear ();
			ignored.Clear ();
		}

		static List<Collider> LiveColliders ()
		{
			var list = new List<Collider> ();
			foreach (GameObject g in EngineHost.objects)
				if (g.activeInHierarchy)
					foreach (Component c in g.comps) if (c is Collider col && col.enabled) list.Add (col);
			return list;
		}

		internal static void Step (float dt)
		{
			foreach (GameObject g in EngineHost.objects.ToArray ())
				if (g.activeInHierarchy && g.GetComponent<Rigidbody> () is Rigidbody rb && !rb.isKinematic) Move (rb, dt);
			// Overlaps only raise messages: colliders are never pushed apart, and the ground at y
			// = 0 is the only surface that stops a body, unlike Unity's contact solving.
			Contacts ();
		}

		static void Move (Rigidbody rb, float dt)
		{
			Vector3 v = rb.velocity, p = rb.transform.position;
			bool resting = p.y <= 0 && v.y <= 0;
			if (rb.useGravity) v += gravity * dt;
			v *= Math.Max (0, 1 - rb.drag * dt);
			p += v * dt;
			if (p.y <= 0 && v.y <= 0) {
				p.y = 0;
				// A real impact bounces back with part of its speed; a small one stops.
				if (!resting && -v.y > Math.Max (1, 2 * gravity.magnitude * dt)) { v.y *= -Bounce; v.x *= 0.8f; v.z *= 0.8f; }
				else {
					v.y = 0;
					float s = v.magnitude, slow = Math.Max (0, s - Friction * dt);
					v = s > 0 ? v * (slow / s) : v;
				}
			}
			rb.velocity = v;
			rb.transform.position = p;
		}

		// Overlapping pairs: enter/stay messages for triggers, enter for collisions.
		static void Contacts ()
		{
			List<Collider> cols = LiveColliders ();
			var min = new Vector3[cols.Count];
			var max = new Vector3[cols.Count];
			var rbs = new Rigidbody[cols.Count];
			for (int i = 0; i < cols.Count; i++) { cols[i].Bounds (out min[i], out max[i]); rbs[i] = cols[i].attachedRigidbody; }
			var now = new HashSet<(Collider, Collider)> ();
			var events = new List<(Collider, Collider, bool)> ();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++) {
					Collider a = cols[i], b = cols[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if (rbs[i] == rbs[j] || (trigger ? false : Still (rbs[i]) && Still (rbs[j]))) continue;
					if (ignored.Contains ((Math.Min (a.gameObject.layer, b.gameObject.layer), Math.Max (a.gameObject.layer, b.gameObject.layer)))) continue;
					if (min[i].x > max[j].x + Touch || min[j].x > max[i].x + Touch || min[i].y > max[j].y + Touch
						|| min[j].y > max[i].y + Touch || min[i].z > max[j].z + Touch || min[j].z > max[i].z + Touch) continue;
					now.Add ((a, b));
					bool entered = !touching.Contains ((a, b));
					// A pair that stops touching sends nothing, and touching colliders get no stay
					// message; Unity also sends OnTriggerExit, OnCollisionStay and
					// OnCollisionExit.
					if (trigger || entered) events.Add ((a, b, entered));
				}
			touching = now;
			foreach (var (a, b, entered) in events) {
				if (a.isTrigger || b.isTrigger) {
					string msg = entered ? "OnTriggerEnter" : "OnTriggerStay";
					Send (a, msg, b);
					Send (b, msg, a);
				} else {
					Send (a, "OnCollisionEnter", Hit (b));
					Send (b, "OnCollisionEnter", Hit (a));
				}
			}
		}

		static bool Still (Rigidbody r) { return r == null || r.isKinematic; }

		// Unity reports the other body's object (its Rigidbody's, if it has one).
		static Collision Hit (Collider other)
		{
			Rigidbody r = other.attachedRigidbody;
			return new Collision { collider = other, gameObject = r != null ? r.gameObject : other.gameObject };
		}

		// To the scripts on the collider's object and on the object holding its Rigidbody.
		static void Send (Collider c, string msg, object arg)
		{
			if (c.destroyed || !c.enabled || !c.gameObject.activeInHierarchy) return;
			Deliver (c.gameObject, msg, arg);
			Rigidbody r = c.attachedRigidbody;
			if (r != null && r.gameObject != c.gameObject) Deliver (r.gameObject, msg, arg);
		}

		static void Deliver (GameObject g, string msg, object arg)
		{
			foreach (Component k in g.comps.ToArray ())
				if (k is MonoBehaviour m && m.enabled && !m.destroyed && g.activeInHierarchy) EngineHost.Send (m, msg, arg);
		}

		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			float best = maxDistance;
			bool any = false;
			foreach (Collider c in LiveColliders ()) {
				if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
				float t = c.Hit (ray);
				if (t < 0 || t > best) continue;
				best = t;
				any = true;
				hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, collider = c };
			}
			return any;
		}
	}
}
