/*
 * Builds a dictionary keyed by each value's own GetID. IDs equal to the given invalid ID are
 * logged and skipped. Duplicate IDs are logged too, and the first occurrence wins.
 */
using System;
using System.Collections.Generic;

/*
    @brief IDから値を取得するクラス
*/
public class EL_IDMap<T_ID, T_VALUE> : Dictionary<T_ID, T_VALUE>
	where T_ID : IComparable
	where T_VALUE : EL_IDMapValue<T_ID>
{
	private readonly T_ID mInvalidID;

	//! @brief コンストラクタ
	public EL_IDMap(T_VALUE[] iArray, T_ID iInvalidID) //{{{
	{
		mInvalidID
			= iInvalidID;

		if (iArray == null) {
			return;
		}

		for (int i = 0; i < iArray.Length; ++i) {
			T_ID id = iArray[i].GetID();

			// Compared through IComparable.CompareTo rather than equality, so the ID type's
			// ordering defines "invalid".
			if (id.CompareTo(mInvalidID) == 0) {
				UnityEngine.Debug.LogError(string.Format("EL_IDMap<{0}> : invalid id [{1}] = {2}", typeof(T_VALUE), i, id));
			}
			else if (ContainsKey(id)) {
				// For example, values with IDs 5, 5 and 7 keep the first 5 and 7; the second 5 is
				// logged with index 1.
				UnityEngine.Debug.LogError(string.Format("EL_IDMap<{0}> : overlap id [{1}] = {2}", typeof(T_VALUE), i, id));
			}
			else {
				Add(id, iArray[i]);
			}
		}
	} //}}}
	// ----

	//! @brief 取得
	public T_VALUE Get(T_ID iID) //{{{
	{
		T_VALUE value;
		// A missing ID yields default(T_VALUE), which is null for class values, instead of
		// throwing.
		if (!TryGetValue(iID, out value)) {
			value = default (T_VALUE);
		}

		return value;
	} //}}}
	// ----
}
