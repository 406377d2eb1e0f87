// Stand-in for NGUI's IgnoreTimeScale: a behaviour that measures its frames in real time, whatever Time.timeScale is.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	float mLast = -1f;
	protected float realTimeDelta;

	// The real seconds since the last call (0 on the first).
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		realTimeDelta = mLast < 0f ? 0f : Mathf.Max(0f, now - mLast);
		mLast = now;
		return realTimeDelta;
	}
}
