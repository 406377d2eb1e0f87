/*
 * Two base classes with empty virtual mouse handlers for down, move and up. MouseUi receives the
 * GUIElement that was hit and MouseGo the Transform that was hit, each with a position, and
 * subclasses override only the phases they need.
 */
using UnityEngine;

#region MouseUi
public class MouseUi:MonoBehaviour {
	public virtual void MouseDown(GUIElement guiE, Vector3 posi) {}
	public virtual void MouseMove(GUIElement guiE, Vector3 posi) {}
	public virtual void MouseUp(GUIElement guiE, Vector3 posi) {}
}
#endregion

#region MouseGo
public class MouseGo:MonoBehaviour {
	public virtual void MouseDown(Transform tf, Vector3 posi) {}
	public virtual void MouseMove(Transform tf, Vector3 posi) {}
	public virtual void MouseUp(Transform tf, Vector3 posi) {}
}
#endregion
