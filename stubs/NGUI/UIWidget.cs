// Stand-in for NGUI's UIWidget: the base of the widgets below; keeps colour and depth, draws nothing.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;

	// No atlas or font sizes here: the widget is put on whole pixels.
	public void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}

	// A UI root holds a camera with a UICamera for the widget's layer; the stand-in gives it one.
	protected virtual void Start()
	{
		UICamera.EnsureFor(gameObject.layer);
	}
}
