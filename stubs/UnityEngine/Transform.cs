// Stand-in for Unity's engine (UnityEngine): Transform, the scene graph. Local pose (position,
// rotation, scale) composed through the parent chain into world values and back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Vector3 lp;
		Quaternion lr = Quaternion.identity;
		Vector3 ls = Vector3.one;
		[NonSerialized] Transform par;
		[NonSerialized] internal List<Transform> kids = new List<Transform> ();

		internal Transform () { }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }

		public Vector3 position {
			get { return par == null ? lp : par.TransformPoint (lp); }
			set { lp = par == null ? value : par.InverseTransformPoint (value); }
		}
		public Quaternion rotation {
			get { return par == null ? lr : par.rotation * lr; }
			set { lr = par == null ? value : Quaternion.Inverse (par.rotation) * value; }
		}
		public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale (par.lossyScale, ls); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 q = lp + lr * Vector3.Scale (ls, p);
			return par == null ? q : par.TransformPoint (q);
		}

		public Vector3 InverseTransformPoint (Vector3 w)
		{
			Vector3 q = Quaternion.Inverse (lr) * ((par == null ? w : par.InverseTransformPoint (w)) - lp);
			return Div (q, ls);
		}

		static float D (float a, float b) { return b == 0 ? 0 : a / b; }
		static Vector3 Div (Vector3 a, Vector3 b) { return new Vector3 (D (a.x, b.x), D (a.y, b.y), D (a.z, b.z)); }

		// Setting the parent keeps the world pose (Unity's SetParent(p, true)).
		public Transform parent { get { return par; } set { SetParent (value); } }

		public void SetParent (Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position, sc = lossyScale;
			Quaternion rot = rotation;
			AttachTo (p);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				ls = p == null ? sc : Div (sc, p.lossyScale);
			}
			// No OnTransformParentChanged or OnTransformChildrenChanged message goes out here,
			// though Unity sends both when a parent changes.
			if (gameObject.activeInHierarchy) EngineHost.AwakeTree (gameObject);
		}

		internal void AttachTo (Transform p)
		{
			Detach ();
			par = p;
			if (p != null) p.kids.Add (this);
		}

		internal void Detach ()
		{
			if (par != null) par.kids.Remove (this);
			par = null;
		}

		// Local-space rotation in degrees.
		public void Rotate (Vector3 eulers) { lr = lr * Quaternion.Euler (eulers); }
		public void Rotate (float x, float y, float z) { Rotate (new Vector3 (x, y, z)); }

		public void LookAt (Vector3 worldPosition) { rotation = Quaternion.LookRotation (worldPosition - position, Vector3.up); }
	}
}
