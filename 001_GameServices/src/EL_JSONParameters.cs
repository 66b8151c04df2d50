/*
 * Wraps a JSON object parsed by MiniJSON as a name-to-value dictionary, with typed getters that
 * unbox each value.
 */
using System.Collections.Generic;
using MiniJSON;

/*
	@brief json形式のパラメータを扱うクラス
*/
public class EL_JSONParameters
{
	//! @brief コンストラクタ
	public EL_JSONParameters() //{{{
	{
		mParameters
			= new Dictionary<string, object>();
	} //}}}
	// ----

	//! @brief パラメータリストを決定
	public void SetParameters(string iJSONParameters) //{{{
	{	
		// Replaces the whole map; the top-level JSON value must be an object for this cast to
		// succeed.
		mParameters = (Dictionary<string, object>)Json.Deserialize(iJSONParameters);
	} //}}}
	//! @brief 存在チェック
	public bool Is(string iName) //{{{
	{
		return mParameters.ContainsKey(iName);
	} //}}}
	//! @brief 取得
	public object Get(string iName) //{{{
	{
		// An absent name throws KeyNotFoundException; Is can be checked first.
		return mParameters[iName];
	} //}}}
	//! @brief int取得
	public int GetInt(string iName) //{{{
	{
		// MiniJSON stores whole numbers as long, so the value is unboxed as long first and then
		// narrowed, which wraps values outside the int range.
		return (int)(long)Get(iName);
	} //}}}
	//! @brief long取得
	public long GetLong(string iName) //{{{
	{
		// A number with a fraction or exponent is parsed as double, and unboxing it as long
		// throws.
		return (long)(Get (iName));
	} //}}}
	//! @brief bool取得
	public bool GetBool(string iName) //{{{
	{
		return (bool)Get(iName);
	} //}}}
	//! @brief string取得
	public string GetString(string iName) //{{{
	{
		return (string)Get(iName);
	} //}}}
	// ----

	//=============================================
	//	メンバ
	//=============================================
	private Dictionary<string, object> mParameters;
}
