/*
 * Tracks whether a daily bonus is due and which table entry comes next. Each frame, Update
 * compares today's date with the last recorded date. After one day it tops up the payable count,
 * after a longer gap it resets both the count and the index, and then it saves. BootDailyBonusMenu
 * opens the menu only while something is payable, and PayDailyBonus grants the entry, consumes the
 * count and advances the index.
 */
using UnityEngine;
using System;


[RequireComponent( typeof( DailyBonusTable ) )]
public class DailyBonuses : XMLImportSingleton<DailyBonuses>
{
	//================================================================================
	// 定数(readonly).
	//================================================================================
	private const int			BONUS_COUNT_MAX				= 1;

	private const string		BONUS_MENU_NAME				= "Menu_DailyBonus";
	private const string		DAY_STRING_ID				= "DailyBonus_Day_Format";
	private const string		CONTENTS_STRING_ID			= "DailyBonus_Contents_Format";

	
	//================================================================================
	// const member variable.
	//================================================================================
	public DailyBonus[]			List;


	//================================================================================
	// 非const関数変数.
	//================================================================================
	private EL_IDMap<int, DailyBonus>		mBonusMap;
	
	private DateTime						mLastBonusDate;
	/// <summary>
	/// Number of bonuses waiting to be paid, kept between 0 and BONUS_COUNT_MAX, which is 1, so
	/// missed days never stack up.
	/// </summary>
	private int								mPayableBonusCount;
	/// <summary>
	/// Zero-based position in List. The entry paid is the one whose ID is index + 1, so index 0
	/// pays ID 1.
	/// </summary>
	private int								mPayableBonusIndex;


	//================================================================================
	// アクセッサ.
	//================================================================================
	public DailyBonus[] GetDailyBonuses()
	{
		return	List;
	}

	public DailyBonus GetDailyBonus( int iID )
	{
		return	this.mBonusMap.ContainsKey( iID ) ? this.mBonusMap[iID] : null;
	}

	public void SetLastBonusDate( DateTime iDate )
	{
		this.mLastBonusDate	= iDate;
	}

	public DateTime GetLastBonusDate()
	{
		return	this.mLastBonusDate;
	}

	public void SetPayableBonusCount( int iCount )
	{
		this.mPayableBonusCount	= Mathf.Clamp( iCount, 0, BONUS_COUNT_MAX );
	}

	public int GetPayableBonusCount()
	{
		return	this.mPayableBonusCount;
	}

	public void SetPayableBonusIndex( int iIndex )
	{
		this.mPayableBonusIndex	= Mathf.Clamp( iIndex, 0, this.List.Length - 1 );
	}

	public int GetPayableBonusIndex()
	{
		return	this.mPayableBonusIndex;
	}

	public bool BootDailyBonusMenu( GameObject iCaller )
	{
		if( this.GetPayableBonusCount() <= 0 )
		{
			return	false;
		}

		return	UI_Manager.BootMenu( iCaller, BONUS_MENU_NAME );
	}

	public DailyBonus PayDailyBonus()
	{
		DailyBonus		bonus	= this.GetDailyBonus( this.GetPayableBonusIndex() + 1 );
		if( bonus != null )
		{
			foreach( DailyBonus.Bonus setting in bonus.Bonuses )
			{
				switch( setting.BonusType )
				{
				case BonusType.COIN:
					Player.GetMyself().AddCoin( setting.BonusCount );
					break;
				}
			}
		}

		// The count drops by one but not below zero, and the index steps on and wraps, so with 7
		// entries index 6 becomes 0. Both happen even when no entry with that ID exists.
		this.mPayableBonusCount	= Mathf.Max( this.mPayableBonusCount -= 1, 0 );
		this.mPayableBonusIndex	= ( this.mPayableBonusIndex += 1 ) % this.List.Length;
		
		return	bonus;
	}

	public static string GetName( int iID )
	{
		return	GameStrings.GetString( DAY_STRING_ID, iID );
	}

	public static string GetDescription( int iID )
	{
		return	GameStrings.GetString( CONTENTS_STRING_ID, iID );
	}


	//=====================================
	// XMLImportSingleton オーバーライド.
	//=====================================
	protected override void	Initialize()
	{
		this.mBonusMap			= new EL_IDMap<int, DailyBonus>( this.List, 0 );

		this.mLastBonusDate		= GetNowDate();
		this.mPayableBonusCount	= BONUS_COUNT_MAX;
		this.mPayableBonusIndex	= 0;
	}

	
	//=====================================
	// MonoBehaviour オーバーライド.
	//=====================================
	private void Update()
	{
		DateTime	now				= GetNowDate();
		// Both dates are truncated to midnight, so this counts calendar days: with the last date
		// on the 3rd, the 4th gives 1 and the 6th gives 3. A clock set backwards gives a negative
		// value and changes nothing.
		int			elapsedDays		= (int)( now - this.mLastBonusDate ).TotalDays;
		if( elapsedDays <= 0 )
		{
			return;
		}
		
		if( elapsedDays == 1 )
		{
			this.mPayableBonusCount		= Mathf.Min( this.mPayableBonusCount += 1, BONUS_COUNT_MAX );
		}
		else
		{
			this.mPayableBonusCount		= BONUS_COUNT_MAX;
			this.mPayableBonusIndex		= 0;
		}
		
		this.mLastBonusDate		= now;
		
		GameData.Save( false );
	}

	private static DateTime GetNowDate()
	{
		return	DateTime.Now.Date;
	}
}
