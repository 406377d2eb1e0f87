/*
 * Receives gift records from the server, queues the ones that must be delivered in person, and
 * drives the messenger-dog scene at the player's door. ParseGiftDatas routes each record through
 * AddGiftData: deliverable states go into giftDataList, finished ones become entries in
 * giftMsgList, and courtship requests are also registered with InterMng. CheckHasGiftData takes
 * the head of the queue as nowGift and asks to visit its sender; the visit callback sets HasData,
 * which lights the door icon that Update then pulses. OpenDoor builds the dog carrying the gift
 * model, and ReceiveGift answers the server, records the message, clears nowGift and pulls the
 * next gift. The same object also parses the shop gift list and filters it by player level and
 * intimacy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using static LocalLang;
using UnityEngine;

/// <summary>
/// 礼物管理器
/// </summary>
public class GiftManager {
    /// <summary>
    /// Paging cursors sent as g_c: oldStartDate goes with fetch type 3 (earlier records) and
    /// newStartDate with type 2 (newer ones). Both are advanced in AddGiftData from each record's
    /// gmtCreate.
    /// </summary>
    private string oldStartDate = string.Empty;     // 老数据开始时间
    private string newStartDate = string.Empty;     // 新数据开始时间

    /// <summary>
    /// The gift currently being delivered. While it is set, CheckHasGiftData will not take another
    /// from the queue; it is cleared only at the end of ReceiveGift.
    /// </summary>
    private GiftData nowGift;       // 礼物使者的礼物
    public List<MsgData> giftMsgList = new List<MsgData>();
    private List<BagItem> giftList = new List<BagItem>(); // 商店礼物列表
    private Dictionary<string, BagItem> giftDict = new Dictionary<string, BagItem>();//礼物字典        
    /// <summary>
    /// Reused result list for GetData(). Each call clears it, so a caller holding an earlier result
    /// sees it change.
    /// </summary>
    private List<BagItem> retList = new List<BagItem>();
    private Transform nowGiftTf;
    private bool hasData;

    /// <summary>
    /// Setting true also refreshes the door icon. Setting false does not, so the icon keeps its
    /// last state until FreshDoorGift runs again.
    /// </summary>
    private bool HasData {
        get { return hasData; }
        set {
            hasData = value;
            if (hasData) {
                FreshDoorGift();
            }
        }
    }

    private static GiftManager _i;

    /// <summary>
    /// Created lazily on first access, with Init run once. LogoutGC drops the instance, so the next
    /// access starts with empty queues and dictionaries.
    /// </summary>
    public static GiftManager i {
        get {
            if (_i == null) {
                _i = new GiftManager();
                _i.Init();
            }
            return _i;
        }
    }

    /// <summary>
    /// Set once a fetch of type 1 or 3 returns fewer than 10 records, meaning no further page is
    /// expected. Nothing in this class resets it.
    /// </summary>
    public bool msgEnd;     // 数据已经发送完毕
    private List<GiftData> giftDataList;        // 礼物数据集合
    // recUserId_reqUserId
    public Dictionary<string, GiftData> interGiftDict;       // 送礼物来的求结缘的数据
    /// <summary>
    /// Stays false until a type-1 fetch is actually sent. Queue processing in CheckHasGiftData and
    /// per-minute polling both wait on it.
    /// </summary>
    private bool isEnterRoom;
    /// <summary>
    /// Direction of the door icon's alpha fade: +1 while brightening and -1 while dimming.
    /// </summary>
    private int colorAFlg;
    /// <summary>
    /// Becomes true the first time Update sees a ready gift. After that, FreshDoorGift also rings
    /// whenever it lights the icon.
    /// </summary>
    private bool firstUpdate;
    public string tUserId;

    void Init() {
        // Assigned through the property, but a false value does not call FreshDoorGift, so no
        // scene objects are touched during construction.
        HasData = false;
        isEnterRoom = false;
        colorAFlg = 1;
        interGiftDict = new Dictionary<string, GiftData>();
        giftDataList = new List<GiftData>();
    }

    public static void LogoutGC() {
        _i = null;
    }

    public void ParseGiftDatas(JSONObject json) {
        // A missing gd list ends the call before any paging flag, record or user data is
        // processed.
        ArrayList gdData = json.GetRecd<ArrayList>("gd");
        if (gdData == null) {
            return;
        }

        // gt echoes the fetch type of the request. For types 1 and 3, a page shorter than 10
        // records sets msgEnd.
        string gtStr = json.GetSend<string>("gt");
        switch (gtStr) {
            case "1":
                if (gdData.Count < 10) {
                    msgEnd = true;
                }
                break;
            case "2":
                break;
            case "3":
                if (gdData.Count < 10) {
                    msgEnd = true;
                }
                // An empty type-3 page still refreshes the open news view with mode 0 when that
                // view is active and showing type 2.
                if (gdData.Count <= 0 && NewsUI.i != null && NewsUI.i.IsAct && NewsUI.i.showType == 2) {
                    NewsUI.i.FreshNews(0);
                }
                break;
        }

        foreach (Hashtable data in gdData) {
            string itemId = (string)data["i"];
            // Records without an item id, or whose item is unknown to ItemMgr, are dropped before
            // parsing.
            if (CommonUtils.IsEmpty(itemId) || ItemMgr.i.HasntData(itemId)) {
                continue;
            }

            GiftData gd = new GiftData();
            gd.giftUUID = (string)data["uuid"];
            gd.userId = (string)data["u"];
            gd.fromUserId = (string)data["fu"];
            // Sender name, message and gp are Base64-decoded. State arrives as a string and is
            // parsed to an int.
            gd.fromUserName = CommonUtils.Base64Decode((string)data["fn"]);
            gd.state = CommonUtils.ParseInt((string)data["s"]);
            gd.msg = CommonUtils.Base64Decode((string)data["sm"]);
            gd.gmtCreate = (string)data["g_c"];
            gd.itemId = itemId;

            if (data.ContainsKey("gp")) {
                gd.param = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(data, "gp"));
            }

            AddGiftData(gd);
        }

        // The optional d table carries sender profiles. Each is parsed into the shared UserData
        // and GameData objects, so names and dogs are available when the messenger arrives.
        if (json.RecdHasKey("d")) {
            Hashtable userData = json.GetRecd<Hashtable>("d");
            foreach (Hashtable ud in userData.Values) {
                if (ud == null) {
                    continue;
                }
                string uId = (string)ud["i"];
                if (CommonUtils.IsEmpty(uId)) {
                    continue;
                }
                UserData user = DataFactory.GetData<UserData>((string)ud["i"]);
                UserDataAction.ParseUserBase(user, ud);
                GameData gd = DataFactory.GetData<GameData>(user.ID);
                UserDataAction.ParseDogBase(gd, ud);
            }
        }

        // New records may fill an empty queue, so the next gift is picked up and the door icon
        // refreshed right away.
        CheckHasGiftData();
        FreshDoorGift();
    }

    /// <summary>
    /// Routes a record by state. States 1, 4, 7, 8, 10 and 11 are queued for delivery, and 10 and
    /// 11 are also stored in interGiftDict. States 2, 3 and 5 become history messages. State 6 is
    /// only stored in interGiftDict and InterMng, and any other state is ignored.
    /// </summary>
    void AddGiftData(GiftData giftData) {
        bool msgFirst = false;
        switch (giftData.state) {
            case 1:
            case 4:
            case 7:
            case 8:
                // Queued records move newStartDate forward, so the next type-2 poll asks for
                // records after this one.
                giftDataList.Add(giftData);
                // 改变时间条件
                newStartDate = giftData.gmtCreate;
                break;
            case 10:
            case 11:
                // 求结缘请求
                giftDataList.Add(giftData);
                // 改变时间条件
                newStartDate = giftData.gmtCreate;

                // The receiver key pairs the record's userId with dogIds[1], and the requester key
                // pairs fromUserId with dogIds[0]. Assigning by key means a later record for the
                // same pair replaces the earlier one.
                int[] dogIds = giftData.GetDogIdArr();
                string recUserId = DataFactory.GenKey(giftData.userId, dogIds[1]);
                string reqUserId = DataFactory.GenKey(giftData.fromUserId, dogIds[0]);
                string key = recUserId + "_" + reqUserId;
                interGiftDict[key] = giftData;
                InterMng.Instance.AddGift(recUserId, reqUserId, giftData);
                break;
            case 2:
            case 3:
            case 5:
                // 添加礼物消息
                AddMsgData(giftData, false);
                // msgFirst is local and starts false on every call, so this branch always runs. As
                // a result, oldStartDate ends up at the gmtCreate of the last such record in the
                // batch.
                if (!msgFirst) {
                    msgFirst = true;
                    oldStartDate = giftData.gmtCreate;
                }
                break;
            case 6:
                dogIds = giftData.GetDogIdArr();
                recUserId = DataFactory.GenKey(giftData.userId, dogIds[1]);
                reqUserId = DataFactory.GenKey(giftData.fromUserId, dogIds[0]);
                key = recUserId + "_" + reqUserId;
                interGiftDict[key] = giftData;
                InterMng.Instance.AddGift(recUserId, reqUserId, giftData);
                break;
        }
    }

    /// <summary>
    /// Only in the player's own room are the visiting dogs released and the visit target cleared.
    /// </summary>
    public void LeaveRoom() {
        if (Global.i.IsMyRoom) {
            DogMgr.i.GcOAllDog();
            DataFactory.VisitUserId = string.Empty;
        }
    }

    public void OnRoom() {
        if (!isEnterRoom) {
            // SendGetGiftMsg returns false while the guide runs, so isEnterRoom stays false and
            // the next OnRoom tries again.
            isEnterRoom = SendGetGiftMsg(DataFactory.MyUserId, "1");
        }
        CheckHasGiftData();
        FreshDoorGift();
    }

    void FreshDoorGift() {
        // Outside the game, or without a House, there is no door to update.
        if (!Global.i.isEnterGame || House.i == null) {
            return;
        }

        // The icon lights only in the player's own room, with a gift taken and its sender's visit
        // data loaded.
        if (Global.i.IsMyRoom && nowGift != null && HasData) {
            House.i.doorGiftAct = true;

            if (firstUpdate) {
                SoundManager.Instance.PlaySound("ring", false);
            }
        } else {
            House.i.doorGiftAct = false;
        }
    }

    /// <summary>
    /// Only one gift is handled at a time: nothing happens before the first fetch has been sent or
    /// while nowGift is set.
    /// </summary>
    public void CheckHasGiftData() {
        if (!isEnterRoom) {
            return;
        }

        if (nowGift != null) {
            return;
        }

        // HasData is cleared first, so the icon stays dark until VisitCallback reports that the
        // sender's data has loaded.
        HasData = false;
        nowGift = GetFirstGiftData();
        if (nowGift != null) {
            // The gift leaves the queue as it becomes nowGift, so it will not be picked again even
            // if delivery is interrupted.
            RemoveFirstGiftData();
            SendVisitMsg(nowGift.fromUserId);
        }
    }

    public bool HasGiftData {
        get { return giftDataList.Count > 0; }
    }

    GiftData GetFirstGiftData() {
        if (giftDataList.Count > 0) {
            GiftData tmp = giftDataList[0];
            return tmp;
        }
        return null;
    }

    public void RemoveFirstGiftData() {
        if (giftDataList.Count > 0) {
            giftDataList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Moves alpha by 0.02 per call between 0.3 and 1, flipping direction at each end. Rising from
    /// 0.3 to 1 takes 35 calls.
    /// </summary>
    void UpdateDoorGiftIcon() {
        if (House.i.doorGiftAct) {
            Color tmp = House.i.doorGiftMat.color;
            tmp.a += colorAFlg * 0.02f;
            if (tmp.a < 0.3f) {
                tmp.a = 0.3f;
                colorAFlg = 1;
            } else if (tmp.a > 1) {
                tmp.a = 1;
                colorAFlg = -1;
            }

            House.i.doorGiftMat.color = tmp;
        }
    }

    /// <summary>
    /// Runs per frame. The icon pulses only while a gift is current and its sender data has
    /// arrived, and the ring plays once on the first such frame.
    /// </summary>
    public void Update() {
        if (!Global.i.isEnterGame) {
            return;
        }

        if (nowGift == null) {
            return;
        }

        if (!HasData) {
            return;
        }

        UpdateDoorGiftIcon();

        if (!firstUpdate) {
            firstUpdate = true;
            SoundManager.Instance.PlaySound("ring", false);
        }
    }

    // 发送访问消息
    void SendVisitMsg(string id) {
        // The visit request loads the sender's data, and VisitCallback then marks the gift as
        // ready.
        ParkMgr.i.VisitData(id, new VisitCall(VisitCallback), null);
    }

    public void VisitCallback(string id, object param) {
        HasData = true;
    }

    // 访问成功后
    void InitMessagerDog(object param) {
        // Runs as the Room2Yard callback from OpenDoor; without a current gift, no dog is built.
        if (nowGift == null) {
            return;
        }

        // VisitUserId is set to the sender before BldOMainDog, so the dog is built for that visit.
        // ReceiveGift clears it again.
        DataFactory.VisitUserId = nowGift.fromUserId;
        DogMgr.i.BldOMainDog();
        Transform oDog = DogMgr.i.oDog;
        oDog.position = Vector3.zero + new Vector3(75f, 0f, -300f);
        AnimationManager.GetInstance(oDog.name).PlayTargetAnimation(oDog.animation, "gift_run");
        BaseDogScript bds = oDog.GetComponent<BaseDogScript>();
        bds.giftDog = true;

        // 口的位置挂载对象
        if (bds.MouthCubeTf == null) {
            // Looked up once per dog and kept on the script. Every Gen method parents the gift
            // model to this transform.
            bds.MouthCubeTf = GameUtils.FindTransform(oDog, "rig/root/spine/chest/head/FrisbeeCube");
        }

        // States 4, 7 and 8 always carry an envelope with a fixed texture. For other states, the
        // item id read by ParseInt16 is masked with 0x7FF00000, and only those high bits pick the
        // model. For example, if it reads as 0x50300001, the mask gives 0x50300000 and an envelope
        // is built. States 10 and 11 fall back to two different love boxes.
        switch (nowGift.state) {
            case 4:
            case 7:
            case 8:
                // 信
                GenEnvelop(oDog, "50300001");
                break;
            case 10:
                switch (CommonUtils.ParseInt16(nowGift.itemId) & 0x7FF00000) {
                    case 0x50300000:
                        GenEnvelop(oDog, nowGift.itemId);
                        break;
                    case 0x40A00000:
                        GenFllowers(oDog, nowGift.itemId);
                        break;
                    default:
                        GenGiftBox(oDog, "gift_box_love1");
                        break;
                }
                break;
            case 11:
                switch (CommonUtils.ParseInt16(nowGift.itemId) & 0x7FF00000) {
                    case 0x50300000:
                        GenEnvelop(oDog, nowGift.itemId);
                        break;
                    case 0x40A00000:
                        GenFllowers(oDog, nowGift.itemId);
                        break;
                    default:
                        GenGiftBox(oDog, "gift_box_love2");
                        break;
                }
                break;
            default:
                // 信 - 鲜花 - 道具 - 宝箱
                switch (CommonUtils.ParseInt16(nowGift.itemId) & 0x7FF00000) {
                    case 0x50300000:
                        GenEnvelop(oDog, nowGift.itemId);
                        break;
                    case 0x40A00000:
                        GenFllowers(oDog, nowGift.itemId);
                        break;
                    // This branch uses the item's own model and initialises its Balloon component
                    // with the item id, instead of a shared prop.
                    case 0x20400000:
                        nowGiftTf = Store.i.GetItemGoRes(nowGift.itemId).transform;
                        nowGiftTf.parent = oDog.GetComponent<BaseDogScript>().MouthCubeTf;
                        nowGiftTf.localPosition = new Vector3(0, -2f, 2f);
                        nowGiftTf.GetComponent<Balloon>().InitGift();
                        nowGiftTf.GetComponent<Balloon>().InitItem(nowGift.itemId);
                        break;
                    default:
                        // gift_box
                        GenGiftBox(oDog, "gift_box");
                        break;
                }
                break;
        }

        // The door icon turns off once the messenger appears, and the yard switches back to the
        // room after 2 seconds.
        House.i.doorGiftAct = false;
        Global.i.StartCoroutine(CloseDoor());
    }
    void GenFllowers(Transform dog, string itemId) {
        // A second mask, 0x40AF0000, singles out one flower id range that is shown as a gift box.
        // The rest use the flower model with the item's own texture.
        int flowId = CommonUtils.ParseInt16(itemId) & 0x40AF0000;
        switch (flowId) {
            // 礼物盒
            case 0x40A20000:
                GenGiftBox(dog, "gift_box_love2");
                break;
            default:
                // gift_floweres
                nowGiftTf = Store.i.GetGo("other/fbx/gift_flowers").transform;
                nowGiftTf.parent = dog.GetComponent<BaseDogScript>().MouthCubeTf;
                nowGiftTf.localPosition = new Vector3(-7, 0, 0);
                // sharedMaterial is changed, so the texture applies to every renderer that shares
                // that material.
                nowGiftTf.renderer.sharedMaterial.mainTexture = Store.i.GetRes<Texture>("other/fbx/Textures/" + itemId);

                break;
        }
    }

    // 生成信件
    void GenEnvelop(Transform dog, string itemId) {
        nowGiftTf = Store.i.GetGo("other/fbx/envelop").transform;
        nowGiftTf.parent = dog.GetComponent<BaseDogScript>().MouthCubeTf;
        nowGiftTf.localPosition = new Vector3(0, 0, 2f);
        // The envelope is scaled by 3 and its world rotation is reset after parenting, so it does
        // not inherit the head's angle.
        nowGiftTf.localScale = Vector3.one * 3f;
        nowGiftTf.eulerAngles = Vector3.zero;
        nowGiftTf.renderer.sharedMaterial.mainTexture = Store.i.GetRes<Texture>("other/fbx/Textures/" + itemId);
    }

    // 生成礼物箱
    void GenGiftBox(Transform dog, string texture) {
        nowGiftTf = Store.i.GetGo("other/fbx/gift_box").transform;
        nowGiftTf.parent = dog.GetComponent<BaseDogScript>().MouthCubeTf;
        nowGiftTf.localPosition = new Vector3(0, 0, 2f);
        // The texture is chosen by the caller, so one box model serves both plain and love gifts.
        nowGiftTf.renderer.sharedMaterial.mainTexture = Store.i.GetRes<Texture>("other/fbx/Textures/" + texture);
    }

    /// <summary>
    /// Resets the carried model's world rotation by state or item category; other categories keep
    /// their current angle. It does nothing unless a model was built.
    /// </summary>
    public void GiftRun() {
        if (nowGiftTf == null) {
            return;
        }
        if (nowGift.state == 4) {
            nowGiftTf.eulerAngles = new Vector3(0, 0, 0);
        } else {
            switch (CommonUtils.ParseInt16(nowGift.itemId) & 0x7FF00000) {
                case 0x40A00000:
                    // 花没有角度需要调整
                    nowGiftTf.eulerAngles = new Vector3(0, 0, 0);
                    break;
                case 0x20400000:
                    nowGiftTf.eulerAngles = new Vector3(0, 90, 0);
                    break;
            }
        }
    }

    public void CloseDoorCallback(object param) { }

    public IEnumerator CloseDoor() {
        yield return new WaitForSeconds(2f);

        House.i.Yard2Room(null, null);
    }

    /// <summary>
    /// 打开门迎接送礼物来的人
    /// </summary>
    public void OpenDoor() {
        // InitMessagerDog runs once the view has moved to the yard.
        House.i.Room2Yard(new OkFunction(InitMessagerDog), null);
    }

    // 增加购买礼物功能
    public void Choose(BagItem item) {
        UserData ud = DataFactory.MyUserData;
        // Cash gifts check allRMB, and game-money gifts check gameMoney, against giftPrice before
        // the confirmation opens.
        if (item.giftIsCash) {
            if (ud.allRMB < item.giftPrice) {
                MsgConfirmUI.i.Alert("10042", new string[0]);
                return;
            }
        } else {
            if (ud.gameMoney < item.giftPrice) {
                GameUtils.AlertMoney();
                return;
            }
        }

        ShopItem shopItem = new ShopItem();
        shopItem.sId = item.sId;
        shopItem.sPrice = item.giftPrice.ToString();
        shopItem.nPrice = item.giftPrice;
        shopItem.isCash = item.giftIsCash;
        if (shopItem.isCash) {
            shopItem.rmb = item.giftPrice;
        } else {
            shopItem.money = item.giftPrice;
        }
        shopItem.std = ItemMgr.i[shopItem.sId];

        // item.sId is passed as the callback parameter, which OkFunc casts back to the item id.
        ConfirmUi.iLayout(2, shopItem, Store.i.GetIconTt(item.std.iconId), new OkFunction(OkFunc), item.sId, new CancelFunction(CancelFunc), null);
        GiftUI.i.ShowHidenTxtMsg(true);
    }

    void OkFunc(object param) {
        string itemId = (string)param;
        GiftUI.i.Choose(itemId);
        GiftUI.i.ShowHidenTxtMsg(false);
    }

    void CancelFunc(object param) {
        GiftUI.i.ShowHidenTxtMsg(false);
    }

    /// <summary>
    /// Only cmd 3 adds the item id; other answers send the gift uuid alone.
    /// </summary>
    public void SendMsg(GiftData giftData, string cmd) {
        JSONObject jsonObj = new JSONObject();
        jsonObj.Add("m", "g");
        jsonObj.Add("cmd", cmd);
        jsonObj.Add("uuid", giftData.giftUUID);

        switch (cmd) {
            case "3":
                jsonObj.Add("i", giftData.itemId);
                break;
        }

        GameUtils.SendMsg(jsonObj);
    }

    public void ReceiveGiftInterrupt() {
        if (nowGiftTf != null) {
            Tool.Destroy(nowGiftTf);
        }
    }

    /// <summary>
    /// Answers the current gift according to its state, then tears the scene down and moves to the
    /// next queued gift. It expects nowGift to be set.
    /// </summary>
    public void ReceiveGift() {
        bool savedBox = true;

        InterData interData = null;
        int[] dogIds;
        switch (nowGift.state) {
            case 1:
            case 10:
            case 11:
                // 来往求礼物版
                // 获取礼物（存）
                if (SwithPlat.IsShare()) {
                    // 设置为需要分享状态
                    nowGift.share = true;
                }
                GiftUI.OpenUI(new object[] {
                    2, nowGift
                });
                // The state changes after sending: a plain gift becomes 2 and a courtship request
                // becomes 6. The updated state is what the saved message shows.
                SendMsg(nowGift, "3");
                // 哪种类型
                switch (nowGift.state) {
                    case 1:
                        nowGift.state = 2;
                        break;
                    case 10:
                    case 11:
                        // 获取结缘请求版数据  1_1
                        nowGift.state = 6;
                        break;
                }

                break;
            case 4:
                // 礼物使者
                // 直接拒收礼物
                GiftUI.OpenUI(new object[] {
                    3, nowGift
                });
                // The state is set to 5 before AddMsgData, so the saved message uses text 10044
                // instead of 10043.
                nowGift.state = 5;
                SendMsg(nowGift, "5");
                break;
            case 7:
                GiftUI.OpenUI(new object[] {
                    3, nowGift
                });

                dogIds = nowGift.GetDogIdArr();
                // The receiver side is the player with dogIds[1] and the requester side is the
                // sender with dogIds[0], matching the keys built in AddGiftData.
                interData = InterMng.Instance.GetInterData(DataFactory.MyUserId, dogIds[1], nowGift.fromUserId, dogIds[0]);

                // The link is marked as accepted when it is at the last level or its option is
                // already 5, 6 or 7.
                if(interData.GetLvl() == Constants.INTER_LVL_CNT-1 || interData.opt == "5" || interData.opt == "6" || interData.opt == "7"){
                    interData.opt = "7";

                    InterMng.Instance.acceptQH[interData.key] = true;
                    InterMng.Instance.acceptName[interData.key] = interData.tUserName;

                    TaskManager.TaskExecute(34, 1);
                }

                SendMsg(nowGift, "8");

                NewsUI.FreshNewUI(5);
                savedBox = false; // 不记录
                break;
            case 8:
                GiftUI.OpenUI(new object[] {
                    3, nowGift
                });
                SendMsg(nowGift, "8");

                dogIds = nowGift.GetDogIdArr();
                interData = InterMng.Instance.GetInterData(DataFactory.MyUserId, dogIds[1], nowGift.fromUserId, dogIds[0]);

                string opt = interData.opt;
                // Options 2 and 3 become 1, and options 5 and 6 become 4; any other option is left
                // as is.
                switch (opt) {
                    case "2":
                    case "3":
                        // 可能来自求结缘请求
                        interData.opt = "1";  // 求结缘超时
                        break;
                    case "5":
                    case "6":
                        // 可能来自再次申请或已看过
                        interData.opt = "4";  // 再求结缘遭遇拒绝已看过
                        break;
                }

                NewsUI.FreshNewUI(5);
                savedBox = false; // 不记录
                break;
        }

        if (nowGiftTf != null) {
            Tool.Destroy(nowGiftTf);
        }

        // 保存礼物消息
        if (savedBox) {
            // Saved gifts go to the front of the message list as new entries.
            AddMsgData(nowGift, true);
        }

        nowGift = null;
        // Releasing the dogs and clearing VisitUserId undo what InitMessagerDog set up, before the
        // next gift is taken.
        DogMgr.i.GcOAllDog();
        DataFactory.VisitUserId = string.Empty;

        CheckHasGiftData();
    }

    /// <summary>
    /// Accepts either the item key or the bare item id, since the xml setter stores each item under
    /// both.
    /// </summary>
    public BagItem GetData(string key) {
        if (giftDict.ContainsKey(key)) {
            return giftDict[key];
        }
        return null;
    }

    /// <summary>
    /// Polls for newer records with type 2, but only after the first fetch has gone out.
    /// </summary>
    public void UpdatePerMin() {
        if (isEnterRoom) {
            SendGetGiftMsg(DataFactory.MyUserId, "2");
        }
    }

    /// <summary>
    /// 发送礼物消息
    /// </summary>
    public void SendMsg(string cmd, params object[] paramVals) {
        GameUtils.SendMsg("g", cmd, paramVals);
    }

    /// <summary>
    /// 发送获取礼物消息
    /// </summary>
    /// <param name="getType">1 获取最后10条消息；2 获取新消息；3 获取同一天以前10条</param>
    public bool SendGetGiftMsg(string userId, string getType) {
        // Nothing is sent during the guide, and false is returned so callers can retry.
        if (TaskManager.IsOnGuide) {
            return false;
        }

        JSONObject jsonObj = new JSONObject();
        jsonObj.Add("m", "g");
        jsonObj.Add("cmd", "1");
        jsonObj.Add("u", userId); // 送给谁的，这里就是我自己
        jsonObj.Add("gt", getType);

        // Type 3 sends oldStartDate and type 2 sends newStartDate; type 1 sends no cursor.
        switch (getType) {
            case "3":
                jsonObj.Add("g_c", oldStartDate);
                break;
            case "2":
                jsonObj.Add("g_c", newStartDate);
                jsonObj.JustAdd("msg_s", true);
                break;
        }

        GameUtils.SendMsg(jsonObj);

        return true;
    }

    // 添加礼物信息
    void AddMsgData(GiftData giftData, bool newGift) {
        MsgData mesData = new MsgData();
        mesData.UserId = giftData.userId;
        mesData.fromId = giftData.fromUserId;

        // The receiver is named as STR_YOU when the gift is for the player; otherwise the nickname
        // from DataFactory is used.
        string forName = CommConst.STR_YOU;
        if (giftData.userId != DataFactory.MyUserId) {
            forName = DataFactory.GetData<UserData>(giftData.userId).NickName;
        }
        // State 5 picks text 10044 and all other states pick 10043. Both take the sender name,
        // receiver name and item name as parameters.
        switch (giftData.state) {
            case 5:
                mesData.MsgId = "10044";
                mesData.SetParamValues(giftData.fromUserName, forName, ItemMgr.i[giftData.itemId].name);
                break;
            default:
                mesData.MsgId = "10043";
                mesData.SetParamValues(giftData.fromUserName, forName, ItemMgr.i[giftData.itemId].name);
                break;
        }
        mesData.DateCreate = giftData.gmtCreate;
        mesData.gift = giftData;

        int showType = 0;

        // New gifts are inserted at index 0 and refresh the news view with mode 1. History records
        // are appended and refresh it with mode 0.
        if (newGift) {
            giftMsgList.Insert(0, mesData);
            showType = 1;
        } else {
            giftMsgList.Add(mesData);
        }

        if (NewsUI.IsOpenType(2)) {
            NewsUI.i.FreshNews(showType);
        }
    }

    /// <summary>
    /// 得到礼物列表，返回全部或亲密度对应礼物
    /// </summary>
    public List<BagItem> GetData() {
        // Uses the interaction chosen in GiftUI or, failing that, the highest one with tUserId.
        InterData curInter = GiftUI.i.interData;
        if (curInter == null) {
            curInter = InterMng.Instance.GetMaxInterData(DataFactory.MyUserId, tUserId);

        }

        // Without an interaction, the level defaults to INTER_LVL_CNT - 4. A non-zero InterLvlUp
        // result lowers the level by one and also selects courtship-only gifts.
        int lvl = Constants.INTER_LVL_CNT - 4;
        int interT = 0;

        if (curInter != null) {
            lvl = InterMng.GetInterLvl(curInter.Val);
            interT = InterMng.Instance.InterLvlUp(curInter, InterMng.GetInterLvl(curInter.Val), false);
            if (interT != 0) {
                lvl--;
            }
        }

        retList.Clear();
        foreach (BagItem item in giftList) {

            // Gifts above the player's level are skipped in every mode.
            if (DataFactory.MyUserData.level < item.giftLvl) {
                continue;
            }

            // In GiftUI type 5, only gifts with giftConOnly 15 (when interT is 3) or 16 (when
            // interT is 6) are listed. Otherwise a gift is listed when giftCon is at most lvl + 2;
            // for example, lvl 3 allows giftCon up to 5.
            if (GiftUI.i.type == 5) {
                // 求结缘请求
                switch (interT) {
                    case 3:
                        if (item.giftConOnly == 15) {
                            retList.Add(item);
                        }
                        break;
                    case 6:
                        if (item.giftConOnly == 16) {
                            retList.Add(item);
                        }
                        break;
                }
            } else {
                if (item.giftCon <= lvl + 2) {
                    retList.Add(item);
                }
            }
        }

        return retList;
    }

    /// <summary>
    /// 解析商店礼物xml
    /// </summary>
    public string xml {
        set {
            // Each child node of the root is one gift, read from its attributes; unknown
            // attributes are ignored.
            XmlNode root = (XmlNode)XMLFactory.ParseXML(value);
            XmlNodeList xnl = root.ChildNodes;
            foreach (XmlNode xnode in xnl) {
                BagItem item = new BagItem();
                //节点下的属性
                foreach (XmlAttribute a in xnode.Attributes) {
                    switch (a.Name) {
                        case "item_id":
                            item.sId = a.Value;
                            break;
                        case "price":
                            item.giftPrice = CommonUtils.ParseInt(a.Value);
                            break;
                        case "price_type":
                            item.giftIsCash = a.Value == "1";
                            break;
                        case "top":
                            // top and btm are comma-separated lists kept as string arrays.
                            item.giftTops = a.Value.Split(',');
                            break;
                        case "btm":
                            item.giftBtms = a.Value.Split(',');
                            break;
                        case "con":
                            item.giftCon = CommonUtils.ParseInt(a.Value);
                            break;
                        case "con_only":
                            item.giftConOnly = CommonUtils.ParseInt(a.Value);
                            break;
                        case "lvl":
                            item.giftLvl = CommonUtils.ParseInt(a.Value);
                            break;
                    }
                }

                // Shop gifts always use idx 0, so key is sId followed by _0.
                item.idx = "0";
                item.key = item.sId + "_" + item.idx;
                item.isGift = true;

                // Items unknown to ItemMgr are skipped after parsing and never listed.
                if (ItemMgr.i.HasntData(item.sId)) {
                    continue;
                }

                Global.ImproveItem(item);
                giftList.Add(item);
                // Each item is stored under both key and sId. A repeated item id overwrites the
                // earlier dictionary entry, while both copies remain in giftList.
                giftDict[item.key] = item;
                giftDict[item.sId] = item;
            }
        }
    }


}
