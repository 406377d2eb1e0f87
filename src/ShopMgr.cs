/*
 * Builds and holds the shop catalogue and carries out purchases. Assigning an XML string to the
 * xml setter turns each node into a ShopItem, which is filtered, priced in one currency, given a
 * sub-tab index by ParseSub and filed by SetData into per-type, per-sub-tab lookups. ShopMgr.i
 * creates the single instance on first use and runs Init, which allocates the arrays SetData
 * writes into. BuyItem sends a purchase down one of three routes: a QQ payment message, a native
 * store purchase or a server request. The server reply comes back through DoSuccess, which deducts
 * currency, applies item-specific results and adds the item to the bag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using i18n = LocalLang;

public class ShopMgr : AbstractBaseAction {
    /// <summary>
    /// Set by BuyItem to the id of the last cash item sent through the QQ payment message.
    /// </summary>
    public static string getitemid = string.Empty;

    /// <summary>
    /// Top-level shop types, used as the first index of itemsss and _itemsss; Init allocates six
    /// slots, FEED through BONE. GIFT has the same value as HOUSE, so both pick the same slot.
    /// </summary>
    public const int FEED = 0;
    public const int DRESS = 1;
    public const int PAINT = 2;
    public const int YARD = 3;
    public const int HOUSE = 4;
    public const int BONE = 5;
    public const int GIFT = 4;
    public const int PROP = 6;

    public const int YARD_ZHALAN = 0;
    public const int YARD_GAMES = 1;
    public const int YARD_TREE = 2;
    /// <summary>
    /// ParseSub adds this to every computed subIdx, which leaves sub slots 0 and 1 free for
    /// SetData: slot 0 holds promotion items and slot 1 holds a second copy of itemType 1 items. A
    /// colour-leaf item gets 2 before the add and so lands in slot 4.
    /// </summary>
    public const int ADD_SUB_INDEX = 2;
    /// <summary>
    /// Indexed by VIP level in UpdVipLv: level 0 gives 1 (full price) and level 3 gives 0.85. There
    /// are seven entries, for levels 0 to 6.
    /// </summary>
    private static float[] saleOffs = {1, 0.95f,0.9f,0.85f,0.8f,0.7f,0.6f };

    /// <summary>
    /// Sizes of the inner sub-tab arrays that Init allocates for each type; a subIdx must stay
    /// below the count for its type.
    /// </summary>
    private static int FEED_CNT = 10;
    private static int DRESS_CNT = 9;
    private static int PAINT_CNT = 16;
    private static int YARD_CNT = 6;
    private static int HOUSE_CNT = 3;
    private static int BONE_CNT = 5;

    private static ShopMgr _i;
    public static ShopMgr i {
        // Init runs right after construction, so the collections exist before any catalogue XML is
        // assigned.
        get { if (_i == null) { 	_i = new ShopMgr(); ;_i.Init(); }
            return _i; }
    }
    public static void LogoutGC()
    {
        // The next access to i builds a new, empty manager, and the catalogue must then be loaded
        // again through xml.
        _i = null;                  
    }

    /// <summary>
    /// Maps id to item for each type and regular sub-tab. Promotion items and the slot-1 copies
    /// exist only in the parallel lists of _itemsss, which keep insertion order.
    /// </summary>
    private Dictionary<string, ShopItem>[][] itemsss;
    private List<ShopItem>[][] _itemsss;
    /// <summary>
    /// Every on-sale item that reached SetData, keyed by sId; items whose is_sale is not "1" go to
    /// unSales instead.
    /// </summary>
    private Dictionary<string, ShopItem> allItems;
    private Dictionary<string, ShopItem> unSales;
    private Dictionary<int, List<ShopItem>> promotionDict = new Dictionary<int, List<ShopItem>>();

    /// <summary>
    /// Discount multiplier chosen from saleOffs by UpdVipLv; it stays 1 until that method is
    /// called.
    /// </summary>
    public float saleOff = 1;
    /// <summary>
    /// Returns the stored list itself, so callers see items added later.
    /// </summary>
    public List<ShopItem> this[int type, int sub] {
        get { return _itemsss[type][sub]; }
    }
    /// <summary>
    /// Uses the Dictionary indexer directly, so an id that is missing throws KeyNotFoundException
    /// rather than returning null.
    /// </summary>
    private ShopItem this[int type, int sub, string id] {
        get { return itemsss[type][sub][id]; }
    }
    /// <summary>
    /// Finds only on-sale items and gives null for an unknown id; GetAnyData also searches unsold
    /// items.
    /// </summary>
    public ShopItem this[string id] {
        get { return allItems.ContainsKey(id) ? allItems[id] : null; }
    }

    private ShopMgr() { }

    /// <summary>
    /// Every child node of the parsed root becomes one ShopItem. A second assignment adds to the
    /// existing collections: an id seen again overwrites its dictionary entries, but List.Add
    /// appends it to the lists again.
    /// </summary>
    public string xml {
        set {
            XmlNodeList root = ((XmlNode)XMLFactory.ParseXML(value)).ChildNodes;
            foreach (XmlNode node in root) {
                ShopItem shopItem = new ShopItem();
                // Attributes not named in the switch are ignored, and a missing attribute leaves
                // its field at its default.
                foreach (XmlAttribute attr in node.Attributes) {
                    string val = attr.Value;
                    switch (attr.Name) {
                        case "item_id": shopItem.sId = val; break;
                        case "price":
                            shopItem.sPrice = val;
                            // int.Parse throws FormatException on non-numeric text, which ends the
                            // loop and leaves the remaining nodes unparsed.
                            shopItem.nPrice = int.Parse(val);
                            break;
                        // Only the exact text "1" counts as true; any other value, such as "true",
                        // gives false.
                        case "is_cash": shopItem.isCash = val == "1"; break;
                        case "is_sale": shopItem.isSale = val == "1"; break;
                        case "buy_type": shopItem.m_nBuyType = (BUY_TYPE)CommonUtils.ParseInt(val); break;
                        case "item_type": shopItem.itemType = CommonUtils.ParseInt(val); break;
                        case "promotion": shopItem.promotion = CommonUtils.ParseInt(val); break;
                    }
                }
                #region 如果包雪没有此物品则直接跳过
                // Items dropped by these three checks are stored nowhere, so neither this[id] nor
                // GetAnyData can find them later.
                if (ItemMgr.i.HasntData(shopItem.sId)) { 
                       continue; 
                }
                #endregion
                #region 如果是IOS 版的  google 包里面有item 直接过滤掉
                if (Native.i.IgnoreItem(shopItem.sId)) {
                    continue;
                }
                #endregion
                #region 如果是IOS 版的  google 包里面有item.xml Online的Item 直接过滤掉
                if (Native.i.IgnoreOnlineItem(shopItem.sId)) {
                    continue;
                }
                #endregion

                // Unsold items are stored before pricing and ParseSub, so they have no currency
                // field or shifted subIdx set here.
                if (!shopItem.isSale) { SetUnSale(shopItem); continue; }
                Global.ImproveItem(shopItem);
                // nPrice goes into exactly one currency field, and colour-leaf takes priority over
                // is_cash. For example, buy_type 1, is_cash 1 and price 50 give nColorLeaf 50 and
                // leave rmb unset.
                if (shopItem.m_nBuyType == BUY_TYPE.COLOR_LEAF_BUY) {
                    shopItem.nColorLeaf = shopItem.nPrice;
                } else if (shopItem.isCash) {
                    shopItem.rmb = shopItem.nPrice;
                } else {
                    shopItem.money = shopItem.nPrice;
                }
                // When ParseBone returns true the bone item is dropped from the catalogue; when it
                // returns false, filing continues as usual.
                if (PayAction.IsBone(shopItem)) { if (ParseBone(shopItem)) continue; }
                ParseSub(shopItem);
                SetData(shopItem);
            }
        }
    }
    /// <summary>
    /// Returns true to exclude the bone item for the current platform. The editor never excludes;
    /// each listed platform group asks SwithPlat about the bone's platform; any platform not listed
    /// always excludes.
    /// </summary>
    private bool ParseBone(ShopItem item) {
        // Runs before the platform check, so sPrice takes the product price text from std even for
        // items that are then excluded, while nPrice keeps the XML value.
        item.sPrice = item.std.prodPrice;
        int plat = Global.BoneId2Plat(item.nId);
        switch (Native.i.myPlat) {
            case MyPlat.EDITOR:
                break;
            case MyPlat.IOS_CN:
            case MyPlat.IOS_TW:
            case MyPlat.IOS_JP:
            case MyPlat.PLG_IOS_DE:
            case MyPlat.PLG_IOS_EN:
            case MyPlat.PLG_IOS_ES:
                if (SwithPlat.IsLoadIosBone(plat)) return true;
                break;
            case MyPlat.ANDROID:
            case MyPlat.ANDROID_RR:
            case MyPlat.ANDROID_91:
            case MyPlat.ANDROID_KR:
            case MyPlat.ANDROID_US:
            case MyPlat.ANDROID_360:
            case MyPlat.ANDROID_MINU:
            case MyPlat.ANDROID_HUAWEI:
            case MyPlat.PLG_ANDR_DE:
            case MyPlat.PLG_ANDR_EN:
            case MyPlat.PLG_ANDR_ES:
                if (SwithPlat.IsLoadAndrBone(plat)) return true;
                break;
            case MyPlat.WEB_RR:
                if (SwithPlat.IsLoadWebBones(plat, Plat.WEB_RR)) return true;
                break;
            case MyPlat.WEB_QQ:
                if (SwithPlat.IsLoadWebBones(plat, Plat.WEB_QQ)) return true;
                break;
            case MyPlat.WEB_SINA:
                if (SwithPlat.IsLoadWebBones(plat, Plat.WEB_SINA)) return true;
                break;
            case MyPlat.PLG_WEB_DE:
                if (SwithPlat.IsLoadWebBones(plat, Plat.WEB_365)) return true;
                break;
            case MyPlat.WEB:
                // Both conditions must hold, and the bone check runs only when ISWebFaceBook
                // returns true.
                if (SwithPlat.ISWebFaceBook() && SwithPlat.IsLoadWebBones(plat, Plat.WEB)) return true;
                break;
            default:
                return true;
        }
        return false;
    }
    /// <summary>
    /// Maps several sub codes onto the tab index of another code through Global.ItemSub2Idx, so
    /// that they share one tab; codes not listed keep their existing subIdx. For example, if
    /// ItemSub2Idx(0x10200000) returned 3, an item with sub 0x10700000 would end at 3 + 2 = 5.
    /// </summary>
    private void ParseSub(ShopItem item) {
        if (item.m_nBuyType == BUY_TYPE.COLOR_LEAF_BUY) {
            item.subIdx = ADD_SUB_INDEX;
        }
        else if (item.sub == 0x10700000) {
            item.subIdx = Global.ItemSub2Idx(0x10200000);
        }
        else if (item.sub == 0x10800000) {
            item.subIdx = Global.ItemSub2Idx(0x10600000);
        }
        else if (item.sub == 0x10A00000) {
            item.subIdx = Global.ItemSub2Idx(0x10600000);
        }
        else if (item.sub == 0x10900000 || item.sub == 0x10B00000) {
            item.subIdx = Global.ItemSub2Idx(0x10100000);
        }
        else if (item.sub == 0x10D00000 || item.sub == 0x10C00000) {
            item.subIdx = Global.ItemSub2Idx(0x10300000);
        }
        else if (item.sub == 0x40C00000) {
            item.subIdx = Global.ItemSub2Idx(0x40A00000);
        }
        else if (item.sub == 0x40D00000) {
            item.subIdx = Global.ItemSub2Idx(0x40B00000);
        }
        else if (item.sub == 0x40E00000 || item.sub == 0x41300000) {
            item.subIdx = Global.ItemSub2Idx(0x40C00000);
        }
        else if (item.sub >= 0x61000000 && item.sub <= 0x61F00000) {
            item.subIdx = Global.ItemSub2Idx(0x60100000);
        }
        else if (item.sub >= 0x62000000
            && item.sub <= 0x62F00000) {
            item.subIdx = Global.ItemSub2Idx(0x60100000);
        }
        else if (item.sub == 0x6F100000) {
            item.subIdx = Global.ItemSub2Idx(0x60100000);
        }
        else if (item.sub == 0x30200000 || item.sub == 0x30600000) {
            item.subIdx = Global.ItemSub2Idx(0x30100000);
        }
        else if (item.sub == 0x30300000 || item.sub == 0x30400000 || item.sub == 0x30500000) {
            // These three codes keep their own index shifted down by one, not the index of another
            // code.
            item.subIdx = Global.ItemSub2Idx(item.sub) - 1;
        }
        else if (item.sub == 0x20100000 || item.sub == 0x20200000) {
            item.subIdx = Global.ItemSub2Idx(0x30500000);
        }
        else if (item.sub == 0x41000000 || item.sub == 0x40F00000 || item.sub == 0x40C40000) {
            item.subIdx = Global.ItemSub2Idx(0x40100000);
        }
        else if (item.sub == 0x4F000000) {
            // Uses the same index that GetFarmSubIdx returns to other callers.
            item.subIdx = GetFarmSubIdx();
        }
        else if (item.sub == 0x41200000) {
            item.subIdx = Global.ItemSub2Idx(0x40200000);
        }
        else if (item.sub == 0x60200000) {
            // Only the QQ bones move to the 0x60100000 tab. Other 0x60200000 items
            // keep whatever subIdx they already had before the shift.
            if (Global.BoneId2Plat(item.nId) == Plat.WEB_QQ) {
                item.subIdx = Global.ItemSub2Idx(0x60100000);
            }
        }
        else if (item.sub == 0x20B00000) {
            item.subIdx = Global.ItemSub2Idx(0x20500000);
        }
        // Runs for every item, including those with no matching branch. Calling ParseSub twice on
        // one item would therefore shift it twice.
        item.subIdx += ADD_SUB_INDEX;
    }

    public static int GetFarmSubIdx() {
        return Global.ItemSub2Idx(0x40400000);
    }

    /// <summary>
    /// Builds the six outer slots, each sized by its *_CNT. SetData indexes the inner slots
    /// directly, so Tool.InitArrss must fill them before the first item arrives.
    /// </summary>
    private void Init() {
        unSales = new Dictionary<string, ShopItem>();
        allItems = new Dictionary<string, ShopItem>();
        itemsss = new Dictionary<string, ShopItem>[6][];
        _itemsss = new List<ShopItem>[6][];
        itemsss[FEED] = new Dictionary<string, ShopItem>[FEED_CNT];
        itemsss[DRESS] = new Dictionary<string, ShopItem>[DRESS_CNT];
        itemsss[PAINT] = new Dictionary<string, ShopItem>[PAINT_CNT];
        itemsss[YARD] = new Dictionary<string, ShopItem>[YARD_CNT];
        itemsss[HOUSE] = new Dictionary<string, ShopItem>[HOUSE_CNT];
        itemsss[BONE] = new Dictionary<string, ShopItem>[BONE_CNT];
        _itemsss[FEED] = new List<ShopItem>[FEED_CNT];
        _itemsss[DRESS] = new List<ShopItem>[DRESS_CNT];
        _itemsss[PAINT] = new List<ShopItem>[PAINT_CNT];
        _itemsss[YARD] = new List<ShopItem>[YARD_CNT];
        _itemsss[HOUSE] = new List<ShopItem>[HOUSE_CNT];
        _itemsss[BONE] = new List<ShopItem>[BONE_CNT];
        Tool.InitArrss<Dictionary<string, ShopItem>>(itemsss);
        Tool.InitArrss<List<ShopItem>>(_itemsss);
    }

    /// <summary>
    /// Searches on-sale items first, then unsold ones, and returns null if the id is in neither.
    /// </summary>
    public ShopItem GetAnyData(string id) {
        return this[id] ?? GetUnSale(id);
    }
    private ShopItem GetUnSale(string id) {
        return unSales.ContainsKey(id) ? unSales[id] : null;
    }

    /// <summary>
    /// Every item goes into allItems. A promotion item then goes only into list slot 0 and skips
    /// both the dictionary and its own sub list. An itemType 1 item is listed twice: for example,
    /// with subIdx 5 it appears in lists 5 and 1.
    /// </summary>
    private void SetData(ShopItem item) {
        allItems[item.sId] = item;
        if (item.promotion == 1) {
            _itemsss[item.sTypeIdx][0].Add(item);
            return;
        }
        itemsss[item.sTypeIdx][item.subIdx][item.sId] = item;
        _itemsss[item.sTypeIdx][item.subIdx].Add(item);
        if (item.itemType == 1)
            _itemsss[item.sTypeIdx][1].Add(item);        
    }

    private void SetUnSale(ShopItem item) {
        unSales[item.sId] = item;
    }

    private void SetPromotion(ShopItem item) {
        if (!promotionDict.ContainsKey(item.sTypeIdx)) {
            promotionDict[item.sTypeIdx] = new List<ShopItem>();
        }
        promotionDict[item.sTypeIdx].Add(item);
    }
    #region 买东西
    /// <summary>
    /// param must be a string id. The QQ branch sends the payment message and returns with no
    /// balance check and no server buy request.
    /// </summary>
    public void BuyItem(object param) {
        string id = param as string;
        ShopItem item = this[id];
        if (Native.i.myPlat == MyPlat.WEB_QQ && item.isCash && Global.BoneId2Plat(item.nId) == Plat.WEB_QQ) {
            getitemid = item.sId;
            GameUtils.SendMsg(
               "qq",  					// ac, 固定是 qq
               "2",  						// cmd, 固定是  2
               "goodsmeta", item.std.name + "*" + item.std.des,
               "payitem", item.sId + "*" + item.rmb + "*1",
               "itemid", item.sId, // 道具ID
               "openid", QQPlatform.GetInstance().openid,
               "openkey", QQPlatform.GetInstance().openkey,
               "pf", QQPlatform.GetInstance().pf,
               "pfkey", QQPlatform.GetInstance().pfkey
             );
             return;

        }
        // Items that PayAction treats as pay items go to the native store with the callback name
        // "BuyReceiveMsg". On Amazon, a false canBuy shows alert 10267 instead.
        if (PayAction.IsPayItem(item)) {
            if (SwithPlat.IsAmazon() && !SwithPlat.canBuy) {
                MsgConfirmUI.i.Alert("10267");
                return;
            }
            Native.i.BuyItem("BuyReceiveMsg", item); return;
        }
        // Both prices are sale prices. && binds tighter than ||, so the purchase stops when either
        // positive price exceeds its balance. For example, a sale money price of 90 with gameMoney
        // 80 returns without a request.
        int saleMoney = GameUtils.GetSalePrice(item, item.rmb);
        int saleGMoney = GameUtils.GetSalePrice(item, item.money);
        if (saleGMoney > 0 && DataFactory.MyUserData.gameMoney < saleGMoney
            || saleMoney > 0 && DataFactory.MyUserData.allRMB < saleMoney) { return; }
        // This sub code goes through ReqBuyPet, whose cmd "4" DoSuccess routes back to DoBuyPet.
        if (item.sub == 0x60300000) { ReqBuyPet(item); }
        else {
            ReqBuy(item);
        }
        // During the guide, task 19 runs here at request time; outside the guide, DoBuy runs it
        // after the reply.
        if(TaskManager.IsOnGuide)
            TaskManager.TaskExecute(19, item.sId);
    }

    public void UpdVipLv() {
        // Sets saleOff from the player's VIP level, then has ShopUi refresh.
        saleOff = saleOffs[DataFactory.MyUserData.vipLvl];
        ShopUi.iUpdVipLv();
    }
    public void retriveItem()
    {
        PayAction.PayOK(null);
    }

    #region 请求
    /// <summary>
    /// Sends module "s", cmd "1" and the item id with the money fields from MoneyManager. The
    /// ShopItem is attached with JustAdd so that DoBuy can read it back through GetSend.
    /// </summary>
    private void ReqBuy(ShopItem item) {
        JSONObject json = new JSONObject();
        json.Add("m", "s");
        json.Add("cmd", "1");        
        json.Add("i", item.sId);
        MoneyManager.AddMoneyInMsg(json);
        json.JustAdd("ShopItem", item);
        GameUtils.SendMsg(json);
    }

    /// <summary>
    /// The same request as ReqBuy but with cmd "4", which DoSuccess routes to DoBuyPet.
    /// </summary>
    private void ReqBuyPet(ShopItem item) {
        JSONObject json = new JSONObject();
        json.Add("m", "s");
        json.Add("cmd", "4");
        json.Add("i", item.sId);
        MoneyManager.AddMoneyInMsg(json);
        json.JustAdd("ShopItem", item);
        GameUtils.SendMsg(json);
    }

    #region 返回
    /// <summary>
    /// The command is read from the sent data, not from the reply. "4" goes to DoBuyPet, and every
    /// other command, on any platform, goes to DoBuy.
    /// </summary>
    public override void DoSuccess(JSONObject jo) {
        string cmd = jo.GetSend<string>("cmd");
        switch (cmd) {
            case "4": DoBuyPet(jo); break;
            default:
                if (Native.i.myPlat == MyPlat.WEB_QQ) {
                    DoBuy(jo);
                }else{
                    DoBuy(jo);
                }
                break;
        }
    }

    /// <summary>
    /// Deducts currency locally from the item that was sent, applies item-specific results, adds
    /// the item to the bag, runs tasks and achievements, and finally takes balances from the
    /// reply's "md" when present.
    /// </summary>
    private void DoBuy(JSONObject jo) {
        ShopItem shopItem = null;
        if (jo.SendHasKey("ShopItem")) {
            shopItem = jo.GetSend<ShopItem>("ShopItem");
            Debug.Log("[ShopMgr.DoBuy] " + shopItem.sId);
            NoticeUi.iNote(i18n.Market.SUCC_BUY);
        }
        else {
            Debug.Log("[ShopMgr.DoBuy] no item.");
        }
        // Same currency order as the xml setter: colour-leaf first, then cash, then game money. On
        // WEB_QQ no local rmb deduction is made.
        if (shopItem != null && shopItem.m_nBuyType == BUY_TYPE.COLOR_LEAF_BUY) {
            int price = GameUtils.GetSalePrice(shopItem, shopItem.nColorLeaf);
            DataFactory.MyUserData.SubColorLeaf(price);
        } else if (shopItem != null && shopItem.isCash) {
            if (Native.i.myPlat != MyPlat.WEB_QQ) {
                int price = GameUtils.GetSalePrice(shopItem, shopItem.rmb);
                DataFactory.MyUserData.SubRMBMoney(price);
            }           
        } else if (shopItem != null) {
            int price = GameUtils.GetSalePrice(shopItem, shopItem.money);
            DataFactory.MyUserData.SubGameMoney(price);
        }
       
        // Only the first matching branch runs. The house, bone-to-money and special-id branches
        // update user data without adding to the bag.
        if (shopItem != null && shopItem.type == 0x70000000) {
            ParkMgr.i.UpdMyRoom(shopItem.std.houseId);
            DataFactory.MyUserData.roomType = shopItem.std.houseId;
        }
        else if (shopItem != null && PayAction.IsBoneToMoney((shopItem))) {
            // The reply's balances overwrite the local deduction made just above.
            DataFactory.MyUserData.rmbMoney = jo.GetRecd<int>("rmb");
            DataFactory.MyUserData.gameMoney = jo.GetRecd<int>("gm");
        }
        else if (shopItem != null && shopItem.sId == "60201001") {
            ArrayList arDogCard = jo.GetRecd<ArrayList>("dcd");
            UserDataAction.ParseDogCardData(DataFactory.MyUserData, arDogCard);
            MsgConfirmUI.i.Alert("10181", DataFactory.MyUserData.liveDogCnt.ToString());
        }
        else if (shopItem != null && shopItem.sId == "60204001") {
            Hashtable update = jo.GetRecd<Hashtable>("upda");
            DataFactory.MyUserData.storage_maxdogs = CommonUtils.GetVal<int>(update, "store_lvl");
            MsgConfirmUI.i.Alert("10273", DataFactory.MyUserData.storage_maxdogs.ToString());
        }
        else if (shopItem != null && shopItem.sId == "60202001") {
            Hashtable chReuslt = jo.GetRecd<Hashtable>("upda");
            DataFactory.MyUserData.cardFrdExpire = CommonUtils.GetVal<string>(chReuslt, "cfe");
            DataFactory.MyUserData.preChkExp = 0;
            MsgConfirmUI.i.Alert("10185");
            UserUi.i.FreshRobotVisible();
        }
        else if (shopItem != null && (shopItem.sId == "60203001" || shopItem.sId == "60203002"
            || shopItem.sId == "60203003")) {
            Hashtable chReuslt = jo.GetRecd<Hashtable>("upda");
            DataFactory.MyUserData.cardExpExpire = CommonUtils.GetVal<string>(chReuslt, "cexpe");
            DataFactory.MyUserData.cardExpType = CommonUtils.GetVal<int>(chReuslt, "cexpt");
            DataFactory.MyUserData.cardExpLft = CommonUtils.GetVal<int>(chReuslt, "cexpl");
            UserUi.i.FreshCardExpExpire();
        }
        else if (shopItem != null && shopItem.sId == "60202002") {
            Hashtable chReuslt = jo.GetRecd<Hashtable>("upda");
            if (chReuslt != null) {
                UserDataAction.ParseUserPropData(DataFactory.MyUserData, chReuslt);
            }
            UserUi.i.FreshCareRobot();
        } 
        else if (Native.i.myPlat != MyPlat.WEB_QQ) {  // 传统平台
            string idx = jo.GetRecd<string>("idx");
            BagMgr.i.AddItem(shopItem.sId, idx);
            if (shopItem.sub == 0x4F000000) { NShopUI.i.FreshUI(); }
        }
        else if (jo.RecdHasKey("bd")) { //腾讯平台
            ArrayList ar = jo.GetRecd<ArrayList>("bd");
            foreach (Hashtable table in ar) {
                string idx = CommonUtils.GetVal<string>(table, "idx");
                string sId = CommonUtils.GetVal<string>(table, "i");
                BagMgr.i.AddItem(sId, idx);
                shopItem = ShopMgr.i[sId];
                if (shopItem.sub == 0x4F000000) { NShopUI.i.FreshUI(); }

                TaskManager.TaskExecute(19, sId);
            }

        }
        else {
            // A WEB_QQ reply without "bd" falls back to the single "idx" form.
            string idx = jo.GetRecd<string>("idx");
            BagMgr.i.AddItem(shopItem.sId, idx);
            if (shopItem.sub == 0x4F000000) { NShopUI.i.FreshUI(); }
        }
        if (!TaskManager.IsOnGuide && shopItem != null) {
            TaskManager.TaskExecute(19, shopItem.sId);
        }
        // Runs after every buy reply, even when no ShopItem was sent.
        TaskManager.TaskExecute(10, 1); //买东西之后，检测过引导，免得再开背包触发引导

        AchieveData data = DataFactory.GetData<AchieveData>(DataFactory.MyUserId);
        // Counts only purchases whose type matches one of these two values; other types change no
        // counter.
        if (null != shopItem && shopItem.type == 0x10000000) {
            data.BuyClothes++;
        }
        else if (null != shopItem && shopItem.type == 0x40000000) {
            data.BuyPaint++;
        }
        // Balances sent by the server take precedence over every local deduction made above.
        if (jo.RecdHasKey("md")) {
            Hashtable table = jo.GetRecd<Hashtable>("md");
            DataFactory.MyUserData.rmbMoney = CommonUtils.GetVal<int>(table, "rmb");
            DataFactory.MyUserData.gameMoney = CommonUtils.GetVal<int>(table, "gm");
        }
    }
    #endregion
    /// <summary>
    /// Builds the new dog from "dd", registers it with the user and with DataFactory under its key,
    /// and draws it only when the player is in the room. Unlike DoBuy, it changes no balances.
    /// </summary>
    private void DoBuyPet(JSONObject jo) {
        ShopItem shopItem = null;
        if (jo.SendHasKey("ShopItem")) {
            shopItem = jo.GetSend<ShopItem>("ShopItem");
            Debug.Log("[ShopMgr.DoBuy] " + shopItem.sId);
            NoticeUi.iNote(i18n.Market.SUCC_BUY);
        }
        else {
            Debug.Log("[ShopMgr.DoBuy] no item.");
        }
        Debug.LogError("Recd:" + jo.RecdDataJosn);
        if (jo.RecdHasKey("dd")) {
            Hashtable dogData = jo.GetRecd<Hashtable>("dd");
            GameData gameData = GetGameData(dogData);
            gameData.Init(DataFactory.MyUserData.ID);
            DataFactory.MyUserData.AddGameData(gameData);
            DataFactory.SetData(gameData.key, gameData);
            if (Global.i.loc == Locale.Room) {
                GameData g = DataFactory.MyUserData.GetGameData(gameData.dogId);
                if (g != null) DogMgr.i.BldDog(g);
            }
        }
    }

    /// <summary>
    /// Builds a GameData from a reply table. TypeStr is always "BorderCollie", and the name fields
    /// are Base64-decoded.
    /// </summary>
    public static GameData GetGameData(Hashtable table) {
        GameData gameData = new GameData();
        gameData.UserId = CommonUtils.GetVal<string>(table, "ui");
        gameData.TypeStr = "BorderCollie";
        gameData.dogId = CommonUtils.GetVal<int>(table, "di");
        string strName = CommonUtils.GetVal<string>(table, "name");
        gameData.Name = CommonUtils.Base64Decode(strName);
        gameData.type = CommonUtils.GetVal<int>(table, "t");
        gameData.Level = CommonUtils.GetVal<int>(table, "lv");
        gameData.IsBoy = CommonUtils.GetVal<bool>(table, "s");
        gameData.dx = CommonUtils.GetVal<int>(table, "dx");
        Hashtable hatbl = CommonUtils.GetVal<Hashtable>(table, "skin");
        gameData.skin = JSONObject.ToString(hatbl);
        // Type 0 on another user's dog becomes 1, and any type above 11 becomes 1; for example,
        // type 14 becomes 1.
        if (gameData.type == 0 && gameData.UserId != DataFactory.MyUserId) { gameData.type = 1; }
        if (gameData.type > 11) { gameData.type = 1; }
        Hashtable htable = CommonUtils.GetVal<Hashtable>(table, "xt");
        string xtstr = JSONObject.ToString(htable);
        gameData.hunxue = CommonUtils.GetVal<int>(table, "hx");
        // A non-empty serialized "xt" table is parsed into ParseXT; otherwise xt is set to 100.
        if (!CommonUtils.IsEmpty(xtstr)) {
            Debug.Log("11111111111111111111111111111111111111111111  " + xtstr);
            Debug.Log("11111111111111111111111111111111111111111111  " + gameData.hunxue);
            gameData.ParseXT = JSONObject.Parse(xtstr).RecdData;
        } else {
            gameData.xt = 100;
            Debug.Log("11111111111111111111111111111111111111111111 2222222222222 ");
            Debug.Log("11111111111111111111111111111111111111111111 2222222222222 " + gameData.hunxue);
        }
        // Runs before the stat fields below are read, so those reply values are assigned after it.
        UserDataAction.InitGameVal(gameData);
        gameData.DogExp = CommonUtils.GetVal<int>(table, "e");
        int humger = CommonUtils.GetVal<int>(table, "hu");
        gameData.Hunger = humger;
        gameData.Clean = CommonUtils.GetVal<int>(table, "c");
        gameData.Joyful = CommonUtils.GetVal<int>(table, "j");
        gameData.Water = CommonUtils.GetVal<int>(table, "w");
        gameData.Health = CommonUtils.GetVal<int>(table, "h");
        gameData.careId = CommonUtils.GetVal<int>(table, "c_i");
        gameData.careNm = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(table, "c_n"));
        gameData.careTime = CommonUtils.GetVal<string>(table, "care_time");
        // FirstSex is set only when both the nested table and its key exist; otherwise it keeps
        // its default.
        if (table.ContainsKey("dog_data_json")) {
            Hashtable doginfo = CommonUtils.GetVal<Hashtable>(table, "dog_data_json");
            if (doginfo != null && doginfo.ContainsKey("first_sex")) {
                gameData.FirstSex = CommonUtils.GetVal<int>(doginfo, "first_sex");
            }
        }
        return gameData;
    }
    #endregion

    #endregion
    /// <summary>
    /// buy_type is cast from an int, so 0 gives NONE_BUY and 1 gives COLOR_LEAF_BUY. Any other
    /// number gives an unnamed value, which every check here treats as a non-colour-leaf item.
    /// </summary>
    public enum BUY_TYPE {
        NONE_BUY,
        COLOR_LEAF_BUY
    }

}
