// A stand-in for the Unity engine (not Unity's code): plain box physics. Colliders are boxes
// (rotation ignored), a character controller is pushed out of solid boxes, rigidbodies move by
// their velocity and land on solid boxes, and raycasts hit the nearest box.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal struct Box
	{
		public Vector3 min, max;
		public bool Overlaps(Box o)
		{
			const float e = 1e-4f;
			return min.x < o.max.x - e && max.x > o.min.x + e && min.y < o.max.y - e && max.y > o.min.y + e && min.z < o.max.z - e && max.z > o.min.z + e;
		}
		public float Min(int axis) { return axis == 0 ? min.x : axis == 1 ? min.y : min.z; }
		public float Max(int axis) { return axis == 0 ? max.x : axis == 1 ? max.y : max.z; }
	}

	/// <summary>A box collider: center and size, scaled by the transform.</summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal Box bounds
		{
			get
			{
				Vector3 s = transform.lossyScale, p = transform.position;
				Vector3 c = new Vector3(p.x + center.x * s.x, p.y + center.y * s.y, p.z + center.z * s.z);
				Vector3 h = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2;
				Box b; b.min = c - h; b.max = c + h;
				return b;
			}
		}
		internal bool HasBody()
		{
			return GetComponent<CharacterController>() != null || HasRigidbody();
		}
		internal bool HasRigidbody()
		{
			for (Transform t = transform; t != null; t = t.parent) if (t.GetComponent<Rigidbody>() != null) return true;
			return false;
		}
		internal bool Active() { return enabled && alive && gameObject.inScene && gameObject.activeInHierarchy; }

		/// <summary>Moves the object out of o along the shortest way: the axis (-1 when apart) and the push.</summary>
		internal int PushOut(Box o, out float push)
		{
			Box me = bounds;
			push = 0;
			if (!me.Overlaps(o)) return -1;
			int best = 0; push = float.MaxValue;
			for (int axis = 0; axis < 3; axis++)
			{
				float up = o.Max(axis) - me.Min(axis), dn = o.Min(axis) - me.Max(axis);
				float p = Math.Abs(up) < Math.Abs(dn) ? up : dn;
				if (Math.Abs(p) < Math.Abs(push)) { push = p; best = axis; }
			}
			Shift(best, push);
			return best;
		}
		internal void Shift(int axis, float d)
		{
			Vector3 p = transform.position;
			if (axis == 0) p.x += d; else if (axis == 1) p.y += d; else p.z += d;
			transform.position = p;
		}
	}

	/// <summary>A box that Move pushes out of solid colliders.</summary>
	public class CharacterController : Collider
	{
		public CollisionFlags collisionFlags { get; private set; }
		public CharacterController() { size = new Vector3(1, 2, 1); }

		public CollisionFlags Move(Vector3 motion)
		{
			CollisionFlags flags = CollisionFlags.None;
			List<Collider> solids = Physics.Solids(this);
			int[] order = { 1, 0, 2 };
			foreach (int axis in order)
			{
				float d = axis == 0 ? motion.x : axis == 1 ? motion.y : motion.z;
				if (d == 0) continue;
				Box before = bounds;
				Shift(axis, d);
				foreach (Collider s in solids)
				{
					Box o = s.bounds;
					if (before.Overlaps(o) || !bounds.Overlaps(o)) continue;
					Box me = bounds;
					Shift(axis, d > 0 ? o.Min(axis) - me.Max(axis) : o.Max(axis) - me.Min(axis));
					flags |= axis != 1 ? CollisionFlags.Sides : (d < 0 ? CollisionFlags.CollidedBelow : CollisionFlags.Above);
				}
			}
			foreach (Collider s in solids)
			{
				float push;
				int best = PushOut(s.bounds, out push);
				if (best >= 0) flags |= best != 1 ? CollisionFlags.Sides : (push > 0 ? CollisionFlags.CollidedBelow : CollisionFlags.Above);
			}
			collisionFlags = flags;
			return flags;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity = Vector3.zero;
		public bool useGravity = true;
		public bool isKinematic;
		/// <summary>
		/// This does nothing, because bodies in this stub never sleep; in Unity, WakeUp wakes a
		/// sleeping rigidbody.
		/// </summary>
		public void WakeUp() { }
	}

	public static class Physics
	{
		static readonly HashSet<int> ignored = new HashSet<int>();
		static readonly List<Collider> all = new List<Collider>();

		/// <summary>For the host: contacts between the two layers are ignored.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			int k = Math.Min(layer1, layer2) * 32 + Math.Max(layer1, layer2);
			if (ignore) ignored.Add(k); else ignored.Remove(k);
		}
		internal static bool Ignored(int a, int b) { return ignored.Contains(Math.Min(a, b) * 32 + Math.Max(a, b)); }
		internal static void Reset() { ignored.Clear(); all.Clear(); }

		internal static void Step(List<Component> components)
		{
			all.Clear();
			foreach (Component c in components)
			{
				Collider k = c as Collider;
				if (k != null && k.Active()) all.Add(k);
				Rigidbody r = c as Rigidbody;
				if (r == null || r.isKinematic || !r.alive || !r.gameObject.inScene || !r.gameObject.activeInHierarchy) continue;
				if (r.useGravity) r.velocity.y -= 9.81f * Time.deltaTime;
				r.transform.position = r.transform.position + r.velocity * Time.deltaTime;
				Collider me = r.GetComponent<Collider>();
				if (me != null && me.Active()) Land(r, me, components);
			}
		}
		/// <summary>Pushes a rigidbody's box out of solid boxes that have no rigidbody of their own and
		/// stops its motion into them; one resting on top stops sliding as well (plain friction).</summary>
		static void Land(Rigidbody r, Collider me, List<Component> components)
		{
			foreach (Component c in components)
			{
				Collider s = c as Collider;
				// A rigidbody is never pushed out of another box that has a rigidbody on itself or
				// a parent; in Unity, two rigidbodies collide with each other.
				if (s == null || s == me || s.isTrigger || !s.Active() || s.HasRigidbody()) continue;
				float push;
				int axis = me.PushOut(s.bounds, out push);
				if (axis == 1 && push > 0) r.velocity = Vector3.zero;
				else if (axis == 0 && r.velocity.x * push < 0) r.velocity.x = 0;
				else if (axis == 1 && r.velocity.y * push < 0) r.velocity.y = 0;
				else if (axis == 2 && r.velocity.z * push < 0) r.velocity.z = 0;
			}
		}
		internal static List<Collider> Solids(CharacterController me)
		{
			List<Collider> l = new List<Collider>();
			foreach (Collider c in all)
			{
				if (c == me || c.isTrigger || !c.Active() || Ignored(c.gameObject.layer, me.gameObject.layer)) continue;
				bool own = false;
				for (Transform t = c.transform; t != null && !own; t = t.parent) own = t == me.transform;
				if (!own) l.Add(c);
			}
			return l;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = distance;
			bool found = false;
			foreach (Collider c in all)
			{
				if (!c.Active() || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Box b = c.bounds;
				// tmin starts at 0, so a ray that starts inside a box hits it at the origin;
				// Unity's Raycast does not report colliders that contain the ray's origin.
				float tmin = 0, tmax = best;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
					float v = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
					if (Math.Abs(v) < 1e-9f) { miss = o < b.Min(axis) || o > b.Max(axis); continue; }
					float t1 = (b.Min(axis) - o) / v, t2 = (b.Max(axis) - o) / v;
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
					miss = tmin > tmax;
				}
				if (miss || tmin > best) continue;
				best = tmin; found = true;
				hitInfo.point = origin + d * tmin;
			}
			return found;
		}
	}
}
