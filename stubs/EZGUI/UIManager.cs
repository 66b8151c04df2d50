/*
 * Stands in for EZ GUI's UIManager, the UI library's input dispatcher, and EZCameraSettings.
 * Each frame, after the scene's Updates (in LateUpdate), it reads the touches from Input, so the
 * handlers a tap calls come after what the scripts did with that frame's touches. A touch that
 * begins is cast as a ray from each UI camera in turn against that camera's layers; the first
 * collider hit hands a PRESS to its UIButton, which is remembered for that finger. When the
 * finger ends, the remembered button gets TAP if a ray at the release point still hits it,
 * otherwise RELEASE_OFF.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A camera that UIManager casts pointer rays from.</summary>
[Serializable]
public class EZCameraSettings
{
	public Camera camera;
	/// <summary>The layers the rays hit; all by default.</summary>
	public int mask = -1;
}

public class UIManager : MonoBehaviour
{
	public enum RAY_ACTIVE_STATE
	{
		Inactive,
		Momentary,
		Constant
	}

	public static UIManager instance { get; private set; }

	public EZCameraSettings[] uiCameras = new EZCameraSettings[0];

	/// <summary>Kept for the controls that set it; every touch is cast here whatever its value.</summary>
	public RAY_ACTIVE_STATE RayActive { get; set; }

	private readonly Dictionary<int, UIButton> mPressed = new Dictionary<int, UIButton>();

	protected virtual void Awake()
	{
		// A second manager (a duplicate that its owner destroys) leaves the first in place.
		if (instance == null) { instance = this; }
	}

	protected virtual void LateUpdate()
	{
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			POINTER_INFO ptr = new POINTER_INFO();
			if (touch.phase == TouchPhase.Began)
			{
				UIButton hit = Cast(touch);
				if (hit == null) { continue; }
				mPressed[touch.fingerId] = hit;
				ptr.evt = POINTER_INFO.INPUT_EVENT.PRESS;
				hit.OnInput(ref ptr);
			}
			else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				UIButton pressed;
				if (!mPressed.TryGetValue(touch.fingerId, out pressed)) { continue; }
				mPressed.Remove(touch.fingerId);
				if (pressed == null) { continue; }
				UIButton hit = Cast(touch);
				bool over = touch.phase == TouchPhase.Ended && hit == pressed;
				ptr.evt = over ? POINTER_INFO.INPUT_EVENT.TAP : POINTER_INFO.INPUT_EVENT.RELEASE_OFF;
				pressed.OnInput(ref ptr);
			}
		}
	}

	/// <summary>Returns the UIButton of the first collider hit from the UI cameras, or null.</summary>
	private UIButton Cast(Touch touch)
	{
		foreach (EZCameraSettings settings in uiCameras)
		{
			if (settings == null || settings.camera == null) { continue; }
			RaycastHit hitInfo;
			if (Physics.Raycast(settings.camera.ScreenPointToRay(touch.position), out hitInfo, float.PositiveInfinity, settings.mask))
			{
				return hitInfo.collider.GetComponent<UIButton>();
			}
		}
		return null;
	}
}
