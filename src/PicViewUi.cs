using UnityEngine;

/// <summary>
/// The picture view of a painting or photo frame, from which a new picture is chosen. It stays with Global;
/// isAct shows or hides it.
/// </summary>
public class PicViewUi : MonoBehaviour {
	public static PicViewUi i;

	public bool isAct {
		get { return gameObject.activeSelf; }
		set { Tool.SetActiveSelf(gameObject, value); }
	}

	void Awake() {
		transform.parent = Global.i.transform;
		i = this;
	}
}
