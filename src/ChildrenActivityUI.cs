using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The children's-day activity screen that ChildrenActivityMgr fills: the sign-in panel (days signed, the next
/// day, the bones a make-up costs), the sweets exchange panel and the points panel.
/// </summary>
public class ChildrenActivityUI : MonoBehaviour
{
	public enum CurrentPanel { QianDao, DuiHuan, JiFen }

	private static ChildrenActivityUI _i;

	/// <summary>The panel on show.</summary>
	public CurrentPanel currenPanel = CurrentPanel.QianDao;
	public TextMesh lbl_register;
	public TextMesh lbl_candy;
	public TextMesh lbl_jifen;
	public TextMesh lbl_tips;

	public static ChildrenActivityUI i
	{
		get { return _i; }
	}

	void Awake()
	{
		_i = this;
	}

	void OnDestroy()
	{
		_i = null;
	}

	public void ShowRegisterEnd()
	{
		lbl_register.text = LocalLang.CHILDREN_ACTIVITY.CHILDREN_END_HELP;
	}

	public void UpdateRegisterPanel(int registerDays, int nextRegisterDays, int needBone, bool isGetedToday, bool needBuQian)
	{
		lbl_register.text = registerDays + "/" + nextRegisterDays + (needBuQian ? " " + LocalLang.CHILDREN_ACTIVITY.BTN_BUQIAN + " " + needBone : string.Empty);
	}

	public void UpdateDuiHuanPanel(int candyNum)
	{
		lbl_candy.text = candyNum.ToString();
	}

	public void UpdateJiFenPanel(int points)
	{
		lbl_jifen.text = points.ToString();
	}

	public void ShowRechargeTips()
	{
		GameUtils.AlertMoney();
	}

	/// <summary>The items a reply gave (item id: count); none for a sign-in without items.</summary>
	public void ShowJoyPanel(Dictionary<string, int> items, string cmd)
	{
		string text = cmd == "2" || cmd == "3" ? LocalLang.CHILDREN_ACTIVITY.CHILDREN_SUCC_QIANDAO : string.Empty;
		if (items != null)
		{
			foreach (KeyValuePair<string, int> kv in items)
			{
				text += " " + ItemMgr.i[kv.Key].name + "x" + kv.Value;
			}
		}
		lbl_tips.text = text;
	}
}
