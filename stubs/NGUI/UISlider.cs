// Stand-in for NGUI's UISlider: keeps its value, 0 to 1.
using UnityEngine;

[StandInType]
public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}
