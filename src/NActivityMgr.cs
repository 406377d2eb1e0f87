/*
 * Lazily created singleton that exchanges "loty" messages with the server for the lottery wheel.
 * The init request "2" is sent until ParseInitMsg has stored the prize ids; after that,
 * InitActivity hands the cached ids straight to NActivity. The reply to draw request "3" is
 * handled in ParseGetMsg, which starts the wheel's stop and adds any awarded bag item or game data
 * to the player. Separately, the static xml setter parses per-day activity items into a nested
 * dictionary and sets the shared start, end and visibility values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using UnityEngine;

public class NActivityMgr
{
    private static NActivityMgr _i;
    public static NActivityMgr i
    {
        get
        {
            if (_i == null)
            {
                _i = new NActivityMgr();
            }
            return _i;
        }
    }
    public bool isNormal;
    public static DateTime startDateTime;
    public static DateTime endDateTime;

    private static bool newActivityVisible;
    public static bool NewActivityVisible
    {
        get
        {
            return newActivityVisible;
        }
    }
    /// <summary>
    /// Maps day id to a dictionary of item id to item; it is filled by the xml setter.
    /// </summary>
    private static Dictionary<int, Dictionary<int, NewActivityItem>> nItemDic = new Dictionary<int, Dictionary<int, NewActivityItem>>();

    /// <summary>
    /// A null value leaves everything as it was; otherwise the table is cleared and rebuilt. Each
    /// child of the root is a day with attributes id, startTime, endTime and visib. Those static
    /// values hold one setting, so the last day that sets them wins. A day with no id is stored
    /// under 0. A repeated item id within a day replaces the earlier item.
    /// </summary>
    public static string xml
    {
        set
        {
            if (value == null)
            {
                return;
            }
            nItemDic.Clear();
            XmlNode t_root = XMLFactory.ParseXML(value);
            foreach (XmlNode t_xDay in t_root.ChildNodes)
            {
                int dayId = 0;
                foreach (System.Xml.XmlAttribute t_att in t_xDay.Attributes)
                {
                    switch (t_att.Name)
                    {
                        case "id":
                            dayId = int.Parse(t_att.Value);
                            break;
                        case "startTime":
                            startDateTime = CommonUtils.DateParse(t_att.Value);
                            break;
                        case "endTime":
                            endDateTime = CommonUtils.DateParse(t_att.Value);
                            break;
                        case "visib":
                            // visib 1 means visible; any other number means hidden.
                            newActivityVisible = int.Parse(t_att.Value) == 1;
                            break;
                    }
                }
                if (!nItemDic.ContainsKey(dayId))
                {
                    nItemDic[dayId] = new Dictionary<int, NewActivityItem>();
                }

                foreach (System.Xml.XmlNode t_x in t_xDay.ChildNodes)
                {
                    NewActivityItem activityItem = new NewActivityItem();
                    foreach (System.Xml.XmlAttribute t_att in t_x.Attributes)
                    {
                        switch (t_att.Name)
                        {
                            case "id":
                                activityItem.id = int.Parse(t_att.Value);
                                break;
                            case "item":
                                // The item list is split on '_'.
                                activityItem.items = t_att.Value.Split('_');
                                break;
                            case "prop":
                                activityItem.prop = int.Parse(t_att.Value);
                                break;
                        }
                    }

                    nItemDic[dayId][activityItem.id] = activityItem;
                }
            }
        }
    }

    public void InitActivity()
    {
        if (!hasInit)
        {
            SendLotteryInitMsg();
        }
        else
        {
            NActivity.i.InitActivity(items);
        }
    }

    //发起初始化活动请求
    public void SendLotteryInitMsg()
    {
        GameUtils.SendMsg("loty", "2");
    }

    private string[] items;
    private bool hasInit;
    //解析初始化活动请求
    public void ParseInitMsg(JSONObject json)
    {
        if (json.RecdHasKey("lottery_data"))
        {
            string temp = json.GetRecd<string>("lottery_data");
            // Only the first '|'-separated part is used, split on '_' into prize ids, so "a_b_c|x"
            // gives [a, b, c].
            var t_lotters = temp.Split('|');
            string itemTemp = t_lotters[0];
            items = itemTemp.Split('_');
            hasInit = true;
            NActivity.i.InitActivity(items);
        }
    }

    /// <summary>
    /// 要发送的数据JSON:
    /// { 消息名称:"loty",参数：[3]}
    /// </summary>
    public void SendLotteryGetMsg()
    {
        GameUtils.SendMsg("loty", "3");
    }

    private int finalIndex;
    public string awardItem = string.Empty;
    /// <summary>
    /// Handles the draw reply. "lndex" is the prize's position in items, and its id goes to
    /// SetFinalIndex to start the stop. A "bd" table adds bag item "i" with index "idx" and
    /// refreshes its cell under the key id_idx. A "dd" table becomes GameData that is added to the
    /// player and to DataFactory, and in a room the dog it belongs to is built.
    /// </summary>
    public void ParseGetMsg(JSONObject json)
    {
        NActivity.i.UpdateMoney();
        if (json.RecdHasKey("lndex"))
        {
            finalIndex = json.GetRecd<int>("lndex");
            NActivity.i.SetFinalIndex(items[finalIndex]);
        }
        if (json.RecdHasKey("bd"))
        {
            Hashtable t_bd = json.GetRecd<Hashtable>("bd");
            awardItem = CommonUtils.GetVal<string>(t_bd, "i");
            string idx = CommonUtils.GetVal<string>(t_bd, "idx");
            if (!CommonUtils.IsEmpty(awardItem))
            {
                BagMgr.i.AddItem(awardItem, idx);
                BagItem t_item = BagMgr.i[awardItem + "_" + idx];
                if (t_item != null)
                {
                    BagUi.i.UpdItem(t_item);
                }
            }
        }
        if (json.RecdHasKey("dd"))
        {
            // For game-data prizes, awardItem becomes the drawn id at finalIndex, as last set from
            // "lndex".
            awardItem = items[finalIndex];
            Hashtable t_dd = json.GetRecd<Hashtable>("dd");
            GameData newData = ShopMgr.GetGameData(t_dd);
            newData.Init(DataFactory.MyUserData.ID);
            DataFactory.MyUserData.AddGameData(newData);
            DataFactory.SetData<GameData>(newData.key, newData);
            if (Global.i.loc == Locale.Room)
            {
                var t_dog = DataFactory.MyUserData.GetGameData(newData.dogId);
                if (t_dog != null)
                {
                    DogMgr.i.BldDog(t_dog);
                }
            }
        }
    }

    /// <summary>
    /// Returns an empty string before init, or when finalIndex lies past the end of items.
    /// </summary>
    public string GetFinalItemId()
    {
        if (items != null && items.Length > finalIndex)
        {
            return items[finalIndex];
        }
        return string.Empty;
    }
}

public class NewActivityItem
{
    public int id;
    public string[] items;
    public int prop;
}
