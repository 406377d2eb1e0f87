using UnityEngine;

/// <summary>
/// The view of an icon's data (scene "IconDataViewUI"). It stays with Global; Unact closes it.
/// </summary>
public class IconDataViewUI : MonoBehaviour {
	public static IconDataViewUI i;

	void Awake() {
		transform.parent = Global.i.transform;
		i = this;
	}

	public static void Unact() {
		if (i == null) {
			return;
		}
		Tool.SetActiveSelf(i.gameObject, false);
	}
}
