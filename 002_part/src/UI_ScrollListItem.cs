/*
 * Maps the scroll value it receives onto the time of its child's animation clip, which is held
 * frozen at speed 0, so the item's pose follows the scroll.
 */
using UnityEngine;

public class UI_ScrollListItem : MonoBehaviour
{
    public bool IsVirtical;
    public float ZeroSeconds;

    private Animation mAnimation;
    private AnimationState mState;

    public void OnScroll(Vector2 iScroll)
    {
        this.SetupAnimation();

        if (this.mState == null)
        {
            return;
        }

        float scroll = this.IsVirtical ? iScroll.y : iScroll.x;
        // Sixty scroll units equal one second of clip time, clamped to the clip. For example,
        // scroll −30 with ZeroSeconds 90 gives 1 s.
        float time = Mathf.Clamp((scroll + this.ZeroSeconds) / 60.0f, 0.0f, this.mState.length);
        if (time != this.mState.time)
        {
            this.mState.time = time;
            // Sample applies the pose at once rather than on the next animation update.
            this.mAnimation.Sample();
        }
    }

    private void Awake()
    {
        this.mAnimation = this.GetComponentInChildren<Animation>();
        this.mState = null;
    }

    private void SetupAnimation()
    {
        string name = this.mAnimation.clip.name;
        // Whenever the clip is not playing, it is restarted frozen and its state is fetched again.
        if (!this.mAnimation.IsPlaying(name))
        {
            this.mAnimation.Play(name);
            this.mState = this.mAnimation[name];
            this.mState.speed = 0.0f;
        }
    }
}
