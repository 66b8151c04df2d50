/*
 * Lays out a row of paging dots centred on this transform and lights the one for the current page.
 * SetUp destroys any previous dots before building new ones.
 */
using UnityEngine;

public class UI_PagingDots : MonoBehaviour {
	public float DotSpan;
	
	private UI_Switch[] mDots;
	private int mIndex;
	
	public void SetUp (int iCount)
	{
		if (this.mDots != null)
		{
			foreach (UI_Switch tSwitch in this.mDots)
			{
				if (tSwitch != null)
				{
					Destroy(tSwitch.gameObject);
				}
			}
		}
		
		this.mDots = null;
		this.mIndex = -1;
		
		// A count of zero leaves mDots null, so SetIndex does nothing.
		if (iCount == 0) { return; }
		this.mDots = new UI_Switch[iCount];
		
		// The dots are centred around zero: DotSpan 20 and three dots place them at -20, 0 and 20.
		float tPosition = -(this.DotSpan * (iCount - 1) * 0.5f);
		for (int i = 0; i < iCount; i++)
		{
			this.mDots[i] = UI_Manager.CreateUI<UI_Switch>(this.transform, "UI_HelpDot");
			this.mDots[i].transform.localPosition = Vector3.right * (tPosition + this.DotSpan * i); ;
		}
		
		this.SetIndex(this.mIndex++);
	}
	
	public void SetIndex (int iIndex)
	{
		if (this.mDots == null) { return; }
		// Repeating the current index is ignored. An index outside the dot range hides every dot
		// instead of lighting one.
		if (iIndex == this.mIndex) { return; }
		this.mIndex = iIndex;
		
		if (this.mIndex < 0 || this.mIndex >= this.mDots.Length)
		{
			for (int i = 0; i < this.mDots.Length; i++)
			{
				this.mDots[i].gameObject.SetActive(false);
			}
		}
		else
		{
			for (int i = 0; i < this.mDots.Length; i++)
			{
				this.mDots[i].gameObject.SetActive(true);
				this.mDots[i].SetValue(i == this.mIndex);
			}
		}
	}
	
	private void Awake ()
	{
		this.mDots = null;
		this.mIndex = -1;
	}
}
