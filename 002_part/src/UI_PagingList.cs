/*
 * Turns the scroll list into a paged list along one axis. While a touch is held or the list is
 * coasting fast enough, the current page follows the scroll position. Once it is released, a fast
 * enough swipe moves one page from where the touch began, and the list then eases toward that
 * page. Scroll and velocity are stored negated, so positive values mean moving forward through the
 * pages.
 */
using UnityEngine;

public class UI_PagingList : UI_ScrollList {
	public bool    IsVertical;
	public Vector2 AutoSlipVelocity;
	public Vector2 AutoSwapVelocity;
	
	private int     mCurrentPage;
	private int     mTapStartPage;
	private Vector2 mLastVelocity;
	
	public void SetCurrentPage (int iPage)
	{
		this.mCurrentPage = iPage;
		// Clearing the stored velocity means the next frame's swap check starts from zero instead
		// of from an earlier fling.
		this.mLastVelocity = Vector2.zero;
	}
	
	public int GetCurrentPage ()
	{
		return this.mCurrentPage;
	}
	
	protected override void Awake ()
	{
		base.Awake();
		
		this.mCurrentPage = this.CalculateCurrentPage();
		this.mTapStartPage = -1;
		this.mLastVelocity = Vector2.zero;
	}
	
	protected override void Update ()
	{
		EL_InputManager.Touch tTouch = default(EL_InputManager.Touch);
		float tAutoSlipVelocity = this.IsVertical ? this.AutoSlipVelocity.y : this.AutoSlipVelocity.x;
		float tAutoSwapVelocity = this.IsVertical ? this.AutoSwapVelocity.y : this.AutoSwapVelocity.x;
		float tVelocity         = this.IsVertical ? this.mLastVelocity.y    : this.mLastVelocity.x;
		float tSizeSeconds      = this.IsVertical ? this.SizeSeconds.y      : this.SizeSeconds.x;
		float tSpanSeconds      = this.IsVertical ? this.SpanSeconds.y      : this.SpanSeconds.x;
		float tScroll           = this.IsVertical ? -this.GetScroll().y     : -this.GetScroll().x;
		float tScrollMax        = this.IsVertical ? this.GetScrollMax().y   : this.GetScrollMax().x;
		// Coasting counts as dragging only while AutoSlipVelocity is nonzero and the speed along
		// the axis reaches the slip threshold.
		if (this.IsEnabled()
			&& (EL_Singleton<EL_InputManager>.GetInstance().GetTouch(out tTouch)
			 || (this.AutoSlipVelocity != Vector2.zero && Mathf.Abs(tVelocity) >= tAutoSlipVelocity)))
		{
			// The page at the start of the drag is recorded once, so a swipe moves at most one
			// page from it.
			if (this.mTapStartPage == -1) { this.mTapStartPage = this.GetCurrentPage(); }
			this.mCurrentPage = this.CalculateCurrentPage();
		}
		else
		{
			// The swap is clamped to the first page and the last item.
			if (tVelocity <= -tAutoSwapVelocity) { this.mCurrentPage = Mathf.Max(this.mTapStartPage - 1, 0); }
			else if (tVelocity >= tAutoSwapVelocity)  { this.mCurrentPage = Mathf.Min(this.mTapStartPage + 1, this.GetItemCount() - 1); }
			
			this.Stop();
			
			this.mTapStartPage = -1;
			
			// The target is the page's offset clamped to the scroll maximum: with size 100 and
			// span 10, page 2 targets 220.
			float tScrollToMax     = Mathf.Min((tSizeSeconds + tSpanSeconds) * this.mCurrentPage, tScrollMax);
			float tScrollDistance  = tScrollToMax - tScroll;
			if (tScrollDistance > 0)
			{
				// Each frame moves BackRate of the remaining distance, at least 0.5, without
				// overshooting. With BackRate 0.2, going from 200 toward 220 gives 204.
				tScroll = Mathf.Min(tScroll + Mathf.Max(tScrollDistance * this.BackRate, 0.5f), tScrollToMax);
			}
			else
			{
				// When already at the target, the -0.5 step is clamped back to the target, so the
				// scroll stays put.
				tScroll = Mathf.Max(tScroll + Mathf.Min(tScrollDistance * this.BackRate, -0.5f), tScrollToMax);
			}
			this.SetScroll(new Vector2(this.IsVertical ? 0 : -tScroll, this.IsVertical ? -tScroll : 0));
		}
		
		base.Update();
		
		// Velocity is read after base.Update so the next frame's checks use this frame's motion.
		this.mLastVelocity = -this.GetVelocity();
	}
	
	private int CalculateCurrentPage ()
	{
		float tSizeSeconds = this.SizeSeconds.x;
		float tSpanSeconds = this.SpanSeconds.x;
		if (this.IsVertical)
		{
			tSizeSeconds = this.SizeSeconds.y;
			tSpanSeconds = this.SpanSeconds.y;
		}
		
		Vector2 tScroll = -this.GetScroll();
		int tCurrentPage = 0;
		// Page boundaries lie halfway between pages: with size 100 and span 10, the boundaries are
		// 55, 165 and so on, so a scroll of 60 gives page 1.
		float tCurrentScrollRange = (tSizeSeconds + tSpanSeconds) * 0.5f;
		// The result is capped at the last item, and an empty list gives page 0.
		for (; tCurrentPage < this.GetItemCount() - 1; tCurrentPage++)
		{
			if ((this.IsVertical ? tScroll.y : tScroll.x) < tCurrentScrollRange) { break; }
			tCurrentScrollRange += (tSizeSeconds + tSpanSeconds);
		}
		return tCurrentPage;
	}
}
