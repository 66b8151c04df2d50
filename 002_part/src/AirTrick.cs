/*
 * Holds one trick's ID, trigger angle, points and coins; its UI key names are built by AirTricks
 * from the ID.
 */
using UnityEngine;

[System.Serializable]
public class AirTrick : EL_IDMapValue<int>
{
    public int      ID;
    public float    Angle;
    public int      Point;
    public int      Coin;

    public int GetID()
    {
        return ID;
    }
    public string GetBaseUIName()
    {
        return AirTricks.GetBaseUIName( ID );
    }
    public string GetShineUIName()
    {
        return AirTricks.GetShineUIName( ID );
    }
}
