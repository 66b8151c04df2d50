/*
 * Sets the global fog switch to EnableFog just before this camera renders and restores the saved
 * value right after, so only this camera's image is affected.
 */
using UnityEngine;

/// <summary>
/// フォグが影響する範囲の切り替えを行う
/// フォグレイヤの指定したレイヤーにオブジェが出現した場合、オブジェの色が変わるといった不具合がある
/// オブジェの末端でフォグを有効にするようにカメラ側で調整する必要がある
/// </summary>
[ AddComponentMenu( "EL/Rendering/Fog Layer") ]
[ RequireComponent( typeof( Camera ) ) ]
[ ExecuteInEditMode ]
public class EL_FogLayer : MonoBehaviour
{
	// フォグの有効フラグ
	public bool EnableFog = true;


	bool mFogStateBackup;


	void OnPreRender()
	{
		// 現在のフォグの状態をバックアップ
		mFogStateBackup = RenderSettings.fog;

		// フォグの状態を渡したフラグで切り替える
		RenderSettings.fog = EnableFog;
	}

	void OnPostRender()
	{
		RenderSettings.fog = mFogStateBackup;
	}
}
