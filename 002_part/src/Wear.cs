/*
 * Holds one surf wear entry: its ID, price and acceleration, speed and turn values as serialized
 * data, plus unlocked and new flags kept at runtime. Name, description and asset are looked up
 * through Wears by ID.
 */
using UnityEngine;

[System.Serializable]
public class Wear : EL_IDMapValue<int>
{
    public int ID;
    public int Price;
    public float Acceleration;
    public float AccelerationRate;
    public float MaxSpeed;
    public float MaxSpeedRate;
    public float TurnSpeed;
    public float TurnSpeedRate;
    private bool mIsUnlocked;
    private bool mIsNew;

    public int GetID()
    {
        return ID;
    }

    public string GetName()
    {
        return Wears.GetName(ID);
    }

    public string GetDescription()
    {
        return Wears.GetDescription(ID);
    }

    public T_TYPE GetResource<T_TYPE>() where T_TYPE : Object
    {
        return Wears.GetResource<T_TYPE>(ID);
    }

    public void SetUnlocked(bool iIs)
    {
        mIsUnlocked = iIs;
    }

    public bool IsUnlocked()
    {
        // Also reports true whenever GameDebug.IsUnlockAll() does, whatever the stored flag.
        return mIsUnlocked || GameDebug.IsUnlockAll();
    }

    public void SetNew(bool iIs)
    {
        mIsNew = iIs;
    }

    public bool IsNew()
    {
        return mIsNew;
    }
}
