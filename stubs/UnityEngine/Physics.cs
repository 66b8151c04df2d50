// Stands in for the engine's UnityEngine.Physics (with LayerMask and Collision), plainly:
// rays against enabled BoxColliders (oriented boxes from their transforms), trigger overlaps
// giving OnTriggerEnter, and Rigidbody velocity with gravity integrated each frame.
using System;
using System.Collections.Generic;
using Android;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// The collider pairs that overlapped at the last step (OnTriggerEnter is sent when one begins).
		static HashSet<(Collider, Collider)> sTouching = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Ray ray, float distance, int layerMask)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, distance, layerMask);
		}

		// The nearest enabled box on the layers that the ray enters within the distance (a ray
		// starting inside a box does not hit it).
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = distance;
			foreach (BoxCollider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Box b = new Box(c);
				Quaternion inverse = Quaternion.Inverse(b.rotation);
				Vector3 o = inverse * (ray.origin - b.center);
				Vector3 d = inverse * ray.direction;
				float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float oi = Axis(o, i), di = Axis(d, i), hi = Axis(b.half, i);
					if (Math.Abs(di) < 1e-9f)
					{
						miss = Math.Abs(oi) > hi;
						continue;
					}
					float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
					enter = Math.Max(enter, Math.Min(t1, t2));
					leave = Math.Min(leave, Math.Max(t1, t2));
					miss = enter > leave;
				}
				if (miss || enter < 0f || enter > nearest) continue;
				nearest = enter;
				hitInfo.collider = c;
			}
			return hitInfo.collider != null;
		}

		// One physics step, called by EngineLoop.Step after LateUpdate.
		public static void Simulate(float dt)
		{
			foreach (Rigidbody r in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				if (r.isKinematic) continue;
				if (r.useGravity) r.velocity = r.velocity + gravity * dt;
				r.transform.position = r.transform.position + r.velocity * dt;
			}

			// A pair counts when one is a trigger and one has a rigidbody, as in the engine.
			List<BoxCollider> all = Colliders();
			var touching = new HashSet<(Collider, Collider)>();
			var entered = new List<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					BoxCollider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
					if (!Overlap(new Box(a), new Box(b))) continue;
					touching.Add((a, b));
					if (!sTouching.Contains((a, b)) && !sTouching.Contains((b, a))) entered.Add((a, b));
				}
			}
			sTouching = touching;
			foreach ((Collider a, Collider b) in entered)
			{
				if (a != null && b != null) a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
				if (a != null && b != null) b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
			}

			// The phone's answers (UnitySendMessage) arrive between frames.
			JavaActivity.DeliverMessages();
		}

		static List<BoxCollider> Colliders()
		{
			var list = new List<BoxCollider>();
			foreach (BoxCollider c in Object.FindObjectsOfType(typeof(BoxCollider)))
			{
				if (c.enabled) list.Add(c);
			}
			return list;
		}

		static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

		// A box collider in the world: centre, rotation, half extents along its own axes.
		struct Box
		{
			public Vector3 center;
			public Quaternion rotation;
			public Vector3 half;

			public Box(BoxCollider c)
			{
				Transform t = c.transform;
				center = t.TransformPoint(c.center);
				rotation = t.rotation;
				Vector3 s = Vector3.Scale(c.size, t.lossyScale) * 0.5f;
				half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
			}

			public Vector3 Axis(int i)
			{
				return rotation * (i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward);
			}
		}

		// Separating-axis test of two oriented boxes: their 3 + 3 face axes and 9 edge cross axes.
		static bool Overlap(Box a, Box b)
		{
			var axes = new List<Vector3>();
			for (int i = 0; i < 3; i++)
			{
				axes.Add(a.Axis(i));
				axes.Add(b.Axis(i));
				for (int j = 0; j < 3; j++) axes.Add(Vector3.Cross(a.Axis(i), b.Axis(j)));
			}
			Vector3 between = b.center - a.center;
			foreach (Vector3 axis in axes)
			{
				if (axis.sqrMagnitude < 1e-8f) continue; // parallel edges: covered by the face axes
				if (Math.Abs(Vector3.Dot(between, axis)) > Radius(a, axis) + Radius(b, axis) + 1e-5f) return false;
			}
			return true;
		}

		static float Radius(Box box, Vector3 axis)
		{
			float r = 0f;
			for (int i = 0; i < 3; i++) r += Physics.Axis(box.half, i) * Math.Abs(Vector3.Dot(box.Axis(i), axis));
			return r;
		}
	}

	// A set of layers, one bit each.
	public struct LayerMask
	{
		int mValue;

		public static implicit operator LayerMask(int value) { LayerMask m; m.mValue = value; return m; }
		public static implicit operator int(LayerMask mask) { return mask.mValue; }
	}

	// Collision details (only named by OnCollision* methods; no collisions are reported).
	public class Collision
	{
	}
}
