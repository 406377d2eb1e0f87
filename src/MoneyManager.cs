/*
 * Tracks coin objects placed on scene items, keyed by their parent transform's name, and drives
 * their per-frame, per-second and per-minute updates. Each coin gets a settle state derived from
 * its BagItem's settle fields. Server replies in RetSuccess and RetFail later overwrite those
 * fields and recompute the state. When another user's room is visited, settle records arrive in a
 * batch and are applied by key through UpdateSettleTime. Collected money and per-id experience are
 * buffered in static fields and sent to the server in three ways: flushed when a size or time
 * threshold is reached, flushed on leaving a room or exiting, or added to outgoing messages by the
 * static helpers, each of which resets what it sends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 掉落在地面的金钱系统
/// </summary>
public class MoneyManager
{
    #region 类变量定义
    //类实例
    private static MoneyManager instance;
    //玩家所有物品的数组：属性值是Icon，键值是物品的uniqueId，字符串类型
    private Dictionary<string, MoneyOpt> moneyDict = new Dictionary<string, MoneyOpt>();
    //玩家收集的银钱数量
    public static int collectMoney;
    /// <summary>
    /// Within this class it is only read, by Exit, which posts it alongside collectMoney when
    /// Constants.userCache is off.
    /// </summary>
    public static int collectDogMoney = 0;
    /// <summary>
    /// Both are set by the constructor; UpdateSecond compares the seconds elapsed since them
    /// against a 10-second limit.
    /// </summary>
    public static DateTime preMoneySendTime;
    public static DateTime preExpSendTime;
    /// <summary>
    /// Experience gathered but not yet sent, keyed by id. Id 0 is the user's own entry, read from
    /// DataFactory.MyUserData in cache mode. Other ids are looked up through
    /// DataFactory.GetMyGameData.
    /// </summary>
    public static Dictionary<int, int> cltExpDict = new Dictionary<int, int>();
    // settle 信息
    private Dictionary<string, Hashtable> updSettleDict;
    /// <summary>
    /// Creates the instance on first access. After LogoutGC clears it, the next access builds a new
    /// one, and its constructor restarts both static send timestamps.
    /// </summary>
    public static MoneyManager Instance
    {
        get
        {
            if(instance == null)
                instance = new MoneyManager();
            return instance;
        }
    }
    #endregion

    #region 构造函数，初始化变量
    /// <summary>
    /// Starts both flush timers at creation, so the 10-second rule in UpdateSecond counts from when
    /// this manager first exists.
    /// </summary>
    private MoneyManager()
    {
        preMoneySendTime = DateTime.Now;
        preExpSendTime = DateTime.Now;
    }
    #endregion

    #region 添加Icon到图标管理器中
    /// <summary>
    /// 添加Icon到图标管理器中
    /// </summary>
    private void AddIcon(string key, MoneyOpt moneyOpt)
    {
        // Indexer assignment replaces an existing entry with the same key instead of throwing as
        // Add would. The replaced coin is no longer tracked or updated here.
        moneyDict[key] = moneyOpt;
    }
    #endregion

    /// <summary>
    /// Forwards the flag to the coin stored under key; unknown keys are ignored.
    /// </summary>
    public void ActTarget(string key, bool flag)
    {
        if (moneyDict.ContainsKey(key))
        {
            moneyDict[key].ActTarget(flag);
        }
    }

    #region 销毁图标
    /// <summary>
    /// 移除Icon
    /// </summary>
    public void GC(string key)
    {
        if (!moneyDict.ContainsKey(key))
        {
            return;
        }
        // The coin's own GC runs first, while it can still be reached through the dictionary; only
        // then is its entry removed.
        moneyDict[key].GC();
        moneyDict[key] = null;
        moneyDict.Remove(key);
    }
    #endregion

    #region 获取图标
    /// <summary>
    /// 获取Icon
    /// </summary>
    public MoneyOpt GetMoneyOpt(string key)
    {
        // Returns null for an unknown key, and every caller in this class checks for that before
        // using the result.
        return (moneyDict.ContainsKey(key))
            ? moneyDict[key]
            : null;
    }

    /// <summary>
    /// Yields 0 when no coin exists under key, so a caller cannot tell a missing coin apart from a
    /// coin whose state value is 0.
    /// </summary>
    public int GetMoneyNowType(string key)
    {
        MoneyOpt moneyOpt = GetMoneyOpt(key);
        return moneyOpt == null ? 0 : moneyOpt.NowType;
    }
    #endregion

    #region 获取掉落物品原型
    /// <summary>
    /// 从栈里获取掉落物品原型
    /// </summary>
    /// <returns></returns>
    private MoneyOpt GetItemBase()
    {
        MoneyOpt moneyOpt = null;
        // Each call takes the MoneyOpt component from the object returned for the
        // "other/find_coin" path; NewMoneyIcon then configures that component.
        moneyOpt = Store.i.GetGo("other/find_coin").GetComponent<MoneyOpt>();
        return moneyOpt;
    }

    #endregion

    #region 新添加掉落物品
    /// <summary>
    /// 新添加掉落物品
    /// Parent：物品父节点
    /// </summary>
    public void NewMoneyIcon(Transform parent, BagItem itemData)
    {
        // itemData must be non-null because its std field is dereferenced here. The key is
        // parent.name, so two parents with the same name share one dictionary entry.
        if (parent == null || itemData.std.settleTypes == null) return;
        int nowState = GetSettleType(itemData);//原型数据
        MoneyOpt moneyOpt = GetItemBase();
        moneyOpt.itemData = itemData;
        moneyOpt.NowType = nowState;
        // The coin is registered before positioning so that UpdateSettleTime, at the end of this
        // method, can find it under parent.name.
        AddIcon(parent.name, moneyOpt);
        moneyOpt.transform.parent = parent;
        Vector3 center, positionNew;
        // A MeshCollider's sharedMesh.bounds are in mesh-local space, which matches the
        // localPosition set below. Any other collider supplies collider.bounds, which Unity gives
        // in world space.
        MeshCollider meshCollider = parent.collider as MeshCollider;
        Bounds bounds;
        if (meshCollider == null)
        {
            bounds = parent.collider.bounds;
        }
        else
        {
            bounds = meshCollider.sharedMesh.bounds;
        }
        center = bounds.center;
        // The coin is placed one unit past the bounds' largest z, with a fallback of 5. For
        // example, max.z = 2 gives z = 3, while max.z = -4 gives -3, which is negative and becomes
        // 5.
        float z = bounds.max.z + 1;
        if (z < 0)
        {
            z = 5;
        }
        positionNew = new Vector3(center.x, center.y, z);
        moneyOpt.transform.localPosition = positionNew;
        moneyOpt.SetTimePos();
        // Applies any settle record still pending for this key. In the player's own room this does
        // nothing, because UpdateSettleTime returns at once when isMy is true.
        UpdateSettleTime(parent.name, Global.i.IsMyRoom);
    }
    #endregion

    /// <summary>
    /// Maps a BagItem's settle fields to a MoneyType value. settleType 0 gives NONE, and positive
    /// settleLeft gives PROCESSING. Otherwise the coin counts as expired when the prototype's
    /// timeout is non-zero and (seconds since settleNow − settleLeft) exceeds timeout × 60.
    /// Example: timeout 30 gives a limit of 1800; with settleLeft −10 and settleNow 2000 s ago,
    /// 2000 + 10 = 2010 &gt; 1800, so it is expired. An expired coin is CAN_SETTLE during the
    /// guide, TIMEOUT in the player's own room, and otherwise stays NONE. A non-expired coin is
    /// CAN_SETTLE.
    /// </summary>
    private int GetSettleType(BagItem item)
    {
        int type = item.settleType;
        int state = (int)MoneyOpt.MoneyType.NONE;
        if (type != 0)
        {
            // settleLeft is the value recorded at settleNow and is not recounted here, so the
            // state changes only when the settle fields are rewritten and this method runs again.
            if (item.settleLeft > 0)
            {
                state = (int)MoneyOpt.MoneyType.PROCESSING;
            }
            else if (SettleMgr.GetSettlePrototype(item.settleType).timeout != 0
                && DateTime.Now.Subtract(item.settleNow).TotalSeconds - item.settleLeft > SettleMgr.GetSettlePrototype(item.settleType).timeout * 60)
            {
                if (TaskManager.IsOnGuide)
                {
                    state = (int)MoneyOpt.MoneyType.CAN_SETTLE;
                }
                else if (Global.i.IsMyRoom)
                {
                    state = (int)MoneyOpt.MoneyType.TIMEOUT;
                }
            }
            else
            {
                state = (int)MoneyOpt.MoneyType.CAN_SETTLE;
            }
        }
        return state;
    }

    /// <summary>
    /// Applies a pending settle record only when visiting someone else's room, and only when both
    /// the record and the coin exist. If the coin is not created yet, the record stays in
    /// updSettleDict so that NewMoneyIcon can apply it later. The record is removed only after it
    /// has been applied.
    /// </summary>
    private void UpdateSettleTime(string key, bool isMy)
    {
        if (isMy || updSettleDict == null || !updSettleDict.ContainsKey(key)) return;
        Hashtable h = updSettleDict[key];
        MoneyOpt moneyOpt = GetMoneyOpt(key);
        if (moneyOpt == null) return;
        BagItem item = moneyOpt.itemData;
        // int.Parse and float.Parse throw if the record's "st" or "sp" strings are not numeric.
        item.settleType = int.Parse((string)h["st"]);
        if (item.settleType != 0)
        {
            item.settlePass = float.Parse((string)h["sp"]);
            if (isMy)
            {
                item.settleLeft = SettleMgr.GetTime(item.settleType) - item.settlePass;
            }
            else
            {
                // Adds 15 seconds to the remaining time. Example: GetTime 600 and settlePass 100
                // give settleLeft 515.
                item.settleLeft = SettleMgr.GetTime(item.settleType) - item.settlePass + 15f;
            }
            // Marks the moment settleLeft was valid; GetSettleType measures elapsed time from this
            // stamp.
            item.settleNow = DateTime.Now;
        }
        moneyOpt.NowType = GetSettleType(item);
        updSettleDict.Remove(key);
    }

    #region 每帧专属业务函数，保持方法体简洁
    //每帧专属函数
    public void Update()
    {
        // Coins must not add or remove dictionary entries, for example through GC, during this
        // loop, because changing a Dictionary while enumerating it throws.
        foreach(MoneyOpt moneyOpt in moneyDict.Values)
        {
            moneyOpt.UpdateHideTag();
            moneyOpt.UpdateCoinVisible();
        }
            
    }

    public void UpdateSecond()
    {
        foreach (MoneyOpt moneyOpt in moneyDict.Values)
        {
            moneyOpt.UpdateFunc();
        }
        // In cache mode the coins still update each second, but nothing is flushed from here.
        if (Constants.userCache) return;
        if (collectMoney > 0)
        {
            // Flushes once more than 100 is buffered or 10 s have passed. For example, 101 sends
            // immediately, while 40 waits for the timer.
            if (collectMoney > 100 || DateTime.Now.Subtract(preMoneySendTime).TotalSeconds >= 10)
            {
                SendMoneyToServer();
            }
        }
        // The threshold applies to the sum over all ids. For example, {0: 60, 3: 50} sums to 110,
        // so every entry is sent at once.
        int cltExpSum = 0;
        foreach (int val in cltExpDict.Values)
        {
            cltExpSum += val;
        }
        if (cltExpSum > 0)
        {
            if (cltExpSum > 100 || DateTime.Now.Subtract(preExpSendTime).TotalSeconds >= 10)
            {
                SendExpToServer();
            }
        }
    }

    /// <summary>
    /// Runs only after the game has been entered. It posts with PostDataThread rather than
    /// GameUtils.SendMsg. Outside cache mode it makes two money posts, one for the user and one for
    /// the dog. collectMoney is zeroed afterwards, but cltExpDict is not cleared here.
    /// </summary>
    public void Exit()
    {
        if (!Global.i.isEnterGame) return;
        JSONObject jo = null;
        if (collectMoney > 0)
        {
            if (Constants.userCache)
            {
                jo = GameUtils.GetJSONObject("c", "3", "v", DataFactory.MyUserData.gameMoney);
            }
            else
            {
                jo = GameUtils.GetJSONObject("c", "2", "v", collectMoney, "n", "user");
                HTTPBase.PostDataThread(UrlMgr.server, jo, null);
                jo = GameUtils.GetJSONObject("c", "2", "v", collectDogMoney, "n", "dog");
            }
            HTTPBase.PostDataThread(UrlMgr.server, jo, null);
            collectMoney = 0;
        }
        // GetCltExp inserts entries only for unknown ids, and every key enumerated here already
        // exists, so the dictionary is not changed during this loop.
        foreach (int dogId in cltExpDict.Keys)
        {
            int val = GetCltExp(dogId);
            if (val > 0)
            {
                if (Constants.userCache)
                {
                    if (dogId == 0)
                    {
                        val = DataFactory.MyUserData.allExp;
                    }
                    else
                    {
                        val = DataFactory.GetMyGameData(dogId).allExp;
                    }
                    jo = GameUtils.GetJSONObject("e", "3", "v", val, "di", dogId);
                }
                else
                {
                    jo = GameUtils.GetJSONObject("e", "2", "v", val, "di", dogId);
                }
                HTTPBase.PostDataThread(UrlMgr.server, jo, null);
            }
        }
    }

    /// <summary>
    /// Flushes both buffers at once, without checking the size or time thresholds.
    /// </summary>
    public void OutRoom()
    {
        if (Constants.userCache) return;
        SendMoneyToServer();
        SendExpToServer();
    }

    /// <summary>
    /// In cache mode the full gameMoney balance is sent, rather than the buffered amount; in both
    /// modes the buffer is zeroed afterwards.
    /// </summary>
    public void SendMoneyToServer()
    {
        if (collectMoney > 0)
        {
            if (Constants.userCache)
            {
                GameUtils.SendMsg("c", "3", "v", DataFactory.MyUserData.gameMoney);
            }
            else
            {
                GameUtils.SendMsg("c", "2", "v", collectMoney);
            }
            collectMoney = 0;
        }
    }

    /// <summary>
    /// Sends every positive entry, then clears the whole dictionary, including zero and negative
    /// entries.
    /// </summary>
    public void SendExpToServer()
    {
        foreach (int dogId in cltExpDict.Keys)
        {
            int val = cltExpDict[dogId];
            if (val > 0)
            {
                if (Constants.userCache)
                {
                    if (dogId == 0)
                    {
                        val = DataFactory.MyUserData.allExp;
                    }
                    else
                    {
                        val = DataFactory.GetMyGameData(dogId).allExp;
                    }
                    GameUtils.SendMsg("e", "3", "v", val, "di", dogId);
                }
                else
                {
                    GameUtils.SendMsg("e", "2", "v", val, "di", dogId);
                }
            }
        }
        // The clear happens after the loop, because clearing inside the foreach would throw on the
        // next iteration.
        cltExpDict.Clear();
    }

    /// <summary>
    /// 每分钟刷新所有的金钱类型
    /// </summary>
    public void UpdatePerMin()
    {
        foreach (MoneyOpt moneyOpt in moneyDict.Values)
        {
            moneyOpt.UpdatePerMin();
        }
    }

    #endregion

    #region 服务器返回信息
    //不能随便用全局遍历，要明确范围 服务器端和客户端的模式不一样，不能同用一个全局遍历作为参数传递
    public void RetSuccess(JSONObject respData)
    {
        // The coin key is rebuilt as the sent "i" value, an underscore, and the "idx" value. This
        // matches the parent names used in NewMoneyIcon. A reply for a coin that is no longer
        // tracked is ignored.
        string uk = null; string key = null; MoneyOpt moneyOpt = null;
        string cmd = respData.GetSend<string>("cmd");
        switch (cmd)
        {
            case "3":
                {
                    uk = respData.GetSend<string>("i");
                    key = respData.GetSend<string>("idx");
                    moneyOpt = GetMoneyOpt(uk + "_" + key);
                    if (moneyOpt == null) return;
                    if (respData.RecdHasKey("p")) DataFactory.MyUserData.power = CommonUtils.ParseInt(respData.GetRecd<string>("p"));
                    moneyOpt.GenCoins();
                    SoundManager.Instance.PlaySound("drop_money_one", false);
                    // Task 28 progresses by 1 only outside the guide.
                    if (!TaskManager.IsOnGuide) TaskManager.TaskExecute(28, 1);
                    break;
                }
            case "1":
                {
                    uk = respData.GetSend<string>("i");
                    key = respData.GetSend<string>("idx");
                    moneyOpt = GetMoneyOpt(uk + "_" + key);
                    if (moneyOpt == null) return;
                    if (respData.RecdHasKey("p")) DataFactory.MyUserData.power = CommonUtils.ParseInt(respData.GetRecd<string>("p"));
                    else DataFactory.MyUserData.power -= Constants.USE_POWER_ONCE;
                    moneyOpt.Started(respData);
                    break;
                }
            case "4":
                {
                    // A new dictionary is built for every batch, which drops any records still
                    // pending from the previous batch.
                    updSettleDict = new Dictionary<string, Hashtable>();
                    ArrayList arr = respData.GetRecd<ArrayList>("stled");
                    string uid = respData.GetSend<string>("u");
                    if (respData.RecdHasKey("lft"))
                    {
                        UserData ud = DataFactory.GetData<UserData>(uid);
                        ud.onlineDate = respData.GetRecd<string>("lft");
                    }
                    // A batch for a user other than the one being visited stops here, leaving the
                    // new dictionary empty.
                    if (DataFactory.VisitUserId != uid) return;
                    foreach (Hashtable h in arr)
                    {
                        // Only entries containing "st" are stored, and each is applied at once.
                        // Entries whose coin does not exist yet stay pending.
                        if (h.Contains("st"))
                        {
                            uk = (string)h["i"];
                            key = (string)h["idx"];
                            string desk = uk + "_" + key;
                            updSettleDict[desk] = h;
                            UpdateSettleTime(desk, false);
                        }
                    }
                    break;
                }
            case "6":
                {
                    uk = respData.GetSend<string>("i");
                    key = respData.GetSend<string>("idx");
                    moneyOpt = GetMoneyOpt(uk + "_" + key);
                    if (moneyOpt == null) return;
                    moneyOpt.CltNow(respData);
                    break;
                }
        }
    }

    /// <summary>
    /// Reads the coin key and the "rt" result code before branching. The outer switch uses the sent
    /// cmd, and the inner switch uses that result code.
    /// </summary>
    public void RetFail(JSONObject respData)
    {
        string uk = respData.GetSend<string>("i");
        string key = respData.GetSend<string>("idx");
        string ckey = respData.GetRecd<string>("rt");
        MoneyOpt moneyOpt = GetMoneyOpt(uk + "_" + key);
        if (moneyOpt == null) return;
        string cmd = respData.GetSend<string>("cmd");
        switch (cmd)
        {
            case "3":
                {
                    switch (ckey)
                    {
                        case "1":
                            {
                                // In languages other than CN and TW, the coin is marked collected
                                // and the bag item updated here. In CN and TW, other coins are
                                // generated instead, in the player's own room only.
                                moneyOpt.itemData.money = CommonUtils.ParseInt(respData.GetRecd<string>("cm"));
                                if (LocalLang.myLang != MyLang.CN && LocalLang.myLang != MyLang.TW)
                                {
                                    moneyOpt.Collected();
                                    BagMgr.i.UpdItem(moneyOpt.itemData);
                                }
                                if (respData.RecdHasKey("md"))
                                {
                                    Hashtable splitMny = respData.GetRecd<Hashtable>("md");
                                    DataFactory.MyUserData.gameMoney = CommonUtils.ParseInt((string)splitMny["gm"]);
                                }
                                string collectorInfo = LocalLang.CommConst.STR_VISITOR_DFT_NAME;
                                if (respData.RecdHasKey("cn"))
                                {
                                    collectorInfo = CommonUtils.Base64Decode(respData.GetRecd<string>("cn"));
                                }
                                // The decoded collector info is '|'-separated: name first, sex
                                // second, and the relation index last. With four parts, the third
                                // part is the other sex. Example: "A|1|2" gives sex "1" and
                                // relation 2, while "A|1|0|2" adds otherSex "0".
                                string[] parts = collectorInfo.Split('|');
                                int count = parts.Length;
                                if (count >= 3)
                                {
                                    string sex = parts[1];
                                    string otherSex = null;
                                    if (count == 4)
                                    {
                                        otherSex = parts[2];
                                    }
                                    int relation = CommonUtils.ParseInt(parts[count - 1]);
                                    // The relation index also selects entries in NewsUI's text
                                    // arrays and in MONEY_ADD_RATE, so it must lie within their
                                    // lengths.
                                    if (relation >= 0)
                                    {
                                        string relationText = NewsUI.m_textDiffSex[relation];
                                        // && binds tighter than ||. The same-sex text is therefore
                                        // chosen either when both sexes are given and equal, or
                                        // when the local player's IsBoy flag agrees with whether
                                        // sex is "1".
                                        if (otherSex != null && otherSex == sex
                                            || (DataFactory.MyGameData.IsBoy && sex == "1" || !DataFactory.MyGameData.IsBoy && sex != "1"))
                                        {
                                            relationText = NewsUI.m_textSameSex[relation];
                                        }
                                        int rate = Constants.MONEY_ADD_RATE[relation];
                                        int addMoney = SettleMgr.GetSettlePrototype(respData.GetRecd<string>("st")).val;
                                        // The rate is a percentage, rounded up. Example: val 50 at
                                        // rate 15 gives 7.5, which becomes 8.
                                        addMoney = Mathf.CeilToInt(addMoney * rate / 100f);
                                        if (Global.i.IsMyRoom)
                                        {
                                            MsgConfirmUI.i.Alert("10082", parts[0], relationText, rate.ToString(), addMoney.ToString());
                                            if (LocalLang.myLang == MyLang.CN || LocalLang.myLang == MyLang.TW)
                                            {
                                                moneyOpt.GenOtherCoins(moneyOpt);
                                            }
                                            SoundManager.Instance.PlaySound("drop_money_one", false);
                                        }
                                    }
                                    else
                                    {
                                        MsgConfirmUI.i.Alert("10009", parts[0]);
                                    }
                                }
                                else
                                {
                                    MsgConfirmUI.i.Alert("10009", parts);
                                }
                            }
                            break;
                        case "2":
                            {
                                // Returns instead of breaking, although nothing follows the outer
                                // switch either way.
                                moneyOpt.TimeNoReched();
                                return;
                            }
                        case "3":
                            {
                                GameUtils.AlertPower("10013", DataFactory.MyGameData.Name);
                                break;
                            }
                        case "4":
                            {
                                GameUtils.AlertMoney();
                                break;
                            }
                        case "5":
                            {
                                moneyOpt.itemData.money = CommonUtils.ParseInt(respData.GetRecd<string>("cm"));
                                BagMgr.i.UpdItem(moneyOpt.itemData);
                                if (TaskManager.IsOnGuide)
                                {
                                    moneyOpt.Collected();
                                }
                                break;
                            }
                        case "6":
                            {
                                // 赃物已经过期
                                moneyOpt.itemData.settleType = CommonUtils.ParseInt(respData.GetRecd<string>("st"));
                                // Refreshes the settle fields from the reply and recomputes the
                                // state. These are the same steps as UpdateSettleTime, but without
                                // the extra 15 seconds.
                                moneyOpt.itemData.settlePass = CommonUtils.ParseFloat(respData.GetRecd<string>("sp"));
                                moneyOpt.itemData.settleLeft = SettleMgr.GetTime(moneyOpt.itemData.settleType) - moneyOpt.itemData.settlePass;
                                moneyOpt.itemData.settleNow = DateTime.Now;
                                moneyOpt.NowType = GetSettleType(moneyOpt.itemData);
                                break;
                            }
                        case "7":
                            {
                                // 今天已经偷过了，要减少偷的次数
                                InterData interItem = InterMng.Instance.GetMaxInterData(DataFactory.MyUserId, DataFactory.VisitUserId);
                                // Overwrites the interaction count with the server's "v" value;
                                // the result of GetMaxInterData is dereferenced without a null
                                // check.
                                interItem.Val = CommonUtils.ParseInt(respData.GetRecd<string>("v"));
                                MsgConfirmUI.i.Alert("10081", DataFactory.GetData<UserData>(DataFactory.VisitUserId).NickName);
                                break;
                            }
                    }
                    break;
                }
            case "1":
                {
                    switch (ckey)
                    {
                        case "6":
                            {
                                // 赃物已经结算中
                                moneyOpt.itemData.settleType = CommonUtils.ParseInt(respData.GetRecd<string>("st"));
                                // Same refresh as the "6" result of cmd "3": the settle fields are
                                // rebuilt from "st" and "sp", then the state is recomputed.
                                moneyOpt.itemData.settlePass = CommonUtils.ParseFloat(respData.GetRecd<string>("sp"));
                                moneyOpt.itemData.settleLeft = SettleMgr.GetTime(moneyOpt.itemData.settleType) - moneyOpt.itemData.settlePass;
                                moneyOpt.itemData.settleNow = DateTime.Now;
                                moneyOpt.NowType = GetSettleType(moneyOpt.itemData);
                                break;
                            }
                        case "9":
                        // Results "9" and "8" share the same expiry alert.
                        case "8":
                            {
                                // 赃物已经过期
                                GameUtils.AlertExpire(moneyOpt.itemData);
                                break;
                            }
                    }
                    break;
                }
        }
    }
    #endregion

    public void ClickPaint(Transform tf)
    {
        // tf.name is the same key used when the coin was registered. Coins in the NONE state, or
        // any other state value, ignore the click.
        MoneyOpt moneyOpt = GetMoneyOpt(tf.name);
        if (moneyOpt != null)
        {
            switch (moneyOpt.NowType)
            {
                case (int)MoneyOpt.MoneyType.PROCESSING:
                    {
                        moneyOpt.ShowProcessTime();
                        break;
                    }
                case (int)MoneyOpt.MoneyType.CAN_SETTLE:
                    {
                        moneyOpt.Collect();
                        break;
                    }
                case (int)MoneyOpt.MoneyType.TIMEOUT:
                    {
                        moneyOpt.Timeout();
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// In cache mode it adds the full balance and leaves collectMoney unchanged. Otherwise it moves
    /// the buffered amount into the message and zeroes it, so a later flush does not send that
    /// amount again.
    /// </summary>
    public static void AddMoneyInMsg(JSONObject jo)
    {
        if (collectMoney > 0)
        {
            if (Constants.userCache)
            {
                jo.Add("s_c_d", "1");
                jo.Add("sgm", DataFactory.MyUserData.gameMoney);
            }
            else
            {
                jo.Add("gm", collectMoney);
                collectMoney = 0;
            }
        }
    }

    /// <summary>
    /// Starts a missing id at 0 before adding. Negative values are accepted and lower the sum that
    /// UpdateSecond checks.
    /// </summary>
    public static void AddCltExp(int dogId, int val)
    {
        if (!cltExpDict.ContainsKey(dogId))
        {
            cltExpDict[dogId] = 0;
        }
        cltExpDict[dogId] += val;
    }

    /// <summary>
    /// Reading an unknown id inserts a 0 entry for it. Because of that, it must not be called for
    /// new ids while cltExpDict is being enumerated.
    /// </summary>
    public static int GetCltExp(int dogId)
    {
        if (!cltExpDict.ContainsKey(dogId))
        {
            cltExpDict[dogId] = 0;
        }
        return cltExpDict[dogId];
    }

    public static void AddExpInMsg(JSONObject jo, int dogId)
    {
        if (Constants.userCache)
        {
            // Cache mode sends the id's total allExp instead of the buffered amount, then zeroes
            // the buffer.
            GameData gd = DataFactory.GetMyGameData(dogId);
            jo.Add("s_c_d", "1");
            jo.Add("e", gd.allExp);
            jo.Add("di", dogId);
            cltExpDict[dogId] = 0;
            return;
        }
        // Calling GetCltExp first ensures the entry exists before it is indexed directly below.
        int val = GetCltExp(dogId);
        if (val > 0)
        {
            jo.Add("e", cltExpDict[dogId]);
            jo.Add("di", dogId);
            cltExpDict[dogId] = 0;
        }
    }

    public static void AddUserExpInMsg(JSONObject jo)
    {
        // Does the same as AddExpInMsg for the user's own entry, id 0, sent under the "exp" field.
        if (Constants.userCache)
        {
            jo.Add("s_c_d", "1");
            jo.Add("exp", DataFactory.MyUserData.allExp);
            cltExpDict[0] = 0;
            return;
        }
        int val = GetCltExp(0);
        if (val > 0)
        {
            jo.Add("exp", cltExpDict[0]);
            cltExpDict[0] = 0;
        }
    }

    public static void LogoutGC()
    {
        // Only the instance reference is dropped. The static buffers keep their values, and the
        // old coins are not passed to GC here.
        instance = null;
    }
}
