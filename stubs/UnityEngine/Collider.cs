// Stand-in for Unity's Collider, BoxCollider and SphereCollider: axis-aligned shapes in world space for raycasts and triggers.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		// Distance along the ray where it enters the shape; a ray starting inside does not hit, as in Unity.
		internal virtual bool Hit(Ray ray, out float distance)
		{
			Bounds b = bounds;
			return b.IntersectRay(ray, out distance) && !b.Contains(ray.origin);
		}
		internal virtual bool Overlaps(Vector3 p, float r) { return (bounds.ClosestPoint(p) - p).sqrMagnitude <= r * r; }
		internal bool Overlaps(Collider o)
		{
			SphereCollider s = o as SphereCollider;
			if (s != null) return Overlaps(s.worldCenter, s.worldRadius);
			if (this is SphereCollider) return o.Overlaps(this);
			return bounds.Intersects(o.bounds);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				// The transform's rotation is ignored, so a rotated box keeps its unrotated
				// extents; Unity's box collider turns with its transform.
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
		internal float worldRadius
		{
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}
		public override Bounds bounds { get { float r = worldRadius; return new Bounds(worldCenter, new Vector3(r, r, r) * 2f); } }
		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 oc = ray.origin - worldCenter;
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - worldRadius * worldRadius, disc = b * b - c;
			distance = disc < 0f ? -1f : -b - (float)Math.Sqrt(disc);
			return distance >= 0f && c > 0f;
		}
		internal override bool Overlaps(Vector3 p, float r) { float d = worldRadius + r; return (worldCenter - p).sqrMagnitude <= d * d; }
	}
}
