/// <summary>
/// 特別な扱いをするステージのID. 値がステージデータのIDと一致する
/// </summary>
public enum StageID
{
	HATCH	= 3,
}
