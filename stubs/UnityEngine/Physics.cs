// Stand-in for Unity's Physics: raycasts and sphere overlaps against box and sphere colliders, and trigger enter/exit messages.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int DefaultRaycastLayers = -5, AllLayers = -1;
		static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();

		// Enabled colliders on active scene objects, in the given layers.
		static List<Collider> Colliders(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in EngineLoop.scene)
				if ((layerMask & (1 << go.layer)) != 0 && go.activeInHierarchy)
					foreach (Component c in go.components) if (c is Collider && ((Collider)c).enabled) list.Add((Collider)c);
			return list;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			float best = distance, d;
			foreach (Collider c in Colliders(layerMask))
				if (c.Hit(ray, out d) && d <= best)
				{
					best = d;
					hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(d) };
				}
			return hitInfo.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			return Colliders(layerMask).FindAll(c => c.Overlaps(position, radius)).ToArray();
		}

		// After FixedUpdate: pairs that overlap with at least one trigger get OnTriggerEnter when they start and OnTriggerExit when they stop.
		internal static void UpdateTriggers()
		{
			List<Collider> all = Colliders(AllLayers);
			Bounds[] box = all.ConvertAll(c => c.bounds).ToArray();
			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					// Unlike Unity, neither collider needs a Rigidbody for the pair to get trigger
					// messages.
					if ((a.isTrigger || b.isTrigger) && box[i].Intersects(box[j]) && a.gameObject != b.gameObject && a.Overlaps(b))
					{
						int x = a.GetInstanceID(), y = b.GetInstanceID();
						now[x < y ? (long)x << 32 | (uint)y : (long)y << 32 | (uint)x] = new[] { a, b };
					}
				}
			foreach (KeyValuePair<long, Collider[]> p in now)
				if (!touching.ContainsKey(p.Key)) Tell(p.Value, "OnTriggerEnter");
			foreach (KeyValuePair<long, Collider[]> p in touching)
				if (!now.ContainsKey(p.Key) && all.Contains(p.Value[0]) && all.Contains(p.Value[1])) Tell(p.Value, "OnTriggerExit");
			touching = now;
		}

		static void Tell(Collider[] pair, string message)
		{
			for (int k = 0; k < 2; k++)
				if (pair[k] && pair[1 - k])
					foreach (Component c in pair[k].gameObject.components.ToArray()) EngineLoop.Send(c, message, pair[1 - k], true);
		}

		internal static void Reset() { touching.Clear(); }
	}
}
