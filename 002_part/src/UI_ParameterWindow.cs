using UnityEngine;

public class UI_ParameterWindow : MonoBehaviour {
	public SpriteText Param;
	public GameObject Up;
	public GameObject Down;
	public GameObject Equal;
	
	public void SetParam (float CurrentRate, float TargetRate)
	{
		// The int cast truncates toward zero, so 12.9 shows "12". The arrows compare the raw
		// floats, so 12.2 against 12.7 shows Up with the same text.
		this.Param.Text = ((int)TargetRate).ToString();
		this.Up.SetActive(CurrentRate < TargetRate);
		this.Down.SetActive(CurrentRate > TargetRate);
		this.Equal.SetActive(CurrentRate == TargetRate);
	}
}
