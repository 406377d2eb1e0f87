/*
 * Screen ratio choices, with None as zero and so the default.
 */
using UnityEngine;
public enum ScrnRatio
{
	None,
	H3V2,
	H5V3
}
