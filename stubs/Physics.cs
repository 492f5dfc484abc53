// Stand-in for the Unity engine (UnityEngine): its physics, with every collider taken as a
// sphere round its object, bodies moved by their velocity and no gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public float mass = 1f;
		public Vector3 velocity;

		public void AddForce (Vector3 force)
		{
			if (!isKinematic)
				velocity = velocity + force / mass * Time.Step;
		}
	}

	public class Collider : Behaviour
	{
		public bool isTrigger;

		internal virtual float Radius { get { return 0.5f; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override float Radius { get { return Math.Max (size.x, Math.Max (size.y, size.z)) / 2; } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override float Radius { get { return radius; } }
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }

		public float distance { get; internal set; }
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		private static Collider[] Live ()
		{
			return Host.Live ().SelectMany (g => g.components.OfType<Collider> ()).Where (c => c.enabled).ToArray ();
		}

		private static bool HasBody (Transform t)
		{
			return t != null && (t.GetComponent<Rigidbody> () != null || HasBody (t.parent));
		}

		/// <summary>
		/// Moves the bodies, then sends the enter messages of each pair that starts to overlap.
		/// </summary>
		internal static void Step ()
		{
			foreach (Rigidbody b in Host.Live ().SelectMany (g => g.components.OfType<Rigidbody> ()).ToArray ()) {
				if (!b.isKinematic)
					b.transform.position = b.transform.position + b.velocity * Time.Step;
			}
			Collider[] all = Live ();
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < all.Length; i++) {
				for (int j = i + 1; j < all.Length; j++) {
					Collider a = all [i], b = all [j];
					if (!a.enabled || !b.enabled || Vector3.Distance (a.transform.position, b.transform.position) >= a.Radius + b.Radius)
						continue;
					if (!HasBody (a.transform) && !HasBody (b.transform))
						continue;
					now.Add ((a, b));
					if (touching.Contains ((a, b)))
						continue;
					if (a.isTrigger || b.isTrigger) {
						a.gameObject.SendMessage ("OnTriggerEnter", b);
						b.gameObject.SendMessage ("OnTriggerEnter", a);
					} else {
						a.gameObject.SendMessage ("OnCollisionEnter", new Collision { collider = b });
						b.gameObject.SendMessage ("OnCollisionEnter", new Collision { collider = a });
					}
				}
			}
			// Pairs that part drop out of the set, and no exit or stay messages are ever sent;
			// Unity also sends OnTriggerExit, OnTriggerStay, OnCollisionExit and OnCollisionStay.
			touching = now;
		}

		/// <summary>
		/// The nearest collider that the ray enters; one round the origin is not entered.
		/// </summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			hitInfo = new RaycastHit ();
			Vector3 d = direction.normalized;
			foreach (Collider c in Live ()) {
				Vector3 o = c.transform.position - origin;
				float r2 = c.Radius * c.Radius, along = Vector3.Dot (o, d), off = o.sqrMagnitude - along * along;
				if (o.sqrMagnitude <= r2 || along < 0 || off > r2)
					continue;
				float distance = along - (float)Math.Sqrt (r2 - off);
				if (distance <= maxDistance && (hitInfo.collider == null || distance < hitInfo.distance))
					hitInfo = new RaycastHit { collider = c, distance = distance };
			}
			return hitInfo.collider != null;
		}

		public static Collider[] OverlapSphere (Vector3 position, float radius)
		{
			return Live ().Where (c => Vector3.Distance (c.transform.position, position) < radius + c.Radius).ToArray ();
		}
	}
}
