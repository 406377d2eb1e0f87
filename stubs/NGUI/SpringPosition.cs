// Stand-in for NGUI's SpringPosition: springs its transform's local position to target, then turns itself off.
using UnityEngine;

[StandInType]
public class SpringPosition : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	void Awake()
	{
		target = transform.localPosition;
	}

	void Update()
	{
		Vector3 p = Vector3.Lerp(transform.localPosition, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
		if ((p - target).sqrMagnitude < 0.01f)
		{
			p = target;
			enabled = false;
		}
		transform.localPosition = p;
	}
}
