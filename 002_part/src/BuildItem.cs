/*
 * Wraps boards, wears and collars behind one shop-style interface, so UI code can show, price, own
 * and equip any of them the same way. The Create overloads pick the subclass by argument type.
 * Each subclass reads ID and price from the wrapped object, maps ownership onto its unlocked flag,
 * and equips by handing the object to the local player. The base-class defaults describe an item
 * that can be neither owned nor equipped.
 */
using UnityEngine;

public abstract class BuildItem
{
    public abstract int GetID();
    public abstract string GetName();
    public abstract int  GetPrice();
    public abstract UI_ResourceType GetSmallIconType();
    public abstract UI_ResourceType GetLargeIconType();

    public static BuildItem Create( Board iBoard )
    {
        return new BuildItem_Board( iBoard );
    }
    public static BuildItem Create( Wear iWear )
    {
        return new BuildItem_Wear( iWear );
    }
    public static BuildItem Create( Collar iCollar )
    {
        return new BuildItem_Collar( iCollar );
    }

    public virtual bool IsEquipped()    
    {
        return false;
    }
    public virtual void Equipped()      
    {
        ;
    }
    public virtual int GetPossessCount()
    {
        return 0;
    }
    public virtual void AddPossessCount( int iCount )
    {
        ;
    }
    /// <summary>
    /// Ownership is all-or-nothing, so a count of 1 is the ceiling; with the base count of 0 this
    /// is false, and for any unlocked item it is true.
    /// </summary>
    public virtual bool IsPossessMax()
    {
        return ( GetPossessCount() == 1 );
    }
}

public class BuildItem_Board : BuildItem
{
    public BuildItem_Board( Board iBoard )
    {
        mBoard  = iBoard;
    }
    public override int GetID()
    {
        return mBoard.ID;
    }
    public override string GetName()
    {
        return Boards.GetName( GetID() );
    }
    public override int GetPrice()
    {
        return mBoard.Price;
    }
    public override UI_ResourceType GetSmallIconType()
    {
        return UI_ResourceType.BOARD_ICON;
    }
    public override UI_ResourceType GetLargeIconType()
    {
        return UI_ResourceType.BOARD_LARGE_ICON;
    }
    /// <summary>
    /// Equipped means the local player's current board ID equals this one; the wear and collar
    /// versions do the same with their own IDs.
    /// </summary>
    public override bool IsEquipped()
    {
        return ( Player.GetMyself().GetBoardID() == GetID() );
    }
    public override void Equipped()
    {
        Player.GetMyself().SetBoard( mBoard );
    }
    public override int GetPossessCount()
    {
        // Goes through IsUnlocked, so with the debug unlock-all switch on, every board reports a
        // count of 1.
        return mBoard.IsUnlocked()? 1 : 0;
    }
    /// <summary>
    /// Not additive: any positive count unlocks, while zero or a negative count locks again, so
    /// AddPossessCount(1) then AddPossessCount(0) leaves the board locked.
    /// </summary>
    public override void AddPossessCount( int iCount )
    {
        mBoard.SetUnlocked( iCount > 0 );
    }

    private Board   mBoard;
}

public class BuildItem_Wear : BuildItem
{
    public BuildItem_Wear( Wear iWear )
    {
        mWear  = iWear;
    }
    public override int GetID()
    {
        return mWear.ID;
    }
    public override string GetName()
    {
        return Wears.GetName( GetID() );
    }
    public override int GetPrice()
    {
        return mWear.Price;
    }
    public override UI_ResourceType GetSmallIconType()
    {
        return UI_ResourceType.WEAR_ICON;
    }
    public override UI_ResourceType GetLargeIconType()
    {
        return UI_ResourceType.WEAR_LARGE_ICON;
    }
    public override bool IsEquipped()
    {
        return ( Player.GetMyself().GetWearID() == GetID() );
    }
    public override void Equipped()
    {
        Player.GetMyself().SetWear( mWear );
    }
    public override int GetPossessCount()
    {
        return mWear.IsUnlocked()? 1 : 0;
    }
    /// <summary>
    /// Same rule as the board version: a positive count unlocks and anything else locks.
    /// </summary>
    public override void AddPossessCount( int iCount )
    {
        mWear.SetUnlocked( iCount > 0 );
    }

    private Wear   mWear;
}

public class BuildItem_Collar : BuildItem
{
    public BuildItem_Collar( Collar iCollar )
    {
        mCollar  = iCollar;
    }
    public override int GetID()
    {
        return mCollar.ID;
    }
    public override string GetName()
    {
        return Collars.GetName( GetID() );
    }
    public override int GetPrice()
    {
        return mCollar.Price;
    }
    public override UI_ResourceType GetSmallIconType()
    {
        return UI_ResourceType.COLLAR_ICON;
    }
    public override UI_ResourceType GetLargeIconType()
    {
        return UI_ResourceType.COLLAR_LARGE_ICON;
    }
    public override bool IsEquipped()
    {
        return ( Player.GetMyself().GetCollarID() == GetID() );
    }
    public override void Equipped()
    {
        Player.GetMyself().SetCollar( mCollar );
    }
    public override int GetPossessCount()
    {
        return mCollar.IsUnlocked()? 1 : 0;
    }
    public override void AddPossessCount( int iCount )
    {
        mCollar.SetUnlocked( iCount > 0 );
    }

    private Collar   mCollar;
}
