/*
 * One line of a wave segment, posed by sampling its "WaveLine" animation at a time set from
 * outside rather than by playback. SetUp links it to neighbouring lines and collects its chain of
 * WaveNode children; Wave.UpdateWave then calls SetTime and UpdateLine each update, and the nodes
 * cache the resulting world positions.
 */
using UnityEngine;

public class WaveLine : MonoBehaviour
{
	private const string ANIMATION_NAME = "WaveLine";
	
	private Transform mTransform;
	
	private Animation mAnimation;
	private AnimationState mAnimationState;
	
	private float mAnimationLength;
	private float mAnimationTime;
	
	private bool mIsDirty;
	
	private Wave mWave;
	private int mIndex;
	private WaveLine mForward;
	private WaveLine mBack;
	
	private WaveNode[] mNodes;
	
	public void SetUp(Wave iWave, int iIndex)
	{
		mWave = iWave;
		mIndex = iIndex;
		
		// Neighbours come from the owning segment and are null at its ends or with no segment;
		// Wave.SetPrevious and SetNext can replace the end links.
		mForward = mWave != null ? mWave.GetLine(mIndex + 1) : null;
		mBack = mWave != null ? mWave.GetLine(mIndex - 1) : null;
		
		foreach(Transform _transform in GetComponentsInChildren<Transform>())
		{
			string _name = _transform.name;
			
			if(_name.StartsWith("Node_"))
			{
				// Names starting with "Node_" are cut to eight characters, so every such name must
				// have at least eight.
				_transform.name = _name.Substring(0, "Node_xxx".Length);
			}
		}
		
		int _count = 0;
		WaveNode _node = WaveNode.SearchChild(mTransform);
		
		if(_node != null)
		{
			_count = _node.SetUp(this);
		}
		
		// Holds the chain in order from the top node, index 0, down through each GetLeft.
		mNodes = new WaveNode[_count];
		for(int _i = 0; _i < _count; _i++)
		{
			mNodes[_i] = _node;
			_node = _node.GetLeft();
		}
		
		mAnimationState = mAnimation[ANIMATION_NAME];
		// Speed 0 keeps the state from advancing on its own.
		mAnimationState.speed = 0F;
		mAnimationState.time = 0F;
		mAnimationLength = mAnimationState.length;
		mAnimationTime = 0F;
		
		SetRender(GameDebug.IsDebugWaveRender());
	}
	
	public Transform GetTransform()
	{
		return mTransform;
	}
	
	public float GetTime()
	{
		return mAnimationTime;
	}
	
	public float GetAnimationTime()
	{
		return mAnimationState.time;
	}
	
	public Wave GetWave()
	{
		return mWave;
	}
	
	public int GetIndex()
	{
		return mIndex;
	}
	
	public void SetForward(WaveLine iLine)
	{
		mForward = iLine;
	}
	
	public WaveLine GetForward()
	{
		return mForward;
	}
	
	public void SetBack(WaveLine iLine)
	{
		mBack = iLine;
	}
	
	public WaveLine GetBack()
	{
		return mBack;
	}
	
	public WaveNode[] GetNodes()
	{
		return mNodes;
	}
	
	public void SetTime(float iSeconds)
	{
		// Clamped to 0 through the animation length; only a change marks the line for resampling.
		float _time = Mathf.Clamp(iSeconds, 0F, mAnimationLength);
		
		if(_time == mAnimationTime)
		{
			return;
		}
		
		mAnimationTime = _time;
		mIsDirty = true;
	}
	
	public WaveNode GetNode(int iIndex)
	{
		if(iIndex < 0)
		{
			return null;
		}
		
		if(iIndex >= mNodes.Length)
		{
			return null;
		}
		
		return mNodes[iIndex];
	}
	
	public void UpdateLine2()
	{

		Debug.Log(mAnimationTime);
		UpdateLine();
	}
	
	public void UpdateLine()
	{
		// Enabling the state just for Sample applies the pose at mAnimationTime without leaving
		// the animation running.
		if(mIsDirty)
		{
			mAnimationState.time = mAnimationTime;
			mAnimationState.enabled = true;
			mAnimation.Sample();
			mAnimationState.enabled = false;
			mIsDirty = false;
		}
		
		// Nodes refresh on every call, even without resampling, because moving the segment moves
		// them too.
		foreach(WaveNode node in mNodes)
		{
			node.UpdateNode();
		}
	}
	
	public void SetRender(bool iIs)
	{
		foreach(WaveNode _node in mNodes)
		{
			_node.SetRender(iIs);
		}
	}
	
	private void Awake()
	{
		mTransform = transform;
		mAnimation = GetComponent<Animation>();
		
		mAnimationState = null;
		mAnimationLength = 0F;
		mAnimationTime = 0F;
		
		mIsDirty = false;
		
		mWave = null;
		mIndex = 0;
		mForward = null;
		mBack = null;
		
		mNodes = null;
	}
}
