// Stands in for the engine's UnityEngine.AndroidJNI and jvalue: the bridge to the phone's Java
// side. The Java activities are C# stand-ins (stubs/Android). A handle is a small number for what
// it was made for: an activity class (its static sInstance field is the activity itself), a
// field or method name, or a string. A call dispatches to the activity by the method's name.
using System;
using System.Collections.Generic;
using Android;

namespace UnityEngine
{
#pragma warning disable CS8981 // the engine's name, in lower case
	public struct jvalue
#pragma warning restore CS8981
	{
		public bool z;
		public byte b;
		public char c;
		public short s;
		public int i;
		public long j;
		public float f;
		public double d;
		public IntPtr l;
	}

	public static class AndroidJNI
	{
		static readonly List<object> sHandles = new List<object>();

		static IntPtr Handle(object o)
		{
			sHandles.Add(o);
			return new IntPtr(sHandles.Count);
		}

		static object Resolve(IntPtr handle)
		{
			int index = handle.ToInt32() - 1;
			return index >= 0 && index < sHandles.Count ? sHandles[index] : null;
		}

		// A string argument made with NewStringUTF.
		internal static string GetString(jvalue value) { return Resolve(value.l) as string; }

		// Zero (with a pending exception) for a class the phone doesn't have.
		public static IntPtr FindClass(string name)
		{
			JavaActivity activity = JavaActivity.Find(name);
			return activity == null ? IntPtr.Zero : Handle(activity);
		}

		public static void ExceptionClear() { }

		public static IntPtr GetStaticFieldID(IntPtr clazz, string name, string sig) { return Handle(name); }

		// The only static field read is the activity's sInstance: the activity.
		public static IntPtr GetStaticObjectField(IntPtr clazz, IntPtr fieldID) { return clazz; }

		public static IntPtr NewGlobalRef(IntPtr obj) { return obj; }

		// A global reference is the handle itself, so there is nothing to free.
		public static void DeleteGlobalRef(IntPtr obj) { }

		public static IntPtr GetMethodID(IntPtr clazz, string name, string sig) { return Handle(name); }

		public static IntPtr NewStringUTF(string bytes) { return Handle(bytes); }

		public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { Call(obj, methodID, args); }

		public static bool CallBooleanMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return (bool)Call(obj, methodID, args); }

		public static string CallStringMethod(IntPtr obj, IntPtr methodID, jvalue[] args) { return (string)Call(obj, methodID, args); }

		static object Call(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			return ((JavaActivity)Resolve(obj)).Call((string)Resolve(methodID), args);
		}
	}
}
