/// <summary>
/// SEの種類. 値がリソース Sounds/SE_{値:000} を選ぶ
/// </summary>
public enum SE
{
	/// <summary>
	/// Values run from 0 through 24 with no gaps, so each number from SE_000 to SE_024 selects a
	/// resource.
	/// </summary>
	SE_Cursor			= 0,
	SE_Tougth			= 1,
	SELECT_2			= 2,
	EQUIP				= 3,
	EQUIPLOCK			= 4,
	UI_TAP_REPEAT		= 5,
	OPEN_GIFT			= 6,
	METAL_SE			= 7,
	CoinGet				= 8,
	SE_Fanfare			= 9,
	SE_ChampionUp		= 10,
	TRICK_SUCCESS		= 11,
	TRICK_SCORE			= 12,
	TRICK_SCORE_FEVER	= 13,
	ON_JUMP				= 14,
	ON_JUMP_LOW			= 15,
	ON_LANDING			= 16,
	ON_TURN				= 17,
	ON_HIT				= 18,
	FALLED				= 19,
	WATER_01			= 20,
	WAVE				= 21,
	SHARK_READY			= 22,
	SHARK_APPEAR		= 23,
	/// <summary>
	/// SHARK_HIT has the highest value, 24, so it loads SE_024.
	/// </summary>
	SHARK_HIT			= 24,
}
