using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The message table (xml/lang/msg_prop: &lt;msg id title content/&gt;) and the user's message lists of the news
/// screen: visits (type 5), beauty votes (11) and system notices (1, under Constants.MSG_SYSTEM_SID).
/// The lists come from the "msg" module: msg/1 {u, t, gt, st} where gt "1" asks the first page, "2" what came after
/// st, "3" the page before st; the reply's "ml" holds the messages {uuid, u, t, fu, fn (Base64), mi, p ('|'-joined
/// values), a ("1" to alert), g_c} and "lt" the server's time. Messages to alert wait in alertList until alertFlag.
/// </summary>
public class MsgManager
{
    public const int TYPE_NOTICE = 1;
    public const int TYPE_VISIT = 5;
    public const int TYPE_VOTE = 11;
    private const int PAGE_CNT = 10;

    private static Dictionary<string, MsgProp> props = new Dictionary<string, MsgProp>();
    private static MsgManager _instance;

    public static List<MsgData> alertList = new List<MsgData>();
    /// <summary>The visit list has no older page.</summary>
    public static bool msgEnd;
    public static bool msgBtyVoteEnd;

    /// <summary>Queued alerts may show; false while the daily reward or baby screen is up.</summary>
    public bool alertFlag;
    /// <summary>Server time of the last look for new messages.</summary>
    public string preGetFeedsTime;
    public bool hasNewMsg;
    /// <summary>News screen lists (NewsUI.SHOW_TYPE_*) holding messages not seen yet.</summary>
    public Dictionary<int, bool> hasNewMsgDict = new Dictionary<int, bool>();
    private Dictionary<string, List<MsgData>> msgLists = new Dictionary<string, List<MsgData>>();

    public static MsgManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MsgManager();
            }
            return _instance;
        }
    }

    public static string xml
    {
        set
        {
            XmlNode root = XMLFactory.ParseXML(value);
            if (root == null)
            {
                return;
            }
            props.Clear();
            foreach (XmlNode node in root.ChildNodes)
            {
                string id = node.NodeType == XmlNodeType.Element ? XMLFactory.GetAttributeValue(node, "id") : null;
                if (id == null)
                {
                    continue;
                }
                MsgProp prop = new MsgProp();
                prop.Id = id;
                prop.Title = XMLFactory.GetAttributeValue(node, "title") ?? string.Empty;
                prop.Content = XMLFactory.GetAttributeValue(node, "content") ?? string.Empty;
                props[id] = prop;
            }
        }
    }

    public static MsgProp GetMsgProp(string id)
    {
        MsgProp prop;
        return id != null && props.TryGetValue(id, out prop) ? prop : null;
    }

    /// <summary>The message's text with the values put in; without values its {0}... stay; empty for an unknown id.</summary>
    public static string GetMsgContent(string id, params string[] paramValues)
    {
        MsgProp prop = GetMsgProp(id);
        return prop == null ? string.Empty : prop.GetMsgContent(paramValues);
    }

    /// <summary>The text of a message: its id's text with its values, or its own text when it has no id.</summary>
    public static string GetMsgContent(MsgData data)
    {
        if (data == null)
        {
            return string.Empty;
        }
        if (CommonUtils.IsEmpty(data.MsgId))
        {
            return data.param ?? string.Empty;
        }
        return GetMsgContent(data.MsgId, data.ParamValues);
    }

    /// <summary>Shows the waiting alerts, once alerts may show.</summary>
    public static void AlertMsgData()
    {
        if (!Instance.alertFlag || MsgConfirmUI.i == null)
        {
            return;
        }
        List<MsgData> list = new List<MsgData>(alertList);
        alertList.Clear();
        foreach (MsgData data in list)
        {
            MsgConfirmUI.i.PushMsg(data);
        }
    }

    /// <summary>
    /// Asks about a baby with another player's dog (fromId; values: name, their dog, my dog). Accepting 10125, the
    /// baby is due, fetches it (inter/104); accepting the others opens the baby request page of the couple.
    /// </summary>
    public static void AlertBabyMsg(MsgData msgData)
    {
        msgData.type = 2;
        msgData.alertType = MsgConfirmUI.TYPE_BABY_CONFIRM;
        msgData.OkFunc = AcceptBaby;
        msgData.OkParam = msgData;
        MsgConfirmUI.i.PushMsg(msgData);
    }

    private static void AcceptBaby(object param)
    {
        MsgData msgData = (MsgData)param;
        string[] vals = msgData.ParamValues;
        if (vals == null || vals.Length < 3)
        {
            return;
        }
        int tDogId = CommonUtils.ParseInt(vals[1]);
        int dogId = CommonUtils.ParseInt(vals[2]);
        if (msgData.MsgId == "10125")
        {
            InterMng.Instance.SendMsg("104", "tu", msgData.fromId, "di", dogId, "tdi", tDogId);
        }
        else
        {
            BabyUI.OpenUI(BabyUI.TYPE_4_REQ, InterMng.Instance.GetInterData(DataFactory.MyUserId, dogId, msgData.fromId, tDogId));
        }
    }

    /// <summary>Shows a visit message; a visitor who is not a friend yet can be added as one with OK.</summary>
    public static void ShowAddFrdMsg(MsgData msgData)
    {
        string id = msgData.fromId;
        if (CommonUtils.IsEmpty(id) || id == DataFactory.MyUserId || ParkMgr.i.HasFrdByYxId(id))
        {
            MsgConfirmUI.i.Alert(msgData.MsgId, msgData.ParamValues);
            return;
        }
        MsgConfirmUI.i.Alert(true, AddFrd, id, null, null, msgData.MsgId, msgData.ParamValues);
    }

    private static void AddFrd(object param)
    {
        ParkMgr.i.BeFrd((string)param);
    }

    private static string ListKey(string userId, int type)
    {
        return userId + "_" + type;
    }

    private static int ShowType(int type)
    {
        switch (type)
        {
            case TYPE_VISIT: return NewsUI.SHOW_TYPE_VISIT;
            case TYPE_VOTE: return NewsUI.SHOW_TYPE_BTY_VOTE;
            case TYPE_NOTICE: return NewsUI.SHOW_TYPE_NOTICE;
        }
        return NewsUI.SHOW_TYPE_NONE;
    }

    /// <summary>The user's messages of that type; null the first time, while the first page is asked for.</summary>
    public List<MsgData> GetMsgDataList(string userId, int type)
    {
        List<MsgData> list;
        if (msgLists.TryGetValue(ListKey(userId, type), out list))
        {
            return list;
        }
        SendMsg(userId, type, "1");
        return null;
    }

    public void SendMsg(string userId, int type, string getType)
    {
        string st = string.Empty;
        List<MsgData> list;
        if (getType == "2")
        {
            st = preGetFeedsTime;
        }
        else if (getType == "3" && msgLists.TryGetValue(ListKey(userId, type), out list) && list.Count > 0)
        {
            st = list[list.Count - 1].DateCreate;
        }
        GameUtils.SendMsg("msg", "1", "u", userId, "t", type, "gt", getType, "st", st ?? string.Empty);
    }

    /// <summary>Files the messages of a "msg" reply into their lists.</summary>
    public void DoProcess(JSONObject json)
    {
        string getType = json.GetSend<string>("gt");
        string userId = json.GetSend<string>("u");
        int type = json.GetSend<int>("t");
        ArrayList ml = json.GetRecd<ArrayList>("ml");
        if (ml == null)
        {
            ml = new ArrayList();
        }
        if (getType == "1" && type != 0 && !msgLists.ContainsKey(ListKey(userId, type)))
        {
            msgLists[ListKey(userId, type)] = new List<MsgData>();
        }
        if (getType != "2")
        {
            bool end = ml.Count < PAGE_CNT;
            if (type == TYPE_VISIT) msgEnd = end;
            if (type == TYPE_VOTE) msgBtyVoteEnd = end;
        }
        else if (json.RecdHasKey("lt"))
        {
            preGetFeedsTime = json.GetRecd<string>("lt");
        }
        List<int> fresh = new List<int>();
        if (getType == "1")
        {
            fresh.Add(ShowType(type));
        }
        int pos = 0;
        foreach (Hashtable table in ml)
        {
            MsgData data = Parse(table);
            string key = ListKey(data.UserId, data.type);
            List<MsgData> list;
            if (!msgLists.TryGetValue(key, out list))
            {
                list = new List<MsgData>();
                msgLists[key] = list;
            }
            if (!CommonUtils.IsEmpty(data.uuid) && list.Exists(m => m.uuid == data.uuid))
            {
                continue;
            }
            int showType = ShowType(data.type);
            if (getType == "2")
            {
                list.Insert(pos++, data);
                if (showType != NewsUI.SHOW_TYPE_NONE)
                {
                    hasNewMsg = true;
                    hasNewMsgDict[showType] = true;
                }
            }
            else
            {
                list.Add(data);
            }
            if (!fresh.Contains(showType)) fresh.Add(showType);
            if (CommonUtils.GetVal<string>(table, "a") == "1")
            {
                MsgData alert = new MsgData();
                alert.MsgId = data.MsgId;
                alert.SetParamValues(data.ParamValues);
                alertList.Add(alert);
            }
        }
        if (hasNewMsg && UserUi.i != null && Global.i.isEnterGame)
        {
            UserUi.i.HasNewFeeds = true;
        }
        foreach (int showType in fresh)
        {
            if (showType != NewsUI.SHOW_TYPE_NONE)
            {
                NewsUI.FreshNewUI(showType);
            }
        }
    }

    private static MsgData Parse(Hashtable table)
    {
        MsgData data = new MsgData();
        data.uuid = CommonUtils.GetVal<string>(table, "uuid");
        data.UserId = CommonUtils.GetVal<string>(table, "u");
        data.type = CommonUtils.GetVal<int>(table, "t");
        data.fromId = CommonUtils.GetVal<string>(table, "fu");
        data.fromName = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(table, "fn"));
        data.MsgId = CommonUtils.GetVal<string>(table, "mi");
        data.SetParamValues(CommonUtils.GetVal<string>(table, "p") ?? string.Empty);
        data.DateCreate = CommonUtils.GetVal<string>(table, "g_c");
        return data;
    }

    /// <summary>Each minute: asks for the messages that came since the last look.</summary>
    public void UpdatePerMin()
    {
        if (CommonUtils.IsEmpty(DataFactory.MyUserId))
        {
            return;
        }
        SendMsg(DataFactory.MyUserId, 0, "2");
    }

    /// <summary>Each frame: alerts that came in wait until they may show.</summary>
    public void Update()
    {
        if (alertFlag && alertList.Count > 0)
        {
            AlertMsgData();
        }
    }

    public static void LogoutGC()
    {
        _instance = null;
        alertList.Clear();
        msgEnd = false;
        msgBtyVoteEnd = false;
    }
}
