/*
 * Stretches or squashes this object's local scale along one axis to counter a screen width ratio
 * passed into OnResolutionAdjustment. Scale holds the unscaled size; when IsUpdateAdjustment is
 * set, LateUpdate reapplies the adjustment whenever Scale changes.
 */
using UnityEngine;

public class UI_ResolutionAdjustment : MonoBehaviour, UI_IBase
{
	public enum AdjustType
	{
		AUTO   = 0,
		WIDTH  = 1,
		HEIGHT = 2,
	}
	
	public AdjustType  AdjustmentType;
	public Vector3     Scale = Vector3.one;
	public bool        IsUpdateAdjustment;
	
	Transform mTransform;
	Vector3   mCurrentScale;
	float     mCurrentScaleWidth;
	AdjustType mType;
	float     mRate;

	public void OnResolutionAdjustment( float iScaleWidth )
	{
		// A repeated ratio is skipped; since Awake starts at 1.0, a first call with 1.0 changes
		// nothing.
		if ( iScaleWidth == mCurrentScaleWidth ) {
			return;
		}

		// AUTO example: 0.8 picks HEIGHT with rate 0.8; 1.25 picks WIDTH with rate 1/1.25 = 0.8.
		mType = ( AdjustmentType == AdjustType.AUTO )
			? ( ( iScaleWidth < 1.0f ) ? AdjustType.HEIGHT : AdjustType.WIDTH )
			: AdjustmentType;

		switch ( mType ) {
		case AdjustType.WIDTH  : mRate = 1.0f / iScaleWidth; break;
		case AdjustType.HEIGHT : mRate = iScaleWidth; break;
		}
		
		Adjustment();

		mCurrentScaleWidth = iScaleWidth;		
	}
	
	void Adjustment()
	{
		if ( mTransform == null ) {
			return;
		}
		
		Vector3 zScale = Scale;
		switch ( mType ) {
		case AdjustType.WIDTH  : zScale.x *= mRate; break;
		case AdjustType.HEIGHT : zScale.y *= mRate; break;
		}
		
		mTransform.localScale = zScale;
		// Stores the unscaled Scale, so UpdateScale compares against the base value rather than
		// the adjusted one.
		mCurrentScale         = Scale;
	}
	
	void UpdateScale()
	{
		if ( Scale != mCurrentScale ) {
			Adjustment();
		}
	}
	
	void Awake()
	{
		mTransform         = transform;
		mCurrentScale      = Scale;
		mCurrentScaleWidth = 1.0f;
		mType              = AdjustmentType;
		mRate              = 1.0f;

		// Without live updates, the base scale is taken from the transform as placed, replacing
		// the inspector value.
		if ( !IsUpdateAdjustment ) {
			Scale = mTransform.localScale;
		}
	}

	void Start()
	{
		// LateUpdate runs only when live updates are on.
		enabled = IsUpdateAdjustment;
	}
	
	void LateUpdate()
	{
		UpdateScale();
	}
}
