// Stand-in for the Unity engine: 2D colliders and ray casts against them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin
		{
			get { return m_Origin; }
			set { m_Origin = value; }
		}

		public Vector3 direction
		{
			get { return m_Direction; }
			set { m_Direction = value.normalized; }
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }

		public Vector2 point { get; internal set; }

		public float distance { get; internal set; }
	}

	public abstract class Collider2D : Behaviour
	{
		/// <summary>Length of the ray inside a shape below which the ray only grazes it (an edge or corner).</summary>
		protected const float Graze = 0.001f;

		public Vector2 offset { get; set; }

		/// <summary>
		/// Where the ray (origin, unit direction) first lies inside this shape, as a distance along the ray
		/// (0 when the origin is inside); false when it misses or only grazes the shape within maxDistance.
		/// </summary>
		internal abstract bool Cast(Vector2 origin, Vector2 direction, float maxDistance, out float distance);

		/// <summary>The enabled colliders on active objects in the scene, in the order they were made.</summary>
		internal static List<Collider2D> Live()
		{
			List<Collider2D> live = new List<Collider2D>();
			foreach (Component c in Engine.components) {
				Collider2D collider = c as Collider2D;
				if (collider != null && collider.enabled && collider.gameObject.activeInHierarchy) {
					live.Add(collider);
				}
			}
			return live;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		internal override bool Cast(Vector2 origin, Vector2 direction, float maxDistance, out float distance)
		{
			// Works in the collider's local space, where the box is axis aligned. The transform is
			// affine, so a point at distance t along the world ray maps to localOrigin + t * localDirection.
			// The direction is measured over a long stretch of the ray so that float rounding of the
			// (large) world coordinates barely tilts it.
			const float Stretch = 4096f;
			Vector3 o3 = transform.InverseTransformPoint(new Vector3(origin.x, origin.y, 0));
			Vector3 e3 = transform.InverseTransformPoint(new Vector3(origin.x + direction.x * Stretch, origin.y + direction.y * Stretch, 0));
			float[] o = { o3.x, o3.y };
			float[] d = { (e3.x - o3.x) / Stretch, (e3.y - o3.y) / Stretch };
			float[] min = { offset.x - size.x / 2, offset.y - size.y / 2 };
			float[] max = { offset.x + size.x / 2, offset.y + size.y / 2 };

			float enter = float.NegativeInfinity;
			float exit = float.PositiveInfinity;
			for (int axis = 0; axis < 2; axis++) {
				if (Math.Abs(d[axis]) < 1e-9f) {
					if (o[axis] < min[axis] || o[axis] > max[axis]) {
						distance = 0;
						return false;
					}
					continue;
				}
				float t1 = (min[axis] - o[axis]) / d[axis];
				float t2 = (max[axis] - o[axis]) / d[axis];
				enter = Math.Max(enter, Math.Min(t1, t2));
				exit = Math.Min(exit, Math.Max(t1, t2));
			}
			distance = Math.Max(enter, 0f);
			return exit - distance > Graze && distance <= maxDistance;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		internal override bool Cast(Vector2 origin, Vector2 direction, float maxDistance, out float distance)
		{
			// Like Unity, the circle stays round: its radius grows with the larger of the x and y scales.
			Vector3 scale = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
			Vector3 c = transform.TransformPoint(new Vector3(offset.x, offset.y, 0));
			float ox = origin.x - c.x;
			float oy = origin.y - c.y;
			float startOutside = ox * ox + oy * oy - r * r;
			if (direction.x == 0 && direction.y == 0) {
				distance = 0;
				return startOutside < 0;
			}
			float b = ox * direction.x + oy * direction.y;
			float disc = b * b - startOutside;
			if (disc <= 0) {
				distance = 0;
				return false;
			}
			float root = (float)Math.Sqrt(disc);
			float exit = -b + root;
			distance = Math.Max(-b - root, 0f);
			return exit - distance > Graze && distance <= maxDistance;
		}
	}

	public static class Physics2D
	{
		/// <summary>The first collider along the ray, or a hit with a null collider.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
		{
			RaycastHit2D[] hits = RaycastAll(origin, direction, distance);
			return hits.Length > 0 ? hits[0] : new RaycastHit2D();
		}

		/// <summary>Every collider along the ray within distance, nearest first.</summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
		{
			float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
			Vector2 unit = length > 1e-5f ? new Vector2(direction.x / length, direction.y / length) : new Vector2(0, 0);
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			foreach (Collider2D collider in Collider2D.Live()) {
				float at;
				if (collider.Cast(origin, unit, distance, out at)) {
					RaycastHit2D hit = new RaycastHit2D();
					hit.collider = collider;
					hit.distance = at;
					hit.point = new Vector2(origin.x + unit.x * at, origin.y + unit.y * at);
					hits.Add(hit);
				}
			}
			// OrderBy is stable, so colliders at the same distance keep the order they were made in.
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}
}
