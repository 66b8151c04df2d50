/// <summary>
/// チュートリアルの段階. 値がセーブのキー TutorialPhase_{値:000} になる
/// </summary>
public enum TutorialPhase
{
	START_QUESTION	= 0,
	TITLE			= 1,
	STAGE_SELECT1	= 2,
	MAIN			= 3,
	STAGE_SELECT2	= 4,
	ITEM_SELECT		= 5,
	FINISH			= 6,
}
