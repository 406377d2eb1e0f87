using System.Collections.Generic;

/// <summary>
/// The family main page's messages, per message type (TYPE_CHAT members' talk, TYPE_NEWS family events), newest
/// first. Module "familymsg": 1 {id, type, g_c} a page older than g_c (empty: the newest page), 4 {id, type, g_c}
/// what came after g_c, 2 {id, type, content} says something; the replies carry "familyMsgData" and "g_c".
/// </summary>
public class FMainPageMgr
{
	public const int TYPE_CHAT = 1;
	public const int TYPE_NEWS = 2;

	private static FMainPageMgr _i;

	/// <summary>The type shown on the page.</summary>
	public int type = TYPE_CHAT;
	public Dictionary<int, List<FMsgInfo>> dataDic = new Dictionary<int, List<FMsgInfo>>();
	/// <summary>Time of the newest message held, the mark for the next look for new ones.</summary>
	public Dictionary<int, string> gmtCreateDic = new Dictionary<int, string>();
	/// <summary>The mark for the next older page, as the last reply gave it.</summary>
	public Dictionary<int, string> oldGmtCreateDic = new Dictionary<int, string>();
	/// <summary>No older page is left.</summary>
	public Dictionary<int, bool> endDic = new Dictionary<int, bool>();

	public static FMainPageMgr i
	{
		get
		{
			if (_i == null)
			{
				_i = new FMainPageMgr();
				_i.Init(TYPE_CHAT);
				_i.Init(TYPE_NEWS);
			}
			return _i;
		}
	}

	private void Init(int t)
	{
		dataDic[t] = new List<FMsgInfo>();
		gmtCreateDic[t] = string.Empty;
		oldGmtCreateDic[t] = string.Empty;
		endDic[t] = false;
	}

	/// <summary>Asks for the next older page of the type.</summary>
	public void SendGetOld(int t)
	{
		GameUtils.SendMsg("familymsg", "1", "id", DataFactory.MyUserData.family_id, "type", t, "g_c", oldGmtCreateDic[t]);
	}

	/// <summary>Asks for what came since the newest message held; the first page when none is held.</summary>
	public void SendGetNew(int t)
	{
		if (string.IsNullOrEmpty(gmtCreateDic[t]))
		{
			if (dataDic[t].Count == 0)
			{
				SendGetOld(t);
			}
			return;
		}
		GameUtils.SendMsg("familymsg", "4", "id", DataFactory.MyUserData.family_id, "type", t, "g_c", gmtCreateDic[t]);
	}

	public void SendTalk(string text)
	{
		GameUtils.SendMsg("familymsg", "2", "id", DataFactory.MyUserData.family_id, "type", TYPE_CHAT,
			"content", CommonUtils.Base64Encode(text));
	}

	public static void GC()
	{
		_i = null;
	}
}
