/*
 * Builds a flat ring mesh from the Circle settings and hands its vertices to an
 * EL_CustomPrimitiveMesh on the same GameObject for drawing. CreateCustomMesh makes a child object
 * to host it. Create fills mVertices, adds the primitive mesh and sizes it as a triangle strip,
 * then UpdateMesh pushes every vertex and the material. UpdateMesh needs Create to have run first,
 * since mMesh is only set in CreateCircle; it can be called again after editing the array returned
 * by GetVertices.
 */
using UnityEngine;
using System;

public class EL_CustomMesh : MonoBehaviour
{
	[Serializable]
	public class CircleParameter
	{
		public Vector3	Axis	= Vector3.forward;

		public int		DivideCount;
		public float	InnerRadius;
		public float	OuterRadius;
	}

	public enum MeshType
	{
		CIRCLE,
	}

	public struct Vertex
	{
		public Vector3		Position;
		public Color		Color;
		public Vector2		UV;
	}


	public bool						CreateOnAwake;

	public MeshType					Type;
	public Material					Material;

	public CircleParameter			Circle;

	private Vertex[]				mVertices;
	private EL_CustomPrimitiveMesh	mMesh;


	/// <summary>
	/// The child copies the parent's tag and layer and gets an identity local transform, so the
	/// ring sits at the parent's origin and is culled and filtered like the parent.
	/// </summary>
	public static EL_CustomMesh CreateCustomMesh( GameObject iParent )
	{
		GameObject _GameObject = new GameObject();
		_GameObject.tag = iParent.tag;
		_GameObject.layer = iParent.layer;

		Transform _Transform = _GameObject.transform;

		_Transform.parent = iParent.transform;
		_Transform.localPosition = Vector3.zero;
		_Transform.localRotation = Quaternion.identity;
		_Transform.localScale = Vector3.one;

		return _GameObject.AddComponent< EL_CustomMesh >();
	}

	public void Create()
	{
		switch( Type )
		{
		case MeshType.CIRCLE:
			CreateCircle();
			break;
		}

		UpdateMesh();
	}

	public Vertex[] GetVertices()
	{
		return mVertices;
	}

	public void UpdateMesh()
	{
		// 一度クリアする
		mMesh.Clear();

		// すべての頂点情報を再登録
		foreach( Vertex _Vertex in mVertices )
		{
			mMesh.AddVertex( _Vertex.Position , _Vertex.Color , _Vertex.UV );
		}

		// マテリアルを登録
		mMesh.SetMaterial( Material );
	}

	private void Awake()
	{
		mVertices = null;
		mMesh = null;

		if( CreateOnAwake )
		{
			Create();
		}
	}

	private void CreateCircle()
	{
		// Two vertices per step, inner then outer, and one step more than DivideCount, so the last
		// pair repeats the first angle and closes the ring: DivideCount 4 gives angles 0, 90, 180,
		// 270 and 360 and 10 vertices.
		int _LineVertexCount = ( Circle.DivideCount + 1 ) * 2;
		mVertices = new Vertex[ _LineVertexCount ];

		for( int i = 0 ; i < Circle.DivideCount + 1 ; ++i )
		{
			float _Angle = 360.0f * ( i / ( float )Circle.DivideCount );
			Quaternion _Quaternion = Quaternion.AngleAxis( _Angle , Vector3.back );

			// 座標配置
			mVertices[ i * 2 + 0 ].Position = _Quaternion * ( Vector3.up * Circle.InnerRadius );
			mVertices[ i * 2 + 1 ].Position = _Quaternion * ( Vector3.up * Circle.OuterRadius );

			// 色
			mVertices[ i * 2 + 0 ].Color = Color.white;
			mVertices[ i * 2 + 1 ].Color = Color.white;
			
			// UV座標
			mVertices[ i * 2 + 0 ].UV = Vector2.up * 0.0f + Vector2.right * ( i / ( float )Circle.DivideCount );
			mVertices[ i * 2 + 1 ].UV = Vector2.up * 1.0f + Vector2.right * ( i / ( float )Circle.DivideCount );
		}

		// メッシュ情報
		if( mMesh == null )
		{
			mMesh = gameObject.AddComponent< EL_CustomPrimitiveMesh>();
		}
		mMesh.Initialize( _LineVertexCount , EL_CustomPrimitiveMesh.IndexMode.STRIP );
	}
}
