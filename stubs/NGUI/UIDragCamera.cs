// Stand-in for NGUI's UIDragCamera: passes the presses, drags and scrolls its object gets on to a UIDraggableCamera.
using UnityEngine;

[StandInType]
public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;

	void OnPress(bool isPressed)
	{
		if (enabled && draggableCamera != null) draggableCamera.Press(isPressed);
	}

	void OnDrag(Vector2 delta)
	{
		if (enabled && draggableCamera != null) draggableCamera.Drag(delta);
	}

	void OnScroll(float delta)
	{
		if (enabled && draggableCamera != null) draggableCamera.Scroll(delta);
	}
}
