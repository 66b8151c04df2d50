/// <summary>
/// BGMの種類. 値がリソース Sounds/BGM_{値:000} を選ぶ
/// NONE は再生していない状態で、リソースはない
/// </summary>
public enum BGM
{
	NONE			= -1,
	TITLE_BGM		= 0,
	StageSelect		= 1,
	ITEM_SELECT_BGM	= 2,
	WALK			= 3,
	CLEAR			= 4,
	Ending			= 5,
}
