/*
 * Keeps the client-side state of a timed activity in one lazily created instance and connects
 * server replies, an XML config and ChildrenActivityUI. The xml setter fills three static
 * dictionaries from config groups of type 1, 2 and 3. The Send methods post "childrenregister"
 * messages with a numeric sub-command, and the Parse methods copy the replies into the fields,
 * update bag items and redraw the panel that is open. Init must run before UpdateRegisterPanel,
 * because it sets registerStartTime, and that is the base for the check-in day index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using Hashtable = System.Collections.Hashtable;
public class ChildrenActivityMgr
{
    /// <summary>
    /// Created on the first read of i and reused after that.
    /// </summary>
    private static ChildrenActivityMgr _i;
    /// <summary>
    /// Total candy, read from "candy_num" in refresh and shake replies; it is the value
    /// UpdateDuiHuanPanel passes on.
    /// </summary>
    public int candyNum = 0;
    /// <summary>
    /// Time of the last check-in, parsed from "last_reg_time"; UpdateRegisterPanel compares its
    /// calendar date with the server date.
    /// </summary>
    public DateTime last_da_time = new DateTime();
    /// <summary>
    /// Candy still obtainable today, set from "today_num" only by the refresh reply;
    /// CanGetSweetByJoy treats any value above 0 as available.
    /// </summary>
    private int todayNum = 0;
    /// <summary>
    /// Parsed from "last_fresh_time"; CanGetSweetByJoy compares its day with the local clock.
    /// </summary>
    private DateTime lastFreshTime;

    /// <summary>
    /// Set from "jifen" and shown by UpdateJiFenPanel.
    /// </summary>
    public int rechargePoints = 0;
    public int registerDays = 0;
    /// <summary>
    /// Set from "added_register_num"; CheckBuQian and GetBuQianBone both choose a bone cost from
    /// it.
    /// </summary>
    private int buQianDays = 0;

    public static bool isVisible = false;
    /// <summary>
    /// Written by CheckBuQian only; GetBuQianBone uses its own local and leaves this field as it
    /// is.
    /// </summary>
    private int neededBones = 25;
    /// <summary>
    /// Overwritten from "today_num" by ParseShakeMsg.
    /// </summary>
    public int christCandyNum = 60;
    /// <summary>
    /// The three dictionaries are keyed by the item "id" attribute and rebuilt by each xml
    /// assignment.
    /// </summary>
    public static Dictionary<int, RegisterItem> registerDic = new Dictionary<int, RegisterItem>();
    public static Dictionary<int, DuiHuanItem> duihuanDic = new Dictionary<int, DuiHuanItem>();
    public static Dictionary<int, JiFenItem> jifenDic = new Dictionary<int, JiFenItem>();

    public static DateTime startTime = new DateTime();
    public static DateTime endTime = new DateTime();
    public static DateTime registerStartTime = new DateTime();

    public static DateTime registerEndTime = new DateTime();

    public static ChildrenActivityMgr i
    {
        get
        {
            if (_i == null)
            {
                _i = new ChildrenActivityMgr();
            }
            return _i;
        }
    }

    /// <summary>
    /// The range test is inclusive at both ends, so isVisible is true even when the server time
    /// equals startTime or endTime.
    /// </summary>
    public void Init()
    {
        startTime = CommonUtils.DateParse(BaseData.actStartTime);
        endTime = CommonUtils.DateParse(BaseData.actEndTime);
        if (BaseData.nowServerDateTime >= startTime && BaseData.nowServerDateTime <= endTime)
        {
            isVisible = true;
        }
        else
        {
            isVisible = false;
        }

        // The check-in day count starts at the same configured time as the activity.
        registerStartTime = CommonUtils.DateParse(BaseData.actStartTime);
    }


    /// <summary>
    /// Walks root children, then their child groups; a group's "id" attribute picks the item type,
    /// and each node below that group becomes one item. A null value returns before anything is
    /// cleared, so the previous config stays in place.
    /// </summary>
    public static string xml
    {
        set
        {
            if (value == null) return;


            // Clearing first makes a new assignment replace the old data; without it, Add would
            // throw on ids that were already loaded.
            registerDic.Clear();
            duihuanDic.Clear();
            jifenDic.Clear();
            Debug.Log("ChildrenActivityUI  开始加载六一活动xml。");
            var xmlTree = (XmlNode)XMLFactory.ParseXML(value);
            XmlNodeList node = xmlTree.ChildNodes;
            foreach (XmlNode childNode in node)
            {
                foreach (XmlAttribute att in childNode.Attributes)
                {
                    switch (att.Name)
                    {
                        case "startTime":
                            break;
                        case "endTime":
                            break;
                        case "visible":
                            break;
                    }
                }
                foreach (XmlNode itemNode in childNode.ChildNodes)
                {
                    // A group with no "id" attribute keeps type 0, and its nodes match none of the
                    // branches, so they are skipped.
                    int type = 0;
                    foreach (XmlAttribute att in itemNode.Attributes)
                    {
                        switch (att.Name)
                        {
                            case "id":
                                // int.Parse throws FormatException on a non-numeric value, which
                                // stops the load partway through after the dictionaries have
                                // already been cleared.
                                type = int.Parse(att.Value);
                                break;
                            case "startTime":
                                break;
                            case "endTime":
                                break;
                        }
                    }
                    foreach (XmlNode behavNode in itemNode.ChildNodes)
                    {
                        //签到
                        if (type == 1)
                        {
                            // Any attribute missing from the node leaves its field at the default
                            // value, 0 or null.
                            RegisterItem item = new RegisterItem();
                            foreach (XmlAttribute att in behavNode.Attributes)
                            {
                                switch (att.Name)
                                {
                                    case "id":
                                        item.id = int.Parse(att.Value);
                                        break;
                                    case "candy":
                                        item.candyNum = int.Parse(att.Value);
                                        break;
                                    case "reward":
                                        item.reward = att.Value;
                                        break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException if two nodes in one load
                            // share an id.
                            registerDic.Add(item.id, item);
                        }
                        //兑换
                        else if (type == 2)
                        {
                            DuiHuanItem item = new DuiHuanItem();
                            foreach (XmlAttribute att in behavNode.Attributes)
                            {
                                switch (att.Name)
                                {
                                    case "id":
                                        item.id = int.Parse(att.Value);
                                        break;
                                    case "candy":
                                        item.candyNum = int.Parse(att.Value);
                                        break;
                                    case "reward":
                                        // The single "reward" attribute goes into maleReward.
                                        item.maleReward = att.Value;
                                        break;
                                }
                            }
                            duihuanDic.Add(item.id, item);
                        }
                        //积分
                        else if (type == 3)
                        {
                            JiFenItem item = new JiFenItem();
                            foreach (XmlAttribute att in behavNode.Attributes)
                            {
                                switch (att.Name)
                                {
                                    case "id":
                                        item.id = int.Parse(att.Value);
                                        break;
                                    case "points":
                                        // The config attribute "points" becomes neededPoints.
                                        item.neededPoints = int.Parse(att.Value);
                                        break;
                                    case "reward":
                                        item.reward = att.Value;
                                        break;
                                    case "candy":
                                        item.candy = int.Parse(att.Value);
                                        break;
                                    case "bone":
                                        item.bone = int.Parse(att.Value);
                                        break;
                                }
                            }
                            jifenDic.Add(item.id, item);
                        }
                    }
                }
            }
        } // end set
    }

    public void UpdateRegisterPanel()
    {
        // ts.Days counts only whole days, so 15 days and 23 hours gives 15 and the panel is still
        // shown; 16 full days shows the end state.
        TimeSpan ts = (BaseData.nowServerDateTime - registerStartTime);
        if (ts.Days >= 16)
        {
            ChildrenActivityUI.i.ShowRegisterEnd();
            return;
        }
        // Day index of the next check-in, counted from registerStartTime. Mathf.FloorToInt drops a
        // partial day, and the +1 makes it 1-based. Example: 2.3 days after the start gives
        // floor(2.3)+1 = 3.
        int next_register_days = Mathf.FloorToInt((float)(BaseData.nowServerDateTime - registerStartTime).TotalDays) + 1;
        bool isGetedToday = false;
        // Compares year, then month, then day, so the result is true only when the server's
        // calendar date is after the last check-in date; the time of day does not matter. Example:
        // last check-in late on day 3, now early on day 4 of the same month gives true.
        if (BaseData.nowServerDateTime.Year > last_da_time.Year || (BaseData.nowServerDateTime.Year == last_da_time.Year && BaseData.nowServerDateTime.Month > last_da_time.Month) ||
            (BaseData.nowServerDateTime.Year == last_da_time.Year && BaseData.nowServerDateTime.Month == last_da_time.Month && BaseData.nowServerDateTime.Day > last_da_time.Day))
        {
            isGetedToday = true;
        }
        // A day index that the recorded days already cover forces the flag off. Example: next
        // index 3 with registerDays 3 gives false.
        if (next_register_days <= registerDays)
        {
            isGetedToday = false;
        }
        // True whenever the day index is ahead of the recorded days. Example: index 5 with 3 days
        // recorded gives true.
        bool needBuQian = next_register_days > registerDays ? true : false;
        int needBone = GetBuQianBone();
        ChildrenActivityUI.i.UpdateRegisterPanel(registerDays, next_register_days, needBone, isGetedToday, needBuQian);
    }

    public void UpdateDuiHuanPanel()
    {
        ChildrenActivityUI.i.UpdateDuiHuanPanel(candyNum);
    }

    public void UpdateJiFenPanel()
    {
        ChildrenActivityUI.i.UpdateJiFenPanel(rechargePoints);
    }
    // 检查是否骨头数是否满足今日补签
    public void CheckBuQian()
    {
        int bones = DataFactory.MyUserData.allRMB;
        Debug.Log("ChildrenActivityMgr 当前的骨头数 ： " + bones);
        neededBones = 25;
        if (buQianDays == 2)
        {
            neededBones = 35;
        }
        else if (buQianDays == 3)
        {
            neededBones = 50;
        }
        else if (buQianDays == 4)
        {
            neededBones = 75;
        }
        else if (buQianDays >= 5)
        {
            neededBones = 100;
        }
        if (bones < neededBones)
        {
            ChildrenActivityUI.i.ShowRechargeTips();
        }
        else
        {
            SendBuQianMsg();
        }
    }

    public int GetBuQianBone()
    {
        // Cost by buQianDays: 1 gives 35, 2 gives 50, 3 gives 75, 4 or more gives 100, and every
        // other value, including 0 or a negative count, gives 25. The local shadows the field, so
        // the field is not changed.
        int  neededBones = 25;
        if (buQianDays == 1)
        {
            neededBones = 35;
        }
        else if (buQianDays == 2)
        {
            neededBones = 50;
        }
        else if (buQianDays == 3)
        {
            neededBones = 75;
        }
        else if (buQianDays >= 4)
        {
            neededBones = 100;
        }

        return neededBones;
    }

    public void SendRefrashMsg()
    {
        Debug.Log("ChildrenActivityMgr [SendRefrashMsg] 发送刷新界面消息");
        // Sub-command "1" asks for the current state; the reply goes through
        // ParseRegisterRefrashData.
        GameUtils.SendMsg("childrenregister", "1", "user_id", DataFactory.MyUserId);
    }

    public void SendRegisterMsg()
    {
        Debug.Log("ChildrenActivityMgr [SendRefrashMsg] 发送签到消息");
        // Sub-command "2".
        GameUtils.SendMsg("childrenregister", "2", "user_id", DataFactory.MyUserId);
    }
    // "发送补签消息"
    public void SendBuQianMsg()
    {
        Debug.Log("ChildrenActivityMgr [SendRefrashMsg] 发送补签消息");
        GameUtils.SendMsg("childrenregister", "3", "user_id", DataFactory.MyUserId);
    }

    public void SendDuiHuanMsg(int idx, string duiHuanItemId)
    {
        Debug.Log("ChildrenActivityMgr [SendRefrashMsg] 发送兑换消息 id ： " + idx);
        Debug.Log("ChildrenActivityMgr [SendRefrashMsg] 兑换物品ID id ： " + duiHuanItemId);
        // Sub-command "4" also carries the entry index and the chosen item id.
        GameUtils.SendMsg("childrenregister", "4", "user_id", DataFactory.MyUserId, "reward_id", idx, "reward_item_id", duiHuanItemId);
    }

    public void SendJiFenMsg(int idx)
    {
        Debug.Log("ChildrenActivityMgr [SendRefrashMsg] 发送积分兑换消息 id ： " + idx);
        // Sub-command "5" carries the points entry index.
        GameUtils.SendMsg("childrenregister", "5", "user_id", DataFactory.MyUserId, "jifen_reward_id", idx);
    }
    // 签到、补签（首次签到也要调用）.刷新返回
    public void ParseRegisterRefrashData(JSONObject json)
    {
        // A reply without this table returns here, leaving every field, the bag and the UI
        // unchanged.
        Hashtable data = json.GetRecd<Hashtable>("children_register_data");
        if (data == null)
        {
            Debug.Log("[ChildrenActivityMgr] 收到刷新消息为空");
            return;
        }
        Debug.Log("[ChildrenActivityMgr] 成功收到刷新消息");
        registerDays = CommonUtils.GetVal<int>(data, "registered_days"); Debug.Log("[ChildrenActivityMgr] 接收到累计签到的天数 ： " + registerDays);
        buQianDays = CommonUtils.GetVal<int>(data, "added_register_num"); Debug.Log("[ChildrenActivityMgr] 接收到已经补签的次数 ： " + buQianDays);
        string last_da_time_str = CommonUtils.GetVal<string>(data, "last_reg_time");
        last_da_time = CommonUtils.DateParse(last_da_time_str);
        Debug.Log("[ChildrenActivityMgr] 收到上次签到时间： " + last_da_time.ToString());
        Debug.Log("[ChildrenActivityMgr] 收到当前时间： " + BaseData.nowServerDateTime.ToString());

        candyNum = CommonUtils.GetVal<int>(data, "candy_num"); Debug.Log("[ChildrenActivityMgr] 糖果总数 ： " + candyNum);
        todayNum = CommonUtils.GetVal<int>(data, "today_num"); Debug.Log("[ChildrenActivityMgr] 今天能获得的糖果剩余数量 ： " + todayNum);
        string lastFreshTime_str = CommonUtils.GetVal<string>(data, "last_fresh_time");
        lastFreshTime = CommonUtils.DateParse(lastFreshTime_str);
        Debug.Log("[ChildrenActivityMgr] 上次刷新的日期 ： " + lastFreshTime.ToString());

        rechargePoints = CommonUtils.GetVal<int>(data, "jifen"); Debug.Log("[ChildrenActivityMgr] 当前积分 ： " + rechargePoints);

        // Read only to log the user id.
        Hashtable dataJosn = CommonUtils.GetVal<Hashtable>(data, "data_json");
        string userId = CommonUtils.GetVal<string>(dataJosn, "user_id"); Debug.Log("[ChildrenActivityMgr] 用户ID ： " + userId);

        // 如果当前在活动界面 则刷新签到（补签） 兑换 积分兑换 界面
        if (ChildrenActivityUI.i != null)
        {
            if (ChildrenActivityUI.i.currenPanel == ChildrenActivityUI.CurrentPanel.QianDao)
            {
                UpdateRegisterPanel();
            }
            else if (ChildrenActivityUI.i.currenPanel == ChildrenActivityUI.CurrentPanel.DuiHuan)
            {
                UpdateDuiHuanPanel();
            }
            else if (ChildrenActivityUI.i.currenPanel == ChildrenActivityUI.CurrentPanel.JiFen)
            {
                UpdateJiFenPanel();
            }
        }
        // The sub-command echoed from the sent message; it decides whether items are counted and
        // which reward view ShowJoyPanel shows.
        string cmd = json.GetSend<string>("cmd");
        ArrayList bd = json.GetRecd<ArrayList>("bd");
        if (bd != null)
        {
            Dictionary<string, int> hash = new Dictionary<string, int>();
            foreach (Hashtable bdAttr in bd)
            {
                string bdAttr_i = CommonUtils.GetVal<string>(bdAttr, "i");
                string bdAttr_idx = CommonUtils.GetVal<string>(bdAttr, "idx");
                Debug.Log("[ParseRegisterRefrashData] 物品id： " + bdAttr_i);
                // The bag key joins the item id and index with an underscore, for example "100"
                // and "2" give "100_2".
                string bagItemId = bdAttr_i + '_' + bdAttr_idx;
                // Both branches set num to the absolute count "n" instead of adding to it, so the
                // reply holds totals; a missing entry is created first.
                BagItem item = BagMgr.i[bagItemId];
                if (item == null)
                {
                    item = BagMgr.i.AddItem(bdAttr_i, bdAttr_idx);
                    int val = CommonUtils.GetVal<int>(bdAttr, "n");
                    item.num = val;
                    BagUi.i.UpdItem(item);
                }
                else
                {
                    int val = CommonUtils.GetVal<int>(bdAttr, "n");
                    item.num = val;
                    BagUi.i.UpdItem(item);
                }
                // Replies to sub-commands "4" and "5" leave hash empty, but ShowJoyPanel is still
                // called with it.
                if (cmd != "4" && cmd != "5")
                {
                    if (!hash.ContainsKey(bdAttr_i))
                    {
                        hash.Add(bdAttr_i, 1);
                    }
                    else
                    {
                        // Counts how many bag entries in the reply share an item id. Example: two
                        // entries with i "100" give hash["100"] = 2.
                        hash[bdAttr_i]++;
                    }
                }
            }
            ChildrenActivityUI.i.ShowJoyPanel(hash,cmd);
        }
        else if( cmd == "2" || cmd == "3" )
        {
            ChildrenActivityUI.i.ShowJoyPanel(null,cmd);
        }

    }

    // 签到（首次签到不会调用） 返回
    public void ParseRegisterRegisterData(JSONObject json)
    {

    }

    //是否仍然碰触的狗狗,  是否在活动场景
    public void ParseCheckGetSweet( JSONObject json , bool isInInterUI )
    {
        // An empty reply returns before ParseRegisterRefrashData, so nothing is refreshed.
        Hashtable data = json.GetRecd<Hashtable>("children_register_data");
        if (data == null)
        {
            Debug.Log("[ChildrenActivityMgr] 收到刷新消息为空");
            return;
        }
        if (isInInterUI)
        {
        }
        else
        {
            // Outside the activity UI, the dog is looked up by the "di" value of the sent message.
            string di = json.GetSend<string>("di");
            Transform dog = DogMgr.i.GetDog(di);
            if (dog != null)
            {
            }
        }
        ParseRegisterRefrashData(json);
    }

    /// <summary>
    /// 取糖果摇一摇的消息
    /// </summary>
    /// <param name="json"></param>
    public void ParseShakeMsg(JSONObject json)
    {
        if (json.RecdHasKey("candy_num"))
        {
            // The drop position comes from the sent message, and each candy moves it again, so the
            // offsets add up. Example: three candies starting at z 0 fall at z 20, 40 and 60,
            // while x drifts by a random step between -30 and 30 each time.
            Vector3 pos = json.GetSend<Vector3>("p");
            int sweetNum = json.GetRecd<int>("candy_num");
            if (sweetNum > 0)
            {
                for (int i = 0; i < sweetNum; i++)
                {
                    pos.x += CommonUtils.GetRandomInt(-30, 30);
                    pos.z += 20;
                    //在这里掉落道具
                    ItemFactory.DropItem<Sweet>(pos, "20910002");
                }
            }
        }

        if (json.RecdHasKey("children_register_data"))
        {
            // Unlike the refresh reply, this updates fields only, without bag or panel changes,
            // and "today_num" goes into christCandyNum instead of todayNum.
            Hashtable data = json.GetRecd<Hashtable>("children_register_data");
            registerDays = CommonUtils.GetVal<int>(data, "registered_days");
            christCandyNum = CommonUtils.GetVal<int>(data, "today_num");
            candyNum = CommonUtils.GetVal<int>(data, "candy_num");
            string last_da_time_str = CommonUtils.GetVal<string>(data, "last_reg_time");
            last_da_time = CommonUtils.DateParse(last_da_time_str);
            rechargePoints = CommonUtils.GetVal<int>(data, "jifen");
            buQianDays = CommonUtils.GetVal<int>(data, "added_register_num");
        }
    }

    public void ParseHarvestMsg(JSONObject json)
    {
        Debug.LogError("ParseHarvestMsg Send:" + json.SendDataJosn);
        Debug.LogError("ParseHarvestMsg Recd:" + json.RecdDataJosn);
        // Extra amount for the alert, taken from "bd" (read here as a table) under the key
        // "shake"; it stays 0 when either key is missing.
        int otherItem = 0;
        if (json.RecdHasKey("bd"))
        {
            Hashtable table = json.GetRecd<Hashtable>("bd");
            if (table.ContainsKey("shake"))
            {
                otherItem = CommonUtils.GetVal<int>(table, "shake");
            }       
        }
        if (json.RecdHasKey("candy_num"))
        {
            int sweetNum = json.GetRecd<int>("candy_num");
            if (sweetNum > 0)
            {
                // Same cumulative scatter as in ParseShakeMsg.
                Vector3 pos = json.GetSend<Vector3>("p");
                for (int i = 0; i < sweetNum; i++)
                {
                    pos.x += CommonUtils.GetRandomInt(-30, 30);
                    pos.z += 20;
                    //在这里掉落道具
                    ItemFactory.DropItem<Sweet>(pos, "20910002");
                }
            }
            // The alert appears whenever "candy_num" is present, even for 0. Its first value is
            // otherItem plus ten per candy. Example: shake 5 and 3 candies give "35" and "3".
            MsgConfirmUI.i.Alert("10302", (otherItem + sweetNum*10).ToString(),sweetNum.ToString());
        }
    }
    
    /// <summary>
    /// Always false outside the activity window. Otherwise true if candy remains today, or if the
    /// last refresh fell on a different day than the device clock, DateTime.Now, not the server
    /// time.
    /// </summary>
    public bool CanGetSweetByJoy()
    {
        if (!isVisible)
        {
            return false;
        }
        return todayNum > 0 || !CommonUtils.IsSameDay(DateTime.Now, lastFreshTime);
    }
}
#region

/// <summary>
/// One entry of a type 1 config group, stored in registerDic.
/// </summary>
public class RegisterItem
{
    public int id;
    public int candyNum;
    //  配置的拿到的礼物的字符串 20150603-0100036-1#20150603-0100037-1
    public string reward;
}

/// <summary>
/// One entry of a type 2 config group; the xml setter fills id, candyNum and maleReward, and
/// femaleReward stays null.
/// </summary>
public class DuiHuanItem
{
    public int id;
    // 糖果数量
    public int candyNum;
    // 兑换道具的ID
    public string maleReward;
    // 兑换道具的ID
    public string femaleReward;
}

/// <summary>
/// One entry of a type 3 config group, built from the "points", "reward", "candy" and "bone"
/// attributes.
/// </summary>
public class JiFenItem
{
    public int id;
    public int neededPoints;
    public string reward;
    public int candy;
    public int bone;
}

#endregion
