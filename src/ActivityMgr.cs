/*
 * Holds the activity configuration and the player's progress for sign-in (id 1) and cumulative
 * recharge (id 2), and turns server replies into calls on ActivityUI.i. The static xml setter
 * fills m_totalDic. GetActivityData returns the single sign-in item, or the recharge item for the
 * number of weeks since actSpringStartTime. Send methods issue requests, and the matching Parse
 * handlers store the count and received-id string, then rank each award as received, claimable or
 * locked. The award id sent with a claim is kept, so the award reply can append it to the received
 * list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System;
using Hashtable = System.Collections.Hashtable;
using ArrayList=System.Collections.ArrayList;

//活动管理
public class ActivityMgr
{
	/// <summary>
	/// Created lazily on first access through i.
	/// </summary>
	private static ActivityMgr _i;
	// 外层是id，内存是level
	private static Dictionary<int, List<ActivityItem>> m_totalDic = new Dictionary<int, List<ActivityItem>>(); 
	// 签到活动
	private string m_register_received = string.Empty;
	/// <summary>
	/// Total sign-in days from the last reply, compared with each award's requireVal.
	/// </summary>
	private int m_register_num;
	/// <summary>
	/// Award id of the latest sign-in claim. It is appended to m_register_received when the award
	/// reply arrives, so only one outstanding claim is tracked.
	/// </summary>
	private int m_register_apply;

	// 累计充值
	private string m_recharge_received = string.Empty;
	/// <summary>
	/// Cumulative recharged amount from the last reply, compared with each recharge award's
	/// requireVal.
	/// </summary>
	private int m_bone_num;
	/// <summary>
	/// Award id of the latest recharge claim, used like m_register_apply.
	/// </summary>
	private int m_recharge_apply;

	// 上次签到时间
	private DateTime last_da_time = DateTime.MinValue;
	
	public static ActivityMgr i
	{
		get
		{
			if (_i == null) {
				_i = new ActivityMgr();
			}
			return _i;
		}
	}
	
	/// <summary>
	/// A null value is ignored. Otherwise all earlier data is cleared first, so a reload replaces
	/// it. Each root child is an activity with id, text and visib attributes, and its children are
	/// awards with id, val and reward. An activity node must carry an id attribute, or its final
	/// lookup fails. int.Parse throws on non-numeric values.
	/// </summary>
	public static string xml
	{
		set
		{
			if (value == null)
				return;
			
			m_totalDic.Clear();
			Debug.Log("开始加载活动xml!");
			XmlNode root = XMLFactory.ParseXML(value);
			
			foreach (XmlNode node in root.ChildNodes) 
			{
				ActivityItem tmp = new ActivityItem();
				
				foreach (XmlAttribute attr in node.Attributes) 
				{
					switch (attr.Name) 
					{
					case "id":
						// 第几个活动
						tmp.m_id = int.Parse(attr.Value);
						if(!m_totalDic.ContainsKey(tmp.m_id))
						{
							m_totalDic.Add(tmp.m_id, new List<ActivityItem>());
						}
						break;
					case "text":
							tmp.m_introduction = attr.Value;
							break;

						case "visib":
							tmp.m_valid = int.Parse(attr.Value);
							break;
					}
				}
				
				// 获取该活动下所有奖励
				foreach (XmlNode node1 in node.ChildNodes)
				{
					ActivityAward award = new ActivityAward();
					foreach (XmlAttribute attr in node1.Attributes) 
					{
						switch (attr.Name) 
						{
						case "id":
								award.m_id = int.Parse(attr.Value);
								break;
							
						case "val":
								award.m_requireVal = int.Parse(attr.Value);
								break;
							
						case "reward":
								// "a_2,b_5" becomes {a: 2, b: 5}. A repeated key within one reward
								// attribute throws from Dictionary.Add.
								string[] awards = attr.Value.Split(',');
								for(int i = 0, length = awards.Length; i < length; ++i)
								{
									string[] awardStrs = awards[i].Split('_');
									award.m_awardDic.Add(awardStrs[0], int.Parse(awardStrs[1]));
								}
								break;
						}
					}
					
					tmp.m_awardLis.Add(award);
				}
				
				// Nodes sharing an id are appended in document order, and for id 2 that order is
				// read as week 0, week 1, and so on.
				m_totalDic[tmp.m_id].Add(tmp);
			}
			
			Debug.Log("活动xml加载完成!");
		}
	}

	// 得到当前活动数据
	public ActivityItem GetActivityData(int id)
	{
		// Returns null for unknown ids and for any id other than 1 or 2.
		if(m_totalDic.ContainsKey(id))
		{
			if(id == 1) // 永久签到
			{
				return m_totalDic[id][0]; // 只有一个
			}
			else if(id == 2) // 充值活动
			{
				// The day count is truncated before dividing, so 15.5 days gives 15 / 7 = 2, the
				// third entry. Past the last entry the last one is reused. Before the start date,
				// -10 days gives -1, which is clamped to 0.
				double dayCount = (BaseData.nowServerDateTime - CommonUtils.DateParse(BaseData.actSpringStartTime)).TotalDays;
				int week = (int)dayCount / 7;
				if(week >= m_totalDic[id].Count)
				{
					week = m_totalDic[id].Count - 1;
				}
				if(week < 0)
				{
					week = 0;
				}
				return m_totalDic[id][week]; // 按照周筛选
			}
		}

		return null;
	}


	// 发送刷新界面消息
	public void SendRefrashMsg(int actId)
	{
		Debug.Log("[ActivityMgr]  发送刷新界面消息，活动id： " + actId);
		// Action code "1" asks for a refresh, "2" claims an award and "3" signs in; an actId other
		// than 1 or 2 sends nothing.
		if(actId == 1)
			GameUtils.SendMsg("register", "1", "user_id", DataFactory.MyUserId);
		else if(actId == 2)
			GameUtils.SendMsg("rechargeaward", "1", "user_id", DataFactory.MyUserId);
	}

	// 发送签到消息
	public void SendRegisterMsg()
	{
		Debug.Log("[ActivityMgr]  发送签到消息，用户id： " + DataFactory.MyUserId);
		GameUtils.SendMsg("register", "3", "user_id", DataFactory.MyUserId);
	}

	// 发送奖励消息
	public void SendReceiveMsg(int act_id, int award_id)
	{
		Debug.Log("[ActivityMgr]  发送领奖消息，活动id： " + act_id + " 奖励 id： " + award_id);
		if(act_id == 1)
		{
			m_register_apply = award_id;
			GameUtils.SendMsg("register", "2", "user_id", DataFactory.MyUserId, "apply_award_id", award_id);
		}
		else if(act_id == 2)
		{
			m_recharge_apply = award_id;
			GameUtils.SendMsg("rechargeaward", "2", "user_id", DataFactory.MyUserId, "apply_award_id", award_id);
		}

	}

	// 刷新签到活动 
	public void ParseRegisterRefrashData(JSONObject json)
	{
		Debug.LogError("解析刷新界面消息!");
		Debug.LogError("Recd: " + json.RecdDataJosn);

		// A missing payload does not return early. It falls through as a first sign-in, with 0
		// days and nothing received.
		Hashtable activityData = json.GetRecd<Hashtable>("register_data");
		if(activityData == null)
		{
			Debug.Log("[ActivityMgr] 收到活动消息为空");
		}

		Hashtable activityDetail = null;
		if(activityData != null)
			activityDetail = CommonUtils.GetVal<Hashtable>(activityData, "data_json");

		// 判断要签到的时间点
		if(activityDetail != null && activityDetail.ContainsKey("last_reg_time"))
		{
			// 不是第一次签到，就设定last_da_time时间，后续会通过last_da_time与当前服务器时间比较以设定按钮是否可点击
			Debug.Log("[ActivityMgr] 不是第一次签到");

			string last_reg_time = CommonUtils.GetVal<string>(activityDetail, "last_reg_time");
			// Kept in a field so the parameterless RefrashBtnRegister can recompute the button
			// later.
			last_da_time = CommonUtils.DateParse(last_reg_time);
			Debug.Log("[ActivityMgr] 收到上次签到时间： " + last_da_time.ToString());

			DateTime nowTime = BaseData.nowServerDateTime; // 设定服务器时间，否则不对
			Debug.Log("[ActivityMgr] 收到当前时间： " + nowTime.ToString());

			RefrashBtnRegister(last_da_time, nowTime); // 根据当前时间和上次签到时间判断该签到按钮是否可用
		}
		else 
		{
			// 还未签到过
			Debug.Log("[ActivityMgr] 第一次签到");
			RefrashBtnRegister(true);
		}

		// 初始化活动界面中累计签到天数
		if(activityDetail != null && activityDetail.ContainsKey("total_register_num"))
		{
			int register_num = CommonUtils.GetVal<int>(activityDetail, "total_register_num");
			Debug.Log("[ActivityMgr] 收到签到总天数： " + register_num.ToString());
			RefrashRegisterNum(register_num);
		}
		else 
		{
			// 第一次签到，累计天数也为0
			int register_num = 0;
			Debug.Log("[ActivityMgr] 收到签到总天数： " + register_num.ToString());
			RefrashRegisterNum(register_num);
		}

		// 刷新已领取的奖励
		if(activityDetail != null && activityDetail.ContainsKey("received_award_id"))
		{
			string received_award_id = CommonUtils.GetVal<string>(activityDetail, "received_award_id");
			Debug.Log("[ActivityMgr] 收到已经领取的奖励id： " + received_award_id);
			RefrashRegisterAwardState(received_award_id);
		}
		else 
		{
			// 还未领取过奖励
			Debug.Log("[ActivityMgr] 收到已经领取的奖励id为空");
			RefrashRegisterAwardState(string.Empty);
		}
	}

	// 占用刷新签到按钮
	public void RefrashBtnRegister(DateTime last, DateTime now)
	{
		bool enabled = false;
		// Only calendar dates are compared. A last sign-in at 23:50 and a current time of 00:10
		// the next day enables the button; a later hour on the same day does not. While
		// last_da_time is still DateTime.MinValue, it enables.
		if(now.Year > last.Year || (now.Year == last.Year && now.Month > last.Month) || (now.Year == last.Year && now.Month == last.Month && now.Day > last.Day))
		{
			enabled = true;
		}

		ActivityUI.i.RefrashBtnRegister(enabled);
	}
	// 强制调用刷新界面按钮是否可用
	public void RefrashBtnRegister()
	{
		RefrashBtnRegister(last_da_time, BaseData.nowServerDateTime);
	}
	public void RefrashBtnRegister(bool isFirstRegister)
	{
		ActivityUI.i.RefrashBtnRegister(isFirstRegister);
	}

	// 刷新签到天数
	public void RefrashRegisterNum(int num)
	{
		m_register_num = num;
		ActivityUI.i.RefrashRegisterNum(m_register_num);
	}

	// 刷新签到奖励领取界面
	public void RefrashRegisterAwardState(string ids)
	{
		// "_3_5" loses its leading underscore and becomes [3, 5]. Empty segments, such as those in
		// "3__5", are skipped, and the stripped string is stored back for later appends.
		List<int> hasReceiveAwardIds = new List<int>();
		// 去除前导_
		if(ids.StartsWith("_"))
		{
			ids = ids.Remove(0, 1);
		}
		m_register_received = ids;
		if(ids != string.Empty)
		{
			string[] awards = ids.Split('_');
			for(int i = 0; i < awards.Length; i++)
			{
				if(awards[i] != @"_" && awards[i] != string.Empty)
				{
					hasReceiveAwardIds.Add(int.Parse(awards[i]));
				}
			}
		}
		
		// The xml setter must already have loaded an id 1 activity, because a null result here is
		// dereferenced.
		ActivityItem data = GetActivityData(1);
		for(int i = 0, length = data.m_awardLis.Count; i < length; ++i)
		{
			ActivityAward award = data.m_awardLis[i];
			// 奖励状态: 1已领取 2可领取 3不可领取

			// 奖励id
			int id = award.m_id;
			// 奖励条件
			int val = award.m_requireVal;
			
			// With 5 sign-in days, an award needing 3 is received or claimable, and one needing 7
			// is locked.
			if(val <= m_register_num)
			{
				if(hasReceiveAwardIds.Contains(id))
				{
					// 已领取
					ActivityUI.i.RefrashRegisterAwardState(id, 1);
				}
				else 
				{
					// 可领取
					ActivityUI.i.RefrashRegisterAwardState(id, 2);
				}
			}
			else if(val > m_register_num)
			{
				// 不可领取
				ActivityUI.i.RefrashRegisterAwardState(id, 3);
			}
		}
	}

    /// <summary>
    /// The sign-in reply disables the button and stores the new total. It redraws awards with the
    /// unchanged received string, so newly reached awards become claimable. This handler expects
    /// data_json to be present.
    /// </summary>
    public void ParseRegisterData(JSONObject json)
    {
        Debug.LogError("解析签到消息!");
		Debug.LogError("Recd: " + json.RecdDataJosn);

		Hashtable activityData = json.GetRecd<Hashtable>("register_data");
		if(activityData == null)
		{
			Debug.Log("[ActivityMgr] 收到活动消息为空");
			return;
		}

		// 签到成功
		Debug.Log("[ActivityMgr] 成功签到");
		NoticeUi.iNote(LocalLang.ACTIVITY.SUCC_REGISTER);

		Hashtable activityDetail = CommonUtils.GetVal<Hashtable>(activityData, "data_json");

		// 刷新按钮
		RefrashBtnRegister(false);

		// 刷新签到次数
		int num = CommonUtils.GetVal<int>(activityDetail, "total_register_num");
		RefrashRegisterNum(num);
		
		
		// 刷新奖列表的状态
		RefrashRegisterAwardState(m_register_received);
    }

	/// <summary>
	/// Each entry adds item "i" with instance id "idx" to the bag before the chest check. The
	/// pending claim is then appended: "3" plus apply 5 becomes "3_5", and an empty string becomes
	/// "_5", which the refresh strips.
	/// </summary>
	public void ParseRegisterAwardData(JSONObject json)
	{
		Debug.LogError("解析领奖消息!");
		Debug.LogError("Recd: " + json.RecdDataJosn);

		ArrayList al = json.GetRecd<ArrayList>("bd");
		if(al == null)
		{
			Debug.Log("[ActivityMgr] 收到签到活动奖励消息为空");
			return;
		}

		foreach (Hashtable h in al)
		{
			string id = CommonUtils.GetVal<string>(h, "i");
			string newId = CommonUtils.GetVal<string>(h, "idx");
			Debug.Log("[ActivityMgr] 物品id： " + id);
			BagMgr.i.AddItem(id, newId);
		}

		
		BagMgr.i.CheckChest();

		// 领奖成功
		Debug.Log("[ActivityMgr] 成功领奖");
		NoticeUi.iNote(LocalLang.ACTIVITY.SUCC_RECEIVE_AWARD);
		
		// 刷新奖列表的状态
		m_register_received = m_register_received + "_" + m_register_apply.ToString();
		RefrashRegisterAwardState(m_register_received);
	}

	// ---------------------- 充值赠送 ----------------------
	private void RefrashBoneNum(int bone)
	{
		m_bone_num = bone;
		ActivityUI.i.RefrashBoneNum(m_bone_num);
	}
	/// <summary>
	/// Uses the same parsing as the sign-in version, but against the current week's recharge item
	/// and m_bone_num. The week can therefore change between calls as server time advances.
	/// </summary>
	private void RefrashRechargeAwardState(string ids)
	{
		List<int> hasReceiveAwardIds = new List<int>();
		// 去除前导_
		if(ids.StartsWith("_"))
		{
			ids = ids.Remove(0, 1);
		}
		m_recharge_received = ids;
		if(ids != string.Empty)
		{
			string[] awards = ids.Split('_');
			for(int i = 0; i < awards.Length; i++)
			{
				if(awards[i] != @"_" && awards[i] != string.Empty)
				{
					hasReceiveAwardIds.Add(int.Parse(awards[i]));
				}
			}
		}
		
		ActivityItem data = GetActivityData(2);
		for(int i = 0, length = data.m_awardLis.Count; i < length; ++i)
		{
			ActivityAward award = data.m_awardLis[i];
			// 奖励状态: 1已领取 2可领取 3不可领取
			
			// 奖励id
			int id = award.m_id;
			// 奖励条件
			int val = award.m_requireVal;
			
			if(val <= m_bone_num)
			{
				if(hasReceiveAwardIds.Contains(id))
				{
					// 已领取
					ActivityUI.i.RefrashRechargeAwardState(id, 1);
				}
				else 
				{
					// 可领取
					ActivityUI.i.RefrashRechargeAwardState(id, 2);
				}
			}
			else if(val > m_bone_num)
			{
				// 不可领取
				ActivityUI.i.RefrashRechargeAwardState(id, 3);
			}
		}
	}

	/// <summary>
	/// If the key or a field is missing, this falls back to an amount of 0 and an empty received
	/// list.
	/// </summary>
	public void ParseRechargeRefrashData(JSONObject json)
	{
		Hashtable rechargeData = null;
		if(json.RecdHasKey("recharge_award_data"))
		{
			rechargeData = json.GetRecd<Hashtable>("recharge_award_data");
		}

		if(rechargeData == null)
		{
			Debug.Log("[ActivityMgr] 收到充值活动消息为空");
		}

		Hashtable rechargeDetail = null;
		if(rechargeData != null)
			rechargeDetail = CommonUtils.GetVal<Hashtable>(rechargeData, "data_json");

		if(rechargeDetail != null && rechargeDetail.ContainsKey("charged_bone_num"))
		{
			int num = CommonUtils.GetVal<int>(rechargeDetail, "charged_bone_num");
			Debug.Log("[ActivityMgr] 收到充值活动累计充值骨头数: " + num);
			RefrashBoneNum(num);
		}
		else 
		{
			int num = 0;
			Debug.Log("[ActivityMgr] 没充过值: " + num);
			RefrashBoneNum(num);
		}

		if(rechargeDetail != null && rechargeDetail.ContainsKey("received_award_id"))
		{
			// 刷新已领取的奖励
			string received_award_id = CommonUtils.GetVal<string>(rechargeDetail, "received_award_id");
			Debug.Log("[ActivityMgr] 收到已经领取的奖励id： " + received_award_id);
			RefrashRechargeAwardState(received_award_id);
		}
		else 
		{
			// 还未领取过奖励
			Debug.Log("[ActivityMgr] 收到已经领取的奖励id为空");
			RefrashRechargeAwardState(string.Empty);
		}

	}

	/// <summary>
	/// Mirrors the sign-in award reply, appending m_recharge_apply to the recharge received string.
	/// </summary>
	public void ParseRechargeAwardData(JSONObject json)
	{
		ArrayList al = json.GetRecd<ArrayList>("bd");
		if(al == null)
		{
			Debug.Log("[ActivityMgr] 收到充值活动奖励消息为空");
			return;
		}
		foreach (Hashtable h in al)
		{
			string id = CommonUtils.GetVal<string>(h, "i");
			string newId = CommonUtils.GetVal<string>(h, "idx");
			Debug.Log("[ActivityMgr] 充值奖励物品id： " + id);
			BagMgr.i.AddItem(id, newId);
		}
		
		BagMgr.i.CheckChest();
		
		// 领奖成功
		Debug.Log("[ActivityMgr] 充值活动成功领奖");
		NoticeUi.iNote(LocalLang.ACTIVITY.SUCC_RECEIVE_AWARD);

		// 刷新奖列表的状态
		m_recharge_received = m_recharge_received + "_" + m_recharge_apply.ToString();
		RefrashRechargeAwardState(m_recharge_received);
	}

}

// 活动数据item
public class ActivityItem
{
	public int m_id;
	public string m_introduction;
	/// <summary>
	/// Awards in XML order; the refresh methods walk this list.
	/// </summary>
	public List<ActivityAward> m_awardLis;
	public int m_valid;
	
	public ActivityItem()
	{
		m_awardLis = new List<ActivityAward>();
	}
}

// 活动数据item对应的奖励
public class ActivityAward
{
	public int m_id;
	public int m_requireVal;
	/// <summary>
	/// Maps a reward key to its count, as parsed from the reward attribute.
	/// </summary>
	public Dictionary<string, int> m_awardDic;
	
	public ActivityAward()
	{
		m_awardDic = new Dictionary<string, int>();
	}
}
