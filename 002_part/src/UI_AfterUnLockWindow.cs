/*
 * Shows the view for the given stage and its high score. Stage ID 1 activates StageView[0], and
 * IDs below 1 change nothing.
 */
using UnityEngine;

public class UI_AfterUnLockWindow : MonoBehaviour
{
	public GameObject[] StageView;
	public SpriteText HighScore;

	public void SetStage( Stage aStage )
	{
		int id = aStage.GetID()-1;

		if ( id < 0 ) {
			return;
		}

		for( int i = 0; i < StageView.Length; i++ ) {
			StageView[i].SetActive( (i == id) );
		}

		HighScore.Text = aStage.GetHighScore().ToString();
	}
}
