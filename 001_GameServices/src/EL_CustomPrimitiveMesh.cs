/*
 * Collects up to a fixed number of vertices with colours and UVs and turns them into a Unity Mesh,
 * drawn by a MeshRenderer and MeshFilter that Awake adds to this GameObject. Initialize sizes the
 * buffers and precomputes triangle indices as a list or a strip. Clear and AddVertex only edit the
 * buffers and set a dirty flag, and LateUpdate rebuilds the Mesh at most once per frame from the
 * vertices added so far. Initialize must run before AddVertex can store anything, because the
 * buffers stay null until then.
 */
using UnityEngine;
using System;

/// <summary>
/// 任意のプリミティブメッシュを生成するクラス
/// </summary>
public class EL_CustomPrimitiveMesh : MonoBehaviour
{
	public enum IndexMode
	{
		LIST,
		STRIP,
	}


	private Mesh			mMesh;
	private MeshRenderer	mRenderer;
	private MeshFilter		mFilter;

    private bool			mIsDirty;

    private int				mVertexCountMax;
    private int				mVertexCount;

	private Vector3[]		mPositions;
	private Color[]			mColors;
	private Vector2[]		mTextureCoords;

	private int[]			mIndices;
	private IndexMode		mIndexMode;


	public void Initialize( int iVertexCountMax , IndexMode iMode )
	{
		// Fewer than 3 vertices cannot form a triangle, so the call is ignored and the previous
		// buffers and limit stay.
		if( iVertexCountMax < 3 )
		{
			return;
		}

		// 初期化
		mVertexCountMax = iVertexCountMax;
		mVertexCount = 0;

		mPositions		= new Vector3[ mVertexCountMax ];
		mColors			= new Color[ mVertexCountMax ];
		mTextureCoords	= new Vector2[ mVertexCountMax ];

		mIndexMode = iMode;

		// インデックスの初期化
		switch( mIndexMode )
		{
		case IndexMode.LIST:
			mIndices = new int[ mVertexCountMax ];
			for( int i = 0 ; i < mVertexCountMax ; ++i )
			{
				mIndices[ i ] = i;
			}
			break;

		case IndexMode.STRIP:
			// Each vertex from the third on closes one triangle with the two before it: i = 2
			// gives 0, 1, 2 and i = 3 gives 2, 1, 3. The first two indices swap on odd i so all
			// triangles share one winding, and 4 vertices give 6 indices.
			mIndices = new int[ ( mVertexCountMax - 2 ) * 3 ];
			int _IndexArrayPos = 0;
			for( int i = 2 ; i < iVertexCountMax ; ++i )
			{
				// 描画順序を決めるているらしい
				mIndices[ _IndexArrayPos ] = i - ( 2 - ( i % 2 ) ); _IndexArrayPos++;
				mIndices[ _IndexArrayPos ] = i - ( 1 + ( i % 2 ) ); _IndexArrayPos++;
				mIndices[ _IndexArrayPos ] = i;                     _IndexArrayPos++;
			}
			break;
		}
	}

	public void SetMaterial( Material iMaterial )
	{
		mRenderer.material = iMaterial;
	}

	/// <summary>
	/// 頂点情報のクリア
	/// </summary>
	public void Clear()
	{
		// When already empty it returns without marking dirty, so no rebuild is queued.
		if( mVertexCount == 0 )
		{
			return;
		}

		mVertexCount = 0;
		mIsDirty = true;
	}
    
	/// <summary>
	/// 頂点情報の追加
	/// </summary>
	/// <param name="iPosition">頂点の位置</param>
	public void AddVertex( Vector3 iPosition )
	{
		AddVertex( iPosition , Color.white );
	}

	/// <summary>
	/// 頂点情報の追加
	/// </summary>
	/// <param name="iPosition">頂点の位置</param>
	/// <param name="iColor">色</param>
	public void AddVertex( Vector3 iPosition , Color iColor )
	{
		// Vertices beyond the limit set by Initialize are dropped without notice.
		if( mVertexCount >= mVertexCountMax )
		{
			return;
		}

		mPositions[ mVertexCount ] = iPosition;
		mColors[ mVertexCount ] = iColor;

		mVertexCount++;
		mIsDirty = true;
	}

	/// <summary>
	/// 頂点情報の追加
	/// </summary>
	/// <param name="iPosition">頂点の位置</param>
	/// <param name="iTextureCoord">UV座標</param>
	public void AddVertex( Vector3 iPosition , Vector2 iTextureCoord )
	{
		AddVertex( iPosition , Color.white , iTextureCoord );
	}

	/// <summary>
	/// 頂点情報の追加
	/// </summary>
	/// <param name="iPosition">頂点の位置</param>
	/// <param name="iColor">色</param>
	/// <param name="iTextureCoord">UV座標</param>
	public void AddVertex( Vector3 iPosition , Color iColor , Vector2 iTextureCoord )
	{
		if( mVertexCount >= mVertexCountMax )
		{
			return;
		}

		mPositions[ mVertexCount ] = iPosition;
		mColors[ mVertexCount ] = iColor;
		mTextureCoords[ mVertexCount ] = iTextureCoord;

		mVertexCount++;
		mIsDirty = true;
	}


	private void Awake()
	{
		mMesh = new Mesh();
		mRenderer = gameObject.AddComponent< MeshRenderer >();
		mFilter = gameObject.AddComponent< MeshFilter >();

		mIsDirty = false;
		mVertexCountMax = 0;
		mVertexCount = 0;

		mPositions = null;
		mTextureCoords = null;
		mIndices = null;
		mIndexMode = IndexMode.LIST;

		mFilter.mesh = mMesh;
	}

	private void OnDestroy()
	{
		// The Mesh was made with new in Awake, so it is destroyed here together with the
		// component.
		Destroy( mMesh );
	}

	private void LateUpdate()
	{
		// 更新なければ何もしない
		if( !mIsDirty )
		{
			return;
		}

		// 一度クリア
		mMesh.Clear();

		// 頂点数が3以上なら
		if( mVertexCount >= 3 )
		{
			// The Mesh arrays are cut to the count actually added. STRIP takes (count - 2) * 3
			// indices, so a partly filled strip draws only its finished triangles, and below 3
			// vertices the Mesh stays cleared.
			mMesh.vertices	= CutArray( mPositions		, mVertexCount );
			mMesh.colors	= CutArray( mColors			, mVertexCount );
			mMesh.uv		= CutArray( mTextureCoords	, mVertexCount );

			switch( mIndexMode )
			{
			case IndexMode.LIST:
				mMesh.triangles = CutArray( mIndices , mVertexCount );
				break;

			case IndexMode.STRIP:
				mMesh.triangles = CutArray( mIndices , ( mVertexCount - 2 ) * 3 );
				break;
			}
		}

		// 更新終了
		mIsDirty = false;
	}

	/// <summary>
	/// 配列の切断
	/// </summary>
	/// <param name="iSource">元にする配列</param>
	/// <param name="iCount">切断するサイズ</param>
	/// <returns>切断した配列</returns>
	private T_TYPE[] CutArray< T_TYPE >( T_TYPE[] iSource , int iCount )
	{
		T_TYPE[] _Result = new T_TYPE[ iCount ];
		Array.Copy( iSource , _Result , iCount );

		return _Result;
	}
}
