/*
	@brief XMLを取り込めるシングルトン
	@note XMLImportSingleton<T> の別名
*/
public abstract class EL_XMLImportSingleton<T_TYPE> : XMLImportSingleton<T_TYPE>
	where T_TYPE : XMLImportSingleton<T_TYPE>
{
}
