/*
 * Holds the imported trick list and indexes it by ID once Initialize runs. It picks a trick for a
 * given jump angle and builds the feedback UI key names from an ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class AirTricks : EL_XMLImportSingleton<AirTricks>
{
    public AirTrick[]   List;

    public AirTrick[] GetAirTricks()
    {
        return List;
    }
    public AirTrick GetAirTrick( int iID )
    {
        // スクリプト側からの要求
        if( mAirTrickMap.ContainsKey( iID ) )
            return mAirTrickMap[ iID ];
        else
            return null;
    }
    /// <summary>
    /// Scans from the end and returns the last entry whose Angle is at most iAngle, so List must be
    /// in ascending Angle order; with angles 0, 180 and 360, an angle of 200 gives the 180 entry,
    /// and anything below the first angle gives null.
    /// </summary>
    public AirTrick GetAirTrickFromAngle( float iAngle )
    {
        for( int ii = List.Length-1 ; ii >= 0 ; ii-- )
        {
            if( iAngle >= List[ ii ].Angle )
                return List[ ii ];
        }
        return null;
    }
    public static string GetBaseUIName( int iID )
    {
        return string.Format( UI_BASE_FORMAT , iID );
    }
    public static string GetShineUIName( int iID )
    {
        // IDs under 10 share one unnumbered key and 12 gives UI_AirTrickFeedBackShine12, while
        // base names always pad, so 3 gives UI_AirTrickFeedBack03.
        return ( iID < 10 )? UI_SHINE : string.Format( UI_SHINE_FORMAT , iID );
    }

    private const string UI_BASE_FORMAT = "UI_AirTrickFeedBack{0:00}";
    private const string UI_SHINE = "UI_AirTrickFeedBackShine";
    private const string UI_SHINE_FORMAT = "UI_AirTrickFeedBackShine{0:00}";
    

    protected override void Initialize() 
    {
        mAirTrickMap       = new EL_IDMap<int , AirTrick>( List, 0 );
    }
    // key: ディクショナリにガベコれないように実体を保持する
    private static EL_IDMap<int, AirTrick> mAirTrickMap;
}
