/*
	@brief シーンに一つだけ存在するインスタンスを持つクラス
	@note Singleton<T> の別名。インスタンスの枠を Singleton<T> と共有する
*/
public abstract class EL_Singleton<T_TYPE> : Singleton<T_TYPE>
	where T_TYPE : class
{
}
