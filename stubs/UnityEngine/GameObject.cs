// Stands in for the game engine's GameObject (and SendMessageOptions): a named object in the
// scene holding components, with an active state, tag and layer. Messages by name reach its
// components through reflection (see EngineLoop).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		// A dormant object is not in the scene: a prefab kept by Resources, or a copy being made.
		// It gets no messages and is not found.
		internal bool mDormant;
		readonly Transform mTransform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool dormant)
		{
			this.name = name;
			mDormant = dormant;
			Component.sOwner = this;
			mTransform = new Transform();
			mComponents.Add(mTransform);
			if (!dormant) EngineLoop.sObjects.Add(this);
		}

		// Brings a dormant object into the scene (its components wake when activated).
		internal void Wake()
		{
			mDormant = false;
			EngineLoop.sObjects.Add(this);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = mTransform.mParent;
				return mActiveSelf && ((object)parent == null || parent.mGameObject.activeInHierarchy);
			}
		}

		// Activation sends Awake (first time) and OnEnable; deactivation OnDisable.
		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			bool was = activeInHierarchy;
			mActiveSelf = value;
			EngineLoop.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// Adds what [RequireComponent] names first; Awake comes at once if the object is active.
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(require.m_Type0) == null) AddComponent(require.m_Type0);
			}
			Component c = AttachNew(componentType);
			if (c is Behaviour && !mDormant && activeInHierarchy) EngineLoop.WakeUp((Behaviour)c);
			return c;
		}

		internal Component AttachNew(Type componentType)
		{
			Component.sOwner = this;
			var c = (Component)Activator.CreateInstance(componentType, true);
			mComponents.Add(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
			{
				if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() where T : Component
		{
			var found = new List<T>();
			foreach (Component c in mComponents)
			{
				if (!c.mDestroyed && c is T) found.Add((T)c);
			}
			return found.ToArray();
		}

		// Depth first over this object and its children, active ones only.
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			var found = new List<T>();
			if (includeInactive || activeInHierarchy) Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive) where T : Component
		{
			found.AddRange(GetComponents<T>());
			foreach (Transform child in mTransform.mChildren)
			{
				GameObject go = child.mGameObject;
				if (!go.mDestroyed && (includeInactive || go.mActiveSelf)) go.Collect(found, includeInactive);
			}
		}

		// The first active object in the scene with this name.
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineLoop.sObjects)
			{
				if (!go.mDestroyed && go.name == name && go.activeInHierarchy) return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var found = new List<GameObject>();
			foreach (GameObject go in EngineLoop.sObjects)
			{
				if (!go.mDestroyed && go.tag == tag && go.activeInHierarchy) found.Add(go);
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		// Calls the method by name on every component of this object; an active object only.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = activeInHierarchy && Deliver(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver) NoReceiver(methodName);
		}

		// As SendMessage, on this object and every active child below it.
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			bool received = activeInHierarchy && Broadcast(methodName, parameter);
			if (!received && options == SendMessageOptions.RequireReceiver) NoReceiver(methodName);
		}

		bool Broadcast(string methodName, object value)
		{
			bool received = Deliver(methodName, value);
			foreach (Transform child in mTransform.mChildren.ToArray())
			{
				GameObject go = child.mGameObject;
				if (!go.mDestroyed && go.activeInHierarchy && go.Broadcast(methodName, value)) received = true;
			}
			return received;
		}

		bool Deliver(string methodName, object value)
		{
			bool received = false;
			foreach (Component c in mComponents.ToArray())
			{
				if (c.mDestroyed) continue;
				if (EngineLoop.Send(c, methodName, value, true)) received = true;
			}
			return received;
		}

		static void NoReceiver(string methodName)
		{
			Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
