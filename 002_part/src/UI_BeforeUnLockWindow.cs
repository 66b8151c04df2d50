/*
 * Fills the unlock window with the stage's coin cost and the localized unlock caption.
 */
using UnityEngine;

public class UI_BeforeUnLockWindow : MonoBehaviour {
	public SpriteText Coin;
	public SpriteText Caption;
	
	public void SetStage (Stage aStage) {
		this.Coin.Text = aStage.UnlockCoin.ToString();
		this.Caption.Text = GameStrings.GetString("Stage_UnLock_Caption");
	}
}
