using UnityEngine;

/// <summary>
/// Shows a screen shot the device has taken, with the time it was taken, over the whole screen; a touch on it
/// closes it (ScreenShot.Hide).
/// </summary>
public class ScreenShotShow : MouseUi {
	private static ScreenShotShow i;

	private GUITexture pic;
	private GUIText timeTx;

	public static void OpenUi(string path, string time) {
		if (i == null) {
			i = new GameObject("ScreenShotShow").AddComponent<ScreenShotShow>();
		}
		i.Show(path, time);
	}

	public static void Close() {
		if (i == null) {
			return;
		}
		Tool.Destroy(i.gameObject);
		i = null;
	}

	void Awake() {
		transform.parent = Global.i.transform;
		pic = Tool.BldGuiTt(0f, 0f, 960f, 640f, this);
		timeTx = FontTool.GetGUITextWhiteMatCC(this, 480f, 40f, string.Empty);
		Tool.DepthComp(28000f, pic, timeTx);
	}

	void Show(string path, string time) {
		timeTx.text = time;
		GameUtils.StartGetLocalWWW(path, OnPic, null);
	}

	void OnPic(WWW www, object param) {
		if (pic != null) {
			pic.texture = Tool.WWWTexture(www);
		}
	}

	public override void MouseUp(GUIElement guiE, Vector3 posi) {
		if (guiE == pic) {
			ScreenShot.Hide();
		}
	}
}
