using UnityEngine;

/// <summary>
/// デイリーボーナスの表を持つオブジェクトの印
/// </summary>
public class DailyBonusTable : MonoBehaviour
{
}
