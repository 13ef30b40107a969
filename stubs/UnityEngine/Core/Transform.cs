// Stand-in for Unity's UnityEngine.Transform and RectTransform (hierarchy and poses; nothing is drawn).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;
		[NonSerialized] internal Transform p;
		[NonSerialized] internal List<Transform> kids = new List<Transform>();

		public Transform parent { get => p; set => SetParent(value, true); }
		public Transform root => p == null ? this : p.root;
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
		public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		public Vector3 position
		{
			get => p == null ? lp : p.TransformPoint(lp);
			set => lp = p == null ? value : p.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => p == null ? lr : p.rotation * lr;
			set => lr = p == null ? value : Quaternion.Inverse(p.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => p == null ? ls : Vector3.Scale(p.lossyScale, ls);
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 v)
		{
			v = lp + lr * Vector3.Scale(ls, v);
			return p == null ? v : p.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 v)
		{
			if (p != null) v = p.InverseTransformPoint(v);
			v = Quaternion.Inverse(lr) * (v - lp);
			return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
		}

		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) lr = lr * Quaternion.Euler(eulers);
			else rotation = Quaternion.Euler(eulers) * rotation;
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
			position += relativeTo == Space.Self ? TransformDirection(translation) : translation;

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.kids.Find(k => k.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void SetParent(Transform parent) => SetParent(parent, true);
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			Attach(parent);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 s = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
			}
			Engine.Refresh(go);
		}

		public void SetSiblingIndex(int index)
		{
			// A root object keeps its place here; Unity also reorders root objects in the scene.
			if (p == null) return;
			p.kids.Remove(this);
			p.kids.Insert(Math.Clamp(index, 0, p.kids.Count), this);
		}

		// Re-links this transform under a new parent (or to the scene roots) without touching poses or messages.
		internal void Attach(Transform np)
		{
			if (p != null) p.kids.Remove(this);
			else Engine.roots.Remove(go);
			p = np;
			if (np != null) np.kids.Add(this);
			else if (!go.template && !go.destroyed) Engine.roots.Add(go);
		}

		// Hands this transform's place and state to n (AddComponent<RectTransform> replaces the Transform).
		internal void MoveTo(Transform n)
		{
			n.go = go;
			n.lp = lp; n.lr = lr; n.ls = ls; n.p = p; n.kids = kids;
			foreach (var k in kids) k.p = n;
			if (p != null) p.kids[p.kids.IndexOf(this)] = n;
			go.comps[0] = n;
			destroyed = true;
		}
	}

	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		/// <summary>
		/// The rect is always centred on the transform and sized by sizeDelta alone; Unity also
		/// takes the anchors and pivot into account.
		/// </summary>
		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

		public void SetSizeWithCurrentAnchors(Axis axis, float size) =>
			sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);

		public void GetWorldCorners(Vector3[] corners)
		{
			Rect r = rect;
			corners[0] = TransformPoint(new Vector3(r.x, r.y, 0));
			corners[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0));
			corners[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0));
			corners[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0));
		}
	}
}
