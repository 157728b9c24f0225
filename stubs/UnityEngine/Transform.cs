// Stand-in for Unity's Transform: hierarchy, local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform par;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 lpos, lscale = Vector3.one;
		Quaternion lrot = Quaternion.identity;

		internal Transform() { }

		public Transform parent { get { return par; } set { SetParent(value, true); } }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == par) return;
			Vector3 wpos = position, wscale = lossyScale;
			Quaternion wrot = rotation;
			bool was = gameObject.activeInHierarchy;
			if (par != null) par.children.Remove(this);
			par = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = wpos;
				rotation = wrot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				lscale = new Vector3(ps.x != 0f ? wscale.x / ps.x : 0f, ps.y != 0f ? wscale.y / ps.y : 0f, ps.z != 0f ? wscale.z / ps.z : 0f);
			}
			if (was != gameObject.activeInHierarchy) EngineLoop.ActiveChanged(gameObject, !was);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// A direct child by name, or a path "a/b" of names down the hierarchy.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Quaternion localRotation { get { return lrot; } set { lrot = value; } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }
		public Vector3 localEulerAngles { get { return lrot.eulerAngles; } set { lrot = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return par == null ? lpos : par.TransformPoint(lpos); }
			set { lpos = par == null ? value : par.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return par == null ? lrot : par.rotation * lrot; }
			set { lrot = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return par == null ? lscale : Vector3.Scale(par.lossyScale, lscale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		/// <summary>
		/// This stub builds the rotation with LookRotation, keeping forward along the cross of the
		/// current right and the new up, while Unity sets it to
		/// Quaternion.FromToRotation(Vector3.up, value), so the two can turn about the up axis
		/// differently.
		/// </summary>
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.LookRotation(Vector3.Cross(right, value), value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 w = lpos + lrot * Vector3.Scale(lscale, p);
			return par == null ? w : par.TransformPoint(w);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (par != null) p = par.InverseTransformPoint(p);
			Vector3 l = Quaternion.Inverse(lrot) * (p - lpos);
			return new Vector3(lscale.x != 0f ? l.x / lscale.x : 0f, lscale.y != 0f ? l.y / lscale.y : 0f, lscale.z != 0f ? l.z / lscale.z : 0f);
		}

		// In the object's own space.
		public void Rotate(Vector3 eulerAngles) { lrot = lrot * Quaternion.Euler(eulerAngles); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}
}
