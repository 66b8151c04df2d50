/*
 * Wraps a legacy Animation so that one speed value applies to every clip, and remembers the state
 * last started. SetUp binds the Animation, and it can also be given a new one. BackUp saves the
 * current clip name and time, and the next SetUp with a non-null Animation replays that clip and
 * restores the time. Play and CrossFade reapply the speed to all states. Update drops the cached
 * state once nothing is playing, so GetTime and IsPlaying then report 0 and false.
 */
using UnityEngine;

public class MotionController : MonoBehaviour
{
	/// <summary>
	/// When true, Awake binds the first Animation found on this object or its children.
	/// </summary>
	public bool SetUpOnAwake;

	private Animation mAnimation;
	/// <summary>
	/// The state last started through Play or CrossFade; null after Stop or once the Animation
	/// stops playing.
	/// </summary>
	private AnimationState mState;
	private float mSpeed;
	/// <summary>
	/// Name saved by BackUp; non-null means the next SetUp with an Animation will replay it.
	/// </summary>
	private string mBackupName;
	private float mBackupTime;



	/*----------------------------------------------------------------------------------------------*/
	/* Get animation																				*/
	/*----------------------------------------------------------------------------------------------*/
	public Animation GetAnimation()
	{
		return(mAnimation);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Get state																					*/
	/*----------------------------------------------------------------------------------------------*/
	public AnimationState GetState()
	{
		return(mState);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Set speed																					*/
	/*----------------------------------------------------------------------------------------------*/
	public void SetSpeed(float iSpeed)
	{
		mSpeed = iSpeed;
		UpdateSpeed();
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Get speed																					*/
	/*----------------------------------------------------------------------------------------------*/
	public float GetSpeed()
	{
		return(mSpeed);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Get time																						*/
	/*----------------------------------------------------------------------------------------------*/
	public float GetTime()
	{
		// Reports 0 when no clip is tracked.
		return(mState != null ? mState.time : 0.0f);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Set up																						*/
	/*----------------------------------------------------------------------------------------------*/
	public void SetUp(Animation iAnimation)
	{
		// Rebinding the same Animation does nothing, which keeps a pending backup from being
		// replayed twice.
		if(mAnimation == iAnimation) return;
		mAnimation = iAnimation;
		// A null Animation is stored and any backup stays pending until a real one arrives.
		if(mAnimation == null) return;

		if(mBackupName != null)
		{
			Play(mBackupName);
			// Play has just set mState, so the saved time is applied to the replayed clip.
			mState.time = mBackupTime;
			mBackupName = null;
		}
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Back up																						*/
	/*----------------------------------------------------------------------------------------------*/
	public void BackUp()
	{
		mBackupName = (mState != null ? mState.name : null);
		mBackupTime = (mState != null ? mState.time : 0.0f);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Is playing																					*/
	/*----------------------------------------------------------------------------------------------*/
	public bool IsPlaying()
	{
		return(IsPlaying(0.0f));
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Is playing																					*/
	/*----------------------------------------------------------------------------------------------*/
	public bool IsPlaying(float iSeconds)
	{
		if(mState == null) return(false);
		// Looping and other non-Once modes count as playing for as long as a state is tracked.
		if(mState.wrapMode != WrapMode.Once) return(true);

		// Asks whether the clip still runs iSeconds from now. With length 2.0 and time 1.5, 0.3
		// seconds gives 0.2 and so true, while 0.5 seconds gives 0 and so false.
		return((mState.length - (mState.time + iSeconds)) > 0.0f);
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Play																							*/
	/*----------------------------------------------------------------------------------------------*/
	public void Play(string iName)
	{
		// Requires a bound Animation; Play and CrossFade do not check for null.
		mAnimation.Play(iName);
		// The speed is set on every state, so the newly started clip also takes the current speed.
		UpdateSpeed();
		mState = mAnimation[iName];
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Cross fade																					*/
	/*----------------------------------------------------------------------------------------------*/
	public void CrossFade(string iName, float iSeconds)
	{
		mAnimation.CrossFade(iName, iSeconds);
		UpdateSpeed();
		mState = mAnimation[iName];
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Stop																							*/
	/*----------------------------------------------------------------------------------------------*/
	public void Stop()
	{
		mAnimation.Stop();
		mState = null;
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Update speed																					*/
	/*----------------------------------------------------------------------------------------------*/
	private void UpdateSpeed()
	{
		if(mAnimation == null) return;

		foreach(AnimationState myState in mAnimation)
		{
			// Applies to all clips in the Animation, not only the one playing.
			myState.speed = mSpeed;
		}
	}



	/*----------------------------------------------------------------------------------------------*/
	/* Call when initialized																		*/
	/*----------------------------------------------------------------------------------------------*/
	private void Awake()
	{
		mAnimation = null;
		mState = null;
		mSpeed = 1.0f;
		mBackupName = null;
		mBackupTime = 0.0f;

		/* Automatic set up */
		if(SetUpOnAwake == true)
		{
			SetUp(GetComponentInChildren<Animation>());
		}
	}

	/*----------------------------------------------------------------------------------------------*/
	/* Call every frame																				*/
	/*----------------------------------------------------------------------------------------------*/
	private void Update()
	{
		if(mAnimation == null) return;

		/* Clear state */
		if(mAnimation.isPlaying == false)
		{
			// Clears the cached state when playback ends, for example when a Once clip finishes.
			mState = null;
		}
	}
}
