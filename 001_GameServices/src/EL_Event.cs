/*
	@brief イベントのデリゲート
*/
public delegate void EL_Event();
/// <summary>
/// Passes one value to each handler.
/// </summary>
public delegate void EL_Event<T>(T iValue);
/// <summary>
/// Passes three values, in order.
/// </summary>
public delegate void EL_Event<T1, T2, T3>(T1 iValue1, T2 iValue2, T3 iValue3);
