/*
 * Serializable record for one day's entry in the daily bonus table, holding its ID and the list of
 * rewards to grant, with name and description text fetched from DailyBonuses by ID.
 */
using UnityEngine;
using System;

[System.SerializableAttribute]
public class DailyBonus : EL_IDMapValue<int>
{
	//================================================================================
	// 内包クラス.
	//================================================================================
	[System.SerializableAttribute]
	public class Bonus
	{
		/// <summary>
		/// Kind of reward. Only COIN is granted by DailyBonuses.PayDailyBonus, which adds
		/// BonusCount coins, and other types are passed over.
		/// </summary>
		public BonusType		BonusType;
		public int				BonusID;
		public int				BonusCount;
	}

	
	//================================================================================
	// member variable.
	//================================================================================
	public int			ID;
	public int			TreasureID;
	public int			TreasureBoxID;
	public Bonus[]		Bonuses;

	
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
		return	DailyBonuses.GetName( this.ID );
	}

	public string GetDescription()
	{
		return	DailyBonuses.GetDescription( this.ID );
	}
}
