/*
 * Declares the hooks every behaviour component must implement: five finger-touch callbacks that
 * receive a FingerTouch, and three animation notices (start, end, interrupt) that receive an
 * AnimState.
 */
using UnityEngine;

public abstract class AbstractBaseBehaviour : MonoBehaviour
{
	public abstract void FingerTouchBegin(FingerTouch evt);

	public abstract void FingerTouchMove(FingerTouch evt);

	public abstract void FingerTouchEnd(FingerTouch evt);

	public abstract void FingerTouchCancel(FingerTouch evt);

	public abstract void FingerDoubleClick(FingerTouch evt);

	public abstract void PlayAnimNoticeEnd(AnimState param);

	public abstract void PlayAnimNoticeStart(AnimState param);

	public abstract void PlayAnimNoticeInterrupt(AnimState param);

	protected AbstractBaseBehaviour()
	{
	}
}
