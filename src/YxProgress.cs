using UnityEngine;

/// <summary>
/// A progress bar on an NGUI slider: UpdProgress shows per (0 to 1) of the bar.
/// </summary>
public class YxProgress : MonoBehaviour {
	public UISlider slider;

	public void UpdProgress(float per) {
		slider.sliderValue = per;
	}
}
