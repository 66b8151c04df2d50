/*
 * Shows an equipment list entry for the BuildItem given to SetUp. UpdateStatus refreshes the icon,
 * the equipped marker and the locked marker from that item's current state.
 */
using UnityEngine;

public class UI_EquipListItem : GARRILIX_ButtonGroup {
	public UI_Resource Icon;
	public GameObject Equip;
	public GameObject UnLock;
	
	private BuildItem mBuildItem;

	public void SetUp (BuildItem iBuildItem)
	{
		base.SetUp();
		
		this.mBuildItem = iBuildItem;
	}
	
	public BuildItem GetItem ()
	{
		return this.mBuildItem;
	}
	
	public void UpdateStatus ()
	{
		// With no item, the icon is cleared and both markers are hidden.
		if (this.mBuildItem == null)
		{
			this.Icon.ResetResource();
			this.UnLock.SetActive(false);
			this.Equip.SetActive(false);
			return;
		}
		
		// An item with a possess count of zero or less shows the locked marker.
		bool tIsCanMount = (this.mBuildItem.GetPossessCount() > 0);
		bool tIsEquipped = this.mBuildItem.IsEquipped();
		
		this.UnLock.SetActive(!tIsCanMount);
		this.Equip.SetActive(tIsEquipped);
		
		this.Icon.Type = this.mBuildItem.GetSmallIconType();
		this.Icon.SetResource(this.mBuildItem.GetID());
	}
	
	protected override void Awake ()
	{
		base.Awake();
		this.mBuildItem = null;
	}
}
