// Stand-in for the Unity engine: Transform (hierarchy, local and world position, rotation and scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Stores each object's position, rotation and scale relative to its parent, and works out
	/// world values on every read by composing them up the parent chain.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		Transform up_;
		readonly List<Transform> kids = new List<Transform>();
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		internal Transform() { }

		internal Transform[] Children() => kids.ToArray();

		/// <summary>
		/// The loop runs over a copy of the child list taken when it starts, so reparenting or
		/// destroying children during the loop skips none of them; Unity's enumerator instead reads
		/// the live child list by index.
		/// </summary>
		public IEnumerator GetEnumerator() => Children().GetEnumerator();

		internal Transform root => up_ == null ? this : up_.root;

		public Transform parent
		{
			get { return up_; }
			set
			{
				if (ReferenceEquals(value, up_))
					return;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				bool was = gameObject.activeInHierarchy;
				SetParentRaw(value);
				position = p;
				rotation = r;
				localScale = value == null ? s : Div(s, value.lossyScale);
				if (value != null && value.gameObject.asset && !gameObject.asset)
					Engine.MakeAsset(gameObject);
				if (was != gameObject.activeInHierarchy)
					Engine.ActiveChanged(gameObject, !was);
			}
		}

		internal void SetParentRaw(Transform value)
		{
			if (up_ != null)
				up_.kids.Remove(this);
			up_ = value;
			if (value != null)
				value.kids.Add(this);
		}

		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(a.x / b.x, a.y / b.y, a.z / b.z);

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
		internal Vector3 lossyScale => up_ == null ? ls : Vector3.Scale(up_.lossyScale, ls);

		public Vector3 position
		{
			get { return up_ == null ? lp : up_.TransformPoint(lp); }
			set { lp = up_ == null ? value : up_.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return up_ == null ? lr : up_.rotation * lr; }
			set { lr = up_ == null ? value : Quaternion.Inverse(up_.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = FromTo(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = FromTo(Vector3.up, value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		static Quaternion FromTo(Vector3 from, Vector3 to)
		{
			Vector3 axis = Vector3.Cross(from, to);
			if (axis.sqrMagnitude < 1e-12f)
				axis = Vector3.Cross(from, Mathf.Abs(from.x) < 0.9f ? Vector3.right : Vector3.up);
			return Quaternion.AngleAxis(Vector3.Angle(from, to), axis);
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Div(Vector3.one, ls))
					* Matrix4x4.Rotate(Quaternion.Inverse(lr)) * Matrix4x4.TRS(-lp, Quaternion.identity, Vector3.one);
				return up_ == null ? m : m * up_.worldToLocalMatrix;
			}
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			for (Transform t = this; t != null; t = t.up_)
				position = t.lr * Vector3.Scale(t.ls, position) + t.lp;
			return position;
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			if (up_ != null)
				position = up_.InverseTransformPoint(position);
			return Div(Quaternion.Inverse(lr) * (position - lp), ls);
		}

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

		public void Translate(Vector3 translation) { position += TransformDirection(translation); }

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public void Rotate(Vector3 eulerAngles) { lr = lr * Quaternion.Euler(eulerAngles); }

		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle, axis) * rotation; }

		public void RotateAroundLocal(Vector3 axis, float angle) { lr = lr * Quaternion.AngleAxis(angle, axis); }

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero)
				rotation = Quaternion.LookRotation(d, Vector3.up);
		}

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform k in t.kids)
					if (k.name == part)
					{
						next = k;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) => Find(name);
	}
}
