/*
 * Handles server replies for farm commands, chosen by the "cmd" value that was sent, and writes
 * the results into FarmManager's static plot tables and DataFactory.MyUserData before asking
 * FarmManager to redraw. Command "1" loads a whole farm: ParseData turns each record into a
 * LandCellAttr through ParseTable. The record is filed in userGurdenData for the player's own
 * farm, or in vistUserGurdenDatas and vistUserGurdenTime for a visited one. The single-plot
 * commands read the plot index "fari" from the sent parameters and refresh the player's stats from
 * the reply. They then change one plot through a delegate that is invoked at once. DoFail mainly
 * shows a failure notice for each command.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 农场模块处理方法
/// </summary>
/// 

public class FarmMsgAction : AbstractBaseAction
{
    /// <summary>
    /// Each case below builds one of these and calls it at once with cellIdx. The captured
    /// variables and the argument therefore name the same plot.
    /// </summary>
    public delegate void PostDelegate(int index);

    #region 1 FARM_MSG_LOAD
    public override void DoSuccess(JSONObject json)
    {
        base.DoSuccess(json);
        // 各命令字统一参数数据
        string cmd = json.GetSend<string>("cmd");
        // "faru" names the farm the request targeted. Comparing it with DataFactory.MyUserId
        // decides between the player's own table and the visited-farm cache.
        string userID = json.GetSend<string>("faru");//农场主Id
        switch (cmd)
        {
            #region case GardenMsg.FARM_MSG_LOAD://加载土地信息
            case "1"://加载土地信息
                ArrayList datalist = json.GetRecd<ArrayList>("fard");
                // An empty plot list still needs a redraw. For a visited farm, its cache entry is
                // created or emptied and its timestamp reset, so the redraw starts from an empty
                // set instead of old plots.
                if (datalist.Count == 0)
                {
                    if (userID != DataFactory.MyUserId)
                    {
                        //访问土地异常
                        if (!FarmManager.vistUserGurdenDatas.ContainsKey(userID))
                        {
                            Debug.Log("________add:" + userID);
                            // The plot cache and its timestamp dictionary gain the key together.
                            // The else branch relies on this when it indexes vistUserGurdenTime
                            // directly.
                            FarmManager.vistUserGurdenDatas.Add(userID, new Dictionary<int, LandCellAttr>());
                            FarmManager.vistUserGurdenTime.Add(userID, DateTime.Now);
                        }
                        else//更新过期数据
                        {
                            Debug.Log("clear:" + userID);
                            FarmManager.vistUserGurdenDatas[userID].Clear();
                            FarmManager.vistUserGurdenTime[userID] =DateTime.Now;
                        }
                    }
                    // UpdateAllCellInfo gets true on this empty path and false after a parsed
                    // load.
                    FarmManager.i.UpdateAllCellInfo(true,userID);
                    return;
                }
                // isGetData is set only when the player's own farm returned at least one plot.
                if (userID == DataFactory.MyUserId)//自己的农场就置位
                {
                	FarmManager.isGetData = true;
                }
                ParseData(datalist, userID);
                FarmManager.i.UpdateAllCellInfo(false,userID);
                return;
            #endregion
            #region case GardenMsg.FARM_MSG_FIRST_UNLOCK://解锁土地
            case "2":
                {
                    int cellIdx = json.GetSend<int>("fari");//土地格子
                    Hashtable user_data = json.GetRecd<Hashtable>("md");
                    // The unlock reply carries the new balances under "md". Both balances are
                    // overwritten with the server values before the plot is touched, even if the
                    // plot is not in userGurdenData.
                    DataFactory.MyUserData.gameMoney = CommonUtils.GetVal<int>(user_data, "gm");//更新gameMon
                    DataFactory.MyUserData.rmbMoney = CommonUtils.GetVal<int>(user_data, "rmb");//更新bond
                    string earthBadTM = json.GetRecd<string>("farexp");//解锁土地的到期时间
                    PostDelegate function = delegate(int index)
                    {
                        // Only plots already present in userGurdenData are changed. An unknown
                        // index leaves the plot table untouched; this check recurs in the cases
                        // below.
                        if (FarmManager.userGurdenData.ContainsKey(cellIdx))
                        {
                            // An empty or all-zero expiry string gets an expiry 30 days from now;
                            // any other string is parsed with CommonUtils.DateParse.
                            if (earthBadTM == string.Empty || earthBadTM == "0000-00-00 00:00:00")
                            {
                                FarmManager.userGurdenData[cellIdx].badTime = DateTime.Now.AddDays(30);
                            }
                            else
                            {
                                FarmManager.userGurdenData[cellIdx].badTime = CommonUtils.DateParse(earthBadTM);
                            }
                            // Unlocking clears any plant data on the plot before marking it open,
                            // so the cell starts empty.
                            FarmManager.userGurdenData[cellIdx].plantInfo.ResetInfo();
                            FarmManager.userGurdenData[cellIdx].isUnLocked = true;
                            FarmManager.i.UpdateOneCellInfo(cellIdx, userID);
                           
                        }
                    };
                    function(cellIdx);
                }
                break;
            #endregion
            #region case GardenMsg.FARM_MSG_PLANT:
            // 种植
            case "3":
                {
                    int cellIdx = json.GetSend<int>("fari");//土地格子
                    // The plant id comes from the sent parameters, not from the reply, so the plot
                    // shows the seed the client asked for once the server accepts it.
                    string pltIdx = json.GetSend<string>("farit");
                    PostDelegate function = delegate(int index)
                    {
                        if (FarmManager.userGurdenData.ContainsKey(cellIdx))
                        {
                            NoticeUi.iNote(LocalLang.Farm.success_plant);
                            FarmManager.userGurdenData[cellIdx].plantInfo.SetInfo(pltIdx);
                            FarmManager.i.UpdateOneCellInfo(cellIdx, userID);
                        }
                    };
                    function(cellIdx);
                }
                break;
            #endregion
            #region case GardenMsg.FARM_MSG_WATER://浇水
            // 浇水
            case "4":
                {
                    Hashtable user_data = json.GetRecd<Hashtable>("upda");
                    // Watering refreshes only power from the reply; money, exp and level are left
                    // as they were.
                    DataFactory.MyUserData.power = CommonUtils.GetVal<int>(user_data, "p");//更新power
                    int cellIdx = json.GetSend<int>("fari");//土地格子
                    PostDelegate function = delegate(int index)
                    {
                        if (FarmManager.userGurdenData.ContainsKey(cellIdx))
                        {
                            NoticeUi.iNote(LocalLang.Farm.success_water1);
                            FarmManager.userGurdenData[index].plantInfo.isNeedWatered = false;
                            FarmManager.userGurdenData[index].plantInfo.isWatered = true;
                            FarmManager.i.UpdateOneCellInfo(index, userID);
                            // After the flags change, the visible cell at the same index in
                            // Garden.i.landCells moves to plantInfo.nextStage. Garden's cell order
                            // must therefore match the plot indices.
                            Garden.i.landCells[index].GetComponent<landCell>().ChangeFlowerStage(FarmManager.userGurdenData[index].plantInfo.nextStage);//浇水
                        }
                    };
                    function(cellIdx);
                }
                break;
            #endregion 
            #region case GardenMsg.FARM_MSG_FERTILIZE: 施肥
            // 施肥
            case "5":
                {
                    int cellIdx = json.GetSend<int>("fari");//土地格子
                    Hashtable user_data = json.GetRecd<Hashtable>("upda");
                    DataFactory.MyUserData.power = CommonUtils.GetVal<int>(user_data, "p");//更新power
                    // Gold and exp are saved before the reply values are written, so the delegate
                    // can report the gain as new minus old. For example, gold 100 before and 130
                    // after gives a reward of 30.
                    int giveGold = DataFactory.MyUserData.gameMoney;
                    int giveExp =DataFactory.MyUserData.exp;

                    Hashtable md = json.GetRecd<Hashtable>("md");//更新gameMoney
                    DataFactory.MyUserData.gameMoney = CommonUtils.GetVal<int>(md, "gm");//更新gameMon

                    // "upda" is read a second time here to take exp and level, after power was
                    // taken from it above.
                    user_data = json.GetRecd<Hashtable>("upda");
                    DataFactory.MyUserData.exp = CommonUtils.GetVal<int>(user_data, "exp");//更新exp
                    DataFactory.MyUserData.level = CommonUtils.GetVal<int>(user_data, "lvl");//更新lvl
                    PostDelegate function = delegate(int index)
                    {
                        if (FarmManager.userGurdenData.ContainsKey(cellIdx))
                        {
                            
                         
                            // The captured giveGold and giveExp are overwritten with the
                            // differences. The delegate must therefore run exactly once, after the
                            // balances have been updated.
                            giveGold = DataFactory.MyUserData.gameMoney - giveGold;
                            giveExp = DataFactory.MyUserData.exp - giveExp;
                            string str = string.Empty;
                            str = string.Format(LocalLang.Farm.success_fert, giveGold.ToString(), LocalLang.CommConst.STR_MONEY, giveExp.ToString(), LocalLang.CommConst.STR_EXP);
                            NoticeUi.iNote(str);
                            // Each successful fertilizing adds one to iCareCount, the same counter
                            // ParseTable builds from the server's fertilize and pest pairs.
                            FarmManager.userGurdenData[cellIdx].plantInfo.iCareCount++;
                            FarmManager.userGurdenData[cellIdx].plantInfo.isNeedFertilize = false;
                            FarmManager.userGurdenData[cellIdx].plantInfo.isFertilized = true;
                            FarmManager.i.UpdateOneCellInfo(cellIdx, userID);
                        }
                    };
                    function(cellIdx);
                }
                break;
            #endregion
            #region case GardenMsg.FARM_MSG_INSECT:
            // 除虫
            case "6":
                {
                    int cellIdx = json.GetSend<int>("fari");//土地格子

                    Hashtable user_data = json.GetRecd<Hashtable>("upda");
                    DataFactory.MyUserData.power = CommonUtils.GetVal<int>(user_data, "p");//更新power
                    int giveGold = DataFactory.MyUserData.gameMoney;
                    int giveExp = DataFactory.MyUserData.exp;

                    Hashtable md = json.GetRecd<Hashtable>("md");//更新gameMoney
                    DataFactory.MyUserData.gameMoney = CommonUtils.GetVal<int>(md, "gm");//更新gameMon

                    user_data = json.GetRecd<Hashtable>("upda");
                    DataFactory.MyUserData.exp = CommonUtils.GetVal<int>(user_data, "exp");//更新exp
                    DataFactory.MyUserData.level = CommonUtils.GetVal<int>(user_data, "lvl");//更新lvl

                    PostDelegate function = delegate(int index)
                    {
                        if (FarmManager.userGurdenData.ContainsKey(cellIdx))
                        {
                            

                            // Uses the same snapshot-and-difference reward message as fertilizing,
                            // formatted with the pest-control text.
                            giveGold = DataFactory.MyUserData.gameMoney - giveGold;
                            giveExp = DataFactory.MyUserData.exp - giveExp;
                            string str = string.Empty;
                            str = string.Format(LocalLang.Farm.success_bug, giveGold.ToString(), LocalLang.CommConst.STR_MONEY, giveExp.ToString(), LocalLang.CommConst.STR_EXP);
                            NoticeUi.iNote(str);
                            FarmManager.userGurdenData[cellIdx].plantInfo.iCareCount++;
                            // Clearing isNeedInsects and setting isInsects gives the same state
                            // that ParseTable derives when the server reports pests handled.
                            FarmManager.userGurdenData[cellIdx].plantInfo.isNeedInsects = false;
                            FarmManager.userGurdenData[cellIdx].plantInfo.isInsects = true;
                            FarmManager.i.UpdateOneCellInfo(cellIdx, userID);
                        }
                    };
                    function(cellIdx);
                }
                break;
            #endregion
            #region case GardenMsg.FARM_MSG_REMOVE://铲除
            case "7"://铲除
                {
                    Hashtable user_data = json.GetRecd<Hashtable>("upda");
                    DataFactory.MyUserData.power = CommonUtils.GetVal<int>(user_data, "p");//更新power
                    int cellIdx = json.GetSend<int>("fari");//土地格子
                    PostDelegate function = delegate(int index)
                    {
                        if (FarmManager.userGurdenData.ContainsKey(cellIdx))
                        {
                            // The plot entry is fetched, its plant data reset, then passed by ref
                            // to UpdateGurdenDataById before the plot is redrawn.
                            LandCellAttr info = FarmManager.userGurdenData[cellIdx];
                            info.plantInfo.ResetInfo();
                            FarmManager.i.UpdateGurdenDataById(info.cellID, ref info);
                            FarmManager.i.UpdateOneCellInfo(cellIdx, userID);
                        }
                    };
                    function(cellIdx);
                }
                break;
            #endregion
            #region case GardenMsg.FARM_MSG_HARVEST:
            // 收获
            case "8":
                {
                    int cellIdx = json.GetSend<int>("fari");//土地格子

                    Hashtable user_data = json.GetRecd<Hashtable>("upda");
                    DataFactory.MyUserData.power = CommonUtils.GetVal<int>(user_data, "p");//更新power
                    // Harvest saves both gold and rmbMoney, because the notice may report either
                    // gain.
                    int giveGold = DataFactory.MyUserData.gameMoney;//gamemonery
                    int giveBone = DataFactory.MyUserData.rmbMoney;//奖励bone

                    Hashtable md = json.GetRecd<Hashtable>("md");//更新gameMoneyv
                    DataFactory.MyUserData.gameMoney = CommonUtils.GetVal<int>(md, "gm");//更新gameMon
                    DataFactory.MyUserData.rmbMoney = CommonUtils.GetVal<int>(md, "rmb");//更新bond

                    PostDelegate function = delegate(int index)
                    {
                        giveGold = DataFactory.MyUserData.gameMoney - giveGold;
                        giveBone = DataFactory.MyUserData.rmbMoney - giveBone;
                        string alertStr = string.Empty;
                        // farm_msg_type picks the notice. Types 1 to 3 report the gold gain, 4 to
                        // 6 the rmbMoney gain, and any other value a plain success text. For
                        // example, type 5 with rmbMoney 10 before and 15 after shows harvest5 with
                        // 5.
                        int farm_msg_type = json.GetRecd<int>("farm_msg_type");
                        switch (farm_msg_type)
                        {
                            case 1:
                                alertStr = string.Format(LocalLang.Farm.harvest1, giveGold);
                                NoticeUi.iNote(alertStr);//收获1
                                break;
                            case 2:
                                alertStr = string.Format(LocalLang.Farm.harvest2, giveGold);
                                NoticeUi.iNote(alertStr);//收获2
                                break;
                            case 3:
                                alertStr = string.Format(LocalLang.Farm.harvest3, giveGold);
                                NoticeUi.iNote(alertStr);//收获3
                                break;
                            case 4:
                                alertStr = string.Format(LocalLang.Farm.harvest4, giveBone);
                                NoticeUi.iNote(alertStr);//收获4
                                break;
                            case 5:
                                alertStr = string.Format(LocalLang.Farm.harvest5, giveBone);
                                NoticeUi.iNote(alertStr);//收获5
                                break;
                            case 6:
                                alertStr = string.Format(LocalLang.Farm.harvest6, giveBone);
                                NoticeUi.iNote(alertStr);//收获6
                                break;
                            default:
                                NoticeUi.iNote(LocalLang.Farm.success_harvest);// "收获成功"
                                break;

                        }
                        Debug.Log(":::::alertStr:" + alertStr);
                        bool isHarvested = json.GetRecd<bool>("fissh");
                        // isHarvested comes from the reply's "fissh" flag, the same key ParseTable
                        // reads on load.
                        FarmManager.userGurdenData[cellIdx].plantInfo.isHarvested = isHarvested;
                        FarmManager.i.UpdateOneCellInfo(cellIdx, userID);

                    };
                    function(cellIdx);
                }
                break;
            #endregion
            #region case GardenMsg.FARM_MSG_ADD_POWER: 充值土地
            // 充值土地


            case "10":
                {
                    int cellIdx = json.GetSend<int>("fari");//土地格子
                    string earthBadTM = json.GetRecd<string>("farexp");//土地的过期时间
                    PostDelegate function = delegate(int index)
                    {
                        if (FarmManager.userGurdenData.ContainsKey(cellIdx))
                        {
                            NoticeUi.iNote(LocalLang.Farm.success_add_power);
                            LandCellAttr info = FarmManager.userGurdenData[cellIdx];
                            // Recharging uses the same expiry rule as unlocking: an empty or
                            // all-zero string means 30 days from now. The plot is stored through
                            // UpdateGurdenDataById, and no UpdateOneCellInfo call follows here.
                            if (earthBadTM == string.Empty || earthBadTM == "0000-00-00 00:00:00")
                            {
                                info.badTime = DateTime.Now.AddDays(30);
                            }
                            else
                            {
                                info.badTime = CommonUtils.DateParse(earthBadTM);//土地的过期时间
                            }
                            FarmManager.i.UpdateGurdenDataById(info.cellID, ref info);
                        }
                    };
                    function(cellIdx);
                }
                break;
            #endregion
            default:
                break;
        #endregion
        }
    }

    public override void DoFail(JSONObject json)
    {
        base.DoFail(json);
        // The base handler runs first, then the sent command selects the failure notice.
        string cmd = json.GetSend<string>("cmd");
        string userID = json.GetSend<string>("faru");//农场主Id
        switch (cmd)
        {
            case "1"://加载土地信息
                NoticeUi.iNote(LocalLang.Farm.fail_getData);
                break;
            case "2"://解锁土地
                NoticeUi.iNote(LocalLang.Farm.fail_unlockEarth);
                break;
            case "3"://种植
                NoticeUi.iNote(LocalLang.Farm.fail_plant);
                break;
            case "4"://浇水
                {
                    // A failed water shows the already-watered notice. Unless the plant is in
                    // SEEDING or HALF_MATURE, the plot is then marked watered locally. Those two
                    // stages are the only ones in which ParseTable can set isNeedWatered.
                    NoticeUi.iNote(LocalLang.Farm.already_water);
                    int cellIdx = json.GetSend<int>("fari");//土地格子
                    Debug.Log("water fail");
                    PostDelegate function = delegate(int index)
                    {
                        if (FarmManager.userGurdenData.ContainsKey(cellIdx))
                        {
                            GrowStage stage = FarmManager.userGurdenData[index].plantInfo.growStage;
                            if (stage != GrowStage.PLANT_GROW_STAGE_SEEDING && stage != GrowStage.PLANT_GROW_STAGE_HALF_MATURE)
                            {
                                FarmManager.userGurdenData[index].plantInfo.isNeedWatered = false;
                                FarmManager.userGurdenData[index].plantInfo.isWatered = true;
                                FarmManager.i.UpdateOneCellInfo(index, userID);
                            }
                        }
                    };
                    function(cellIdx);
                }
                break;
            case "5"://施肥
                NoticeUi.iNote(LocalLang.Farm.fail_fert);
                break;
            case "6"://除虫
                NoticeUi.iNote(LocalLang.Farm.fail_bug);
                break;
            case "7"://铲除
                NoticeUi.iNote(LocalLang.Farm.fail_remove);
                break;
            case "8"://收获
                NoticeUi.iNote(LocalLang.Farm.fail_harvest);
                break;
            case "9"://状态转换
                // DoSuccess has no case for "9"; a success for it reaches only the default branch
                // there.
                NoticeUi.iNote(LocalLang.Farm.fail_changeState);
                break;
            case "10"://充值土地
                NoticeUi.iNote(LocalLang.Farm.fail_chargeEarth);
                break;
        }
    }

    /// <summary>
    /// Files each parsed plot by cellID, replacing an existing entry or adding a new one. The
    /// player's own plots go to userGurdenData. A visited farm gets a per-user dictionary, created
    /// on first sight together with its timestamp. That timestamp is refreshed for every plot, so
    /// it ends at the time the last record was parsed.
    /// </summary>
    public void ParseData(ArrayList list, string userId)
    {
        foreach (Hashtable table in list)
        {
            LandCellAttr cell = ParseTable(table);
            if (userId == DataFactory.MyUserId)
            {
                if (FarmManager.userGurdenData.ContainsKey(cell.cellID))
                {
                    FarmManager.userGurdenData[cell.cellID] = cell;
                }
                else
                {
                    FarmManager.userGurdenData.Add(cell.cellID, cell);
                }
            }
            else
            {
                if (!FarmManager.vistUserGurdenDatas.ContainsKey(userId))
                {
                    FarmManager.vistUserGurdenDatas.Add(userId, new Dictionary<int, LandCellAttr>());
                    FarmManager.vistUserGurdenTime.Add(userId, DateTime.Now);
                }
                if (FarmManager.vistUserGurdenDatas[userId].ContainsKey(cell.cellID))
                {
                    FarmManager.vistUserGurdenDatas[userId][cell.cellID] = cell;
                }
                else
                {
                    FarmManager.vistUserGurdenDatas[userId].Add(cell.cellID, cell);
                }
                FarmManager.vistUserGurdenTime[userId] = DateTime.Now;
            }

        }
    }

    #region 转换为服务器数据格式GardenDataAttr
    /// <summary>
    /// Builds one plot from a server record in stages. It reads expiry, plant id and name, then
    /// recomputes the stage from the death time and the item's maxDieDays. Next it derives care
    /// windows from badTime and maxGrowDays, and reads the "farope" flags, which can override the
    /// stage and set care state. Last come the need flags and buy conditions.
    /// </summary>
    public static LandCellAttr ParseTable(Hashtable table)
    {
        LandCellAttr cell = new LandCellAttr();
        cell.cellID = CommonUtils.GetVal<int>(table, "fari");//土地Id
        cell.isUnLocked = CommonUtils.GetVal<bool>(table, "fars");//土地是否开锁 0 未开通 1 已开通
        string badTime = CommonUtils.GetVal<string>(table, "farexp");// 土地过期时间
        // An empty, null or all-zero expiry string gives the plot an expiry 30 days from now.
        if (badTime == string.Empty || badTime == "0000-00-00 00:00:00" || badTime == null)
        {
            cell.badTime = DateTime.Now.AddDays(30);
        }
        else
        {
            cell.badTime = CommonUtils.DateParse(badTime);
        }
        cell.plantInfo.plantSid = CommonUtils.GetVal<string>(table, "farit");// 种苗Id
        // plantNid is parsed before the blank check and reset to 0 afterwards if the id is empty
        // or a single space.
        cell.plantInfo.plantNid = CommonUtils.ParseInt16(cell.plantInfo.plantSid);
        if (cell.plantInfo.plantSid == string.Empty || cell.plantInfo.plantSid == " ")
        {
            cell.plantInfo.plantSid = string.Empty;
            cell.plantInfo.plantNid = 0;
            cell.plantInfo.plantName = string.Empty;
        }
        else
        {
            // Non-blank ids are looked up in ItemMgr here and again below for maxDieDays and
            // maxGrowDays, so any plant id the server sends must exist there.
            cell.plantInfo.plantName =ItemMgr.i[cell.plantInfo.plantSid].name;
        }
        cell.plantInfo.growStage = (GrowStage)CommonUtils.GetVal<int>(table, "farst");
        string deathBadTime = CommonUtils.GetVal<string>(table, "fardeath");// 到期时间
        // An all-zero death time is replaced by now; other strings are parsed with
        // CommonUtils.DateParse.
        if (deathBadTime == "0000-00-00 00:00:00")//防止中途修改配置导致
        {
            cell.plantInfo.dieTM = DateTime.Now;
        }
        else
        {
            cell.plantInfo.dieTM = CommonUtils.DateParse(deathBadTime);
        }

        // The stage is recomputed locally from dieTM. For TO_HALF_MATURE the half-mature point is
        // dieTM minus maxDieDays[0] days: death on day 10 with maxDieDays[0] = 3 gives day 7. On
        // day 5 the stage stays with badTime day 7; on day 8 it becomes HALF_MATURE with badTime
        // day 10; after day 10 it becomes DIE with badTime now.
        switch (cell.plantInfo.growStage)
        {
            #region PLANT_GROW_STAGE_TO_HALF_MATURE 半熟点之前.

            // 半熟点之前.
            case GrowStage.PLANT_GROW_STAGE_TO_HALF_MATURE:
                // 计算半熟点日期
                DateTime halfMatureDate = cell.plantInfo.dieTM.AddDays(-1 * ItemMgr.i[cell.plantInfo.plantSid].maxDieDays[0]);
                // 死亡日期已到
                if (DateTime.Now > cell.plantInfo.dieTM)
                {
                    cell.plantInfo.growStage = GrowStage.PLANT_GROW_STAGE_DIE;

                    cell.plantInfo.badTime = DateTime.Now;
                }
                // 未到半熟点.
                else if (halfMatureDate > DateTime.Now)
                {
                    // If now equals the half-mature date exactly, none of these branches runs and
                    // plantInfo.badTime keeps its earlier value.
                    cell.plantInfo.growStage = GrowStage.PLANT_GROW_STAGE_TO_HALF_MATURE;
                    cell.plantInfo.badTime = cell.plantInfo.dieTM.AddDays(-1 * ItemMgr.i[cell.plantInfo.plantSid].maxDieDays[0]);
                }
                // 达到半熟点.
                else if (halfMatureDate < DateTime.Now)
                {
                    cell.plantInfo.growStage = GrowStage.PLANT_GROW_STAGE_HALF_MATURE;
                    cell.plantInfo.badTime = cell.plantInfo.dieTM;
                }
                break;
            #endregion
            #region PLANT_GROW_STAGE_TO_MATURE 成熟点之前.

            // 成熟点之前.
            case GrowStage.PLANT_GROW_STAGE_TO_MATURE:
                // 计算成熟点日期
                DateTime matureDate = cell.plantInfo.dieTM.AddDays(-1 * ItemMgr.i[cell.plantInfo.plantSid].maxDieDays[1]);
                // 死亡日期已到
                if (DateTime.Now > cell.plantInfo.dieTM)
                {
                    cell.plantInfo.growStage = GrowStage.PLANT_GROW_STAGE_DIE;
                    cell.plantInfo.badTime = DateTime.Now;
                }
                // 未到成熟点.
                else if (matureDate > DateTime.Now)
                {
                    cell.plantInfo.growStage = GrowStage.PLANT_GROW_STAGE_TO_MATURE;
                    cell.plantInfo.badTime = cell.plantInfo.dieTM.AddDays(-1 * ItemMgr.i[cell.plantInfo.plantSid].maxDieDays[1]);
                }
                // 达到成熟点.
                else if (matureDate < DateTime.Now)
                {
                    cell.plantInfo.growStage = GrowStage.PLANT_GROW_STAGE_MATURE;
                    cell.plantInfo.badTime = cell.plantInfo.dieTM;
                    cell.plantInfo.isWatered = true;
                    cell.plantInfo.isFertilized = true;
                    cell.plantInfo.isInsects = true;
                }
                break;
            #endregion
            #region default:
            // Every other stage, including an empty plot, gets badTime set to now.
            default:
                cell.plantInfo.badTime = DateTime.Now;
                break;
                #endregion
        }

        // Care windows are counted back from badTime as fractions of maxGrowDays. Pests run from
        // 10% before badTime to badTime; fertilizing runs from 40% to 20% before. For example,
        // maxGrowDays 10 and badTime day 20 give pests on days 19 to 20 and fertilizing on days 16
        // to 18. Blank plots get zero-length windows at now.
        if (cell.plantInfo.plantSid != string.Empty && cell.plantInfo.plantSid != " ")
        {
            // 虫害
            cell.plantInfo.insectsTMBegin = cell.plantInfo.badTime.AddDays(ItemMgr.i[cell.plantInfo.plantSid].maxGrowDays * -0.1f);
            cell.plantInfo.insectsTMEnd = cell.plantInfo.badTime;
            // 施肥
            cell.plantInfo.fertilizeTMBegin = cell.plantInfo.badTime.AddDays(ItemMgr.i[cell.plantInfo.plantSid].maxGrowDays * -0.4f);
            cell.plantInfo.fertilizeTMEnd = cell.plantInfo.badTime.AddDays(ItemMgr.i[cell.plantInfo.plantSid].maxGrowDays * -0.2f);
        }
        else
        {
            cell.plantInfo.insectsTMBegin = DateTime.Now;
            cell.plantInfo.insectsTMEnd = DateTime.Now;
            // 施肥
            cell.plantInfo.fertilizeTMBegin = DateTime.Now;
            cell.plantInfo.fertilizeTMEnd = DateTime.Now;
        }
        // 服务器端格式:    浇水状态,施肥状态,虫害状态
        string farope = CommonUtils.GetVal<string>(table, "farope");
        // "farope" must split into exactly three comma-separated parts: watering, fertilizing and
        // pests, each two values joined by '_'. Any other part count resets the plot to SEEDING
        // with no care done.
        string[] farope_arr = farope.Split(',');
        Debug.Log("_________________[cellid]:" + cell.cellID + "___________________" + farope);
        switch (farope_arr.Length)
        {
            case 3:
                string[] wateringArr = farope_arr[0].Split('_');
                // A watering pair of "0_0", or one that does not split into two, sets SEEDING and
                // clears all care flags. The break then leaves the switch, so the fertilize and
                // pest pairs are not read.
                if (wateringArr.Length != 2 || (wateringArr[0] == "0" && wateringArr[1] == "0"))
                {
                    cell.plantInfo.growStage = GrowStage.PLANT_GROW_STAGE_SEEDING;
                    cell.plantInfo.isWatered = false;
                    cell.plantInfo.isFertilized = false;
                    cell.plantInfo.isInsects = false;
                    break;
                }
                // "1_1" means watered, and "1_0" counts as watered only in TO_HALF_MATURE. Any
                // other value, such as "0_1", marks the plant dead and clears the care flags. The
                // fertilize and pest pairs are still read afterwards and may set their flags
                // again.
                if (wateringArr[0] == "1" && wateringArr[1] == "1")//发芽时浇水1 成熟时是否浇水1
                {
                    cell.plantInfo.isWatered = true;
                }
                else if (wateringArr[0] == "1" && wateringArr[1] == "0")
                {
                    if (cell.plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_TO_HALF_MATURE)
                    {
                        cell.plantInfo.isWatered = true;
                    }
                    else
                    {
                        cell.plantInfo.isWatered = false;
                        
                    }
                }
                else
                {
                    cell.plantInfo.growStage = GrowStage.PLANT_GROW_STAGE_DIE;
                    cell.plantInfo.isWatered = false;
                    cell.plantInfo.isFertilized = false;
                    cell.plantInfo.isInsects = false;
                }


                // "1_1" sets fertilized and adds 2 to iCareCount. "1_0" counts as done with +1
                // except in TO_MATURE, where it is not done. "0_0" is not done, any other value
                // such as "0_1" is done with +1, and a pair that does not split into two is not
                // done.
                string[] fertilizeArr = farope_arr[1].Split('_');
                if (fertilizeArr.Length == 2)
                {
                    if (fertilizeArr[0] == "1" && fertilizeArr[1] == "1")//当前发芽时施肥1 成熟时是否施肥1
                    {
                        cell.plantInfo.isFertilized = true;
                        cell.plantInfo.iCareCount+=2;
                    }
                    else if (fertilizeArr[0] == "1" && fertilizeArr[1] == "0")
                    {
                        if (cell.plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_TO_MATURE)
                        {
                            cell.plantInfo.isFertilized = false;
                        }
                        else
                        {
                            cell.plantInfo.isFertilized = true;
                            cell.plantInfo.iCareCount += 1;
                        }

                    }
                    else if (fertilizeArr[0] == "0" && fertilizeArr[1] == "0")
                    {
                        cell.plantInfo.isFertilized = false;

                    }
                    else 
                    {
                        cell.plantInfo.isFertilized = true;
                        cell.plantInfo.iCareCount += 1;
                    }
                }
                else
                {
                    cell.plantInfo.isFertilized = false;
                }

                // The pest pair follows the same rules as fertilizing. For example, "1_1" in both
                // pairs adds 4 to iCareCount in total.
                string[] insectsArr = farope_arr[2].Split('_');
                if (insectsArr.Length == 2)
                {

                    if (insectsArr[0] == "1" && insectsArr[1] == "1")//当前发芽时除虫1 成熟时是否除虫1
                    {
                        cell.plantInfo.isInsects = true;
                        cell.plantInfo.iCareCount+=2;
                    }
                    else if (insectsArr[0] == "1" && insectsArr[1] == "0")
                    {
                        if (cell.plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_TO_MATURE)
                        {
                            cell.plantInfo.isInsects = false;
                        }
                        else
                        {
                            cell.plantInfo.isInsects = true;
                            cell.plantInfo.iCareCount += 1;
                        }

                    }
                    else if (insectsArr[0] == "0" && insectsArr[1] == "0")
                    {
                        cell.plantInfo.isInsects = false;
                    }
                    else
                    {
                        cell.plantInfo.isInsects = true;
                        cell.plantInfo.iCareCount += 1;
                    }


                }
                else
                {
                    cell.plantInfo.isInsects = false;
                }


                break;
            default:
                cell.plantInfo.growStage = GrowStage.PLANT_GROW_STAGE_SEEDING;
                cell.plantInfo.isWatered = false;
                cell.plantInfo.isFertilized = false;
                cell.plantInfo.isInsects = false;
                break;
        }
        // Harvest state is read from "fissh" after the operation flags, independent of the stage
        // set above.
        cell.plantInfo.isHarvested = CommonUtils.GetVal<bool>(table, "fissh");
        //需要关心的状态
        // 浇水问题
        cell.plantInfo.isNeedWatered = (!cell.plantInfo.isWatered&&(cell.plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_SEEDING || cell.plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_HALF_MATURE)) ? true : false; 
        // 除虫问题
        cell.plantInfo.isNeedInsects = (!cell.plantInfo.isInsects&&cell.plantInfo.inInsectsDuration) ? true : false; 
        // 施肥问题
        cell.plantInfo.isNeedFertilize = (!cell.plantInfo.isFertilized && cell.plantInfo.inFertilizeDuration) ? true : false; 

        // Buy conditions are looked up by plot id in FarmManager.BuyConditions, so every plot id
        // the server sends needs an entry there.
        cell.buyCondtion = FarmManager.BuyConditions[cell.cellID];
        return cell;
    }
    #endregion
    
}
