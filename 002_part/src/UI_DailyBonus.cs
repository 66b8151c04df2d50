/*
 * Shows one day of the daily bonus calendar. It picks the background, highlight, already-received
 * mark and treasure box state by comparing the bonus ID with the next payable index. Open starts a
 * coroutine that waits for the treasure box animation and returns it so the caller can yield on
 * it.
 */
using UnityEngine;
using System.Collections;

public class UI_DailyBonus : GARRILIX_ButtonGroup {
	public UI_Resource Day;
	public UI_Resource Background;
	public UI_TreasureBox TreasureBox;
	public GameObject Selected;
	public UI_Resource AlreadyGet;
	
	private GameObject mActive;
	
	public DailyBonus GetDailyBonus ()
	{
		return base.GetParameter<DailyBonus>();
	}
	
	public void SetDailyBonus (DailyBonus iBonus)
	{
		base.SetParameter<DailyBonus>(iBonus);
		base.SetUp();
		
		this.Day.SetResource(iBonus.ID);
		
		// The bonus whose ID is this index plus one is the one to receive next. With index 2, ID 3
		// is highlighted, IDs 1 and 2 use the box ID plus 100, get the already-received mark and
		// are shown open, and ID 4 and later look plain.
		int tNextIndex = Singleton<DailyBonuses>.GetInstance().GetPayableBonusIndex();
		if (iBonus.ID == tNextIndex + 1)
		{
			this.Background.SetResource(iBonus.TreasureBoxID);
			this.TreasureBox.Treasure.Type = UI_ResourceType.PRODUCT_ICON;
			this.TreasureBox.Treasure.SetResource(iBonus.TreasureID);
			this.Selected.SetActive(true);
		}
		else
		{
			int tTBoxID = iBonus.TreasureBoxID;
			if (iBonus.ID < tNextIndex + 1)
			{
				tTBoxID += 100;
				this.AlreadyGet.Type = UI_ResourceType.DAILY_ALREADY_GET;
				this.AlreadyGet.SetResource(iBonus.TreasureBoxID);
			}
			this.Background.SetResource(tTBoxID);
			this.TreasureBox.Treasure.Type = UI_ResourceType.PRODUCT_ICON;
			this.TreasureBox.Treasure.SetResource(iBonus.TreasureID);
			this.Selected.SetActive(false);
		}
		// SetUp runs before Open(true) so received boxes are reset first and then shown already
		// open.
		this.TreasureBox.SetUp();
		if (iBonus.ID < tNextIndex + 1)
		{
			this.TreasureBox.Open(true);
		}
	}
	
	public YieldInstruction Open ()
	{
		// A day with no bonus set returns null, so callers get nothing to yield on.
		if (this.GetDailyBonus() == null) { return null; }
		Destroy(this.mActive);
		this.mActive = null;
		
		return base.StartCoroutine(this.OpenTreasureBox());
	}
	
	protected override void Awake ()
	{
		base.Awake();
		this.mActive = null;
	}
	
	private IEnumerator OpenTreasureBox ()
	{
		yield return this.TreasureBox.OpenAndWait();
		
		
		
		yield break;
	}
}
