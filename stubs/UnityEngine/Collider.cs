// Stands in for the engine's UnityEngine.Collider, BoxCollider and Rigidbody: plain state that
// Physics reads (Physics.cs does the work). Fields are public so prefabs and copies keep them.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The Rigidbody on this object or the nearest parent with one.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;   // kept, not integrated
		public bool isKinematic;
		public bool useGravity = true;

		public Vector3 position { get { return transform.position; } }
	}
}
