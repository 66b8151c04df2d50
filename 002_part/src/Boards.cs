/*
 * Holds the imported board list and indexes it by ID in Initialize. It turns a board ID into
 * zero-padded string-table keys and a Resources path, so ID 7 gives Board_Name_007.
 */
using UnityEngine;
using System.Collections.Generic;

public class Boards : EL_XMLImportSingleton<Boards>
{
    private const string NAME_FORMAT = "Board_Name_{0:000}";
    private const string DESCRIPTION_FORMAT = "Board_Description_{0:000}";
    private const string RESOURCE_PATH_FORMAT = "Boards/Board_{0:000}";

    public Board[]  List;

    public Board[] GetBoards()
    {
        return List;
    }
    /// <summary>
    /// Needs Initialize to have built the static map first; an unknown ID returns null rather than
    /// throwing.
    /// </summary>
    public Board GetBoard( int iBoardID )
    {
        // スクリプト側からの要求
        if( mBoardMap.ContainsKey( iBoardID ) )
            return mBoardMap[ iBoardID ];
        else
            return null;
    }
    public static string GetName( int iID )
    {
        return GameStrings.GetString( string.Format( NAME_FORMAT , iID ) );
    }
    public static string GetDescription( int iID )
    {
        return GameStrings.GetString( string.Format( DESCRIPTION_FORMAT , iID ) );
    }
    /// <summary>
    /// Loads Boards/Board_007 for ID 7; Resources.Load gives null when nothing is at that path, and
    /// the as cast gives null when the asset is not a T_TYPE.
    /// </summary>
    public static T_TYPE GetResource<T_TYPE>( int iID ) where T_TYPE : UnityEngine.Object
    {
        return Resources.Load( GetResourcePath( iID ) , typeof( T_TYPE ) ) as T_TYPE;
    }
    public static string GetResourcePath( int iID )
    {
        return string.Format( RESOURCE_PATH_FORMAT , iID );
    }

    protected override void Initialize() 
    {
        mBoardMap   = new EL_IDMap<int , Board>( List, 0 );
    }
    // key: ディクショナリにガベコれないように実体を保持する
    private static EL_IDMap<int, Board> mBoardMap;
}
