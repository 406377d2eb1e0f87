/*
 * Keeps one InterUI instance in the static i. When it exists, OpenUI forwards to it; otherwise
 * OpenUI loads the scene and leaves the type and position in BaseUI.pVals for Start to pick up.
 * Start builds the bar and one button per InterMng.opts entry, in the same order, so one index
 * into guiOpts, txtOpts and opts names the same option. Tapping an option sends the interaction
 * and sets intering. Update clears intering and refreshes the bar once InterMng lowers interFlag.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Interaction screen in another player's house: a bar with the intimacy between the player's dog
/// and that house (type 1), and the menu of interactions opened on a tapped dog (type 2). An
/// interaction sends "inter" 2 {tu,di,tdi,o}; InterAction stores the new intimacy.
/// </summary>
public class InterUI : BaseUI
{
	public const int TYPE_1_BAR = 1;
	public const int TYPE_2_MENU = 2;

	public static InterUI i;
	/// <summary> One interaction is running; taps on dogs open no menu meanwhile. </summary>
	public static bool single;
	public static string mySltName;
	public static string tarSltName;
	public static Vector2 initBarPos = new Vector2(20, 520);

	public Texture2D picBar;
	public Texture2D picOpt;
	public Texture2D picOptDown;

	public bool intering;
	public bool menuAct;

	private GUITexture guiBar;
	private GUIText txtBar;
	private List<GUITexture> guiOpts = new List<GUITexture>();
	private List<GUIText> txtOpts = new List<GUIText>();

	public static void OpenUI(int type, Vector2 pos, string mySlt, string tarSlt)
	{
		// The slot names are stored before either branch, so a deferred open in Start uses them
		// too.
		mySltName = mySlt;
		tarSltName = tarSlt;
		if (i == null) {
			LoadLevel(INTER_UI);
			BaseUI.pVals[INTER_UI] = new object[] { type, pos };
			return;
		}
		i.Open(type, pos);
	}

	/// <summary> Closes the menu; the bar stays. </summary>
	public static void Unact()
	{
		if (i == null) return;
		i.UnactMenu();
	}

	public static void UnactAll()
	{
		if (i == null) return;
		// Hides both the menu and the bar and clears both flags, so tapping a dog opens a menu
		// again.
		i.UnactMenu();
		i.SetBarVisible(false, Vector2.zero);
		i.intering = false;
		single = false;
	}

	public static void GC()
	{
		single = false;
		if (i == null) return;
		// Clearing the static instance makes the next OpenUI load the scene again.
		Tool.Destroy(i.gameObject);
		i = null;
	}

	public void Awake()
	{
		i = this;
		transform.parent = Global.i.transform;
	}

	public void Start()
	{
		guiBar = Tool.BldGuiTt(picBar, 0, 0, 240, 48, this);
		guiBar.name = "interBar";
		txtBar = GameUtils.GetGUITextOrgMat(transform, "txtInterBar", TextAnchor.MiddleLeft);
		foreach (InterMng.InterOpt opt in InterMng.opts) {
			GUITexture gui = Tool.BldGuiTt(picOpt, 0, 0, 160, 40, this);
			gui.name = "inter_" + opt.id;
			guiOpts.Add(gui);
			txtOpts.Add(GameUtils.GetGUITextOrgMat(transform, "txtInter_" + opt.id, TextAnchor.MiddleCenter, 0, 0, opt.name));
		}
		Tool.DepthComp(2000f, guiBar, txtBar, guiOpts.ToArray(), txtOpts.ToArray());
		// The menu and the bar both start hidden; Open shows whichever is asked for.
		UnactMenu();
		SetBarVisible(false, Vector2.zero);

		object[] vals = BaseUI.pVals.ContainsKey(INTER_UI) ? BaseUI.pVals[INTER_UI] : null;
		// The stored arguments are removed once read, so a later load does not reopen them.
		RemoveData(INTER_UI);
		if (vals != null && vals.Length > 1) {
			Open((int)vals[0], (Vector2)vals[1]);
		}
	}

	public void Update()
	{
		// Runs every frame: when interFlag falls, the running interaction has ended, and the bar
		// then shows the new value.
		if (intering && !InterMng.Instance.interFlag) {
			intering = false;
			single = false;
			UpdBar();
		}
	}

	private void Open(int type, Vector2 pos)
	{
		switch (type) {
			case TYPE_1_BAR:
				SetBarVisible(true, pos);
				break;
			case TYPE_2_MENU:
				OpenMenu(pos);
				break;
		}
	}

	public void SetBarVisible(bool isShow, Vector2 pos)
	{
		Tool.ActComp(isShow, guiBar, txtBar);
		if (!isShow) return;
		Tool.GuiEHV(guiBar, pos.x, pos.y);
		Tool.GuiEHV(txtBar, pos.x + 10, pos.y + 24);
		UpdBar();
	}

	private void UpdBar()
	{
		InterData data = InterMng.Instance.GetInterData(DataFactory.MyUserId, DataFactory.VisitUserId);
		// Shows the visited player's nickname followed by the intimacy value.
		txtBar.text = DataFactory.GetData<UserData>(DataFactory.VisitUserId).NickName + " " + data.Val;
	}

	/// <summary> Lists the interactions the relation level and the player's level allow. </summary>
	private void OpenMenu(Vector2 pos)
	{
		GameData tar = DataFactory.GetData<GameData>(tarSltName);
		GameData my = DataFactory.GetData<GameData>(mySltName);
		InterData data = InterMng.Instance.GetInterData(DataFactory.MyUserId, my.dogId, tar.UserId, tar.dogId);
		int lvl = data.GetLvl();
		int uLvl = DataFactory.MyUserData.level;
		float y = pos.y;
		UnactMenu();
		for (int idx = 0; idx < InterMng.opts.Count; idx++) {
			InterMng.InterOpt opt = InterMng.opts[idx];
			// An option appears only when both the intimacy level and the player's level reach its
			// minimums. Hidden options keep their slots in the lists.
			if (lvl < opt.lvl || uLvl < opt.uLvl) continue;
			Tool.GuiEHV(guiOpts[idx], pos.x, y);
			Tool.GuiEHV(txtOpts[idx], pos.x + 80, y + 20);
			Tool.ActComp(true, guiOpts[idx], txtOpts[idx]);
			// Each shown option sits 44 px further along y than the previous one, which is a 40 px
			// button plus 4 px. Starting from pos.y 300, three shown options go to 300, 256 and
			// 212.
			y -= 44;
			// menuAct stays false when no option qualifies.
			menuAct = true;
		}
	}

	private void UnactMenu()
	{
		menuAct = false;
		Tool.ActComp(false, guiOpts.ToArray(), txtOpts.ToArray());
	}

	public override void MouseDown(GUIElement guiE, Vector3 posi)
	{
		int idx = guiOpts.IndexOf(guiE as GUITexture);
		// A tap on an option's label counts as a tap on its button.
		if (idx < 0) idx = txtOpts.IndexOf(guiE as GUIText);
		if (idx < 0) return;
		guiOpts[idx].texture = picOptDown;
		SoundManager.ClickBtn();
	}

	public override void MouseUp(GUIElement guiE, Vector3 posi)
	{
		int idx = guiOpts.IndexOf(guiE as GUITexture);
		if (idx < 0) idx = txtOpts.IndexOf(guiE as GUIText);
		if (idx < 0) return;
		guiOpts[idx].texture = picOpt;
		// The same index picks the option because the lists and opts were built in one order.
		DoInter(InterMng.opts[idx]);
	}

	private void DoInter(InterMng.InterOpt opt)
	{
		GameData my = DataFactory.GetData<GameData>(mySltName);
		GameData tar = DataFactory.GetData<GameData>(tarSltName);
		// The menu closes even when the check below fails and nothing is sent.
		UnactMenu();
		if (!GameUtils.IsEnoughProp(my)) return;
		InterMng.Instance.SendMsg("2", "tu", tar.UserId, "di", my.dogId, "tdi", tar.dogId, "o", opt.id);
		InterMng.Instance.StartInter();
		intering = true;
		single = true;
	}
}
