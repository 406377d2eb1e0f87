/*
 * Applies the local effects of dog-related server replies, choosing by the "cmd" value that was
 * sent. Most cases read ids from the sent request and values from the reply, write them into
 * cached user or game data, and refresh any open screen. Storage cases hand the whole reply to
 * StorageMgr or FMainPageUI, and a failed storage fetch restores a layer. AddDogToRoomFromServer
 * records a dog from a reply table and builds it in the scene only when the player is in their own
 * room.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 领养
/// </summary>
public class DogAction : AbstractBaseAction
{
    #region 属性变量
    #endregion

    #region 方法
    /// <summary>
    /// 交互成功
    /// </summary>
    /// <param name="json">Resp data.</param>
    public override void DoSuccess(JSONObject json)
    {
        base.DoSuccess(json);
        string cmd = json.GetSend<string>("cmd");
        int dogId = 1;
        GameData gameData = null;

        switch (cmd)
        {
            // 喂食 清洁 饮料 减少主角狗生命值
            case  "9" :
            case  "10":
            case  "11":
                string userId = json.GetSend<string>("ui");
                dogId         = json.GetSend<int>("di");
                // Health is written only when the reply carries "h"; a reply without it leaves the
                // cached value unchanged.
                if (json.RecdHasKey("h")) {
                    UserData user = DataFactory.GetData<UserData>(userId);
                    user.GetGameData(dogId).Health = CommonUtils.ParseInt(json.GetRecd<string>("h"));
                }
                break;
            
            case "12":  // 强制睡觉或唤醒狗狗
                gameData = DataFactory.GetData<GameData>(json.GetSend<string>("dk"));
                Hashtable dd = json.GetRecd<Hashtable>("dd");  // 狗狗数据
                if (dd == null) {
                    return;
                }
                if (dd.ContainsKey("h")) {    // H:睡觉 唤醒功能的狗狗生命值
                    gameData.Health  = CommonUtils.ParseInt((string)dd["h"]);
                }
                
                // Water, hunger and cleanliness are copied only while the dog script reports it is
                // not busy. These three keys are read without the presence check that "h" gets.
                if (!DogMgr.i.iDogScript.IsBusing()) {
                    // 填补属性缺失
                    gameData.Water   = CommonUtils.ParseInt((string)dd["w"]);
                    gameData.Hunger  = CommonUtils.ParseInt((string)dd["hu"]);
                    gameData.Clean   = CommonUtils.ParseInt((string)dd["c"]);
                }
                break;
            
			case "13":  // 拜访 蛋变成狗
                Hashtable table = json.GetRecd<Hashtable>("dd");  // 狗狗数据
                if (table == null) {
                    return;
                }
                AddDogToRoomFromServer(table);
                break;
            
			case "15":  // 修改性别
                dogId       = json.GetSend<int>("di");
                gameData    = DataFactory.GetMyGameData(dogId);
                // The gender comes from the request, not the reply: "s" equal to "1" sets IsBoy to
                // true, and any other value sets it to false.
                gameData.IsBoy = json.GetSend<string>("s") == "1";
                if (InfoUi.IsAct) {
                    InfoUi.i.UpdateBar(gameData);
                }

                // A paid change's fee of 50 is taken locally, as the server takes it; the free
                // first change (sent with "free") costs nothing.
                if (!json.SendHasKey("free")) DataFactory.MyUserData.SubRMBMoney(50);  // 修改性别扣钱
                break;
            
			case "17":  // 得到验证码
                dogId    = json.GetSend<int>("di");
                gameData = DataFactory.GetMyGameData(dogId);
                // The reply field "sc" is Base64 decoded before it is stored and shown on the main
                // screen.
                gameData.sendCode = CommonUtils.Base64Decode(json.GetRecd<string>("sc"));
                // 更新主界面
                BabyUI.FreshTxtSendCode(gameData);
                break;

			case "18":  // 狗狗使用道具-服务端已作扣除处理
				BagItem bagItem = json.GetSend<BagItem>("use_item");
                // Only the cache entry for this bag item is removed here; no local bag count is
                // changed.
                CacheMng.i.DelVal("bd", bagItem.key);  // 背包缓存清理
                break;
            
            case  "19":  // 获取狗狗仓库数据
                StorageMgr.i.ParseAllDog(json);
                // After parsing, each stored dog's store value is indexed by dogId in dogStoreDic,
                // and a repeated id keeps the last value seen.
                foreach (KeyValuePair<int, List<GameData>> kv in StorageMgr.i.storageDic) {
                    foreach (GameData d in kv.Value) {
                        StorageMgr.i.dogStoreDic[d.dogId] = d.store;
                    }
                }
                break;
            case  "20":  // 存入狗狗
                int store = json.GetSend<int>("store");
                // The sent "store" value picks the parser: 100 goes to StorageMgr and 200 goes to
                // FMainPageUI. Any other value is ignored.
                if (store == 100) {
                    StorageMgr.i.ParseGetStore(json);
                } else if (store == 200) {
                    FMainPageUI.i.ParseGetStore(json);
                }
                break;
        }

    }

    /// <summary>
    /// 交互失败
    /// </summary>
    /// <param name="json">Resp data.</param>
    public override void DoFail(JSONObject json)
    {
        base.DoFail(json);
        string cmd = json.GetSend<string>("cmd");
        switch (cmd)
        {
            case "19":
                StorageMgr.i.SetOriginalLayer();
                break;
        }
    }

    /// <summary>
    /// 添加服务端返回的狗狗，在自己房间中时生成狗狗
    /// </summary>
    public static void AddDogToRoomFromServer(Hashtable table)
    {
        // The dog is recorded for the local user first, so GetGameData can find it by the "di"
        // value from the same table. Outside the room, only the data is kept.
        UserDataAction.AddDogData(DataFactory.MyUserData, table);
        if (Global.i.loc == Locale.Room)
        {
            // 当前是在自己房间中
            GameData cData = DataFactory.MyUserData.GetGameData(CommonUtils.ParseInt((string)table["di"]));
            if (cData != null) {
                DogMgr.i.BldDog(cData);
            }
        }

    }
    #endregion
}
