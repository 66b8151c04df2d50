// Stands in for the game engine's Component, Behaviour and MonoBehaviour: the parts attached to a
// GameObject. Behaviours get the engine's messages (Awake, OnEnable, Start, Update...) from
// EngineLoop; MonoBehaviour adds coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		// The object the next component made will belong to (set just before construction, so
		// the component knows its GameObject from its constructor on).
		internal static GameObject sOwner;

		internal GameObject mGameObject;

		public Component()
		{
			mGameObject = sOwner;
			sOwner = null;
		}

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }

		public override string name
		{
			get { return mGameObject.name; }
			set { mGameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component { return mGameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return mGameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return mGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return mGameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;
		internal bool mAwoken;      // Awake sent
		internal bool mEnableSent;  // OnEnable sent and OnDisable not yet
		internal bool mStarted;     // Start sent

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				if (!mAwoken || mDestroyed || !gameObject.activeInHierarchy) return;
				if (value) EngineLoop.WakeUp(this);
				else EngineLoop.Disable(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// The first step runs at once, as the engine does.
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }

		// Calls the method by name after the delay in game time.
		public void Invoke(string methodName, float time) { EngineLoop.Invoke(this, methodName, time); }
	}
}
