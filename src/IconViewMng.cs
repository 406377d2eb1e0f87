using UnityEngine;

/// <summary>
/// The tier that holds the task and achievement icons (IconManager): shown in the player's room and yard, hidden
/// while planting and away from home. It stays with Global.
/// </summary>
public class IconViewMng : MonoBehaviour {
	public static IconViewMng i;

	public bool IsAct {
		get { return gameObject.activeSelf; }
		set { Tool.SetActiveSelf(gameObject, value); }
	}

	void Awake() {
		transform.parent = Global.i.transform;
		i = this;
	}

	public void OnRoom() {
		IsAct = true;
	}

	public void OnYard() {
		IsAct = true;
	}

	public void OnFarm() {
		IsAct = false;
	}

	public void OnPark() {
		IsAct = false;
	}
}
