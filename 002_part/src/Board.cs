/*
 * Holds one board's price and speed tuning from data, plus two runtime flags for unlocked and new.
 * Both flags start false and change only through the setters, while the name, text and asset come
 * from Boards by ID.
 */
using UnityEngine;

[System.Serializable]
public class Board : EL_IDMapValue<int>
{
    public int      ID;
    public int      Price;
    public float    Acceleration;
    public float    AccelerationRate;
    public float    MinSpeed;
    public float    MinSpeedRate;
    public float    MaxSpeed;
    public float    MaxSpeedRate;
    public float    TurnSpeed;
    public float    TurnSpeedRate;

    bool            mIsUnlocked;
    bool            mIsNew;

    public int GetID()
    {
        return ID;
    }
    public string GetName()
    {
        return Boards.GetName( ID );
    }
    public string GetDescription()
    {
        return Boards.GetDescription( ID );
    }
    public T_TYPE GetResource<T_TYPE>( ) where T_TYPE : UnityEngine.Object
    {
        return Boards.GetResource<T_TYPE>( ID );
    }
    public void SetUnlocked( bool iIs )
    {
        mIsUnlocked = iIs;
    }
    /// <summary>
    /// True whenever the debug unlock-all switch is on, whatever the stored flag says, so callers
    /// can see a board as unlocked even though its own flag is false.
    /// </summary>
    public bool IsUnlocked()
    {
        return mIsUnlocked || GameDebug.IsUnlockAll();
    }
    public void SetNew( bool iIs )
    {
        mIsNew = iIs;
    }
    public bool IsNew()
    {
        return mIsNew;
    }
}
