/// <summary>
/// UIの共通インターフェース
/// </summary>
public interface UI_IBase
{
	/// <summary>
	/// 解像度に合わせる
	/// </summary>
	void OnResolutionAdjustment( float iScaleWidth );
}
