/*
 * Compares a current rate with a target rate using three gauges and three indicators. The current
 * gauge is always shown. The plus gauge and the up arrow show when the target is higher, and the
 * minus gauge and the down arrow show when it is lower. Equal needs exact float equality, so 0.4
 * against 0.6 shows plus and up.
 */
using UnityEngine;

public class UI_Parameter : MonoBehaviour {
	public GARRILIX_Gauge Gauge_Current;
	public GARRILIX_Gauge Gauge_Plus;
	public GARRILIX_Gauge Gauge_Minus;
	public GameObject Up;
	public GameObject Down;
	public GameObject Equal;
	
	public void SetParameter (float CurrentRate, float TargetRate)
	{
		this.Gauge_Current.SetValue(CurrentRate);
		this.Gauge_Plus.SetValue(TargetRate);
		this.Gauge_Minus.SetValue(TargetRate);
		
		this.Gauge_Current.gameObject.SetActive(true);
		this.Gauge_Plus.gameObject.SetActive(CurrentRate < TargetRate);
		this.Gauge_Minus.gameObject.SetActive(CurrentRate > TargetRate);
		this.Up.SetActive(CurrentRate < TargetRate);
		this.Down.SetActive(CurrentRate > TargetRate);
		this.Equal.SetActive(CurrentRate == TargetRate);
	}
}
