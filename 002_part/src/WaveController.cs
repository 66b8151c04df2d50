/*
 * Keeps the pursuing wave as a window of five recycled Wave segments around the player, advances
 * wave time with stage-based speed-ups, and spawns coins and obstacles as segments take new
 * indices. SetUp must run first with the stage data; after that the caller feeds the player
 * distance through SetDistance, turns playing on and calls UpdateWaves, while Update advances time
 * by itself. Segments read distance, seconds and the seconds limit back from here, and GetLineTime
 * lets other objects sample the wave's animation time at a world position.
 */
using UnityEngine;
using System;

public class WaveController : MonoBehaviour
{
	public const float START_DELAY = 4F;
	public const float SECONDS_LIMIT = 5F;
	
	public const string OBSTRUCT_RESOURCE_FORMAT = "Obstructs/Obstruct_{0:000}";
	
	public Transform WaveResource;
	
	public Transform[] CoinPatterns;
	public int CoinSpanMin;
	public int CoinSpanMax;
	
	private Transform mTransform;
	
	private float mHeight;
	
	private float mSpeed;
	private bool mIsPlaying;
	private bool mIsCoin;
	private bool mIsObstruct;
	
	/// <summary>
	/// Each entry's Speed holds until its Seconds have elapsed; the last entry holds from then on.
	/// </summary>
	private Stage.WaveSpeed[] mSpeeds;
	private int mSpeedIndex;
	private float mSpeedSeconds;
	private float mSeconds;
	private float mSecondsLimit;
	
	private Wave mCurrent;
	private Wave mPrevPrev;
	private Wave mPrevious;
	private Wave mNext;
	private Wave mNextNext;
	private float mDistance;
	
	/// <summary>
	/// Segment index that receives the next coin pattern.
	/// </summary>
	private int mNextCoinWave;
	
	private Stage.Obstruct[] mObstructs;
	private float mObstructSpanMin;
	private float mObstructSpanMax;
	/// <summary>
	/// Distance for the next obstacle; it only grows, so obstacles are placed only ahead of
	/// distances already covered.
	/// </summary>
	private float mObstructDistance;
	
	public void SetUp(Stage iStage)
	{
		mHeight = iStage.WaveHeight;
		mSpeeds = iStage.WaveSpeeds;
		mSpeedIndex = 0;
		mSpeed = mSpeeds[mSpeedIndex].Speed;
		mIsPlaying = false;
		mIsCoin = true;
		mIsObstruct = true;
		// With a first-stage speed of 1, wave time starts at 4 - 2 = 2 seconds.
		mSeconds = START_DELAY - Wave.WAVE_SECONDS * mSpeed;
		
		mPrevPrev = null;
		mPrevious = null;
		mCurrent = null;
		mNext = null;
		mNextNext = null;
		
		mDistance = 0F;
		
		// Integer Random.Range excludes its maximum, so the +1 makes CoinSpanMax reachable.
		mNextCoinWave = UnityEngine.Random.Range(CoinSpanMin, CoinSpanMax + 1);
		
		mObstructs = iStage.Obstructs;
		mObstructSpanMin = iStage.ObstructSpanMin;
		mObstructSpanMax = iStage.ObstructSpanMax;
		mObstructDistance = 40F;
		
		mTransform.localScale = new Vector3(1F, mHeight, mHeight);
		
		// The coin and obstacle fields must be set before these calls, because each creation runs
		// SetUpWave. Indices -2 to 2 place segments from -40 to 40 units.
		mPrevPrev = CreateWave(-2);
		mPrevious = CreateWave(-1);
		mCurrent = CreateWave(0);
		mNext = CreateWave(1);
		mNextNext = CreateWave(2);
		
		SetLineRender(GameDebug.IsDebugWaveRender());
		
		UpdateWaves();
	}
	
	public float GetHeight()
	{
		return mHeight;
	}
	
	public float GetSpeed()
	{
		return mSpeed;
	}
	
	public void SetPlaying(bool iIs)
	{
		mIsPlaying = iIs;
	}
	
	public bool IsPlaying()
	{
		return mIsPlaying;
	}
	
	public void SetCoin(bool iIs)
	{
		mIsCoin = iIs;
	}
	
	public bool IsCoin()
	{
		return mIsCoin;
	}
	
	public void SetObstruct(bool iIs)
	{
		mIsObstruct = iIs;
	}
	
	public bool IsObstruct()
	{
		return mIsObstruct;
	}
	
	public float GetSeconds()
	{
		return mSeconds;
	}
	
	public float GetSecondsLimit()
	{
		return mSecondsLimit;
	}
	
	public Wave GetCurrent()
	{
		return mCurrent;
	}
	
	public Wave GetPrevPrev()
	{
		return mPrevPrev;
	}
	
	public Wave GetPrevious()
	{
		return mPrevious;
	}
	
	public Wave GetNext()
	{
		return mNext;
	}
	
	public Wave GetNextNext()
	{
		return mNextNext;
	}
	
	public void SetDistance(float iDistance)
	{
		mDistance = iDistance;
	}
	
	public float GetDistance()
	{
		return mDistance;
	}
	
	public WaveLine CreateLine()
	{
		return CreateLine(string.Empty);
	}
	
	public WaveLine CreateLine(string iSuffix)
	{
		Transform _lineResource = (Transform)Resources.Load("Objects/WaveLine", typeof(Transform));
		
		// A standalone line, 3 units back on z and set up with no segment, so it has no
		// neighbours.
		Vector3 _position = Vector3.forward * Wave.LINE_START_OFFSET;
		Transform _transform = SceneManager.InstantiateOnScene<Transform>(_lineResource, 
																			mTransform, _position, Quaternion.identity);
		
		_transform.name = "WaveLine_" + iSuffix;
		_transform.localScale = _lineResource.localScale;
		
		WaveLine _line = _transform.GetComponent<WaveLine>();
		_line.SetUp(null, 0);
		
		_lineResource = null;
		
		return _line;
	}
	
	public float GetLineTime(Vector3 iPosition)
	{
		// Segments within 12 units in x are tried in this order and the first match wins. Inside
		// one, the line chain is walked forward for a pair whose x values bracket the position,
		// and their times are interpolated: times 3 and 2.8 at x 0 and 2, sampled at 0.5, give
		// 2.95. With no bracketing pair the seconds limit is returned.
		Wave[] _waves = new Wave[] {mCurrent, mNext, mPrevious, mNextNext, mPrevPrev};
		
		foreach(Wave _wave in _waves)
		{
			if(_wave == null)
			{
				continue;
			}
			
			Vector3 _position = _wave.GetTransform().position;
			
			if(Mathf.Abs(_position.x - iPosition.x) > 12F)
			{
				continue;
			}
			
			WaveLine _line = _wave.GetLine(0);
			WaveLine _next = _line.GetForward();
			while(_next != null)
			{
				Vector3 _select = _line.GetTransform().position;
				Vector3 _nextSelect = _next.GetTransform().position;
				
				if((_select.x <= iPosition.x) && (_nextSelect.x > iPosition.x))
				{
					float _rate = (iPosition.x - _select.x) / (_nextSelect.x - _select.x);
					
					float _selectTime = _line.GetTime();
					float _nextTime = _next.GetTime();
					
					return _selectTime + (_nextTime - _selectTime) * _rate;
				}
				
				_line = _next;
				_next = _line.GetForward();
			}
		}
		
		return mSecondsLimit;
	}
	
	public void SetLineRender(bool iIs)
	{
		// Only direct children are visited, which reaches lines made by CreateLine; lines inside
		// segments take their render state in WaveLine.SetUp.
		foreach(Transform child in mTransform)
		{
			WaveLine _line = child.GetComponent<WaveLine>();
			if(_line != null)
			{
				_line.SetRender(iIs);
			}
		}
	}
	
	public void UpdateWaves()
	{
		float _currentDistance = mCurrent.GetDistance();
		
		// More than half a segment behind the current segment shifts the window back, reusing the
		// front segment one index below the rear. Only one shift happens per call, so a larger
		// jump is caught up over several calls.
		if(mDistance - _currentDistance < -Wave.WAVE_LENGTH / 2F)
		{
			Wave _new = mNextNext;
			
			mNextNext = mNext;
			mNext = mCurrent;
			mCurrent = mPrevious;
			mPrevious = mPrevPrev;
			
			// mPrevPrev still holds the old rear segment here, so the reused segment gets the
			// index just below it.
			SetUpWave(_new, mPrevPrev.GetIndex() - 1);
			
			mPrevPrev = _new;
		}
		else if(mDistance - _currentDistance > Wave.WAVE_LENGTH / 2F)
		{
			// Mirror case: with the current segment at index 0 and distance 11, the index 1
			// segment becomes current and the old index -2 segment is reused as index 3.
			Wave _new = mPrevPrev;
			
			mPrevPrev = mPrevious;
			mPrevious = mCurrent;
			mCurrent = mNext;
			mNext = mNextNext;
			
			SetUpWave(_new, mNextNext.GetIndex() + 1);
			
			mNextNext = _new;
		}
		
		Wave[] _waves = new Wave[] {mCurrent, mNext, mPrevious, mNextNext, mPrevPrev};
		foreach(Wave _wave in _waves)
		{
			if(_wave != null)
			{
				UpdateWave(_wave);
			}
		}
	}
	
	private void UpdateWave(Wave iWave)
	{
		iWave.UpdateWave();
	}

	private Wave CreateWave(int iIndex)
	{
		GameObject _object = new GameObject(string.Format("Wave_{0:000}", iIndex));
		_object.transform.parent = mTransform;
		_object.transform.localScale = Vector3.one;
		Wave _wave = _object.AddComponent<Wave>();
		
		SetUpWave(_wave, iIndex);
		return _wave;
	}
	
	private void SetUpWave(Wave iWave, int iIndex)
	{
		iWave.SetUp(this, iIndex);
		
		if((mNextCoinWave == iIndex) && (CoinPatterns.Length > 0))
		{
			if(mIsCoin)
			{
				iWave.GenerateCoins(CoinPatterns[UnityEngine.Random.Range(0, CoinPatterns.Length)]);
			}
			
			// The coin index advances even while coins are off, so that slot is not filled later.
			mNextCoinWave += UnityEngine.Random.Range(CoinSpanMin, CoinSpanMax + 1);
		}
		
		float _distance = iWave.GetDistance();
		// Places an obstacle at every pending distance up to half a segment past this segment's
		// start: with the pending distance at 40 and segment index 2 (distance 40), one goes at
		// 40, then the distance advances by a random span.
		while(mObstructDistance < _distance + Wave.WAVE_LENGTH / 2F)
		{
			if(mIsObstruct)
			{
				ObstructController _obstruct = CreateObstruct();
				if(_obstruct != null)
				{
					_obstruct.SetUp(mObstructDistance);
				}
			}
			
			mObstructDistance += UnityEngine.Random.Range(mObstructSpanMin, mObstructSpanMax);
		}
	}
	
	private ObstructController CreateObstruct()
	{
		if(mObstructs == null)
		{
			return null;
		}
		if(mObstructs.Length == 0)
		{
			return null;
		}
		
		// Weighted pick with rates scaled by 10000 to integers: for rates 0.25 and 0.75, a draw of
		// 3000 passes the first (2500), leaves 500 and selects the second.
		int _totalRate = 0;
		foreach(Stage.Obstruct _obstruct in mObstructs)
		{
			_totalRate += (int)(_obstruct.Rate * 10000);
		}
		
		int _randomValue = UnityEngine.Random.Range(0, _totalRate);
		
		foreach(Stage.Obstruct _obstruct in mObstructs)
		{
			int _curRate = (int)(_obstruct.Rate * 10000);
			
			if(_randomValue < _curRate)
			{
				// ResourceID is written with at least three digits, so 7 loads
				// "Obstructs/Obstruct_007"; a missing resource ends the search with null.
				string _resourcePath = string.Format(OBSTRUCT_RESOURCE_FORMAT, _obstruct.ResourceID);	
				
				Transform _resource = (Transform)Resources.Load(_resourcePath, typeof(Transform));
				if(_resource == null)
				{
					break;
				}
				
				Transform _transform = SceneManager.InstantiateOnScene<Transform>(_resource);
				_resource = null;
				
				return _transform.GetComponent<ObstructController>();
			}
			
			_randomValue -= _curRate;
		}
		
		return null;
	}
	
	private void Awake()
	{
		mTransform = transform;
		
		mHeight = 1F;
		
		mSpeed = 1F;
		mIsPlaying = false;
		mIsCoin = false;
		mIsObstruct = false;
		mSpeeds = null;
		mSpeedIndex = 0;
		mSpeedSeconds = 0F;
		mSeconds = 0F;
		mSecondsLimit = 0F;
		
		mPrevPrev = null;
		mPrevious = null;
		mCurrent = null;
		mNext = null;
		mNextNext = null;
		
		mDistance = 0F;
		
		mNextCoinWave = 0;
		
		mObstructs = null;
		mObstructSpanMin = 0F;
		mObstructSpanMax = 0F;
		mObstructDistance = 0F;
	}
	
	private void Update()
	{
		if(!mIsPlaying)
		{
			return;
		}
		
		float _deltaTime = MainManager.GetDeltaTime();
		
		// On the frame a stage advances, no time is added to the new stage; once on the last
		// entry, the speed stays fixed.
		if(mSpeedIndex < (mSpeeds.Length - 1))
		{
			if(mSpeedSeconds >= mSpeeds[mSpeedIndex].Seconds)
			{
				mSpeedIndex++;
				mSpeed = mSpeeds[mSpeedIndex].Speed;
				mSpeedSeconds = 0F;
			}
			else
			{
				mSpeedSeconds += _deltaTime;
			}
		}
		
		// Wave time runs at mSpeed times frame time, and the limit trails it by two seconds of
		// current speed, clamped to 0 to 5: mSeconds 10 at speed 1.5 gives 7, clamped to 5.
		mSeconds += mSpeed * _deltaTime;
		mSecondsLimit = Mathf.Clamp(mSeconds - Wave.WAVE_SECONDS * mSpeed, 0F, SECONDS_LIMIT);
	}
}
