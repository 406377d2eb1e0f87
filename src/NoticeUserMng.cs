using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Notices (module "notice"): each player's own notice board and the city, friend, love and system broadcasts of
/// the news screen. cmd 1 {u} asks a player's notice; 4 {nm, s} posts mine; 2, 5, 6, 9 {gt, st} ask the city,
/// friend, love and system lists (gt "1" the newest page, "2" what came after st, "3" the page before st); 3, 7, 8,
/// 10 {nm, s, st} broadcast to them. Replies: "nm" (Base64 text), "n" (Base64 name), "g_c" for cmd 1; "nd" [{u, n, nm,
/// g_c}] newest first for the lists; "md" {rmb} after a paid broadcast.
/// </summary>
public class NoticeUserMng
{
	private const int PAGE_CNT = 10;

	private static NoticeUserMng _i;

	/// <summary>My own notice has not come back yet.</summary>
	public bool firstClickGGUI = true;

	public List<MsgData> msgList = new List<MsgData>();
	public List<MsgData> msgSysList = new List<MsgData>();
	public List<MsgData> msgFrdList = new List<MsgData>();
	public List<MsgData> msgLoveList = new List<MsgData>();

	/// <summary>Time of the newest message held in each list: the mark for the next look for new ones.</summary>
	public string startTime = string.Empty;
	public string startSysTime = string.Empty;
	public string startFrdTime = string.Empty;
	public string startLoveTime = string.Empty;

	/// <summary>Time of the oldest message held: the mark for the next older page.</summary>
	public string oldTime = string.Empty;
	public string oldSysTime = string.Empty;
	public string oldFrdTime = string.Empty;
	public string oldLoveTime = string.Empty;

	/// <summary>No older page is left.</summary>
	public bool msgEnd;
	public bool msgSysEnd;
	public bool msgFrdEnd;
	public bool msgLoveEnd;

	public DateTime preGetTime;
	public DateTime preSysGetTime;
	public DateTime preFrdGetTime;
	public DateTime preLoveGetTime;

	public static NoticeUserMng i
	{
		get
		{
			if (_i == null)
			{
				_i = new NoticeUserMng();
			}
			return _i;
		}
	}

	public void SendMsg(string cmd, params object[] paramVals)
	{
		GameUtils.SendMsg("notice", cmd, paramVals);
	}

	/// <summary>Opens a player's notice board; my own notice is asked for the first time.</summary>
	public void ShowNotice(string userId)
	{
		if (userId == DataFactory.MyUserId && firstClickGGUI)
		{
			SendMsg("1", "u", userId);
		}
		GGUI.OpenUI(GGUI.TYPE_PER, userId);
	}

	/// <summary>Makes msg the notice of userId, with its text and time.</summary>
	public MsgData ParseMsgData(string userId, string nickName, string content, string time, MsgData msg)
	{
		msg.fromId = userId;
		msg.fromName = nickName;
		msg.type = 9;
		msg.MsgId = null;
		msg.SetParamValues(content ?? string.Empty);
		msg.DateCreate = time;
		return msg;
	}

	/// <summary>Handles a "notice" reply. isCache: the reply was kept offline (NoticeUserAction passes false).</summary>
	public void MsgExec(JSONObject json, bool isCache)
	{
		string cmd = json.GetSend<string>("cmd");
		switch (cmd)
		{
			case "1":
				{
					string userId = json.GetSend<string>("u");
					MsgData msg = ParseMsgData(userId, CommonUtils.Base64Decode(json.GetRecd<string>("n")),
						CommonUtils.Base64Decode(json.GetRecd<string>("nm")), json.GetRecd<string>("g_c"),
						DataFactory.GetData<MsgData>(userId));
					if (userId == DataFactory.MyUserId)
					{
						firstClickGGUI = false;
						if (GGUI.IsOpen)
						{
							GGUI.i.FreshMyMsg();
						}
					}
					else if (GGUI.i != null)
					{
						GGUI.i.FreshMsg(msg);
					}
					break;
				}
			case "2":
			case "5":
			case "6":
			case "9":
				ParseList(cmd, json.GetSend<string>("gt"), json.GetRecd<ArrayList>("nd"));
				break;
			case "3":
			case "7":
			case "8":
			case "10":
				if (json.RecdHasKey("md"))
				{
					Hashtable md = json.GetRecd<Hashtable>("md");
					DataFactory.MyUserData.rmbMoney = CommonUtils.GetVal<int>(md, "rmb");
				}
				break;
		}
	}

	private void ParseList(string cmd, string getType, ArrayList nd)
	{
		List<MsgData> list = GetList(cmd);
		if (nd == null)
		{
			nd = new ArrayList();
		}
		int pos = 0;
		foreach (Hashtable table in nd)
		{
			MsgData msg = ParseMsgData(CommonUtils.GetVal<string>(table, "u"),
				CommonUtils.Base64Decode(CommonUtils.GetVal<string>(table, "n")),
				CommonUtils.Base64Decode(CommonUtils.GetVal<string>(table, "nm")),
				CommonUtils.GetVal<string>(table, "g_c"), new MsgData());
			if (getType == "2")
			{
				list.Insert(pos++, msg);
			}
			else
			{
				list.Add(msg);
			}
		}
		if (list.Count > 0)
		{
			SetTimes(cmd, list[0].DateCreate, list[list.Count - 1].DateCreate);
		}
		if (getType != "2" && nd.Count < PAGE_CNT)
		{
			SetEnd(cmd);
		}
		int showType = ShowType(cmd);
		if (NewsUI.IsOpenType(showType))
		{
			NewsUI.i.FreshNews(getType == "2" ? nd.Count : 0);
		}
	}

	private List<MsgData> GetList(string cmd)
	{
		switch (cmd)
		{
			case "5": return msgFrdList;
			case "6": return msgLoveList;
			case "9": return msgSysList;
		}
		return msgList;
	}

	private void SetTimes(string cmd, string newest, string oldest)
	{
		switch (cmd)
		{
			case "5": startFrdTime = newest; oldFrdTime = oldest; break;
			case "6": startLoveTime = newest; oldLoveTime = oldest; break;
			case "9": startSysTime = newest; oldSysTime = oldest; break;
			default: startTime = newest; oldTime = oldest; break;
		}
	}

	private void SetEnd(string cmd)
	{
		switch (cmd)
		{
			case "5": msgFrdEnd = true; break;
			case "6": msgLoveEnd = true; break;
			case "9": msgSysEnd = true; break;
			default: msgEnd = true; break;
		}
	}

	private static int ShowType(string cmd)
	{
		switch (cmd)
		{
			case "5": return NewsUI.SHOW_TYPE_FRD;
			case "6": return NewsUI.SHOW_TYPE_LOVE;
			case "9": return NewsUI.SHOW_TYPE_SYS;
		}
		return NewsUI.SHOW_TYPE_CITY;
	}

	public static void LogoutGC()
	{
		_i = null;
	}
}
