/*
 * Applies the server's replies to marketplace requests to local state. DoSuccess and DoFail run
 * the base handling first. The "cmd" of the sent request then picks a handler: 1 fetches a list, 2
 * buys, 3 lists an object from the bag, 4 withdraws, 7 relists, and 5 and 6 do nothing. Handlers
 * turn reply hashtables into TradeData, BagItem and GameData through GetTradeData, GetBagItem and
 * GetGameData. They then update the numbered MarketMgr lists, the bag, the user's pets and money.
 * Most finish by starting a coroutine on Global.i that refreshes the market view after a 0.5 s
 * delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handles marketplace replies; the command sent ("cmd") picks the handler, and replies other than
/// buys and withdrawals are dropped when the market screen is closed.
/// </summary>
public class MarketAction:AbstractBaseAction{
	public MarketAction ()
	{
	}

    public override void DoSuccess(JSONObject json)
    {
        base.DoSuccess(json);
        ParseSuccMsg(json);
    }

    public override void DoFail(JSONObject json)
    {
        base.DoFail(json);
        ParseFailMsg(json);
    }

    private void ParseSuccMsg(JSONObject json) {

        // The command comes from the sent request, not the reply, so the handler always matches
        // the request this reply answers.
        var type = json.GetSend<string>("cmd");

        Debug.Log("发送数据: " + json.SendDataJosn);
        Debug.Log("收到数据: " + json.RecdDataJosn);

        // Handlers touch market UI state, so nothing is applied while MarketUI is closed, except
        // buys and withdrawals already done on the server.
        if (MarketUI.i == null && type != "2" && type != "4") { 
            Debug.Log("MarketUI场景还没打开/已关闭");
            return;
        }

        // Commands other than 1, 2, 3, 4 and 7 apply nothing but still reach the GC check below.
        switch (type) { 
            case "1":
                this.ParseGet(json);
                break;
            case "2":
                this.ParseBuy(json);
                break;
            case "3":
                this.ParseNormalAdd(json);
                break;
            case "4":
                this.ParseRemove(json);
                break;
            case "5":
                break;
            case "6":
                break;
            case "7":
                this.ParseContinueAdd(json);
                break;
        }
        // Lists touched by a reply applied after the screen closed are dropped, so the next
        // opening asks the server again.
        if (MarketUI.i == null) {
            MarketMgr.GC();
        }
    }

    private void ParseGet(JSONObject json) {
        Debug.Log("=================收到获取数据消息===================");

        // The list number comes from the request, so the fetched entries go into whichever list
        // was asked for, whatever their own market_type.
        var type = json.GetSend<int>("market_type");

        Debug.Log("市场类型 " + type);

        var dataList = json.GetRecd<Hashtable>("market_data");

        // An empty or absent result only shows a note; the delayed page refresh below still runs.
        if (dataList == null || dataList.Count == 0) { 
            Debug.Log("没有收到新的交易市场数据");
            var content = LocalLang.Market.NOMORE;
            NoticeUi.iNote(content);
        }
        else { 
            Debug.Log("收到 " + dataList.Count + " 条交易市场数据");

            var tmpList = new List<MarketListItemData>();

            Hashtable oneData = null;
            // Each entry's own market_type picks its parser: 1 reads an item from "bd", 2 reads a
            // pet from "dd", and any other value is skipped without a log.
            foreach (string k in dataList.Keys) { 
                oneData = CommonUtils.GetVal<Hashtable>(dataList, k);

                int type2 = CommonUtils.GetVal<int>(oneData, "market_type");
                var json2 = CommonUtils.GetVal<Hashtable>(oneData, "data_json");
                var tradeData = this.GetTradeData(oneData);

                if (type2 == 1) { //道具的json
                    var table = CommonUtils.GetVal<Hashtable>(json2, "bd");
                    var item = this.GetBagItem(table);
                    // GetBagItem returns null for an unknown item id, so such entries are dropped
                    // instead of listed.
                    if (item == null || ItemMgr.i.HasntData(item.sId)) { continue; }
                    var data = new MarketListItemData(item, tradeData);
                    tmpList.Add(data);
                }
                else if (type2 == 2) {//宠物的json
                    var table = CommonUtils.GetVal<Hashtable>(json2, "dd");
                    var game = this.GetGameData(table);
                    if (game.type > 11) {continue;}
                    var data = new MarketListItemData(game, tradeData);
                    tmpList.Add(data);
                }
            }

            // Hashtable enumeration order is unspecified, so entries are sorted with
            // MarketMgr.SortByUUID before being added, giving the list a stable order.
            tmpList.Sort(MarketMgr.SortByUUID);

            foreach (var listItemData in tmpList) { 
                MarketMgr.i.AddItemData(listItemData, type);
            }
        }

        Global.i.StartCoroutine(FreshCurrPage(type));

        // A refresh of list 3 also refreshes list 4, each in its own delayed coroutine.
        if (type == 3) {
            Global.i.StartCoroutine(FreshCurrPage(4));
        }

    }

    private void ParseBuy(JSONObject json) {

        Debug.Log("=================收到购买成功消息===================");

        NoticeUi.iNote(LocalLang.Market.SUCC_BUY);

        // "md" holds absolute balances, so both are overwritten rather than adjusted; a missing
        // table leaves the money unchanged and logs a warning.
        var moneyTable = json.GetRecd<Hashtable>("md");
        
        if (moneyTable == null) { 
            Debug.LogWarning("没有收到更新金钱数据");
        }
        else {
            DataFactory.MyUserData.rmbMoney = CommonUtils.GetVal<int>(moneyTable, "rmb");
            DataFactory.MyUserData.gameMoney = CommonUtils.GetVal<int>(moneyTable, "gm");
            MarketUI.iUpdMoney();
        }
        
        var dataTable = json.GetRecd<Hashtable>("market_data");

        if (dataTable == null) {
            Debug.LogWarning("没有收到交易数据");
        }
        else {
            var tradeData = GetTradeData(dataTable);

            var tradeTable = CommonUtils.GetVal<Hashtable>(dataTable, "data_json");

            if (tradeTable == null) {
                Debug.LogWarning("没有收到交易物品数据");
            }
            else if (tradeData.m_nType == 1) {

                Debug.Log("道具购买成功");

                // A bought item goes into the bag by its id and index, and its listing uuid is
                // removed from list 1, the list ParseAdd fills with items.
                var itemTable = CommonUtils.GetVal<Hashtable>(tradeTable, "bd");
                var bagItem = GetBagItem(itemTable);

                BagMgr.i.AddItem(bagItem.sId, bagItem.idx);
                MarketMgr.i.RemoveData(tradeData.m_nUUID, 1);
            }
            else if (tradeData.m_nType == 2) {

                Debug.Log("宠物购买成功");

                // A bought pet is initialised with the local user's ID and given its values, then
                // stored both on the user and in DataFactory under its key; ParseRemove uses the
                // same steps to restore a withdrawn pet.
                var gameTable = CommonUtils.GetVal<Hashtable>(tradeTable, "dd");
                var game = GetGameData(gameTable);

                game.Init(DataFactory.MyUserData.ID);
                UserDataAction.InitGameVal(game);
                DataFactory.MyUserData.AddGameData(game);
                DataFactory.SetData<GameData>(game.key, game);

                // The pet's dog is built only when the player is in the Room locale, using the
                // copy now held by the user.
                if (Global.i.loc == Locale.Room) {
                    var mygame = DataFactory.MyUserData.GetGameData(game.dogId);
                    if (mygame != null) {
                        DogMgr.i.BldDog(mygame);
                    }
                }

                MarketMgr.i.RemoveData(tradeData.m_nUUID, 2);
            }

            Global.i.StartCoroutine(FreshCurrPage(MarketMgr.i.m_nCurrType));
        }

    }
     
    /// <summary>
    /// Handles a listing made from the bag: after the note, ParseAdd runs with bInBag true, so the
    /// listed item or pet is taken out of the player's possessions.
    /// </summary>
    private void ParseNormalAdd(JSONObject json) {
        Debug.Log("=================收到普通上架成功消息===================");

        NoticeUi.iNote(LocalLang.Market.SUCC_ADD);

        this.ParseAdd(json, true);
    }

    /// <summary>
    /// Handles relisting: the listing's uuid, taken from the request, is removed from list 4 first.
    /// ParseAdd then runs with bInBag false, leaving the bag and pets untouched; the RemoveData
    /// result is only logged.
    /// </summary>
    private void ParseContinueAdd(JSONObject json) {
        Debug.Log("=================收到继续上架成功消息===================");

        NoticeUi.iNote(LocalLang.Market.SUCC_CONTINUE_ADD);

        var uuid = json.GetSend<int>("uuid");
        var bo = MarketMgr.i.RemoveData(uuid, 4);
        if (bo) {
            Debug.Log("//////从我的过期列表里删掉 " + uuid);
        }
        else { 
            Debug.Log("//////没能从我的过期列表里删掉 " + uuid);
        }
        this.ParseAdd(json, false);
    }

    /// <summary>
    /// Shared by both listing replies. It records the last listing time when the reply has one and
    /// updates money from "md". It then adds the new listing to list 3 and to list 1 for items or
    /// list 2 for pets. Only when bInBag is true is the object removed from the bag or the pet
    /// list. A null "market_data" or "data_json" skips the list updates but still reopens the MyAdd
    /// tab.
    /// </summary>
    private void ParseAdd(JSONObject json, bool bInBag) { 

        if (json.RecdHasKey("last_market_add_time")) {
            var strlastTime = json.GetRecd<string>("last_market_add_time");
            DataFactory.MyUserData.m_lastAddTime = CommonUtils.DateParse(strlastTime);

            Debug.Log("[lastAddTime] " + strlastTime);
        }

        // The listing fee is paid: "md" holds the player's money after it.
        if (json.RecdHasKey("md")) {
            var moneyTable = json.GetRecd<Hashtable>("md");
            DataFactory.MyUserData.rmbMoney = CommonUtils.GetVal<int>(moneyTable, "rmb");
            DataFactory.MyUserData.gameMoney = CommonUtils.GetVal<int>(moneyTable, "gm");
            MarketUI.iUpdMoney();
        }

        var dataTable = json.GetRecd<Hashtable>("market_data");

        if (dataTable == null) {
            Debug.LogWarning("没有收到交易数据");
        }
        else {
            var tradeData = GetTradeData(dataTable);

            var tradeTable = CommonUtils.GetVal<Hashtable>(dataTable, "data_json");

            if (tradeTable == null) {
                Debug.LogWarning("没有收到交易物品数据");
            }
            else if (tradeData.m_nType == 1) {

                Debug.Log("是道具");

                var itemTable = CommonUtils.GetVal<Hashtable>(tradeTable, "bd");
                var bagItem = GetBagItem(itemTable);

                if (bInBag) {
                    // Bag items are keyed by id and index, the same key GetBagItem builds, so the
                    // listed stack is found and deleted only if it is still in the bag.
                    var lastItem = BagMgr.i[bagItem.key];
                    if (lastItem != null) {
                        BagMgr.i.DelAddItem(lastItem);
                    }
                }

                var data = new MarketListItemData(bagItem, tradeData);
                // The same MarketListItemData instance goes into both lists.
                MarketMgr.i.AddItemData(data, 3, false);
                MarketMgr.i.AddItemData(data, 1, false);
            }
            else if (tradeData.m_nType == 2) {

                Debug.Log("是宠物");

                var gameTable = CommonUtils.GetVal<Hashtable>(tradeTable, "dd");
                var game = GetGameData(gameTable);

                if (bInBag) {
                    var bagIdx = json.GetSend<int>("di");
                    var mygame = DataFactory.GetMyGameData(game.dogId);
                    if (mygame != null) {
                        // The dog is collected before the pet is deleted, while
                        // MyUserData.GetGameData can still find the pet to supply its key.
                        DogMgr.i.GcDog(DataFactory.MyUserData.GetGameData(game.dogId).key);
                        DataFactory.MyUserData.DelGameData(mygame);
                    }
                }

                var data = new MarketListItemData(game, tradeData);
                MarketMgr.i.AddItemData(data, 3, false);
                MarketMgr.i.AddItemData(data, 2, false);
            }
        }

        // MarketAuctionUI.GC runs whether or not the listing data was usable; the MyAdd tab is
        // then reopened after the 0.5 s delay.
        MarketAuctionUI.GC();

        Global.i.StartCoroutine(FreshList(MarketType.MyAdd));
    }

    private void ParseRemove(JSONObject json) {
        Debug.Log("=================收到下架成功消息===================");

        NoticeUi.iNote(LocalLang.Market.SUCC_REMOVE);

        // The reply does not say which list holds the listing, so its uuid is removed from all
        // four. Because |= on bool does not short-circuit, every RemoveData call runs, and boo is
        // true if any list held the uuid.
        var uuid = json.GetSend<int>("uuid");
        bool boo = false;
        boo |= MarketMgr.i.RemoveData(uuid, 2);
        boo |= MarketMgr.i.RemoveData(uuid, 1);
        boo |= MarketMgr.i.RemoveData(uuid, 3);
        boo |= MarketMgr.i.RemoveData(uuid, 4);

        if (boo) {
            Debug.Log("//////从列表里删掉 " + uuid);
        }
        else {
            Debug.Log("//////没能删掉 " + uuid);
        }

        // A returned item arrives in "bd" and goes back to the bag, and the return skips the pet
        // branch. If the reply has neither "bd" nor "dd", no refresh is started.
        var bagTable = json.GetRecd<Hashtable>("bd");
        if (bagTable != null) { 
            Debug.Log("物品下架成功");
            var bi = this.GetBagItem(bagTable);
            BagMgr.i.AddItem(bi.sId, bi.idx);
            Global.i.StartCoroutine(FreshCurrPage(MarketMgr.i.m_nCurrType));
            return; 
        }

        var dogTable = json.GetRecd<Hashtable>("dd");
        if (dogTable != null) { 
            Debug.Log("宠物下架成功");
            var gameData = this.GetGameData(dogTable);
            gameData.Init(DataFactory.MyUserData.ID);
            UserDataAction.InitGameVal(gameData);
            DataFactory.MyUserData.AddGameData(gameData);
            DataFactory.SetData<GameData>(gameData.key, gameData);

            if (Global.i.loc == Locale.Room) {
                var mydog = DataFactory.MyUserData.GetGameData(gameData.dogId);
                if (mydog != null) {
                    DogMgr.i.BldDog(mydog);
                }
            }
            Global.i.StartCoroutine(FreshCurrPage(MarketMgr.i.m_nCurrType));
        }
    }

    /// <summary>
    /// 刷新列表
    /// </summary>
    /// <returns>The list.</returns>
    /// <param name="type">Type.</param>
    private static IEnumerator FreshList(MarketType type) {
        yield return new WaitForSeconds(0.5f);//与ui动画效果相匹配
        MarketMgr.i.OpenTab(type);
    }

    /// <summary>
    /// Waits for the UI animation, then refreshes only if MarketUI is still open, because the
    /// screen can close during the delay; FreshList makes no such check.
    /// </summary>
    private static IEnumerator FreshCurrPage(int type) {
        yield return new WaitForSeconds(0.5f);//与ui动画效果相匹配
        if (MarketUI.i == null) {
            yield break;
        }
        MarketMgr.i.FreshCurrPage(type);
    }

    /// <summary>
    /// 交易公共部分
    /// </summary>
    /// <returns>The trade data.</returns>
    /// <param name="table">Table.</param>
    private TradeData GetTradeData(Hashtable table) { 
        // Builds the fields every listing shares. The seller name and seller description are
        // Base64-decoded. The description is read from the nested data_json and left unset when
        // that table is absent. price_is_gold counts as gold only when it is exactly 1.
        var tradeData = new TradeData();

        tradeData.m_strSellerID = CommonUtils.GetVal<string>(table, "seller_id");
        var sellerNick = CommonUtils.GetVal<string>(table, "seller_name");
        tradeData.m_strSellerName = CommonUtils.Base64Decode(sellerNick);
        var data_json = CommonUtils.GetVal<Hashtable>(table, "data_json");
        if (data_json != null) {
            var sellerDes = CommonUtils.GetVal<string>(data_json, "seller_des");
            tradeData.m_strSellerDes = CommonUtils.Base64Decode(sellerDes);
        }
        tradeData.m_nPrice = CommonUtils.GetVal<int>(table, "price");
        tradeData.m_bGold = CommonUtils.GetVal<int>(table, "price_is_gold") == 1 ? true : false;
        // time_limit is an id into MarketMgr's fee data; an unknown id gives a limit time of 0
        // instead of failing.
        var limitId = CommonUtils.GetVal<int>(table, "time_limit");
        var feeData = MarketMgr.i.GetDataById(limitId);
        if (feeData == null) { 
            tradeData.m_nLimitTime = 0;
        }
        else { 
            tradeData.m_nLimitTime = feeData.m_nTime;
        }
        var timeStart = CommonUtils.GetVal<string>(table, "time_start");
        tradeData.m_addTime = CommonUtils.DateParse(timeStart);
        var timeEnd = CommonUtils.GetVal<string>(table, "time_end");
        tradeData.m_endTime = CommonUtils.DateParse(timeEnd);
        var mt = CommonUtils.GetVal<int>(table, "market_type");
        tradeData.m_nType = mt;
        tradeData.m_nUUID = CommonUtils.GetVal<int>(table, "uuid");

        return tradeData;
    }

    /// <summary>
    /// 道具
    /// </summary>
    /// <returns>The bag item.</returns>
    /// <param name="table">Table.</param>
    private BagItem GetBagItem(Hashtable table) {
        
        // The item id is checked first, and an unknown id returns null before any other field is
        // read; ParseGet checks for this null.
        var data = new BagItem();

        data.sId = CommonUtils.GetVal<string>(table, "i");
        if (ItemMgr.i.HasntData(data.sId)) { 
            Debug.Log("物品ID有误 " + data.sId);
            return null;
        }
        data.idx = CommonUtils.GetVal<string>(table, "idx");
        data.num = CommonUtils.GetVal<int>(table, "n");
        data.money = CommonUtils.GetVal<int>(table, "cm");
        data.ttlMoney = CommonUtils.GetVal<int>(table, "ttlm");

        // Remaining days are the end time minus LoginTime, rounded up: 2.25 days gives 3, exactly
        // 2.0 gives 2, and half a day gives 1.
        if (table.Contains("et")) {
            var endTime = CommonUtils.GetVal<DateTime>(table, "et");
            var loginTime = DataFactory.MyUserData.LoginTime;
            var xxx = endTime.Subtract(loginTime).TotalDays;
            data.day = Mathf.Ceil((float)xxx);
            Debug.Log("dddddddddddddddddddddddddddddddddddddddddd : " + data.day);
        }

        // The key has the form id_index, for example "501_3" for id "501" at index "3"; ParseAdd
        // looks the bag up by this key.
        data.key = data.sId + "_" + data.idx;

        Global.ImproveItem(data);
        // data.std is read only after Global.ImproveItem has run on the item, and items marked
        // isBar are also passed to BagMgr.UpdData.
        if (data.std.isBar) {
            BagMgr.i.UpdData(data);
        }
        data.Log();

        return data;
    }

    /// <summary>
    /// 宠物
    /// </summary>
    /// <returns>The game data.</returns>
    /// <param name="table">Table.</param>
    private GameData GetGameData(Hashtable table) { 
        var data = new GameData();

        data.UserId = CommonUtils.GetVal<string>(table, "ui");
        data.TypeStr = "BorderCollie";
        data.dogId = CommonUtils.GetVal<int>(table, "di");
        var name = CommonUtils.GetVal<string>(table, "name");
        data.Name = CommonUtils.Base64Decode(name);
        data.type = CommonUtils.GetVal<int>(table, "t");
        data.Level = CommonUtils.GetVal<int>(table, "lv");
        data.IsBoy = CommonUtils.GetVal<bool>(table, "s");
        data.dx = CommonUtils.GetVal<int>(table, "dx");
        var skin = CommonUtils.GetVal<Hashtable>(table, "skin");
        data.skin = JSONObject.ToString(skin);

        // Type is normalised: 0 is kept only for the local user's own pets and otherwise becomes
        // 1, and any type above 11 also becomes 1. For example, t=14 yields 1.
        if (data.type == 0 && data.UserId != DataFactory.MyUserId) {
            data.type = 1;
        }
        if (data.type > 11) {
            data.type = 1;
        }

        var xt1 = CommonUtils.GetVal<Hashtable>(table, "xt");
        var xt2 = JSONObject.ToString(xt1);
        data.hunxue = CommonUtils.GetVal<int>(table, "hx");
        // xt arrives as a table and is re-serialised; a non-empty string is parsed into ParseXT,
        // while an empty one sets xt to 100.
        if (!CommonUtils.IsEmpty(xt2)) {
            Debug.Log("11111111111111111111111111111111111111111111  " + xt2);
            Debug.Log("11111111111111111111111111111111111111111111  " + data.hunxue);
            data.ParseXT = JSONObject.Parse(xt2).RecdData;
        }
        else {
            data.xt = 100;
            Debug.Log("11111111111111111111111111111111111111111111 2222222222222 ");
            Debug.Log("11111111111111111111111111111111111111111111 2222222222222 " + data.hunxue);
		}

        data.DogExp = CommonUtils.GetVal<int>(table, "e");
        data.Hunger = CommonUtils.GetVal<int>(table, "hu");
        data.Clean = CommonUtils.GetVal<int>(table, "c");
        data.Joyful = CommonUtils.GetVal<int>(table, "j");
        data.Water = CommonUtils.GetVal<int>(table, "w");
        data.Health = CommonUtils.GetVal<int>(table, "h");
        data.careId = CommonUtils.GetVal<int>(table, "c_i");
        data.careNm = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(table, "c_n"));
        data.careTime = CommonUtils.GetVal<string>(table, "care_time");

        return data;
    }

    private void ParseFailMsg(JSONObject json){ 
        // ret_type codes 0_1 to 0_5 pick an extra message; any other code leaves it empty, so the
        // note is the failure prefix followed by a space. For example, cmd "2" with "0_3" shows
        // FAIL_BUY, a space, then ERROR_3.
        var errorCode = json.GetRecd<string>("ret_type");
        Debug.Log("收到错误码: " + errorCode);
        var failStr = string.Empty;

        switch (errorCode) { 
            case "0_1":
                failStr = LocalLang.Market.ERROR_1;
                break;
            case "0_2":
			    failStr = LocalLang.Market.ERROR_2;
			    break;
		    case "0_3":
			    failStr = LocalLang.Market.ERROR_3;
			    break;
		    case "0_4":
			    failStr = LocalLang.Market.ERROR_4;
			    break;
		    case "0_5":
			    failStr = LocalLang.Market.ERROR_5;
			    break;
	    }

        var cmd = json.GetSend<string>("cmd");
        // Only commands 1 to 4 show a note; failed replies to 5, 6 and 7 are logged above and
        // otherwise ignored.
        switch (cmd) {
            case "1":
                NoticeUi.iNote(LocalLang.Market.FAIL_GET + " " + failStr);
                break;
            case "2":
				NoticeUi.iNote(LocalLang.Market.FAIL_BUY + " " + failStr);
				break;
			case "3":
				NoticeUi.iNote(LocalLang.Market.FAIL_ADD + " " + failStr);
				break;
			case "4":
				NoticeUi.iNote(LocalLang.Market.FAIL_REMOVE + " " + failStr);
				break;
        }
    }

}
