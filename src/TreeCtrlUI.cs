/*
 * Shows a single button that spends bones on one extra shake of the beauty tree, then hides itself
 * until ShowPanel is called again.
 */
using UnityEngine;

/// <summary>
/// The tree's button: shaking the beauty tree with bones ("up" 7) gives one more beauty vote.
/// </summary>
public class TreeCtrlUI : MouseUi
{
	public static TreeCtrlUI i;

	private GUITexture guiShake;
	private GUIText txtShake;

	void Awake()
	{
		i = this;
		transform.parent = Global.i.transform;
		// A one-pixel texture is stretched to 200 by 50 at (600, 330), and the label at (700, 355)
		// sits at its centre.
		guiShake = Tool.BldGuiTt(Tool.Bld1PxTt(255, 200, 97), 600, 330, 200, 50, this);
		guiShake.name = "treeShake";
		txtShake = GameUtils.GetGUITextOrgMat(transform, "txtTreeShakeBtn", TextAnchor.MiddleCenter, 700, 355, LocalLang.TreeConst.SHAKE_TREE_BY_BONE_BUTTON);
		Tool.DepthComp(2000f, guiShake, txtShake);
		HidePanel();
	}

	public void ShowPanel()
	{
		Tool.ActComp(true, this);
	}

	public void HidePanel()
	{
		Tool.ActComp(false, this);
	}

	public override void MouseUp(GUIElement guiE, Vector3 posi)
	{
		if (guiE != guiShake && guiE != txtShake) return;
		// allRMB holds the bones; with fewer than one, a notice is shown and nothing is sent.
		if (DataFactory.MyUserData.allRMB < 1) {
			NoticeUi.iNote(LocalLang.TreeConst.BONE_NOT_ENOUGH);
			return;
		}
		GameUtils.SendMsg("up", "7");
		// The shake count rises locally right away, without waiting for a reply, so the info panel
		// refreshed below already shows it.
		DataFactory.MyUserData.prop.m_treeData.m_shakeTreeData.m_nShakeByBoneTimes++;
		if (TreeInfoUI.i != null) TreeInfoUI.i.Fresh();
		HidePanel();
	}
}
