/// <summary>
/// 追従する軸
/// </summary>
public enum TraceMode
{
	ALL,
	XZ,
	Y,
}
