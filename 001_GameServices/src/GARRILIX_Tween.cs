/*
 * Base for effect components that perform named actions. SetUp registers the component with the
 * nearest ancestor that has an GARRILIX_Controller. OnAction calls the subclass's Execute and
 * remembers the action ID and duration when Execute handles it. Update counts the duration down,
 * and IsInAction reports the action until that time has passed.
 */
using UnityEngine;

[AddComponentMenu("GARRILIX/Tweens/Tween")]
public class GARRILIX_Tween : MonoBehaviour 
{
	public bool SetupOnAwake = true;

	bool	mIsTween;
	string	mActionID;
	float	mTweenSeconds;

	#region Public
	public virtual void SetUp()
	{
		// The search starts at the parent, not this object; only the first controller found
		// receives this tween, and a warning is logged when none is found.
		for (Transform parent = transform.parent; parent != null; parent = parent.parent)
		{
			Component[] components = parent.GetComponents<Component>();
			foreach (Component component in components)
			{
				GARRILIX_Controller controller = component as GARRILIX_Controller;
				if (controller == null) { continue; }
			
				controller.AddTween(this);
				return;
			}
		}
		
		Debug.LogWarning(name + " Action: Controller is Missing");
	}

	public bool IsInAction(string iActionID)
	{
		if (!mIsTween) { return false; }
		if (mActionID == null) { return false; }

		return (iActionID == mActionID);
	}
	public void OnAction(string iActionID, object iParameter)
	{
		float seconds;
		// An unhandled ID leaves the action in progress, its ID and its time as they are.
		if (!Execute(out seconds, iActionID, iParameter)) { return; }

		mIsTween = true;
		mTweenSeconds = seconds;
		mActionID = iActionID;
	}
	#endregion

	#region Private
	protected virtual bool Execute(out float oSeconds, string iActionID, object iParameter)
	{
		oSeconds = 0f;
		return false;
	}
	#endregion
	
	#region MonoBehaviour
	protected virtual void Awake() 
	{
		mIsTween = false;
		mActionID = null;
		mTweenSeconds = 0f;
		
		if (SetupOnAwake) { SetUp(); }
	}
	
	protected virtual void Update()
	{
		if(mIsTween) 
		{
			// The flag clears only on an Update that sees zero, so an action lasts one frame
			// beyond its time. For example, a 0-second fade still reports in-action until the next
			// Update.
			if (mTweenSeconds == 0f) { mIsTween = false; }
			mTweenSeconds = Mathf.Max(mTweenSeconds - Time.deltaTime, 0f);
		}
	}
	#endregion
}
