/*
 * Fades an overlay of child renderers in to Alpha or out to zero with iTween when the blind
 * actions arrive. On activation, renderers and colliders are enabled before the fade starts. On
 * deactivation, they stay enabled until the fade-out's oncomplete calls FinishFade. The returned
 * duration lets the base class time IsInAction.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("GARRILIX/Tweens/Blind")]
public class GARRILIX_Tween_Blind : GARRILIX_Tween 
{
	public float	Alpha;
	public float	Seconds;

	private Renderer[]	mRenderers;
	private Collider[]	mColliders;

    #region Private
    protected override bool Execute(out float oSeconds, string iActionID, object iParameter)
    {
		oSeconds = 0f;
		
		bool result = false;
        switch (iActionID)
        {
            case "OnBlindActive":
            {
                // The parameter must be a bool: true fades over Seconds, false applies the alpha
                // instantly.
                bool isAnimation = (bool)iParameter;

                SetRenderersEnabled(true);
				SetCollidersEnabled(true);

				// Stops any fade already running on this object so the new fade does not compete
				// with it.
				iTween.Stop(gameObject);

                Hashtable args = iTween.Hash();

                args.Add("alpha", Alpha);
                args.Add("time", (isAnimation) ? Seconds : 0.0f);
                args.Add("delay", 0.0f);
                args.Add("easetype", iTween.EaseType.linear);
                // The fade runs in real time, so a zero time scale does not freeze it.
                args.Add("ignoretimescale", true);

                iTween.FadeTo(gameObject, args);
				result = true;
				oSeconds = (float)args["time"];
            }
            break;

            case "OnBlindDeactive":
            {
                bool isAnimation = (bool)iParameter;

				iTween.Stop(gameObject);

                Hashtable args = iTween.Hash();
                
                args.Add("alpha", 0.0f);
                args.Add("time", (isAnimation) ? Seconds : 0.0f);
                args.Add("delay", 0.0f);
                args.Add("easetype", iTween.EaseType.linear);
                // Renderers and colliders are switched off only when the fade-out has finished.
                args.Add("oncomplete", "FinishFade");
                args.Add("oncompletetarget", this.gameObject);
                args.Add("ignoretimescale", true);

                iTween.FadeTo(gameObject, args);
				result = true;
				oSeconds = (float)args["time"];
            }
            break;

            default:
                { }break;
        }

		return result;
    }

    private void SetRenderersEnabled(bool iIs)
    {
		foreach (Renderer r in mRenderers) 
		{
			r.enabled = iIs;
		}
    }
	
    private void SetCollidersEnabled(bool iIs)
    {
		foreach (Collider c in mColliders) 
		{
			c.enabled = iIs;
		}
    }
    #endregion

    #region MonoBehaviour
    protected override void Awake() 
	{
		// Runs the base Awake first, which performs registration with the controller when
		// SetupOnAwake is set.
		base.Awake();

		mRenderers = GetComponentsInChildren<Renderer>();
		mColliders = GetComponentsInChildren<Collider>();
		
		foreach (Renderer r in mRenderers) 
		{
			// Sets each renderer's material alpha to zero so the first fade starts from fully
			// transparent.
			Color color = r.material.color;
			color.a = 0f;
			r.material.color = color;
		}
		
		SetRenderersEnabled(false);
		SetCollidersEnabled(false);
    }

    private void FinishFade()
    {
        SetRenderersEnabled(false);
		SetCollidersEnabled(false);
    }
    #endregion
}
