/// <summary>
/// デイリーボーナスの種類
/// </summary>
public enum BonusType
{
	COIN,
}
