// Stands in for the game engine's player loop. The host calls Step() once per frame (1/60 s of
// game time scaled by Time.timeScale): Start for new behaviours, Update, coroutines and Invoke,
// LateUpdate, physics, end-of-frame destroys, input. Messages are found by name on the most
// derived class first, public or not; an exception thrown from one is logged as one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		// The folder Resources.Load reads from.
		public static string ResourcesRoot { get; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		internal static readonly List<GameObject> sObjects = new List<GameObject>();
		static readonly List<Object> sDestroyQueue = new List<Object>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly List<Invocation> sInvokes = new List<Invocation>();
		static readonly Dictionary<(Type, string, bool, bool), MethodInfo> sMethods = new Dictionary<(Type, string, bool, bool), MethodInfo>();

		static int sStep; // frames begun; a coroutine steps at most once a frame

		class Invocation
		{
			public MonoBehaviour Owner;
			public string Method;
			public double Due;
		}

		// Runs one frame.
		public static void Step()
		{
			sStep++;
			foreach (Behaviour b in LiveBehaviours())
			{
				if (!b.mStarted && IsRunning(b))
				{
					b.mStarted = true;
					Send(b, "Start", null, false);
				}
			}
			SendToStarted("Update");
			ResumeCoroutines();
			SendToStarted("LateUpdate");
			Physics.Simulate(Time.deltaTime);
			while (sDestroyQueue.Count > 0)
			{
				Object[] queue = sDestroyQueue.ToArray();
				sDestroyQueue.Clear();
				foreach (Object o in queue) DestroyNow(o);
			}
			Input.EndFrame();
			Time.Advance();
		}

		// Sends a message to every enabled behaviour of the active objects (OnApplicationPause(bool),
		// OnApplicationQuit); after OnApplicationQuit the PlayerPrefs are saved, as the engine does.
		public static void SendToAll(string message, object arg)
		{
			foreach (Behaviour b in LiveBehaviours())
			{
				if (IsRunning(b)) Send(b, message, arg, arg != null);
			}
			if (message == "OnApplicationQuit") PlayerPrefs.Save();
		}

		static List<Behaviour> LiveBehaviours()
		{
			var all = new List<Behaviour>();
			foreach (GameObject go in sObjects)
			{
				if (go.mDestroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.mComponents)
				{
					if (c is Behaviour) all.Add((Behaviour)c);
				}
			}
			return all;
		}

		// Enabled, awake and in an active object now.
		static bool IsRunning(Behaviour b)
		{
			return !b.mDestroyed && b.mEnabled && b.mAwoken && b.mGameObject.activeInHierarchy;
		}

		static void SendToStarted(string message)
		{
			foreach (Behaviour b in LiveBehaviours())
			{
				if (b.mStarted && IsRunning(b)) Send(b, message, null, false);
			}
		}

		// ---- Coming to life and going away ----

		// Called after a change that may have switched go's active state in the hierarchy.
		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (go.mDormant || go.mDestroyed) return;
			bool now = go.activeInHierarchy;
			if (now && !wasActive) Activate(go);
			else if (!now && wasActive) Deactivate(go);
		}

		// Awake (first time) and OnEnable for the behaviours of go and its children, if active.
		internal static void Activate(GameObject go)
		{
			if (go.mDormant || go.mDestroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.mComponents.ToArray())
			{
				if (c is Behaviour) WakeUp((Behaviour)c);
			}
			foreach (Transform child in go.transform.mChildren.ToArray()) Activate(child.mGameObject);
		}

		internal static void WakeUp(Behaviour b)
		{
			if (b.mDestroyed || !b.mGameObject.activeInHierarchy) return;
			if (!b.mAwoken)
			{
				b.mAwoken = true;
				Send(b, "Awake", null, false);
			}
			if (b.mEnabled && !b.mEnableSent && !b.mDestroyed && b.mGameObject.activeInHierarchy)
			{
				b.mEnableSent = true;
				Send(b, "OnEnable", null, false);
			}
		}

		// OnDisable for the behaviours of go and its children; their coroutines stop.
		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.mComponents.ToArray())
			{
				if (c is Behaviour)
				{
					Disable((Behaviour)c);
					StopCoroutines((Behaviour)c);
				}
			}
			foreach (Transform child in go.transform.mChildren.ToArray()) Deactivate(child.mGameObject);
		}

		internal static void Disable(Behaviour b)
		{
			if (!b.mEnableSent) return;
			b.mEnableSent = false;
			Send(b, "OnDisable", null, false);
		}

		internal static void QueueDestroy(Object o)
		{
			if (o.mDestroyPending) return;
			o.mDestroyPending = true;
			sDestroyQueue.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.mDestroyed) return;
			if (o is GameObject)
			{
				var go = (GameObject)o;
				Transform parent = go.transform.mParent;
				DestroyHierarchy(go);
				if ((object)parent != null) parent.mChildren.Remove(go.transform);
				sObjects.RemoveAll(x => x.mDestroyed);
			}
			else if (o is Component)
			{
				if (o is Transform) return; // the engine refuses this
				var c = (Component)o;
				DestroyComponent(c);
				c.mGameObject.mComponents.Remove(c);
			}
			else o.mDestroyed = true;
		}

		static void DestroyHierarchy(GameObject go)
		{
			foreach (Component c in go.mComponents.ToArray()) DestroyComponent(c);
			foreach (Transform child in go.transform.mChildren.ToArray()) DestroyHierarchy(child.mGameObject);
			go.mDestroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.mDestroyed) return;
			if (c is Behaviour)
			{
				var b = (Behaviour)c;
				Disable(b);
				if (b.mAwoken) Send(b, "OnDestroy", null, false);
				StopCoroutines(b);
			}
			c.mDestroyed = true;
		}

		// ---- Messages ----

		// Calls the named method on c if its class has one; true if it had. With an argument, a
		// method taking one parameter gets it and one taking none is called without it.
		internal static bool Send(Component c, string message, object arg, bool hasArg)
		{
			MethodInfo m = FindMethod(c.GetType(), message, hasArg, arg != null);
			if (m == null) return false;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
			catch (ArgumentException e)
			{
				LogException(e);
			}
			return true;
		}

		static MethodInfo FindMethod(Type type, string name, bool hasArg, bool preferArg)
		{
			var key = (type, name, hasArg, preferArg);
			MethodInfo found;
			if (sMethods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int count = m.GetParameters().Length;
					if (count > (hasArg ? 1 : 0)) continue;
					if (found == null || (count == 1) == preferArg) found = m;
				}
			}
			sMethods[key] = found;
			return found;
		}

		// One line, as the engine's console shows an exception.
		internal static void LogException(Exception e)
		{
			MethodBase site = e.TargetSite;
			string at = site == null ? "" : " (at " + (site.DeclaringType == null ? "" : site.DeclaringType.Name + ".") + site.Name + ")";
			Debug.LogError(e.GetType().Name + ": " + e.Message + at);
		}

		// ---- Coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.mGameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(owner, routine);
			sCoroutines.Add(c);
			Resume(c);
			return c;
		}

		// Runs the coroutine to its next yield and notes what it waits for.
		static void Resume(Coroutine c)
		{
			c.mFrame = sStep;
			bool more;
			try
			{
				more = c.mRoutine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (c.mDone) return; // stopped during its step
			if (!more)
			{
				c.mDone = true;
				sCoroutines.Remove(c);
				// Those waiting for this one go on at once.
				foreach (Coroutine waiter in sCoroutines.ToArray())
				{
					if (waiter.mWait == c && !waiter.mDone) Resume(waiter);
				}
				return;
			}
			c.mWait = c.mRoutine.Current;
			if (c.mWait is WaitForSeconds) c.mWakeTime = Time.sTime + ((WaitForSeconds)c.mWait).mSeconds - 1e-6;
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine c in sCoroutines.ToArray())
			{
				if (c.mDone || c.mFrame == sStep) continue;
				if (c.mOwner.mDestroyed || !c.mOwner.mGameObject.activeInHierarchy)
				{
					Stop(c);
					continue;
				}
				object wait = c.mWait;
				if (wait is Coroutine && !((Coroutine)wait).mDone) continue;
				if (wait is WaitForSeconds && Time.sTime < c.mWakeTime) continue;
				if (wait is AsyncOperation && !((AsyncOperation)wait).isDone) continue;
				Resume(c);
			}
			foreach (Invocation call in sInvokes.ToArray())
			{
				if (call.Due > Time.sTime) continue;
				sInvokes.Remove(call);
				if (call.Owner.mDestroyed) continue;
				if (!Send(call.Owner, call.Method, null, false))
				{
					Debug.LogError("Trying to Invoke method: " + call.Owner.GetType().Name + "." + call.Method + " couldn't be called.");
				}
			}
		}

		static void Stop(Coroutine c)
		{
			c.mDone = true;
			sCoroutines.Remove(c);
		}

		static void StopCoroutines(Behaviour owner)
		{
			foreach (Coroutine c in sCoroutines.ToArray())
			{
				if ((object)c.mOwner == owner) Stop(c);
			}
		}

		internal static void Invoke(MonoBehaviour owner, string method, float delay)
		{
			sInvokes.Add(new Invocation { Owner = owner, Method = method, Due = Time.sTime + delay - 1e-6 });
		}
	}
}
