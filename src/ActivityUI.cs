/*
 * Shows the two activity tabs from ActivityMgr's data. The scene is loaded once; Awake registers
 * the instance and Start builds one row per reward tier, then opens the sign-in tab. After that,
 * SetAwake only hides or shows the screen and, when shown, switches back to the last tab, which
 * asks the server for that tab's state again. The public Refrash methods set the labels and find
 * rows by AwardID to change their claim buttons. Clicks come in through ClickButtons and
 * ClickReceive, which send the requests through ActivityMgr.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The activity screen over ActivityMgr: the sign-in tab (activity 1: sign in, the day count, a reward row per
/// tier) and the recharge tab (activity 2: the bones recharged, a reward row per tier). The rows are made from
/// the item prefabs; a row's claim button sends ClickReceive here.
/// </summary>
public class ActivityUI : MonoBehaviour
{
	private const int TAB_REGISTER = 1;
	private const int TAB_RECHARGE = 2;
	/// <summary>
	/// Row idx sits at y = -110 * idx under its parent, so the third row (idx 2) is placed at -220.
	/// </summary>
	private const float ROW_HEIGHT = 110f;

	private static ActivityUI _i;

	public Transform btn_tabRegister;
	public TextMesh lbl_tabRegister;
	public Transform btn_tabRecharge;
	public TextMesh lbl_tabRecharge;
	public Transform btn_close;
	public GameObject m_registerPanel;
	public GameObject m_rechargePanel;
	//签到
	public GameObject m_btn_register;
	public TextMesh lbl_btn_register;
	public TextMesh lbl_register_num;
	public GameObject m_registerItemPrefab;
	public Transform m_registerItemParent;
	//充值
	public TextMesh lbl_bone_num;
	public GameObject m_rechargeItemPrefab;
	public Transform m_rechargeItemParent;

	/// <summary>
	/// Kept across hiding, so reopening through SetAwake(true) returns to the tab last shown.
	/// </summary>
	private int tab = TAB_REGISTER;
	private List<ActivityItemUI> registerItems = new List<ActivityItemUI>();
	private List<ActivityRechargeItemUI> rechargeItems = new List<ActivityRechargeItemUI>();

	public static ActivityUI i
	{
		get { return _i; }
	}

	public static void OpenUI()
	{
		if (_i == null)
		{
			// Awake there sets the instance and Start fills the screen.
			Application.LoadLevelAdditive("ActivityUI");
		}
		else
		{
			_i.SetAwake(true);
		}
	}

	public static void SetTextColor(TextMesh text, Color color)
	{
		text.color = color;
	}

	public bool isAct
	{
		get { return Tool.IsObjActive(gameObject); }
	}

	void Awake()
	{
		_i = this;
		transform.parent = Global.i.transform;
	}

	void Start()
	{
		lbl_tabRegister.text = LocalLang.ACTIVITY.ACTIVITY_TAB_REGISTER;
		lbl_tabRecharge.text = LocalLang.ACTIVITY.ACTIVITY_TAB_RECHARGE;
		// Rows are built only here, so a screen reopened through SetAwake keeps the rows made the
		// first time.
		BuildRows();
		SwitchTab(TAB_REGISTER);
	}

	void OnDestroy()
	{
		// Cleared so the next OpenUI loads the scene again instead of reactivating a destroyed
		// object.
		_i = null;
	}

	public void SetAwake(bool isShow)
	{
		NGUITools.SetActive(gameObject, isShow);
		if (isShow)
		{
			SwitchTab(tab);
		}
	}

	/// <summary>One row per reward tier of each activity, as the xml holds them.</summary>
	private void BuildRows()
	{
		ActivityItem register = ActivityMgr.i.GetActivityData(1);
		if (register != null)
		{
			foreach (ActivityAward award in register.m_awardLis)
			{
				// The row count so far is the new row's index, so rows stack in the xml's order.
				ActivityItemUI row = NewRow<ActivityItemUI>(m_registerItemPrefab, m_registerItemParent, registerItems.Count);
				row.SetItemProp(award);
				registerItems.Add(row);
			}
		}
		ActivityItem recharge = ActivityMgr.i.GetActivityData(2);
		if (recharge != null)
		{
			foreach (ActivityAward award in recharge.m_awardLis)
			{
				ActivityRechargeItemUI row = NewRow<ActivityRechargeItemUI>(m_rechargeItemPrefab, m_rechargeItemParent, rechargeItems.Count);
				row.SetItemProp(award);
				rechargeItems.Add(row);
			}
		}
	}

	private T NewRow<T>(GameObject prefab, Transform parent, int idx) where T : Component
	{
		GameObject go = Tool.Inst(prefab);
		go.name = "item_" + idx;
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(0, -ROW_HEIGHT * idx, 0);
		go.transform.localScale = Vector3.one;
		T row = go.GetComponent<T>();
		// A prefab without the row script still gives a working row, because the script is added
		// when GetComponent finds none.
		return row != null ? row : go.AddComponent<T>();
	}

	/// <summary>Shows a tab and asks the server for its state; the replies fill it through ActivityMgr.</summary>
	private void SwitchTab(int t)
	{
		tab = t;
		NGUITools.SetActive(m_registerPanel, tab == TAB_REGISTER);
		NGUITools.SetActive(m_rechargePanel, tab == TAB_RECHARGE);
		ActivityItem data = ActivityMgr.i.GetActivityData(tab);
		// With no data or m_valid 0, the panel is still switched but only the not-open notice
		// shows and no state request is sent.
		if (data == null || data.m_valid == 0)
		{
			NoticeUi.iNote(LocalLang.ACTIVITY.ACTIVITY_ISNOT_OPEN);
			return;
		}
		ActivityMgr.i.SendRefrashMsg(tab);
	}

	public void RefrashBtnRegister(bool enabled)
	{
		lbl_btn_register.text = enabled ? LocalLang.ACTIVITY.BTN_REGISTER : LocalLang.ACTIVITY.BTN_HAVE_REGISTER;
		// Turning off the collider stops further clicks once the player has signed in; the label
		// shows the signed-in text instead.
		m_btn_register.GetComponent<BoxCollider>().enabled = enabled;
	}

	public void RefrashRegisterNum(int num)
	{
		lbl_register_num.text = LocalLang.ACTIVITY.REGISTER_DIRECTION_1 + num;
	}

	public void RefrashRegisterAwardState(int id, int state)
	{
		foreach (ActivityItemUI row in registerItems)
		{
			// Every row whose AwardID matches is updated, not just the first one.
			if (row.AwardID == id)
			{
				row.SetReceiveBtnState(state);
			}
		}
	}

	public void RefrashBoneNum(int bone)
	{
		lbl_bone_num.text = LocalLang.ACTIVITY.RECHARGE_DIRECTION_3 + bone;
	}

	public void RefrashRechargeAwardState(int id, int state)
	{
		foreach (ActivityRechargeItemUI row in rechargeItems)
		{
			if (row.AwardID == id)
			{
				row.SetReceiveBtnState(state);
			}
		}
	}

	void ClickButtons(GameObject obj)
	{
		Transform t = obj.transform;
		// The tabs and close are matched by Transform, but the sign-in button is matched by its
		// GameObject.
		if (t == btn_tabRegister)
		{
			SwitchTab(TAB_REGISTER);
		}
		else if (t == btn_tabRecharge)
		{
			SwitchTab(TAB_RECHARGE);
		}
		else if (obj == m_btn_register)
		{
			ActivityMgr.i.SendRegisterMsg();
		}
		else if (t == btn_close)
		{
			SetAwake(false);
		}
	}

	/// <summary>A row's claim button: claims that row's reward.</summary>
	void ClickReceive(GameObject btn)
	{
		// Walks up from the clicked button through its parents to the first row script. At each
		// level a sign-in row is checked before a recharge row. If the top is reached with no row
		// found, nothing is sent.
		for (Transform t = btn.transform; t != null; t = t.parent)
		{
			ActivityItemUI row = t.GetComponent<ActivityItemUI>();
			if (row != null)
			{
				ActivityMgr.i.SendReceiveMsg(1, row.AwardID);
				return;
			}
			ActivityRechargeItemUI rrow = t.GetComponent<ActivityRechargeItemUI>();
			if (rrow != null)
			{
				ActivityMgr.i.SendReceiveMsg(2, rrow.AwardID);
				return;
			}
		}
	}
}
