using UnityEngine;

/// <summary>
/// Shows a screen shot the device has taken, with the time it was taken, over the whole screen; a touch on it
/// closes it (ScreenShot.Hide), its share button uploads it to Weibo (which first asks the player to sign in).
/// </summary>
public class ScreenShotShow : MouseUi {
	private static ScreenShotShow i;

	private GUITexture pic;
	private GUIText timeTx;
	private GUITexture share;
	private GUIText shareTx;
	private string picPath;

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
		pic.name = "screenShot";
		timeTx = FontTool.GetGUITextWhiteMatCC(this, 480f, 40f, string.Empty);
		ResInfo shareInfo = ResInfoMgr.i.GetPic("Lang/b_share");
		share = Tool.BldGuiTt(Store.i.GetRes<Texture2D>("Lang/b_share"), 940f - shareInfo.h, 20f, this, "Lang/b_share");
		shareTx = GameUtils.GetGUITextBtnMat(transform, "shareTx", TextAnchor.MiddleCenter, 940f - shareInfo.h / 2f, 20f + shareInfo.v / 2f, LocalLang.UITxtConst.BTNSHARE);
		Tool.DepthComp(28000f, pic, timeTx);
		Tool.DepthComp(28001f, share, shareTx);
	}

	void Show(string path, string time) {
		picPath = path;
		timeTx.text = time;
		GameUtils.StartGetLocalWWW(path, OnPic, null);
	}

	void OnPic(WWW www, object param) {
		if (pic != null) {
			pic.texture = Tool.WWWTexture(www);
		}
	}

	public override void MouseUp(GUIElement guiE, Vector3 posi) {
		if (guiE == share || guiE == shareTx) {
			Weibo.i.UploadImg(timeTx.text, picPath);
		} else if (guiE == pic) {
			ScreenShot.Hide();
		}
	}
}
