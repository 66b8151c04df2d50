/*
	@brief XMLの入出力のインターフェース
*/
public interface EL_IXMLImport
{
	//! @brief 取り込み
	void Import();

	//! @brief 書き出し
	void Export();
}
