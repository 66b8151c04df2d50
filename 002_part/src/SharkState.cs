/// <summary>
/// サメの状態
/// </summary>
public enum SharkState
{
	WAITING,
	APPEAR,
	IDLING,
	READY,
	ATTACK,
}
