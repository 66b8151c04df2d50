/// <summary>
/// プレイヤーの状態
/// </summary>
public enum PlayerState
{
	NONE,
	PADDLING,
	TAKE_OFF,
	TURN_LEFT,
	TURN_RIGHT,
	STUMBLE,
	FAILED_RIDE,
	FAILED,
}
