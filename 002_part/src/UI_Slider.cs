/*
 * Keeps a 0–1 value shown by a gauge and places a knob at the gauge's filled end, and a horizontal
 * drag changes the value. The component's enabled flag serves as the sampling flag. Start turns it
 * off, StartSampling turns it on for one drag, and Update turns it off again when no touch is
 * present.
 */
using UnityEngine;

public class UI_Slider : MonoBehaviour
{
    public bool SetUpOnStart = false;
    public GARRILIX_Gauge Gauge;
    public Transform Slider;

    private float mValue;
    private Vector2 mSamplingPoint;
    private float mSamplingValue;

    public void SetUp()
    {
        // A full length of zero means the gauge is not set up yet, and the drag maths later
        // divides by this length.
        if (this.Gauge.GetLength(1.0f) == 0.0f)
        {
            this.Gauge.SetUp();
        }

        this.UpdateStatus();
    }

    public float GetValue()
    {
        return this.mValue;
    }

    public void SetValue(float iValue)
    {
        this.mValue = Mathf.Clamp(iValue, 0.0f, 1.0f);

        this.UpdateStatus();
    }

    public void StartSampling(bool iIsAbsolute)
    {
        if (this.IsSampling())
        {
            return;
        }

        EL_InputManager inputManager = EL_Singleton<EL_InputManager>.GetInstance();
        EL_InputManager.Touch touch = new EL_InputManager.Touch();
        if (!inputManager.GetTouch(out touch))
        {
            return;
        }

        if (iIsAbsolute)
        {
            Vector2 resolution = UI_Manager.BASED_RESOLUTION;
            // Absolute mode jumps to the touched spot. The touch x, taken relative to the screen
            // centre and scaled by the base width over Screen.width, becomes a fraction of the
            // gauge measured from its start.
            float x = (touch.Position.x - Screen.width * 0.5f) * (resolution.x / Screen.width);
            this.mSamplingValue = (x - (this.transform.position.x + this.Gauge.GetStart().x)) / this.Gauge.GetLength(1.0f);
            this.SetValue(this.mSamplingValue);
        }
        else
        {
            // Relative mode keeps the current value as the base that drag distances are added to.
            this.mSamplingValue = this.mValue;
        }
        this.mSamplingPoint = touch.Position;

        this.enabled = true;
    }

    public bool IsSampling()
    {
        return this.enabled;
    }

    private void Awake()
    {
        this.mValue = 0.0f;
        this.mSamplingPoint = Vector2.zero;
        this.mSamplingValue = this.mValue;
    }

    private void Start()
    {
        if (this.SetUpOnStart)
        {
            this.SetUp();
        }

        // 関数の呼び忘れを防ぐために、スライドしないと不動に！
        this.enabled = false;
    }

    private void Update()
    {
        EL_InputManager inputManager = EL_Singleton<EL_InputManager>.GetInstance();
        EL_InputManager.Touch touch = new EL_InputManager.Touch();
        if (!inputManager.GetTouch(out touch))
        {
            this.enabled = false;
            return;
        }

        if (touch.Phase != TouchPhase.Moved && touch.Phase != TouchPhase.Ended)
        {
            return;
        }

        // The new value is the base plus the x distance from the touch-down point, scaled by the
        // base width over Screen.width, divided by the full gauge length. For example, length 200,
        // base 0.5 and a scaled distance of 50 give 0.75.
        float sampling_px = (touch.Position.x - this.mSamplingPoint.x) * (UI_Manager.BASED_RESOLUTION.x / Screen.width);
        float sampling = sampling_px / this.Gauge.GetLength(1.0f);

        this.SetValue(Mathf.Clamp(this.mSamplingValue + sampling, 0.0f, 1.0f));
    }

    private void UpdateStatus()
    {
        this.Gauge.SetValue(this.mValue);
        Vector3 slider_position = this.Slider.localPosition;
        // The knob's x follows the end of the gauge's filled part.
        slider_position.x = this.Gauge.GetEnd().x;
        this.Slider.localPosition = slider_position;
    }
}
