/*
	@brief EL_IDMapに格納する値のインターフェース
*/
public interface EL_IDMapValue<T_ID>
{
	//! @brief IDを取得
	T_ID GetID();
}
