/*
 * Each frame, runs the inherited EachUpdate and then RotationQingting.
 */
using UnityEngine;
public class BorderCollie : BaseDogScript
{
	public void Update()
	{
		EachUpdate();
		RotationQingting();
	}
}
