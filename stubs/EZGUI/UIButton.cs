/*
 * Stands in for EZ GUI's UIButton and the pointer types it takes (POINTER_INFO, ControlCopyFlags).
 * UIManager hands it pointer events: a PRESS makes it ACTIVE, a release over it (TAP) or elsewhere
 * (RELEASE_OFF) makes it NORMAL again, and on the event named by whenToInvoke it calls
 * methodToInvoke on scriptWithMethodToInvoke by name. With repeat set, the method is called every
 * frame while the button is held instead.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>One pointer event as UIManager delivers it to a control.</summary>
public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		PRESS,
		TAP,
		RELEASE_OFF
	}

	public INPUT_EVENT evt;
}

/// <summary>What Copy(SpriteRoot, ControlCopyFlags) takes from the other control.</summary>
[Flags]
public enum ControlCopyFlags
{
	Appearance = 1,
	Settings = 2,
	State = 4,
	All = Appearance | Settings | State
}

public class UIButton : SpriteRoot
{
	public enum CONTROL_STATE
	{
		NORMAL,
		OVER,
		ACTIVE,
		DISABLED
	}

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	/// <summary>Seconds between the event and the call.</summary>
	public float delay;
	/// <summary>While true, a held button calls its method every frame.</summary>
	public bool repeat;

	protected bool m_controlIsEnabled = true;
	protected CONTROL_STATE m_ctrlState = CONTROL_STATE.NORMAL;

	public CONTROL_STATE controlState { get { return m_ctrlState; } }

	/// <summary>A disabled control ignores input and shows DISABLED; enabling it makes it NORMAL.</summary>
	public bool controlIsEnabled
	{
		get { return m_controlIsEnabled; }
		set
		{
			if (m_controlIsEnabled == value) { return; }
			m_controlIsEnabled = value;
			SetControlState(value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED, false);
		}
	}

	public virtual void SetControlState(CONTROL_STATE s, bool suppressTransitions)
	{
		m_ctrlState = s;
	}

	public virtual void OnInput(ref POINTER_INFO ptr)
	{
		if (deleted) { return; }

		bool live = m_controlIsEnabled && !IsHidden() && IsPanelEnabled();
		switch (ptr.evt)
		{
			case POINTER_INFO.INPUT_EVENT.PRESS:
				if (live) { SetControlState(CONTROL_STATE.ACTIVE, false); }
				break;
			case POINTER_INFO.INPUT_EVENT.TAP:
			case POINTER_INFO.INPUT_EVENT.RELEASE_OFF:
				// A held button lets go even when it was disabled or hidden meanwhile.
				if (m_ctrlState == CONTROL_STATE.ACTIVE) { SetControlState(CONTROL_STATE.NORMAL, false); }
				break;
		}

		if (live && !repeat && ptr.evt == whenToInvoke) { CallMethodToInvoke(); }
	}

	public override void Copy(SpriteRoot s)
	{
		Copy(s, ControlCopyFlags.All);
	}

	public virtual void Copy(SpriteRoot s, ControlCopyFlags flags)
	{
		if ((flags & ControlCopyFlags.Appearance) != 0) { base.Copy(s); }

		UIButton b = s as UIButton;
		if (b == null) { return; }
		if ((flags & ControlCopyFlags.Settings) != 0)
		{
			scriptWithMethodToInvoke = b.scriptWithMethodToInvoke;
			methodToInvoke = b.methodToInvoke;
			whenToInvoke = b.whenToInvoke;
			delay = b.delay;
			repeat = b.repeat;
		}
		if ((flags & ControlCopyFlags.State) != 0)
		{
			m_controlIsEnabled = b.m_controlIsEnabled;
			m_ctrlState = b.m_ctrlState;
		}
	}

	protected virtual void Update()
	{
		if (repeat && m_ctrlState == CONTROL_STATE.ACTIVE && m_controlIsEnabled && !IsHidden() && !deleted)
		{
			CallMethodToInvoke();
		}
	}

	/// <summary>The nearest panel above (or on) this control decides whether its controls take input.</summary>
	private bool IsPanelEnabled()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			UIPanelBase panel = t.GetComponent<UIPanelBase>();
			if (panel != null) { return panel.controlIsEnabled; }
		}
		return true;
	}

	/// <summary>Calls the named method, public or not, found on the most derived class first.</summary>
	private void CallMethodToInvoke()
	{
		if (scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke)) { return; }
		if (delay > 0f)
		{
			scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
			return;
		}

		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = scriptWithMethodToInvoke.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(methodToInvoke, flags, null, Type.EmptyTypes, null);
			if (m != null)
			{
				m.Invoke(scriptWithMethodToInvoke, BindingFlags.DoNotWrapExceptions, null, null, null);
				return;
			}
		}
	}
}
