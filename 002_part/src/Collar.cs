/*
 * Serializable data for one collar item. The ID, price and movement stats are plain fields, while
 * the name, description and asset are looked up through Collars by ID. The unlock and new flags
 * are runtime state set from outside, and the debug unlock-all switch can also force unlocking.
 */
using UnityEngine;
using System;

[System.SerializableAttribute]
public class Collar : EL_IDMapValue<int>
{
	public int		ID;
	public int		Price;
	
	public float	Acceleration;
	public float	AccelerationRate;
	public float	MaxSpeed;
	public float	MaxSpeedRate;
	public float	TurnSpeed;
	public float	TurnSpeedRate;
	
	private	bool			mIsUnlocked;
	private	bool			mIsNew;


	//================================================================================
	// EL_IDMapValue<int> Override.
	//================================================================================
    public int GetID()
	{
		return	this.ID;
	}


	//================================================================================
	// Accessor.
	//================================================================================
	public string GetName()
	{
		return	Collars.GetName( this.ID );
	}

	public string GetDescription()
	{
		return	Collars.GetDescription( this.ID );
	}

	public T_TYPE GetResource<T_TYPE>()
		where	T_TYPE		: UnityEngine.Object
    {
        return  Collars.GetResource<T_TYPE>( this.ID );
    }

	public void SetUnlocked( bool iIs )
	{
		this.mIsUnlocked	= iIs;
	}

	public bool IsUnlocked()
	{
		// True when this collar's own flag is set or the global debug unlock-all switch is on, so
		// SetUnlocked(false) cannot hide a collar while that switch is on.
		return	this.mIsUnlocked
				|| GameDebug.IsUnlockAll()
			;
	}

	public void SetNew( bool iIs )
	{
		this.mIsNew	= iIs;
	}

	public bool IsNew()
	{
		return	this.mIsNew;
	}
}
