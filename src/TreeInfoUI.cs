/*
 * Builds five text lines once in Awake. Fresh fills them from TreeMgr's current stage and its
 * owner's tree counters, and TreeCtrlUI calls it after a shake.
 */
using UnityEngine;

/// <summary>
/// The tree's panel: its stage, growth, waterings and the shakes done today.
/// </summary>
public class TreeInfoUI : MouseUi
{
	public static TreeInfoUI i;

	private GUIText txtStage;
	private GUIText txtExp;
	private GUIText txtWater;
	private GUIText txtShake;
	private GUIText txtShakeBone;

	void Awake()
	{
		i = this;
		transform.parent = Global.i.transform;
		// The lines sit 30 px apart, from y 520 down to 400.
		txtStage = GameUtils.GetGUITextOrgMat(transform, "txtTreeStage", TextAnchor.MiddleLeft, 600, 520);
		txtExp = GameUtils.GetGUITextOrgMat(transform, "txtTreeExp", TextAnchor.MiddleLeft, 600, 490);
		txtWater = GameUtils.GetGUITextOrgMat(transform, "txtTreeWater", TextAnchor.MiddleLeft, 600, 460);
		txtShake = GameUtils.GetGUITextOrgMat(transform, "txtTreeShake", TextAnchor.MiddleLeft, 600, 430);
		txtShakeBone = GameUtils.GetGUITextOrgMat(transform, "txtTreeShakeBone", TextAnchor.MiddleLeft, 600, 400);
		Tool.DepthComp(2000f, txtStage, txtExp, txtWater, txtShake, txtShakeBone);
		ShowPanel(false);
	}

	public void ShowPanel(bool isShow)
	{
		// Refreshing before showing keeps the panel from appearing with old values.
		if (isShow) Fresh();
		Tool.ActComp(isShow, this);
	}

	public void Fresh()
	{
		// Without a TreeMgr nothing is updated, and the old text stays.
		if (TreeMgr.i == null) return;
		UserData ud = TreeMgr.Owner;
		string[] stages = { LocalLang.TreeConst.TREE_STAGE_SMALL, LocalLang.TreeConst.TREE_STAGE_MIDDLE, LocalLang.TreeConst.TREE_STAGE_BIG };
		// stage indexes the three stage names, so it must be 0, 1 or 2.
		txtStage.text = stages[TreeMgr.i.stage];
		// The counters are read from the tree's owner, TreeMgr.Owner, not from the player's own
		// data.
		txtExp.text = LocalLang.TreeConst.TREE_EXP + ud.prop.m_treeData.m_nTotalWaterTime;
		txtWater.text = LocalLang.TreeConst.TREE_WATER_TOTAL_TIME_LABEL + ud.prop.m_treeData.m_waterData.m_nTotalTimes;
		txtShake.text = LocalLang.TreeConst.SHAKE_TREE_TIMES_LABEL + ud.prop.m_treeData.m_shakeTreeData.m_nMyShakeTimes;
		txtShakeBone.text = LocalLang.TreeConst.SHAKE_TREE_BY_BONE_LABEL + ud.prop.m_treeData.m_shakeTreeData.m_nShakeByBoneTimes;
	}
}
