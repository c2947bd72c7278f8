// Stand-in for the Unity engine: Transform (positions composed through the parents) and RectTransform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// World position, rotation and scale are composed from local values through the parent chain;
	/// SetParent keeps the world pose when asked, raises Host.version and tells the host when
	/// activity changes.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		[NonSerialized] Transform parentValue;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		internal void Adopt(Transform old)
		{
			localPosition = old.localPosition; localRotation = old.localRotation; localScale = old.localScale;
			parentValue = old.parentValue;
			if (parentValue != null) parentValue.children[parentValue.children.IndexOf(old)] = this;
			children.AddRange(old.children);
			foreach (Transform c in children) c.parentValue = this;
		}

		internal void Link(Transform p) { parentValue = p; p.children.Add(this); }

		public Transform parent { get => parentValue; set => SetParent(value, true); }
		public Transform root => parentValue == null ? this : parentValue.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentValue) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			parentValue?.children.Remove(this);
			parentValue = p;
			p?.children.Add(this);
			Host.version++;
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (wasActive != gameObject.activeInHierarchy) Host.ActiveChanged(gameObject, !wasActive);
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Vector3 position
		{
			get => parentValue == null ? localPosition : parentValue.TransformPoint(localPosition);
			set => localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
			set => localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
		}
		public Vector3 lossyScale => parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale);
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		// Turning by `right =` or `up =` is a turn about z, as in 2D.
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.Euler(0, 0, Mathf.Atan2(value.y, value.x) * Mathf.Rad2Deg); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.Euler(0, 0, Mathf.Atan2(value.y, value.x) * Mathf.Rad2Deg - 90); }

		public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
		public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
	}

	/// <summary>
	/// RectTransform adds nothing in this stub, unlike Unity's, which has anchors, a pivot and a
	/// size.
	/// </summary>
	public class RectTransform : Transform { }
}
