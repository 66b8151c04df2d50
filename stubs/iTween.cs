/*
 * Stands in for the iTween tween library. Each call adds an iTween component to the target
 * GameObject; its Update advances the tween over game time (or real time with "ignoretimescale"),
 * and it removes itself when done. Read from the argument table (keys in any case): time (1 s by
 * default), delay, ignoretimescale, and per kind: ValueTo from/to (floats) with onupdate (method
 * sent the current value), MoveTo position with isLocal, ScaleTo scale, FadeTo alpha (the colour
 * alpha of the renderers' materials and the sprites and texts on the target and below). When done,
 * oncomplete is sent to oncompletetarget (or the target). Every ease type moves linearly.
 */
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear
	}

	private enum Kind
	{
		Value,
		Move,
		Scale,
		Fade
	}

	private Kind mKind;
	private Hashtable mArgs;
	private float mTime;
	private float mDelay;
	private bool mIsRealTime;
	private float mLastRealTime;
	private float mElapsed;
	private bool mIsStarted;
	private Vector3 mFromVector;
	private Vector3 mToVector;
	private float mFrom;
	private float mTo;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) { table[args[i]] = args[i + 1]; }
		return table;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade); }

	/// <summary>Removes every tween running on the target.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) { tween.Finish(); }
	}

	private static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween tween = (iTween)target.AddComponent(typeof(iTween));
		tween.mKind = kind;
		tween.mArgs = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		tween.mTime = tween.GetFloat("time", 1f);
		tween.mDelay = tween.GetFloat("delay", 0f);
		tween.mIsRealTime = tween.mArgs["ignoretimescale"] is bool && (bool)tween.mArgs["ignoretimescale"];
		tween.mLastRealTime = Time.realtimeSinceStartup;
	}

	private void Update()
	{
		float dt = Time.deltaTime;
		if (mIsRealTime)
		{
			dt = Time.realtimeSinceStartup - mLastRealTime;
			mLastRealTime = Time.realtimeSinceStartup;
		}
		mElapsed += dt;
		float run = mElapsed - mDelay;
		if (run < 0f) { return; }

		if (!mIsStarted)
		{
			mIsStarted = true;
			Begin();
		}
		float t = (mTime > 0f) ? Math.Min(run / mTime, 1f) : 1f;
		Apply(t);

		if (t < 1f) { return; }
		Finish();
		Send("oncomplete", "oncompletetarget", null);
	}

	/// <summary>Takes the start values when the delay is over.</summary>
	private void Begin()
	{
		switch (mKind)
		{
			case Kind.Value:
				mFrom = GetFloat("from", 0f);
				mTo = GetFloat("to", 0f);
				break;
			case Kind.Move:
				mFromVector = IsLocal() ? transform.localPosition : transform.position;
				mToVector = (Vector3)mArgs["position"];
				break;
			case Kind.Scale:
				mFromVector = transform.localScale;
				mToVector = (Vector3)mArgs["scale"];
				break;
			case Kind.Fade:
				mFrom = GetAlpha();
				mTo = GetFloat("alpha", 0f);
				break;
		}
	}

	private void Apply(float t)
	{
		Vector3 vector = mFromVector + (mToVector - mFromVector) * t;
		float value = mFrom + (mTo - mFrom) * t;
		switch (mKind)
		{
			case Kind.Value:
				Send("onupdate", "onupdatetarget", value);
				break;
			case Kind.Move:
				if (IsLocal()) { transform.localPosition = vector; }
				else { transform.position = vector; }
				break;
			case Kind.Scale:
				transform.localScale = vector;
				break;
			case Kind.Fade:
				SetAlpha(value);
				break;
		}
	}

	/// <summary>Stops updating at once and removes the component at the end of the frame.</summary>
	private void Finish()
	{
		enabled = false;
		Destroy(this);
	}

	private void Send(string methodKey, string targetKey, object value)
	{
		string method = mArgs[methodKey] as string;
		if (method == null) { return; }
		GameObject target = mArgs[targetKey] as GameObject;
		if (target == null) { target = gameObject; }
		target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	private float GetFloat(string key, float defaultValue)
	{
		object value = mArgs[key];
		return (value == null) ? defaultValue : Convert.ToSingle(value);
	}

	private bool IsLocal()
	{
		return mArgs["islocal"] is bool && (bool)mArgs["islocal"];
	}

	/// <summary>The alpha of the first renderer, sprite or text found; 1 when there is none.</summary>
	private float GetAlpha()
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true)) { return r.material.color.a; }
		foreach (SpriteRoot s in GetComponentsInChildren<SpriteRoot>(true)) { return s.color.a; }
		foreach (SpriteText s in GetComponentsInChildren<SpriteText>(true)) { return s.color.a; }
		return 1f;
	}

	private void SetAlpha(float alpha)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			Color c = r.material.color;
			c.a = alpha;
			r.material.color = c;
		}
		foreach (SpriteRoot s in GetComponentsInChildren<SpriteRoot>(true))
		{
			Color c = s.color;
			c.a = alpha;
			s.SetColor(c);
		}
		foreach (SpriteText s in GetComponentsInChildren<SpriteText>(true))
		{
			Color c = s.color;
			c.a = alpha;
			s.SetColor(c);
		}
	}
}
