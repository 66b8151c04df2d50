/*
 * A node in a chain of nested transforms under a wave line; each node's direct child whose name
 * starts with "Node_0" becomes its left neighbour, and the parent node becomes its right.
 * UpdateNode caches the world position and rotation that other code reads through GetPosition and
 * GetRotation.
 */
using UnityEngine;
using System;

public class WaveNode : MonoBehaviour
{
	private Transform mTransform;
	
	private Vector3 mPosition;
	private Quaternion mRotation;
	
	private WaveLine mLine;
	private int mIndex;
	
	private WaveNode mLeft;
	private WaveNode mRight;
	
	public int SetUp(WaveLine iLine)
	{
		return SetUp(iLine, 0, null);
	}
	
	public int SetUp(WaveNode iNode, int iIndex)
	{
		return SetUp(iNode.GetLine(), iIndex, iNode);
	}
	
	/// <summary>
	/// Builds the chain recursively and returns its length: three nested nodes get indices 0, 1 and
	/// 2, and the call returns 3.
	/// </summary>
	public int SetUp(WaveLine iLine, int iIndex, WaveNode iNode)
	{
		mLine = iLine;
		mIndex = iIndex;
		
		mRight = iNode;
		
		mLeft = this.SearchChild();
		
		int _count = mIndex + 1;
		if(mLeft != null)
		{
			_count = mLeft.SetUp(this, _count);
		}
		
		return _count;
	}
	
	public Transform GetTransform()
	{
		return mTransform;
	}
	
	public Vector3 GetPosition()
	{
		return mPosition;
	}
	
	public Quaternion GetRotation()
	{
		return mRotation;
	}
	
	public WaveLine GetLine()
	{
		return mLine;
	}
	
	public int GetIndex()
	{
		return mIndex;
	}
	
	public WaveNode GetLeft()
	{
		return mLeft;
	}
	
	public WaveNode GetRight()
	{
		return mRight;
	}
	
	public void UpdateNode()
	{
		mPosition = mTransform.position;
		mRotation = mTransform.rotation;
	}
	
	public void SetRender(bool iIs)
	{
		if(GetComponent<Renderer>() != null)
		{
			GetComponent<Renderer>().enabled = iIs;
		}
	}
	
	public static WaveNode SearchChild(Transform iTransform)
	{
		foreach(Transform child in iTransform)
		{
			if(child.name.StartsWith("Node_0"))
			{
				// Each call adds another WaveNode to the matched child, so the chain must be built
				// only once per hierarchy.
				return child.gameObject.AddComponent<WaveNode>();
			}
		}
		
		return null;
	}
	
	private WaveNode SearchChild()
	{
		return SearchChild(mTransform);
	}
	
	private void Awake()
	{
		mTransform = transform;
		
		mPosition = mTransform.position;
		mRotation = mTransform.rotation;
		
		mLine = null;
		mIndex = 0;
		mLeft = null;
		mRight = null;
	}
}
