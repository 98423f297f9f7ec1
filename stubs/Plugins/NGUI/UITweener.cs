// Replacement for the NGUI UI library's UITweener, written from the game's callers: a linear tween advanced in
// Update over duration (after delay); at the end it samples exactly the end value, disables itself and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	/// <summary>The tween whose onFinished is running.</summary>
	public static UITweener current;

	public float delay = 0f;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor = 0f;
	float mElapsed = 0f;
	bool mForward = true;

	protected void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		mElapsed += delta;
		if (mElapsed < delay) return;
		float step = duration > 0f ? delta / duration : 1f;
		mFactor += mForward ? step : -step;
		if (duration <= 0f || (mForward ? mFactor >= 1f : mFactor <= 0f)) Finish();
		else Sample(mFactor, false);
	}

	void Finish()
	{
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor, true);
		enabled = false;
		UITweener before = current;
		current = this;
		EventDelegate.Execute(onFinished);
		current = before;
	}

	public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Adds T to go if missing and restarts it forward from 0 over duration.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.delay = 0f;
		comp.mFactor = 0f;
		comp.mElapsed = 0f;
		comp.mForward = true;
		comp.enabled = true;
		return comp;
	}

	/// <summary>Ends a tween begun with no duration at once.</summary>
	protected void FinishIfInstant()
	{
		if (duration > 0f) return;
		mFactor = 1f;
		Finish();
	}
}
