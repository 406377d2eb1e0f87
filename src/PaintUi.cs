using UnityEngine;

/// <summary>
/// The placing controls shown for the furniture PaintMgr has selected: move it a cell forward,
/// back, left or right, put it back in the bag, or for a photo frame choose its picture (uploaded
/// with "u" 13 by Native.ChooseOk). They hide after Constants.paintHideTime without use.
/// </summary>
public class PaintUi : MouseUi
{
	public static PaintUi i;

	private GUITexture guiFwd, guiBack, guiLeft, guiRight, guiPack, guiPic;
	private GUIText txtPack;
	private float actTime;
	private bool isAct;

	public static void Act()
	{
		if (i == null) {
			new GameObject("PaintUi").AddComponent<PaintUi>();
		}
		i.SetAct(true);
	}

	public static void Unact()
	{
		if (i == null) return;
		i.SetAct(false);
	}

	public static void LogoutGC()
	{
		if (i != null) Tool.Destroy(i.gameObject);
		i = null;
	}

	void Awake()
	{
		i = this;
		transform.parent = Global.i.transform;
		Texture2D tt = Tool.Bld1PxTt(255, 200, 97);
		guiFwd = Btn(tt, "paintFwd", 250, 260);
		guiBack = Btn(tt, "paintBack", 250, 140);
		guiLeft = Btn(tt, "paintLeft", 190, 200);
		guiRight = Btn(tt, "paintRight", 310, 200);
		guiPack = Btn(tt, "paintPack", 250, 80);
		guiPic = Btn(tt, "paintPic", 190, 80);
		txtPack = GameUtils.GetGUITextOrgMat(transform, "txtPaintPack", TextAnchor.MiddleCenter, 275, 105, LocalLang.UITxtConst.BTNHUISHOU);
		Tool.DepthComp(2000f, guiFwd, guiBack, guiLeft, guiRight, guiPack, guiPic, txtPack);
	}

	GUITexture Btn(Texture2D tt, string name, float h, float v)
	{
		GUITexture gui = Tool.BldGuiTt(tt, h, v, 50, 50, this);
		gui.name = name;
		return gui;
	}

	void SetAct(bool act)
	{
		isAct = act;
		actTime = Time.time;
		BagItem item = PaintMgr.i.tarItem;
		Tool.ActComp(act, guiFwd, guiBack, guiLeft, guiRight, guiPack, txtPack);
		Tool.ActComp(act && item != null && item.std.hw > 0, guiPic);
	}

	void Update()
	{
		if (isAct && Time.time - actTime > Constants.paintHideTime) SetAct(false);
	}

	public override void MouseUp(GUIElement guiE, Vector3 posi)
	{
		actTime = Time.time;
		if (PaintMgr.i.tarItem == null) return;
		if (guiE == guiFwd) {
			PaintMgr.i.LayoutFwd();
		} else if (guiE == guiBack) {
			PaintMgr.i.LayoutBack();
		} else if (guiE == guiLeft) {
			PaintMgr.i.LayoutLeft();
		} else if (guiE == guiRight) {
			PaintMgr.i.LayoutRight();
		} else if (guiE == guiPack || guiE == txtPack) {
			PaintMgr.i.PackItem(null);
			SetAct(false);
		} else if (guiE == guiPic) {
			Native.i.ChooseImg(PaintMgr.i.tarTf, PaintMgr.i.tarItem);
		}
	}
}
