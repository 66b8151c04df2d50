/*
 * Language picker that fades itself: BringIn and Terminate each tween alpha over 0.3 seconds with
 * iTween, calling OnUpdateAlpha at each step. The language buttons switch Localize and refresh the
 * two selection markers. OK records Game.SetLanguageQuestion(true) and closes the menu, and the
 * back key does nothing.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 言語選択メニュークラス
/// </summary>
public class Menu_Language : GARRILIX_Menu
{
	public GameObject	SelectedJapanese;
	public GameObject	SelectedEnglish;

	/// <summary>
	/// ボタンを押したハンドラ.
	///	@param	iButton	押されたボタン
	///	@retval	true	eventを消費した
	///	@retval	false	keep eventを消費していない
	/// </summary>
	public override bool	OnButtonPressed( GARRILIX_ButtonAction iButton )
	{
		if( SceneManager.IsChangeScene() ){ return( false ); }
		if( IsEnable() == false ){ return( false ); }

		// Language buttons are recognised only when they are GARRILIX_ButtonGroup instances; OK is
		// matched on any button type.
		GARRILIX_ButtonGroup	button = iButton as GARRILIX_ButtonGroup;
		if( button != null )
		{
			if( button.name == "Japanese" )
			{
				Localize.SetLanguage( Localize.Language.JAPANESE );
				UpdateStatus();
				return( true );
			}
			if( button.name == "English" )
			{
				Localize.SetLanguage( Localize.Language.ENGLISH );
				UpdateStatus();
				return( true );
			}
		}
		if( iButton.name == "OK" )
		{
			Game.SetLanguageQuestion( true );
			Terminate();
			return( true );
		}

		return( base.OnButtonPressed( iButton ) );
	}
	/// <summary>
	/// 終了処理出会いことを通知.
	/// </summary>
	public override void	Terminate()
	{
		// スーパークラスを呼び出し
		base.Terminate();

		// Fades the alpha from 1 to 0 linearly over 0.3 seconds after the base termination.
		Hashtable	arguments = iTween.Hash();
		arguments.Add( "from", 1.0f );
		arguments.Add( "to", 0.0f );
		arguments.Add( "time", 0.3f );
		arguments.Add( "easetype", iTween.EaseType.linear );
		arguments.Add( "onupdate", "OnUpdateAlpha" );
		iTween.ValueTo( gameObject, arguments );
	}

	/// <summary>
	/// メニュー突入開始処理.
	/// （メニューがEnableになったタイミングで呼び出される).
	/// </summary>
	protected override void	BringIn( GameObject iResumeObject )
	{
		// スーパークラス呼び出し
		base.BringIn( iResumeObject );
		UpdateStatus();
		// The alpha is forced to 0 before the fade-in, so the menu does not show at full opacity
		// for a frame.
		OnUpdateAlpha( 0.0f );
		Hashtable	arguments = iTween.Hash();
		arguments.Add( "from", 0.0f );
		arguments.Add( "to", 1.0f );
		arguments.Add( "time", 0.3f );
		arguments.Add( "easetype", iTween.EaseType.linear );
		arguments.Add( "onupdate", "OnUpdateAlpha" );
		iTween.ValueTo( gameObject, arguments );
	}

	/// <summary>
	/// 戻るボタンを押されたハンドラ.
	/// </summary>
	protected override void	OnBack()
	{
	}
	protected override void	Start()
	{
		base.Start();
		// Starts hidden; BringIn fades the menu in later.
		OnUpdateAlpha( 0.0f );
	}

	/// <summary>
	/// ステータスを更新する
	/// </summary>
	private void UpdateStatus()
	{
		Localize.Language	language = Localize.GetLanguage();
		SelectedJapanese.SetActive( language == Localize.Language.JAPANESE );
		SelectedEnglish.SetActive( language == Localize.Language.ENGLISH );
	}
	/// <summary>
	/// アルファ値を変化させる
	/// @param	iAlpha	更新する値
	/// </summary>
	private void OnUpdateAlpha( float iAlpha )
	{
		// Requires a UI_Color component on the same object; iTween calls this by name through
		// "onupdate".
		UI_Color	color = GetComponent<UI_Color>();
		color.SetAlpha( iAlpha );
		return;
	}
}
