// Stands in for the game engine's UnityEngine.Object: the base of everything the engine owns.
// A destroyed object compares equal to null. Instantiate copies a hierarchy the engine's way:
// new components (field initialisers run), then their serialized fields copied, with references
// into the copied hierarchy pointed at the copies, then Awake/OnEnable for the active ones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string mName = "";
		internal bool mDestroyed;
		internal bool mDestroyPending;

		public virtual string name
		{
			get { return mName; }
			set { mName = value; }
		}

		static bool IsNull(Object o) { return (object)o == null || o.mDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return (other == null || other is Object) && this == (Object)other; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Destroyed at the end of the frame (a GameObject with its children and components).
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) EngineLoop.QueueDestroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj)) EngineLoop.DestroyNow(obj);
		}

		// There are no scene unloads, so nothing needs keeping.
		public static void DontDestroyOnLoad(Object target) { }

		// Every live component of the type on an active object, as an array of that type.
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in EngineLoop.sObjects)
			{
				if (go.mDestroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.mComponents)
				{
					if (!c.mDestroyed && type.IsInstanceOfType(c)) found.Add(c);
				}
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(result);
			return result;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static Object Instantiate(Object original)
		{
			return Clone(original, false, Vector3.zero, Quaternion.identity);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, true, position, rotation);
		}

		static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject;
			if (original is Component) source = ((Component)original).gameObject;
			if (source == null)
			{
				// An asset (material, mesh...): a plain copy.
				Object copy = (Object)original.MemberwiseClone();
				copy.mDestroyPending = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}

			var map = new Dictionary<Object, Object>();
			var made = new List<GameObject>();
			GameObject root = CopyObjects(source, null, map, made);
			root.name = source.name + "(Clone)";
			if (placed)
			{
				root.transform.localPosition = position;
				root.transform.localRotation = rotation;
			}
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
				}
			}
			foreach (GameObject go in made) go.Wake();
			EngineLoop.Activate(root);
			return map[original];
		}

		// Makes the objects and blank components of the copy, dormant until the fields are in.
		static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			var go = new GameObject(source.name, true);
			made.Add(go);
			map[source] = go;
			go.tag = source.tag;
			go.layer = source.layer;
			go.mActiveSelf = source.mActiveSelf;
			Transform from = source.transform, to = go.transform;
			map[from] = to;
			to.SetParent(parent, false);
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			foreach (Component c in source.mComponents)
			{
				if (c is Transform || c.mDestroyed) continue;
				Component copy = go.AttachNew(c.GetType());
				if (c is Behaviour) ((Behaviour)copy).mEnabled = ((Behaviour)c).mEnabled;
				map[c] = copy;
			}
			foreach (Transform child in from.mChildren)
			{
				if (!child.gameObject.mDestroyed) CopyObjects(child.gameObject, to, map, made);
			}
			return go;
		}

		// Copies the fields the engine serializes: public or [SerializeField], not [NonSerialized],
		// readonly or static, of types it can store. Stops at the engine's own base classes.
		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					if (!IsSerializable(f.FieldType, true)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
				}
			}
		}

		static bool IsSerializable(Type t, bool allowList)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return allowList && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowList && IsSerializable(t.GetGenericArguments()[0], false);
			if (t.IsValueType && t.Namespace == "UnityEngine") return true;
			bool framework = t.Namespace != null && t.Namespace.StartsWith("System");
			return t.IsDefined(typeof(SerializableAttribute), false) && !framework && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (value is Object)
			{
				Object copy;
				return map.TryGetValue((Object)value, out copy) ? copy : value;
			}
			if (value is Array)
			{
				var from = (Array)value;
				Array to = Array.CreateInstance(from.GetType().GetElementType(), from.Length);
				for (int i = 0; i < from.Length; i++) to.SetValue(CopyValue(from.GetValue(i), map, depth + 1), i);
				return to;
			}
			if (value is IList)
			{
				var to = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) to.Add(CopyValue(item, map, depth + 1));
				return to;
			}
			// A [Serializable] class: stored inline by the engine, so the copy gets its own instance
			// (the engine gives up on deeper nesting than a few levels).
			if (depth > 7) return null;
			object inline = Activator.CreateInstance(value.GetType(), true);
			CopyFields(value, inline, value.GetType(), map, depth + 1);
			return inline;
		}
	}
}
