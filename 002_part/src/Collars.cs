/*
 * Singleton that holds the collar table imported from XML into List, with an ID lookup map built
 * once in Initialize. Per-ID strings and assets are derived from the ID through three-digit
 * zero-padded keys, so they need no instance and Collar calls them statically.
 */
using UnityEngine;
using System;


public class Collars : EL_XMLImportSingleton<Collars>
{
	//================================================================================
	// 定数.
	//================================================================================
	private const string					NAME_FORMAT				= "Collar_Name_{0:000}";
	private const string					DESCRIPTION_FORMAT		= "Collar_Description_{0:000}";
	private const string					RESOURCE_PATH_FORMAT	= "Collars/Collar_{0:000}";

	
	//================================================================================
	// const member variable.
	//================================================================================
	public Collar[]							List;


	//================================================================================
	// 非const関数変数.
	//================================================================================
	private EL_IDMap<int, Collar>			mCollarMap;


	//================================================================================
	// アクセッサ.
	//================================================================================
	public Collar[] GetCollars()
	{
		return	this.List;
	}

	public Collar GetCollar( int iCollarID )
	{
		// Returns null rather than throwing for an ID absent from the map, and the map exists only
		// after Initialize has run.
		return	this.mCollarMap.ContainsKey( iCollarID ) ? this.mCollarMap[iCollarID] : null;
	}

	public static string GetName( int iID )
	{
		// ID 7 gives the key "Collar_Name_007". IDs of 1000 or more print all their digits, so
		// 1234 gives "Collar_Name_1234".
		return	GameStrings.GetString( string.Format( NAME_FORMAT, iID ) );
	}

	public static string GetDescription( int iID )
	{
		return	GameStrings.GetString( string.Format( DESCRIPTION_FORMAT, iID ) );
	}

	public static T_TYPE GetResource<T_TYPE>( int iID )
		where	T_TYPE		: UnityEngine.Object
    {
        // Resources.Load returns null when no asset exists at the path, and the as cast also
        // yields null when the asset is not a T_TYPE. ID 7 loads from "Collars/Collar_007".
        return  Resources.Load( GetResourcePath( iID ), typeof( T_TYPE ) ) as T_TYPE;
    }

    public static string GetResourcePath( int iID )
    {
        return  string.Format( RESOURCE_PATH_FORMAT, iID );
    }


	//=====================================
	// EL_XMLImportSingleton オーバーライド.
	//=====================================
	protected override void	Initialize()
	{
		this.mCollarMap	= new EL_IDMap<int, Collar>( this.List, 0 );
	}
}
