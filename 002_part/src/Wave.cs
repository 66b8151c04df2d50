/*
 * One segment of the pursuing wave: eleven animated lines covering 20 units and 2 seconds of wave
 * time per index, so segment n sits at distance 20n and starts at 2n seconds. The controller calls
 * SetUp when it creates or recycles a segment, optionally GenerateCoins, and UpdateWave each
 * update, which places the segment relative to the controller's distance and drives each line's
 * animation time.
 */
using UnityEngine;

public class Wave : MonoBehaviour
{
	public const int WAVE_LINE_COUNT = 11;
	public const float LINE_START_OFFSET = -3F;
	public const float LINE_SPAN_LENGTH = 2F;
	public const float LINE_SPAN_SECONDS = 0.2F;
	public const float WAVE_LENGTH = 20F;
	public const float WAVE_SECONDS = 2F;
	public const float PLAY_SE_SECONDS = 8F;
	
	private Transform mTransform;
	private Transform mWave;
	
	private WaveController mController;
	
	private int mIndex;
	private Wave mPrevious;
	private Wave mNext;
	
	private WaveLine[] mLines;
	
	private bool mIsPlaySE;
	private Transform mCoinPattern;
	
	private bool mIsSetUp;
	
	public void SetUp(WaveController iController, int iIndex)
	{
		mController = iController;
		
		mIndex = iIndex;
		
		if(mCoinPattern != null)
		{
			Destroy(mCoinPattern.gameObject);
			mCoinPattern = null;
		}
		
		// The model, lines and border lines are built only on the first SetUp; later calls keep
		// them and change only the index and the coins.
		if(!mIsSetUp)
		{
			mLines = new WaveLine[WAVE_LINE_COUNT];
			
			Transform _borderLine = (Transform)Resources.Load("Objects/BorderLine", typeof(Transform));
			
			mWave = SceneManager.InstantiateOnScene<Transform>(mController.WaveResource, mTransform,
																Vector3.zero, Quaternion.Euler(0F, 180F, 0F));
																
			mWave.localScale = mController.WaveResource.localScale;
			
			foreach(Transform _child in mWave.GetComponentsInChildren<Transform>())
			{
				if(_child.name.StartsWith("WaveLine"))
				{
					// The text after "WaveLine" must parse as an index from 0 to 10; otherwise
					// int.Parse throws or a slot stays null and the loop below fails.
					int _index = int.Parse(_child.name.Substring("WaveLine".Length));
					
					mLines[_index] = _child.gameObject.AddComponent<WaveLine>();
					
					Vector3 _position = _child.position;
					_position.y = 0F;
					Transform _borderInstane = SceneManager.InstantiateOnScene<Transform>(_borderLine, _child);
					_borderInstane.position = _position;
					_borderInstane.rotation = Quaternion.identity;
				}
			}
			
			_borderLine = null;
			
			// Runs after every slot is filled, so each line's SetUp can find both neighbours
			// through GetLine.
			for(int _i = 0; _i < WAVE_LINE_COUNT; _i++)
			{
				mLines[_i].SetUp(this, _i);
			}
		}
			
		mIsSetUp = true;
	}
	
	public void GenerateCoins(Transform iPattern)
	{
		bool _isOddOnly = (Singleton<Stages>.GetInstance().GetCurrentStage().ID == (int)StageID.HATCH);
		
		mCoinPattern = SceneManager.InstantiateOnScene<Transform>(iPattern, mTransform);
		mCoinPattern.localScale = iPattern.localScale;
		
		foreach(Transform _child in mCoinPattern.GetComponentsInChildren<Transform>())
		{
			if(_child.name.StartsWith("Coin_"))
			{
				// In the HATCH stage only coins whose suffix parses as an even number are spawned:
				// Coin_4 is kept, while Coin_3 and non-numeric names are skipped.
				if(_isOddOnly)
				{
					string _childName = _child.name;
					
					int _childNameIndex = "Coin_".Length;
					string _suffix = _childName.Substring(_childNameIndex, _childName.Length - _childNameIndex);
					
					int _value;
					if(!int.TryParse(_suffix, out _value) || ((_value % 2) == 1))
					{
                        continue;
                    }
                }
				
				MainManager.GenerateCoin(_child);
			}
		}
	}
	
	public Transform GetTransform()
	{
		return mTransform;
	}
	
	public WaveController GetController()
	{
		return mController;
	}
	
	public int GetIndex()
	{
		return mIndex;
	}
	
	public float GetDistance()
	{
		return WAVE_LENGTH * mIndex;
	}
	
	public Wave GetPrevious()
	{
		return mPrevious;
	}
	
	public Wave GetNext()
	{
		return mNext;
	}
	
	public float GetStartSeconds()
	{
		return WAVE_SECONDS * mIndex;
	}
	
	public WaveLine[] GetLines()
	{
		return mLines;
	}
	
	public void SetPrevious(Wave iWave)
	{
		mPrevious = iWave;
		
		// Joins this segment's first line to the previous segment's last line, and SetNext does
		// the reverse, so a line chain can run across segment boundaries.
		if(mPrevious != null)
		{
			WaveLine[] _previousLines = mPrevious.GetLines();
			WaveLine _previousBackLine = _previousLines[_previousLines.Length - 1];
			
			WaveLine _forwardLine = mLines[0];
			_forwardLine.SetBack(_previousBackLine);
		}
	}
	
	public void SetNext(Wave iWave)
	{
		mNext = iWave;
		
		if(mNext != null)
		{
			WaveLine _nextForwardLine = mNext.GetLine(0);
			
			WaveLine _backLine = mLines[mLines.Length - 1];
			_backLine.SetForward(_nextForwardLine);
		}
	}
	
	public WaveLine GetLine(int iIndex)
	{
		if(iIndex < 0)
		{
			return null;
		}
		
		if(iIndex >= mLines.Length)
		{
			return null;
		}
		
		return mLines[iIndex];
	}
	
	public void UpdateWave()
	{
		float _distance = GetDistance();
		float _controllerDistance = mController.GetDistance();
		
		Vector3 _position = mTransform.localPosition;
		// Places the segment at its own distance minus the controller's: index 2 (distance 40)
		// with the controller at 35 gives x = 5.
		_position.x = -(_controllerDistance - _distance);
		mTransform.localPosition = _position;
		
		float _secondsLimit = mController.GetSecondsLimit();
		float _seconds = mController.GetSeconds() - GetStartSeconds();
		
		for(int _i = 0; _i < WAVE_LINE_COUNT; _i++)
		{
			// Each line trails the one before it by 0.2 seconds and is never set below the
			// controller's limit.
			float _time = Mathf.Max(_seconds - LINE_SPAN_SECONDS * _i, _secondsLimit);
			
			// A line held at the limit that is 40 or more units away is wound back in proportion:
			// limit 5 at 50 units gives 5 - 5 * (10 / 20) = 2.5; from 60 units on the result is
			// zero or below, which WaveLine.SetTime clamps to 0.
			if(_time == _secondsLimit)
			{
				WaveLine _waveLine = mLines[_i];
				float _borderDistance = _distance - _waveLine.GetTransform().localPosition.x - _controllerDistance;
				
				float _RATE_MORE_DISTANCE = 40F;
				
				if(_borderDistance >= _RATE_MORE_DISTANCE)
				{
					_time -= _time * ((_borderDistance - _RATE_MORE_DISTANCE) / WAVE_LENGTH);
				}
			}
			
			mLines[_i].SetTime(_time);
			mLines[_i].UpdateLine();
		}
		
		// Plays once per component, when the segment's own time reaches 8 seconds.
		if(!mIsPlaySE && (_seconds >= PLAY_SE_SECONDS))
		{
			SoundManager.Play(SE.WAVE);
			mIsPlaySE = true;
		}
	}
	
	private void Awake()
	{
		mTransform = transform;
		
		mWave = null;
		
		mController = null;
		
		mIndex = 0;
		mPrevious = null;
		mNext = null;
		
		mLines = null;
		
		mIsPlaySE = false;
		mCoinPattern = null;
		
		mIsSetUp = false;
	}
}
