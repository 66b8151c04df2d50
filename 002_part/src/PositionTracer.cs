/*
 * Each frame copies the target's world position onto this transform, either fully or only the XZ
 * or Y components, as set by Mode. With a null target it does nothing, which is how
 * PlayerController stops the camera following.
 */
using UnityEngine;

public class PositionTracer : MonoBehaviour
{
	public	TraceMode	Mode;
	
	private Transform	mTransform;
	private Transform	mTarget;
	
	public void SetTarget( Transform iTarget ){ mTarget = iTarget; }
	
	private void Awake()
	{
		mTransform = transform;
		mTarget = null;
	}
	
	private void Update()
	{
		if ( mTarget != null )
		{
			Vector3 tNewPosition = mTransform.position;
			Vector3 tTargetPosition = mTarget.position;
			switch ( Mode )
			{
			// Components not covered by the mode keep this object's current values.
			case TraceMode.ALL:		tNewPosition = tTargetPosition;			break;
			case TraceMode.XZ:
				tNewPosition.x = tTargetPosition.x;
				tNewPosition.z = tTargetPosition.z;
				break;
			case TraceMode.Y:
				tNewPosition.y = tTargetPosition.y;
				break;
			}
			mTransform.position = tNewPosition;
		}
	}
}
