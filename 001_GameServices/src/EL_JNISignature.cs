/*
	@brief JNI関数シグネチャ生成クラス
	@see http://docs.oracle.com/javase/jp/1.5.0/guide/jni/spec/types.html
*/
public class EL_JNISignature
{
	public const string VOID = "V";
	public const string BOOL = "Z";
	public const string BYTE = "B";
	public const string CHAR = "C";
	public const string SHORT = "S";
	public const string INT = "I";
	public const string LONG = "J";
	public const string FLOAT = "F";
	public const string DOUBLE = "D";
	public const string STRING = "Ljava/lang/String;";

	/// <summary>
	/// Wraps a slash-separated class name, so "java/lang/String" becomes "Ljava/lang/String;".
	/// </summary>
	private const string CLASS = "L{0};";
	private const string ARRAY = "[{0}";
	private const string FUNCTION = "({0}){1}";

	public static string Class(string iClassName) //{{{
	{
		return string.Format(CLASS, iClassName);
	} //}}}
	/// <summary>
	/// Prefixes "[", so Array(INT) gives "[I".
	/// </summary>
	public static string Array(string iSignature) //{{{
	{
		return string.Format(ARRAY, iSignature);
	} //}}}
	/// <summary>
	/// Argument signatures are concatenated in order inside the parentheses and followed by the
	/// return type. For example, Function("V", STRING, DOUBLE) gives "(Ljava/lang/String;D)V", and
	/// Function("Z") gives "()Z".
	/// </summary>
	public static string Function(string iReturn, params string[] iArguments) //{{{
	{
		string arguments = string.Empty;

		for (int i = 0; i < iArguments.Length; ++i) {
			arguments = arguments + iArguments[i];
		}

		return string.Format(FUNCTION, arguments, iReturn);
	} //}}}
}
