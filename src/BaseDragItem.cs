/*
 * Forwards NGUI press, drag and scroll events from a list item to its draggable camera, but only
 * while the component is enabled, its GameObject is active and a camera is assigned; subclasses
 * can override each handler.
 */
using UnityEngine;

//
// 在宠物, 拍卖, 市场界面使用
//
public class BaseDragItem : MonoBehaviour {
	
	
	//====== inspector ======
	public UIDraggableCamera draggableCamera;
	
	
	protected virtual void OnPress (bool isPressed)
	{
		if (enabled && gameObject.active && draggableCamera != null)
		{
			draggableCamera.Press(isPressed);
		}
	}
	
	protected virtual void OnDrag (Vector2 delta)
	{
		if (enabled && gameObject.active && draggableCamera != null)
		{
			draggableCamera.Drag(delta);
		}
	}
	
	protected virtual void OnScroll (float delta)
	{
		if (enabled && gameObject.active && draggableCamera != null)
		{
			draggableCamera.Scroll(delta);
		}
	}
}
