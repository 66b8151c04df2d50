/*
 * Helpers for calling Java through Unity's AndroidJNI: joining package paths, finding classes with
 * error logging, and packing boxed C# values into the jvalue array a JNI call takes.
 */
using UnityEngine;

/*
	@brief JNI補助クラス
*/
public class EL_JNIUtility
{
	/// <summary>
	/// One shared default jvalue, passed to Java methods whose signatures take no arguments.
	/// </summary>
	public static readonly jvalue[] NO_PARAMS
		= new jvalue[]{new jvalue()};

	//! @brief パッケージ名を結合します
	public static string CombinePackage(string iFirst, string iSecond) //{{{
	{
		return iFirst + "/" + iSecond;
	} //}}}

	//! @brief クラスを取得します
	public static System.IntPtr GetClass(string iClass_FullName) //{{{
	{
		System.IntPtr Class = AndroidJNI.FindClass(iClass_FullName);
		if (System.IntPtr.Zero.Equals(Class)) {
			Debug.LogError(string.Format("Class \"{0}\" is not found.", iClass_FullName));
			// A failed FindClass leaves a pending Java exception, which is cleared so later JNI
			// calls on this thread can proceed.
			AndroidJNI.ExceptionClear();
		}

		return Class;
	} //}}}

	//! @brief jvalueへ変換します
	public static jvalue[] MakeParams(params object[] iParams) //{{{
	{
		// Each argument is matched by its exact runtime type, so a boxed int fills jvalue.i even
		// if the Java side expects a long. Strings become new Java strings. Any other type is
		// unboxed as IntPtr and throws if it is not one, and a null argument throws at GetType.
		// For example, ("id", 5L) becomes a Java string plus j = 5.
		jvalue[] parameters = new jvalue[iParams.Length];
		for (int i = 0; i < iParams.Length; ++i) {
			jvalue parameter = new jvalue();
			object argument = iParams[i];
			System.Type type = argument.GetType();
			if (type == typeof(bool)) {
				parameter.z = (bool)argument;
			}
			else if (type == typeof(byte)) {
				parameter.b = (byte)argument;
			}
			else if (type == typeof(char)) {
				parameter.c = (char)argument;
			}
			else if (type == typeof(short)) {
				parameter.s = (short)argument;
			}
			else if (type == typeof(int)) {
				parameter.i = (int)argument;
			}
			else if (type == typeof(long)) {
				parameter.j = (long)argument;
			}
			else if (type == typeof(float)) {
				parameter.f = (float)argument;
			}
			else if (type == typeof(double)) {
				parameter.d = (double)argument;
			}
			else if (type == typeof(string)) {
				parameter.l = AndroidJNI.NewStringUTF((string)argument);
			}
			else {
				parameter.l = (System.IntPtr)argument;
			}
			parameters[i] = parameter;
		}

		return parameters;
	} //}}}
}
