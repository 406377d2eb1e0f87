// Stand-in for NGUI's UIDraggableCamera: a camera that the drags of the widgets under it move (a drag moves the view
// with the finger, so the camera goes the other way).
using UnityEngine;

[StandInType]
public class UIDraggableCamera : MonoBehaviour
{
	public Vector2 scale = Vector2.one;
	public bool mPressed;

	public void Press(bool isPressed)
	{
		mPressed = isPressed;
	}

	public void Drag(Vector2 delta)
	{
		if (!enabled) return;
		transform.localPosition -= new Vector3(delta.x * scale.x, delta.y * scale.y, 0f);
	}

	public void Scroll(float delta)
	{
		Drag(new Vector2(0f, -delta));
	}
}
