/*
 * Turns touch drags into a two-axis scroll offset that keeps gliding after release and is pulled
 * back into a set range. While a touch that began inside ScrollArea (or anywhere when no area is
 * set) moves, each frame's finger delta becomes the velocity and is pushed into an eight-slot ring
 * of samples. On release the velocity becomes the average of that ring, so a flick carries on
 * smoothly. Every frame the velocity is added to mScroll and then damped. Once no touch is being
 * sampled, the scroll is pulled back toward the range given by the min and max setters.
 */
using UnityEngine;

public class UI_Scroll : MonoBehaviour
{
    private const int SAMPLING_FRAME = 8;

    public UI_Area ScrollArea;
    public float ScrollRate = 1.0f;
    public float DecayRate = 0.9f;
    public float BackRate = 0.2f;

    private bool mEnabled;
    private Vector2 mPosition;
    private Vector2 mVelocity;
    private bool mIsSampling;
    private Vector2[] mSamples;
    private int mSampleIndex;
    private Vector2 mScroll;
    private Vector2 mScrollMin;
    private Vector2 mScrollMax;

    public void SetEnabled(bool iEnabled)
    {
        this.mEnabled = iEnabled;
    }

    public bool IsEnabled()
    {
        return this.mEnabled;
    }

    public bool IsSampling()
    {
        return this.mIsSampling;
    }

    public Vector2 GetVelocity()
    {
        return this.mVelocity;
    }

    public void SetScroll(Vector2 iScroll)
    {
        this.mScroll = iScroll;
    }

    public Vector2 GetScroll()
    {
        return this.mScroll;
    }

    public void SetScrollMin(Vector2 iScroll)
    {
        this.mScrollMin = iScroll;
    }

    public Vector2 GetScrollMin()
    {
        return this.mScrollMin;
    }

    public void SetScrollMax(Vector2 iScroll)
    {
        this.mScrollMax = iScroll;
    }

    public Vector2 GetScrollMax()
    {
        return this.mScrollMax;
    }

    /// <summary>
    /// Clears momentum and the release samples but leaves sampling on, so a finger still down keeps
    /// driving the scroll.
    /// </summary>
    public void Stop()
    {
        this.mVelocity = Vector2.zero;

        this.InitializeSamples();
    }

    protected virtual void Awake()
    {
        this.mEnabled = true;
        this.mPosition = Vector2.zero;
        this.mVelocity = Vector2.zero;
        this.mIsSampling = false;
        this.mSamples = new Vector2[SAMPLING_FRAME];
        this.mSampleIndex = 0;
        this.mScroll = Vector2.zero;
        this.mScrollMin = Vector2.zero;
        this.mScrollMax = Vector2.zero;

        this.InitializeSamples();
    }

    protected virtual void Update()
    {
        this.UpdateScroll();
    }

    protected void UpdateScroll()
    {
        EL_InputManager inputManager = EL_Singleton<EL_InputManager>.GetInstance();
        EL_InputManager.Touch touch = new EL_InputManager.Touch();
        if (this.mEnabled && inputManager.GetTouch(out touch))
        {
            if (touch.Phase == TouchPhase.Began)
            {
                if (this.ScrollArea == null || this.ScrollArea.IsArea(touch.Position))
                {
                    this.mIsSampling = true;
                    this.mPosition = touch.Position;
                    this.InitializeSamples();
                }
            }
            else if (touch.Phase == TouchPhase.Ended)
            {
                // Ended does not clear mIsSampling; that happens on the next frame with no touch,
                // so the pull-back starts one frame after release.
                this.mVelocity = this.GetSamplesVelocity();
                this.InitializeSamples();
            }
            else if (this.mIsSampling)
            {
                this.mVelocity = (touch.Position - this.mPosition) * this.ScrollRate;
                // The y delta is negated, so a drag toward larger screen y lowers mScroll.y.
                this.mVelocity.y *= -1.0f;
                this.mPosition = touch.Position;
                this.AddSample(this.mVelocity);
            }
        }
        else
        {
            this.mIsSampling = false;
        }

        this.mScroll += this.mVelocity;
        // The damping is geometric: with DecayRate 0.9, a velocity of 10 adds 10, then 9, then 8.1
        // and so on, for a total approaching 100.
        this.mVelocity *= this.DecayRate;

        if (!this.mIsSampling)
        {
            Vector2 scroll_offset = Vector2.zero;
            // The allowed range is stored negated, so each axis must stay within -max..-min.
            // Outside it, a BackRate share of the gap is closed each frame; for example min.y 0,
            // scroll.y 20 and BackRate 0.2 give 16, then 12.8.
            if (this.mScroll.x > -this.mScrollMin.x) scroll_offset.x = -this.mScrollMin.x - this.mScroll.x;
            if (this.mScroll.x < -this.mScrollMax.x) scroll_offset.x = -this.mScrollMax.x - this.mScroll.x;
            if (this.mScroll.y > -this.mScrollMin.y) scroll_offset.y = -this.mScrollMin.y - this.mScroll.y;
            if (this.mScroll.y < -this.mScrollMax.y) scroll_offset.y = -this.mScrollMax.y - this.mScroll.y;
            this.mScroll += scroll_offset * this.BackRate;
        }
    }

    private void InitializeSamples()
    {
        this.mSampleIndex = 0;

        // Writing eight zeros wraps the index back to 0, so a short drag is averaged against
        // zeros.
        for (int i = 0; i < SAMPLING_FRAME; i++)
        {
            this.AddSample(Vector2.zero);
        }
    }

    private void AddSample(Vector2 iSample)
    {
        this.mSamples[this.mSampleIndex] = iSample;
        // The index wraps from 7 to 0, so the oldest sample is overwritten.
        this.mSampleIndex = ++this.mSampleIndex % SAMPLING_FRAME;
    }

    private Vector2 GetSamplesVelocity()
    {
        Vector2 velocity = Vector2.zero;
        for (int i = 0; i < SAMPLING_FRAME; i++)
        {
            velocity += this.mSamples[i];
        }
        // Divides by all eight slots, so three moves of 8 units each give a release velocity of 3.
        velocity /= SAMPLING_FRAME;
        return velocity;
    }
}
