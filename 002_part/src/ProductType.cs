/// <summary>
/// 商品の種類
/// </summary>
public enum ProductType
{
	COIN,
	RELEASE_AD,
}
