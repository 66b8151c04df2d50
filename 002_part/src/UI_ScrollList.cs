/*
 * Lays out child items along a scroll driven by UI_Scroll. Each item receives the current scroll
 * plus its index times the item size plus gap, and sets its own look from that. Layout is redone
 * only when the scroll, the item list or the arrow setting changes. It can derive the scroll limit
 * from the item count, and it shows each edge arrow only while more content lies that way.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_ScrollList : UI_Scroll
{
    public Vector2 RenderSeconds;
    public Vector2 SizeSeconds;
    public Vector2 SpanSeconds;
    public bool AutoCalculateScrollMax = true;
    public GameObject ArrowLeft;
    public GameObject ArrowRight;
    public GameObject ArrowUp;
    public GameObject ArrowDown;

    private List<UI_ScrollListItem> mItems;
    private Vector2 mPreviousScroll;
    private bool mIsRenderArrows;

    public void ClearItems(bool iIsDestroy)
    {
        // With false, items are only forgotten and stay children of this object.
        if (iIsDestroy)
        {
            foreach (UI_ScrollListItem item in this.mItems)
            {
                GameObject.Destroy(item.gameObject);
            }
        }

        this.mItems.Clear();
    }

    public void AddItem(UI_ScrollListItem iItem)
    {
        // Assigning transform.parent keeps the world scale and so changes localScale, so the
        // item's own local scale is saved here and restored afterwards.
        Vector3 localScale = iItem.transform.localScale;

        iItem.transform.parent = this.transform;
        iItem.transform.localPosition = Vector3.zero;
        iItem.transform.localRotation = Quaternion.identity;
        iItem.transform.localScale = localScale;

        this.mItems.Add(iItem);

        this.UpdateItems();
    }

    public void RemoveItem(UI_ScrollListItem iItem)
    {
        this.mItems.Remove(iItem);

        this.UpdateItems();
    }

    public int GetItemCount()
    {
        return this.mItems.Count;
    }

    public IEnumerable<UI_ScrollListItem> GetItems()
    {
        return this.mItems;
    }

    public UI_ScrollListItem GetItem(int aIndex)
    {
        return this.mItems[aIndex];
    }

    public void SetRenderArrows(bool iIs)
    {
        // An unchanged setting returns early and skips the relayout.
        if (iIs && this.mIsRenderArrows)
        {
            return;
        }
        else if (!iIs && !this.mIsRenderArrows)
        {
            return;
        }

        this.mIsRenderArrows = iIs;
        this.UpdateItems();
    }

    protected override void Awake()
    {
        base.Awake();

        this.mItems = new List<UI_ScrollListItem>();
        this.mPreviousScroll = Vector2.zero;
        this.mIsRenderArrows = true;
    }

    protected override void Update()
    {
        base.Update();

        this.UpdateScrollItems();
    }

    protected void UpdateScrollItems()
    {
        Vector2 scroll = -this.GetScroll();
        // mPreviousScroll holds the negated scroll, so it is compared against the same negation.
        if (scroll != this.mPreviousScroll)
        {
            this.UpdateItems();
            this.mPreviousScroll = scroll;
        }
    }

    private void UpdateItems()
    {
        Vector2 scroll = this.GetScroll();
        Vector2 offset = this.SizeSeconds + this.SpanSeconds;

        foreach (UI_ScrollListItem item in this.mItems)
        {
            item.OnScroll(scroll);
            // Item k receives scroll + k × (SizeSeconds + SpanSeconds).
            scroll += offset;
        }

        if (this.AutoCalculateScrollMax)
        {
            // The limit is the total length without the trailing gap, minus the visible part when
            // an area is set, and never below 0. For example, size y 100, span y 20 and five items
            // give 5×120−20 = 580; with RenderSeconds.y 300 the max is 280.
            Vector2 scroll_max = offset * this.GetItemCount() - this.SpanSeconds;
            if (this.ScrollArea != null)
            {
                scroll_max.x = Mathf.Max(scroll_max.x - this.RenderSeconds.x, 0.0f);
                scroll_max.y = Mathf.Max(scroll_max.y - this.RenderSeconds.y, 0.0f);
            }
            this.SetScrollMax(scroll_max);
        }

        // The negated scroll is the distance into the list, so it compares directly with the min
        // and max.
        scroll = -this.GetScroll();

        if (this.ArrowLeft != null)
        {
            this.SetArrowRendererEnabled(this.ArrowLeft, scroll.x > this.GetScrollMin().x);
        }

        if (this.ArrowRight != null)
        {
            this.SetArrowRendererEnabled(this.ArrowRight, scroll.x < this.GetScrollMax().x);
        }

        if (this.ArrowUp != null)
        {
            this.SetArrowRendererEnabled(this.ArrowUp, scroll.y > this.GetScrollMin().y);
        }

        if (this.ArrowDown != null)
        {
            this.SetArrowRendererEnabled(this.ArrowDown, scroll.y < this.GetScrollMax().y);
        }
    }

    private void SetArrowRendererEnabled(GameObject iArrow, bool iIsRender)
    {
        // An arrow renders only while SetRenderArrows allows arrows and content remains in its
        // direction.
        bool is_render = this.mIsRenderArrows && iIsRender;
        foreach (Renderer renderer in iArrow.GetComponentsInChildren<Renderer>())
        {
            renderer.enabled = is_render;
        }
    }
}
