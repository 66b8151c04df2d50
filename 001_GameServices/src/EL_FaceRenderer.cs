/*
 * Snaps the material's texture offset every frame down to a cell of a SplitCountX by SplitCountY
 * grid, so another script can set a rough offset and a whole cell is shown.
 */
using UnityEngine;

/// <summary>
/// 分割マテリアルの切り替えを行うクラス
/// </summary>
public class EL_FaceRenderer : MonoBehaviour
{
	public int SplitCountX;
	public int SplitCountY;


	private Renderer mRenderer;

	// 分割された単位
	private Vector2 mSplit;


	void Awake()
	{
		SplitCountX = Mathf.Max( SplitCountX , 1 );
		SplitCountY = Mathf.Max( SplitCountY , 1 );

		mRenderer = GetComponent< Renderer >();

		mSplit.x = 1.0f / SplitCountX;
		mSplit.y = 1.0f / SplitCountY;
	}

	private void LateUpdate()
	{
		if( mRenderer == null )
		{
			return;
		}

		Vector2 _Offset = mRenderer.material.mainTextureOffset;

		// UpdateのXY座標を現在のMaterialの値に合わせて換算する
		int _IdxX = ( int )( SplitCountX * _Offset.x );
		int _IdxY = ( int )( SplitCountY * _Offset.y );
		_Offset.x = mSplit.x * _IdxX;
		_Offset.y = mSplit.y * _IdxY;

		mRenderer.material.mainTextureOffset = _Offset;
	}
}
