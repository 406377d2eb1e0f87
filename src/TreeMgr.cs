using UnityEngine;

/// <summary>
/// The money/beauty tree in the house's yard (Tree/TreeFbx). It grows with the waterings of its
/// owner's tree data (upda tr_*); tapping it opens TreeInfoUI and TreeCtrlUI, which shakes it.
/// </summary>
public class TreeMgr : MouseGo
{
	public static TreeMgr i;

	/// <summary> 0 small, 1 middle, 2 big (Constants.TREE_STAGE_WITH_LEVEL). </summary>
	public int stage;

	void Awake()
	{
		i = this;
		if (TreeInfoUI.i == null) {
			new GameObject("TreeInfoUI").AddComponent<TreeInfoUI>();
		}
		if (TreeCtrlUI.i == null) {
			new GameObject("TreeCtrlUI").AddComponent<TreeCtrlUI>();
		}
	}

	/// <summary> The tree data of the house shown, the player's or the visited player's. </summary>
	public static UserData Owner {
		get { return Global.i.IsMyRoom ? DataFactory.MyUserData : DataFactory.GetData<UserData>(DataFactory.VisitUserId); }
	}

	public void SetOwnerTreeData()
	{
		int exp = Owner.prop.m_treeData.m_nTotalWaterTime;
		int treeLvl = 0;
		for (int n = 0; n < Constants.TREE_EXP_VALUE.Length; n++) {
			if (exp >= Constants.TREE_EXP_VALUE[n]) treeLvl = n;
		}
		stage = 0;
		foreach (int lvl in Constants.TREE_STAGE_WITH_LEVEL) {
			if (treeLvl >= lvl) stage++;
		}
		transform.localScale = (1 + 0.3f * stage) * Vector3.one;
		if (TreeInfoUI.i != null) TreeInfoUI.i.Fresh();
	}

	public void HidePanels()
	{
		showPanels(false);
	}

	public void showPanels(bool isShow)
	{
		if (TreeInfoUI.i != null) TreeInfoUI.i.ShowPanel(isShow);
		if (!isShow && TreeCtrlUI.i != null) TreeCtrlUI.i.HidePanel();
	}

	public override void MouseUp(Transform tf, Vector3 posi)
	{
		SetOwnerTreeData();
		showPanels(true);
		if (Global.i.IsMyRoom) TreeCtrlUI.i.ShowPanel();
	}
}
