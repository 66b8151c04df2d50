/// <summary>
/// 実績の種類
/// </summary>
public enum AchievementType
{
	COIN,
	DISTANCE,
	BOARD,
	WEAR,
	COLLAR,
	UNLOCK,
	SCORE,
	ALL_EQUIPMENT_UNLOCK,
}
