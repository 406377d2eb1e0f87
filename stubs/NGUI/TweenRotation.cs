// Stand-in for NGUI's TweenRotation: turns its transform's local rotation from the Euler angles 'from' to 'to'.
using UnityEngine;

[StandInType]
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localRotation = Quaternion.Slerp(Quaternion.Euler(from), Quaternion.Euler(to), factor);
	}
}
