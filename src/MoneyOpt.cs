using UnityEngine;
using System;

/// <summary>
/// The coin spot over a chair or painting where a tea party (settle) runs, driven by MoneyManager. Its state
/// (MoneyType) follows the item's settle: PROCESSING while the party's time runs (a tap shows the time left),
/// CAN_SETTLE once it is over (a coin shows; a tap collects: st/3 {i, idx, u}, and the reply drops the party's
/// coins, SettleMgr.GetVal of its type, and frees the spot), TIMEOUT when in my own room it waited longer than its
/// prototype's timeout in minutes (a tap asks the same, and the server answers with the reset party). Collecting in
/// another player's room counts toward achievement 8.
/// </summary>
public class MoneyOpt : MonoBehaviour
{
	public enum MoneyType { NONE = 1, CAN_SETTLE = 2, PROCESSING = 3, TIMEOUT = 4 }

	/// <summary>Seconds the time left stays shown after a tap.</summary>
	private const float SHOW_TIME = 3f;

	public BagItem itemData;
	public GameObject coin;
	public TextMesh txtTime;

	private int nowType = (int)MoneyType.NONE;
	/// <summary>False while the item is the target being edited: the spot hides.</summary>
	private bool actTarget = true;
	private float showTimeUntil;

	public int NowType
	{
		get { return nowType; }
		set
		{
			nowType = value;
			UpdateCoinVisible();
		}
	}

	void Awake()
	{
		if (coin == null) coin = transform.Find("coin").gameObject;
		if (txtTime == null) txtTime = transform.Find("time").GetComponent<TextMesh>();
	}

	/// <summary>Seconds left of the running party.</summary>
	private float TimeLeft
	{
		get { return itemData.settleLeft - (float)DateTime.Now.Subtract(itemData.settleNow).TotalSeconds; }
	}

	public void SetTimePos()
	{
		txtTime.transform.localPosition = new Vector3(0, 1, 0);
	}

	public void ActTarget(bool flag)
	{
		actTarget = flag;
	}

	public void UpdateCoinVisible()
	{
		bool show = actTarget && (nowType == (int)MoneyType.CAN_SETTLE || nowType == (int)MoneyType.TIMEOUT);
		if (coin.activeSelf != show) coin.SetActive(show);
	}

	public void UpdateHideTag()
	{
		bool show = actTarget && nowType == (int)MoneyType.PROCESSING && Time.time < showTimeUntil;
		if (txtTime.gameObject.activeSelf != show) txtTime.gameObject.SetActive(show);
	}

	/// <summary>Each second: the party ends when its time is up; the time shown follows.</summary>
	public void UpdateFunc()
	{
		if (nowType != (int)MoneyType.PROCESSING) return;
		float left = TimeLeft;
		if (left <= 0)
		{
			NowType = (int)MoneyType.CAN_SETTLE;
			return;
		}
		txtTime.text = TimeText(left);
	}

	/// <summary>Each minute: in my own room, a finished party left longer than its timeout goes cold.</summary>
	public void UpdatePerMin()
	{
		if (nowType != (int)MoneyType.CAN_SETTLE || !Global.i.IsMyRoom || TaskManager.IsOnGuide) return;
		SettlePrototype sp = SettleMgr.GetSettlePrototype(itemData.settleType);
		if (sp != null && sp.timeout != 0 && -TimeLeft > sp.timeout * 60)
		{
			NowType = (int)MoneyType.TIMEOUT;
		}
	}

	public void ShowProcessTime()
	{
		txtTime.text = TimeText(Mathf.Max(0, TimeLeft));
		showTimeUntil = Time.time + SHOW_TIME;
	}

	private static string TimeText(float seconds)
	{
		int s = Mathf.CeilToInt(seconds);
		return string.Format("{0:D2}:{1:D2}:{2:D2}", s / 3600, s / 60 % 60, s % 60);
	}

	public void Collect()
	{
		string[] strs = itemData.key.Split('_');
		string owner = Global.i.IsMyRoom ? DataFactory.MyUserId : DataFactory.VisitUserId;
		GameUtils.SendMsg("st", "3", "i", strs[0], "idx", strs[1], "u", owner);
	}

	public void Timeout()
	{
		Collect();
	}

	/// <summary>Reply to st/1: the party of the sent type starts now, for its cost in coins (SettleUi checked them).</summary>
	public void Started(JSONObject json)
	{
		itemData.settleType = json.GetSend<int>("st");
		DataFactory.MyUserData.SubGameMoney(SettleMgr.GetSettlePrototype(itemData.settleType).cost);
		itemData.settlePass = 0;
		itemData.settleLeft = SettleMgr.GetTime(itemData.settleType);
		itemData.settleNow = DateTime.Now;
		NowType = (int)MoneyType.PROCESSING;
	}

	/// <summary>Reply to st/6: the party is over at once.</summary>
	public void CltNow(JSONObject json)
	{
		itemData.settleLeft = 0;
		itemData.settleNow = DateTime.Now;
		NowType = (int)MoneyType.CAN_SETTLE;
		if (json.RecdHasKey("md"))
		{
			System.Collections.Hashtable md = json.GetRecd<System.Collections.Hashtable>("md");
			DataFactory.MyUserData.rmbMoney = CommonUtils.GetVal<int>(md, "rmb");
		}
	}

	/// <summary>Reply to a collect: the party's coins drop here and count on the item.</summary>
	public void GenCoins()
	{
		int val = SettleMgr.GetVal(itemData.settleType);
		itemData.money += val;
		ItemFactory.DropCoin(transform.position, val, "user");
		if (!Global.i.IsMyRoom)
		{
			DataFactory.GetData<AchieveData>(DataFactory.MyUserId).CollectOtherCoin++;
		}
		Collected();
		BagMgr.i.UpdItem(itemData);
	}

	/// <summary>A visitor drank the tea of opt: its coins drop at opt and the spot is free.</summary>
	public void GenOtherCoins(MoneyOpt opt)
	{
		ItemFactory.DropCoin(opt.transform.position, SettleMgr.GetVal(opt.itemData.settleType), "user");
		opt.Collected();
		BagMgr.i.UpdItem(opt.itemData);
	}

	/// <summary>The party is collected: the spot is free.</summary>
	public void Collected()
	{
		itemData.settleType = 0;
		itemData.settlePass = 0;
		itemData.settleLeft = 0;
		NowType = (int)MoneyType.NONE;
	}

	/// <summary>The server says the party is not over yet: show its time.</summary>
	public void TimeNoReched()
	{
		NowType = (int)MoneyType.PROCESSING;
		ShowProcessTime();
	}

	public void GC()
	{
		Destroy(gameObject);
	}
}
