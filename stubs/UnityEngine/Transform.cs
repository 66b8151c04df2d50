// Stands in for the game engine's Transform: the place of a GameObject in the hierarchy, with
// its local position, rotation and scale; world values apply each parent's in turn.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();
		Vector3 mLocalPosition = Vector3.zero;
		Quaternion mLocalRotation = Quaternion.identity;
		Vector3 mLocalScale = Vector3.one;

		internal Transform() { }

		// Setting the parent keeps the world position, rotation and scale, as the engine does.
		public Transform parent
		{
			get { return mParent; }
			set { SetParent(value, true); }
		}

		internal void SetParent(Transform newParent, bool keepWorld)
		{
			if ((object)newParent == mParent) return;
			// The engine refuses a parent that is this transform or one below it.
			for (Transform t = newParent; (object)t != null; t = t.mParent)
			{
				if ((object)t == this) return;
			}
			bool was = mGameObject.activeInHierarchy;
			Vector3 position = this.position, scale = lossyScale;
			Quaternion rotation = this.rotation;
			if ((object)mParent != null) mParent.mChildren.Remove(this);
			mParent = newParent;
			if ((object)newParent != null) newParent.mChildren.Add(this);
			if (keepWorld)
			{
				this.position = position;
				this.rotation = rotation;
				mLocalScale = (object)newParent == null ? scale : Divide(scale, newParent.lossyScale);
			}
			EngineLoop.ActiveChanged(mGameObject, was);
		}

		public int childCount { get { return mChildren.Count; } }

		public Transform GetChild(int index) { return mChildren[index]; }

		// foreach over the children (as they were when the loop began).
		public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }

		public Vector3 localPosition
		{
			get { return mLocalPosition; }
			set { mLocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return mLocalRotation; }
			set { mLocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return mLocalScale; }
			set { mLocalScale = value; }
		}

		public Vector3 position
		{
			get { return (object)mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = (object)mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = (object)mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		// Scale in the world, and points to and from local space (physics, camera).
		public Vector3 lossyScale
		{
			get { return (object)mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, point);
			return (object)mParent == null ? p : mParent.TransformPoint(p);
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = (object)mParent == null ? point : mParent.InverseTransformPoint(point);
			return Divide(Quaternion.Inverse(mLocalRotation) * (p - mLocalPosition), mLocalScale);
		}

		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(a.x / b.x, a.y / b.y, a.z / b.z); }
	}
}
