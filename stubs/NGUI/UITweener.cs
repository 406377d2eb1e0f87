// Stand-in for NGUI's UITweener: the base of the tweens; runs a factor from 0 to 1 over duration seconds after delay
// (once, looping or ping-pong), eased by method, and hands it to OnUpdate.
using UnityEngine;

public abstract class UITweener : IgnoreTimeScale
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;

	float mFactor, mDir = 1f, mWait = -1f;

	protected abstract void OnUpdate(float factor);

	void Update()
	{
		float dt = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
		if (mWait < 0f) mWait = delay;
		if (mWait > 0f)
		{
			mWait -= dt;
			if (mWait > 0f) return;
			dt = -mWait;
			mWait = 0f;
		}
		mFactor += (duration > 0f ? dt / duration : 1f) * mDir;
		if (style == Style.Loop && mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		else if (style == Style.PingPong && mFactor > 1f) { mFactor = 2f - mFactor; mDir = -1f; }
		else if (style == Style.PingPong && mFactor < 0f) { mFactor = -mFactor; mDir = 1f; }
		float f = Mathf.Clamp01(mFactor);
		switch (method)
		{
			case Method.EaseIn: f = 1f - Mathf.Cos(f * Mathf.PI * 0.5f); break;
			case Method.EaseOut: f = Mathf.Sin(f * Mathf.PI * 0.5f); break;
			case Method.EaseInOut: f = 0.5f - 0.5f * Mathf.Cos(f * Mathf.PI); break;
		}
		OnUpdate(f);
		if (style == Style.Once && mFactor >= 1f) enabled = false;
	}

	// Gets or adds the tween on go and starts it again from the beginning, over duration seconds.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDir = 1f;
		comp.mWait = -1f;
		comp.enabled = true;
		return comp;
	}
}
