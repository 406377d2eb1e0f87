/*
 * Turns the login response into the player's client-side state. DoProcess accepts only result code
 * "0" and passes the payload to ParseUserData, which fills DataFactory.MyUserData through the
 * static helpers for profile, properties, tree, babies, dog cards, owned dogs and cared-for dogs.
 * Dogs go through AddDogData or AddCareDogData into ParseDogData, which chains ParseDogBase and
 * InitGameVal and then merges in values read from CacheMng.i. DataFactory.MyUserId must be set and
 * CacheMng.i.Init must run before the property and dog parsers, because both read cached values.
 * The helpers are public static, so UserPropAction can re-run ParseUserPropData on a later reply.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserDataAction : AbstractBaseAction
{
    /// <summary>
    /// Reads the result code from the "rm" key of the received data. Only "0" leads to parsing; any
    /// other code returns without changing state.
    /// </summary>
    public override void DoProcess(JSONObject respData)
    {
        string resultCode = respData.GetRecd<string>("rm");
        switch (resultCode)
        {
            case "0":
                ParseUserData(respData);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Replaces the user's card list with one DogCardData per Hashtable, built from its "i" and "e"
    /// strings. An empty list leaves cardList empty. An element that is not a Hashtable makes the
    /// foreach cast throw.
    /// </summary>
    public static void ParseDogCardData(UserData userData, ArrayList cardList)
    {
        userData.cardList.Clear();
        foreach (Hashtable card in cardList)
        {
            DogCardData dataItem = new DogCardData();
            dataItem.itemId = CommonUtils.GetVal<string>(card, "i");
            dataItem.expire = CommonUtils.GetVal<string>(card, "e");
            userData.cardList.Add(dataItem);
        }
    }

    /// <summary>
    /// Starts loading the current user's head image. On WEB_QQ the download of
    /// HeadImgManager.MyImgData.HeadUrl is started here, with MyUserId as the download param so
    /// DownCallBack can look the ImgData up again by that id. Every other platform hands the work
    /// to HeadImgManager.LoadHead.
    /// </summary>
    public static void GetMyHead()
    {
        if (Native.i.myPlat == MyPlat.WEB_QQ)
        {
            ImgData imgData = HeadImgManager.MyImgData;
            DownLoadData ddata = new DownLoadData();
            ddata.param = DataFactory.MyUserId;
            ddata.imgData = imgData;
            HTTPBase.DownloadFileThread(imgData.HeadUrl, string.Empty, new DownCallBack(DownCallBack), ddata);
        }
        else
        {
            HeadImgManager.LoadHead(DataFactory.MyUserId, 2);
        }
    }
    private static void DownCallBack(DownLoadData data)
    {
        // A failed download returns here. The ImgData keeps whatever texture it had, and no UI
        // refresh happens.
        if (!CommonUtils.IsEmpty(data.www.error))
        {
            return;
        }
        // The param holds the user id set by GetMyHead. The texture is stored on the ImgData
        // first, and UserUi is refreshed only when UserUi.i exists.
        string key = data.param as string;
        ImgData imgData = HeadImgManager.GetImgData(key);
        imgData.HeadTt = data.www.texture;
        if (UserUi.i != null)
        {
            UserUi.i.FreshHead(key, imgData.HeadTt);
        }
    }
    // 解析登陆主角色数据
    private void ParseUserData(JSONObject respData)
    {
        // The order below matters. The user id is stored and CacheMng.i.Init runs first because
        // ParseUserPropData and the dog parsers read cached values. userData.ID must be set before
        // ParseUserBase, which finds the head ImgData by that id.
        Hashtable table = respData.GetRecd<Hashtable>("d");
        DataFactory.MyUserId = CommonUtils.GetVal<string>(table, "i");
        CacheMng.i.Init(DataFactory.MyUserId);
        UserData userData = DataFactory.MyUserData;
        userData.ID = DataFactory.MyUserId;
        ParseUserBase(userData, table);
        ParseCenterData(userData, table);
        // The same "img" and "iv" fields that ParseUserBase applied to the ImgData for userData.ID
        // are applied again to HeadImgManager.MyImgData. The version is read only when the decoded
        // URL is non-empty.
        string headUrl = CommonUtils.URLDecode(CommonUtils.GetVal<string>(table, "img"));
        ImgData imgData = HeadImgManager.MyImgData;
        imgData.HeadUrl = headUrl;
        if (!CommonUtils.IsEmpty(imgData.HeadUrl))
        {
            imgData.ImgVer = CommonUtils.ParseInt(CommonUtils.GetVal<string>(table, "iv"));
        }
        // ParseUserPropData returns at once when "upda" is missing, so the property fields keep
        // their previous values.
        Hashtable upda = respData.GetRecd<Hashtable>("upda");
        ParseUserPropData(userData, upda); 
        if (ProtocolConstants.CookieConst.USE_COOKIE)
        {
            HTTPBase.SetCookieVal("nick_name", userData.NickName);
            HTTPBase.SetCookieVal("fp", userData.src);
        }

        // Optional sections are touched only when their key exists: the family name, dog cards,
        // cared-for dogs and the two beauty counters below. An absent key keeps the earlier value.
        if (respData.RecdHasKey("familyListData"))
        {
            Hashtable data = respData.GetRecd<Hashtable>("familyListData");
            userData.familyName = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(data, "name"));
        }

        // Babies and owned dogs are replaced on every login. babyList gets a new ArrayList, and
        // ParseDogData clears the dog set even when "dd" is absent.
        ArrayList babyJson = respData.GetRecd<ArrayList>("bbd");
        userData.babyList = UserDataAction.ParseBabyData(babyJson);
       
        if (respData.RecdHasKey("dcd"))
        {
            ArrayList cardList = respData.GetRecd<ArrayList>("dcd");
            UserDataAction.ParseDogCardData(userData, cardList);
        }
        ArrayList dogs = respData.GetRecd<ArrayList>("dd");
        UserDataAction.ParseDogData(userData, dogs);
        
        if (respData.RecdHasKey("dcared"))
        {
            ArrayList careDogs = respData.GetRecd<ArrayList>("dcared");
            UserDataAction.ParseCareDogData(userData, careDogs);
        }

        if (respData.RecdHasKey("beard"))
        {
            Hashtable be = respData.GetRecd<Hashtable>("beard");
            userData.butyMax = CommonUtils.GetVal<int>(be, "ni");
        }
        if (respData.RecdHasKey("btd"))
        {
            Hashtable fm = respData.GetRecd<Hashtable>("btd");
            userData.butyNum = CommonUtils.GetVal<int>(fm, "num");
        }

        Boolean isSick = false;
        // Game money merges server and cache. The CacheMng.m key is the user id plus the money
        // version: user "123" with "mv" "5" gives "123_m_5", and a missing "mv" uses "0". A cached
        // amount larger than the server's "gm" wins.
        Hashtable moneyData = respData.GetRecd<Hashtable>("md");
        userData.gameMoney = CommonUtils.GetVal<int>(moneyData, "gm");
        string mv = "0";
        if (moneyData.ContainsKey("mv"))
        {
            mv = CommonUtils.GetVal<string>(moneyData, "mv");
        }
        CacheMng.m.Init(userData.ID + "_m_" + mv);
        if (CacheMng.m.hasGameMoney)
        {
            int gm = CacheMng.m.GetGameMoney();
            if (gm > userData.gameMoney)
            {
                userData.gameMoney = gm;
            }
        }
        userData.rmbMoney = CommonUtils.GetVal<int>(moneyData, "rmb");
        userData.bindRMB = CommonUtils.GetVal<int>(moneyData, "bind_rmb");
        Debug.Log("绑定骨头数为：" + userData.bindRMB);
        // inited is set only after identity, properties, dogs and money have all been filled.
        userData.inited = true;
        if (CenterUI.IsOpen)
        {
            // Because && binds tighter than ||, this reads as (own room and my id) or (visiting
            // and the visit id). CenterUI is refreshed only for the user it is showing.
            if (Global.i.IsMyRoom && userData.ID == DataFactory.MyUserId || (!Global.i.IsMyRoom && userData.ID == DataFactory.VisitUserId))
            {
                CenterUI.i.UpdateData(userData);
            }
        }
        // The "lt" string is kept as the feed fetch time and is also parsed into LoginTime.
        MsgManager.Instance.preGetFeedsTime = respData.GetRecd<string>("lt");
        DataFactory.MyUserData.LoginTime = CommonUtils.DateParse(MsgManager.Instance.preGetFeedsTime);
        // The bag list is handed over unparsed. The VIP update, LoginOk and the Native.i.UserInfo
        // call run last, after level, sex and name are set; UserInfo receives those values
        // directly.
        BagMgr.i.waitData = respData.GetRecd<ArrayList>("bd");
        ShopMgr.i.UpdVipLv();
        Checker.i.LoginOk();
        Native.i.UserInfo(userData.ID, userData.level, userData.IsBoy, userData.NickName);
        if (isSick)
        {
            GameData gd = DataFactory.MyGameData;
            IPlatform.IPlat.PublishFeed("dog_sick", new string[] { gd.Name });
        }
        PayFileOpt.i.Init(DataFactory.MyUserId);
    }

    // 解析宝宝数据
    public static ArrayList ParseBabyData(ArrayList list)
    {
        // Builds a new list with one BabyData per Hashtable, in input order. A null list makes the
        // foreach throw, so callers pass at least an empty ArrayList.
        ArrayList retList = new ArrayList();
        foreach (Hashtable table in list)
        {
            BabyData babyData = ParseBabyData(table);
            retList.Add(babyData);
        }
        return retList;
    }

    /// <summary>
    /// Each text field is a direct cast of table[key] to string. A missing key gives null, while a
    /// non-string value throws InvalidCastException. The three numeric fields go through
    /// CommonUtils.ParseInt, and the mother name is Base64 decoded.
    /// </summary>
    public static BabyData ParseBabyData(Hashtable table)
    {
        BabyData retBabyData = new BabyData()
        {
            uuid = (string)table["uuid"],
            userId = (string)table["u"],
            dogId = CommonUtils.ParseInt((string)table["di"]),
            tUserId = (string)table["tu"],
            tDogId = CommonUtils.ParseInt((string)table["tdi"]),
            dogType = (string)table["dt"],
            dogSex = (string)table["ds"],
            relation = (string)table["rela"],
            dogCode = (string)table["dc"],
            state = CommonUtils.ParseInt((string)table["s"]),
            matherName = CommonUtils.Base64Decode((string)table["mn"]),
            hunxue = (string)table["hx"]
        };
        return retBabyData;
    }

    // 解析用户属性
    public static void ParseUserPropData(UserData userData, Hashtable datas)
    {
        // A null table returns before any field is written, so every property keeps its previous
        // value.
        if (datas == null)
        {
            return;
        }
        // The last market add time is stored on DataFactory.MyUserData, whichever UserData is
        // passed in.
        Hashtable dateJson = CommonUtils.GetVal<Hashtable>(datas, "data_json");
        string lastMarkAddTime = CommonUtils.GetVal<string>(dateJson, "last_market_add_time");
        DataFactory.MyUserData.m_lastAddTime = CommonUtils.DateParse(lastMarkAddTime);
        Debug.Log("+++++++lastAddTime " + lastMarkAddTime);

        userData.plate = CommonUtils.GetVal<int>(datas, "p_n");
        userData.level = CommonUtils.GetVal<int>(datas, "lvl");
        userData.exp = CommonUtils.GetVal<int>(datas, "exp");
        userData.mainDog = CommonUtils.GetVal<int>(datas, "md");
        userData.maxPower = CommonUtils.GetVal<int>(datas, "mp");
        userData.power = CommonUtils.GetVal<int>(datas, "p");
        userData.maxMoney = CommonUtils.GetVal<int>(datas, "mm");
        userData.star = CommonUtils.GetVal<int>(datas, "star");
        userData.love = CommonUtils.GetVal<int>(datas, "love");
        userData.vipVal = CommonUtils.GetVal<int>(datas, "vipv");
        userData.vipTestLvl = CommonUtils.GetVal<int>(datas, "viptl");
        userData.vipTestExpire = CommonUtils.GetVal<string>(datas, "vipte");
        userData.cardFrdExpire = CommonUtils.GetVal<string>(datas, "cfe");
        // When "cfl" is missing, the remaining count defaults to 1000.
        if (datas.ContainsKey("cfl"))
        {
            userData.cardFrdLft = CommonUtils.GetVal<int>(datas, "cfl");
        }
        else
        {
            userData.cardFrdLft = 1000;
        }
        userData.cardExpExpire = CommonUtils.GetVal<string>(datas, "cexpe");
        userData.cardExpType = CommonUtils.GetVal<int>(datas, "cexpt");
        userData.cardExpLft = CommonUtils.GetVal<int>(datas, "cexpl");
        // gameStartTime is reset to the current time on every call, including the re-parse that
        // UserPropAction triggers.
        DataFactory.gameStartTime = System.DateTime.Now;
        userData.beautyCnt = CommonUtils.GetVal<int>(datas, "beauty_cnt");
        userData.uglyCnt = CommonUtils.GetVal<int>(datas, "ugly_cnt");
        userData.pkId = CommonUtils.GetVal<string>(datas, "pk_id");
        userData.lotteryCnt = CommonUtils.GetVal<int>(datas, "ltcnt");
        userData.m_nLeaf = CommonUtils.GetVal<int>(datas, "cl");
        userData.prop.m_fLeftTime = CommonUtils.GetVal<int>(datas, "hcm");
        userData.CareMachineEnergy = CommonUtils.GetVal<int>(datas, "cme");
        userData.prop.m_nTotalMachineEnergy = CommonUtils.GetVal<int>(datas, "mte");
        userData.prop.m_strOutUseTime = CommonUtils.GetVal<string>(datas, "out");
        userData.m_bAutoCare = CommonUtils.GetVal<bool>(datas, "acdf");
        userData.m_nCareDogTime = CommonUtils.GetVal<int>(datas, "acdt");
        // The care type is chosen in order. Automatic care gives "at_3"; otherwise a positive
        // prop.m_nCareDogTime gives "at_4"; otherwise the string is empty.
        if (userData.m_bAutoCare)
        {
            userData.prop.m_strCareType = "at_3";
        }
        else if (userData.prop.m_nCareDogTime > 0)
        {
            userData.prop.m_strCareType = "at_4";
        }
        else
        {
            userData.prop.m_strCareType = string.Empty;
        }
        
        userData.prop.m_strStartCareTime = CommonUtils.GetVal<string>(datas, "acst");

        // Tree and fruit state is read from the same flat table.
        ParseTreeData(userData, datas);

        // When SwithPlat.IsComment() holds, a star value of 1 with at least three login days is
        // raised to 2 locally and the "up","5" message is sent. loginDays is not read from this
        // table.
        if (SwithPlat.IsComment() && userData.star == 1 && userData.loginDays >= 3)
        {
            userData.star = 2;
            GameUtils.SendMsg("up", "5");
        }
        // A cached experience value overrides the "exp" read above whenever CacheMng.i reports
        // that key.
        if (CacheMng.i.HasUserPropKey("exp"))
        {
            userData.exp = CacheMng.i.GetUserExp();
        }
        // allowCare changes only when "c_t" is present, and the int is cast straight to CareType.
        if (datas.ContainsKey("c_t"))
        {
            userData.allowCare = (CareType)CommonUtils.GetVal<int>(datas, "c_t");
        }

        userData.family_id = CommonUtils.GetVal<int>(datas, "family_id");

        userData.family_post = CommonUtils.GetVal<int>(datas, "post");

        // storage_maxdogs is forced to 0 while the level is below Constants.storageOpenLv. The
        // level compared is DataFactory.MyUserData.level, which is the value just set whenever
        // MyUserData is the argument, as in ParseUserData.
        userData.storage_maxdogs = CommonUtils.GetVal<int>(datas, "store_lvl");
        if (Constants.storageOpenLv > DataFactory.MyUserData.level)
        {
            userData.storage_maxdogs = 0;
        }
        
    }

    //解析摇钱树和摘果子数据
    public static void ParseTreeData(UserData userData, Hashtable datas)
    {
        // Fills the money tree and fruit state from flat keys of the property table. At the end,
        // SetOwnerTreeData runs only if TreeMgr.i exists.
        userData.prop.m_treeData.m_nTotalWaterTime = CommonUtils.GetVal<int>(datas, "tr_ttl_ts");

        userData.prop.m_treeData.m_waterData.m_nMyWaterTime = CommonUtils.GetVal<int>(datas, "tr_i_td_ts");

        userData.prop.m_treeData.m_waterData.m_nTotalTimes = CommonUtils.GetVal<int>(datas, "tr_td_ts");

        userData.prop.m_treeData.m_shakeTreeData.m_nMyShakeTimes = CommonUtils.GetVal<int>(datas, "s_tr_t");//摇神果树次数

        userData.prop.m_treeData.m_shakeTreeData.m_nShakeByBoneTimes = CommonUtils.GetVal<int>(datas, "s_c_b_t");//用骨头摇神果树次数
        
        Debug.Log("骨头摇树次数：" + userData.prop.m_treeData.m_shakeTreeData.m_nShakeByBoneTimes);

        //摇果子好友ID
        if (datas.ContainsKey("t_u"))
        {
            // Each id in the comma list becomes a key with value 0 in m_shakeFriend. Ids already
            // present are reset to 0, and ids missing from the list are not removed. For example
            // "a,b" sets both a and b to 0.
            string[] _shakeFriendIdArr = CommonUtils.GetVal<string>(datas, "t_u").Split(',');
            foreach(var tmp in _shakeFriendIdArr)
            {
                userData.prop.m_treeData.m_shakeTreeData.m_shakeFriend[tmp] = 0;               
            }
        }
        

        // ft is a bit set, so 3 means both fruits. Each bit is tested and handled separately
        // below.
        int _fruitType = CommonUtils.GetVal<int>(datas, "ft");//0没有果子 1神果 2金果
        //神果
        if ((_fruitType & 0x1) != 0)
        {
            userData.prop.m_treeData.m_fruitData.m_myFruitInfo.m_bHavaFruit = true;

            // The pick list is rebuilt only when "fppl" is present; without it, the earlier
            // entries remain and still decide m_bStartPick. Ids of two characters or fewer are
            // skipped.
            if (datas.ContainsKey("fppl"))
            {
                userData.prop.m_treeData.m_fruitData.m_myFruitInfo.m_pickList.Clear();
                string[] _userIdArr = CommonUtils.GetVal<string>(datas, "fppl").Split(',');
                foreach (string _userId in _userIdArr)
                {
                    if(_userId.Length > 2)
                    {
                        userData.prop.m_treeData.m_fruitData.m_myFruitInfo.m_pickList.Add(_userId);
                        Debug.Log("摘神果玩家ID:" + _userId);
                    }
                    
                }
            }
            Debug.Log("摘果子好友数：" + userData.prop.m_treeData.m_fruitData.m_myFruitInfo.m_pickList.Count);
            // Picking counts as started whenever the list is non-empty. Only then is the start
            // time read from "fpst".
            userData.prop.m_treeData.m_fruitData.m_myFruitInfo.m_bStartPick = userData.prop.m_treeData.m_fruitData.m_myFruitInfo.m_pickList.Count > 0 ? true : false;
            if (userData.prop.m_treeData.m_fruitData.m_myFruitInfo.m_bStartPick)
            {
                string _fruitTime = CommonUtils.GetVal<string>(datas, "fpst");
                userData.prop.m_treeData.m_fruitData.m_myFruitInfo.m_fStartPickTime = CommonUtils.DateParse(_fruitTime);
            }
        }
        else
        {
            // With no sacred fruit every field is reset, so no earlier pick list or start time
            // survives.
            userData.prop.m_treeData.m_fruitData.m_myFruitInfo.m_bHavaFruit = false;
            userData.prop.m_treeData.m_fruitData.m_myFruitInfo.m_pickList.Clear();
            userData.prop.m_treeData.m_fruitData.m_myFruitInfo.m_bStartPick = false;
            userData.prop.m_treeData.m_fruitData.m_myFruitInfo.m_fStartPickTime = CommonUtils.DateParse(string.Empty);
        }

        //金果
        if ((_fruitType & 0x2) != 0)
        {
            userData.prop.m_treeData.m_fruitData.m_myGoldFruitInfo.m_bHavaFruit = true;
            // The gold list follows the same rebuild rule but drops only empty ids. A trailing
            // comma adds nothing, while a one-character id is kept, unlike the sacred list.
            if (datas.ContainsKey("gfppl"))
            {
                userData.prop.m_treeData.m_fruitData.m_myGoldFruitInfo.m_pickList.Clear();
                string[] _userIdArr = CommonUtils.GetVal<string>(datas, "gfppl").Split(',');               
                foreach (string _userId in _userIdArr)
                {
                    if(_userId != string.Empty)
                    {
                        userData.prop.m_treeData.m_fruitData.m_myGoldFruitInfo.m_pickList.Add(_userId);
                        Debug.Log("摘金果玩家ID:" + _userId);
                    }
                }
                Debug.Log("摘金果好友数：" + userData.prop.m_treeData.m_fruitData.m_myGoldFruitInfo.m_pickList.Count);
            }
            userData.prop.m_treeData.m_fruitData.m_myGoldFruitInfo.m_bStartPick = userData.prop.m_treeData.m_fruitData.m_myGoldFruitInfo.m_pickList.Count > 0 ? true : false;
            if (userData.prop.m_treeData.m_fruitData.m_myGoldFruitInfo.m_bStartPick)
            {
                // The gold start time comes from "gfpt", not the "fpst" key used for the sacred
                // fruit.
                string _fruitTime = CommonUtils.GetVal<string>(datas, "gfpt");
                userData.prop.m_treeData.m_fruitData.m_myGoldFruitInfo.m_fStartPickTime = CommonUtils.DateParse(_fruitTime);
                Debug.Log("金果时间：" + _fruitTime);
            }
        }
        else
        {
            userData.prop.m_treeData.m_fruitData.m_myGoldFruitInfo.m_bHavaFruit = false;
            userData.prop.m_treeData.m_fruitData.m_myGoldFruitInfo.m_pickList.Clear();
            userData.prop.m_treeData.m_fruitData.m_myGoldFruitInfo.m_bStartPick = false;
            userData.prop.m_treeData.m_fruitData.m_myGoldFruitInfo.m_fStartPickTime = CommonUtils.DateParse(string.Empty);
        }

        if (TreeMgr.i != null)
        {
            TreeMgr.i.SetOwnerTreeData();
        }
    }

    /// <summary>
    /// Copies one dog's identity and appearance. TypeStr is set to the same fixed string for every
    /// dog, and store changes only when its key is present.
    /// </summary>
    public static void ParseDogBase(GameData gd, Hashtable datas)
    {
        gd.UserId = CommonUtils.GetVal<string>(datas, "ui");
        gd.TypeStr = "BorderCollie";
        gd.dogId = CommonUtils.GetVal<int>(datas, "di");
        if (datas.ContainsKey("store"))
        {
            gd.store = CommonUtils.GetVal<int>(datas, "store");
        }
        gd.Name = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(datas, "name"));
        gd.type = CommonUtils.GetVal<int>(datas, "t");
        gd.Level = CommonUtils.GetVal<int>(datas, "lv");
        gd.IsBoy = CommonUtils.GetVal<bool>(datas, "s");
        gd.dx = CommonUtils.GetVal<int>(datas, "dx");
        gd.skin = CommonUtils.GetVal<string>(datas, "skin");

        // When "skin" is not a non-empty string it may be a nested table. That table is then
        // written back as JSON text into gd.skin.
        if (CommonUtils.IsEmpty(gd.skin))
        {
            Hashtable skin = CommonUtils.GetVal<Hashtable>(datas, "skin");
            if (skin != null)
            {
                gd.skin = JSONObject.ToString(skin);
            }
        }
        // type is normalised. A 0 on another user's dog becomes 1, and anything above 11 becomes
        // 1; for example 12 becomes 1. A 0 stays only for a dog whose UserId equals MyUserId.
        if (gd.type == 0 && gd.UserId != DataFactory.MyUserId)
        {
            gd.type = 1;
        }
        if (gd.type > 11)
        {
            gd.type = 1;
        }
        // A non-empty "xt" JSON string is parsed into ParseXT. Otherwise xt falls back to 100.
        string json = CommonUtils.GetVal<string>(datas, "xt");
        if (!CommonUtils.IsEmpty(json))
        {
            gd.ParseXT = JSONObject.Parse(json).RecdData;
        }
        else
        {
            gd.xt = 100;
        }
        gd.hunxue = CommonUtils.GetVal<int>(datas, "hx");
        gd.relation = CommonUtils.GetVal<string>(datas, "rela");
        // relation is a comma list whose first entry is skipped. Each later code c takes its
        // decoded name from key "rela_" + c. For example "x,7,9" reads "rela_7" and "rela_9" into
        // rlName.
        if (!CommonUtils.IsEmpty(gd.relation))
        {
            gd.rlName = new Dictionary<string, string>();
            string[] rArr = gd.relation.Split(',');
            gd.relationArr = rArr;
            for (int i = 1; i < rArr.Length; i++)
            {
                string code = rArr[i];
                gd.rlName[code] = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(datas, "rela_" + code));
            }
        }
        gd.blUserId = CommonUtils.GetVal<string>(datas, "blu");
        gd.blDogId = CommonUtils.GetVal<int>(datas, "bldi");
        gd.blName = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(datas, "blnm"));
        string xo = CommonUtils.GetVal<string>(datas, "xxoot");
        
        // A missing "xxoot" time sets xoTime to four hours before now.
        if ( CommonUtils.IsEmpty(xo) )
        {
            gd.xoTime = System.DateTime.Now.AddHours(-4);
        }
        else
        {
            gd.xoTime = CommonUtils.DateParse(xo);
        }
        
        gd.sendCode = CommonUtils.GetVal<string>(datas, "sc");
        // "g_c" uses an as-cast, so a non-string value reaches DateParse as null instead of
        // throwing.
        gd.dateCreate = CommonUtils.DateParse(datas["g_c"] as string);//g_c 宝宝创建时间

        //判读是不是领养的是否成长中
        if ( datas.ContainsKey("dog_data_json"))
        {
            // A grow value of 2 makes IsGrow false, and any other value makes it true. first_sex
            // is copied only when present.
            Hashtable dataJson = CommonUtils.GetVal<Hashtable> (datas,"dog_data_json");
            int grow = CommonUtils.GetVal<int>(dataJson, "grow");
            Debug.Log("ParseDogBase grow:" + grow);
            gd.IsGrow = (grow == 2) ? false : true;
            Debug.Log("IsGrow:" + gd.IsGrow); 
            int glvl = CommonUtils.GetVal<int>(dataJson, "lv");
            gd.LvLGrowNone = glvl;
            Debug.Log("LvLGrowNone:" + gd.LvLGrowNone);
            if (dataJson!=null && dataJson.ContainsKey("first_sex"))
            {
                gd.FirstSex = CommonUtils.GetVal<int>(dataJson, "first_sex");
            }
        }
    }
    public static void ParseDogData(UserData userData, ArrayList datas)
    {
        // All of the user's dogs are cleared first, so a null list leaves the user with none. Each
        // entry is then added through AddDogData.
        userData.DelAllGameData();
        if (datas == null)
        {
            return;
        }
        foreach (Hashtable table in datas)
        {
            UserDataAction.AddDogData(userData,table);
        }
    }

    public static void ParseCareDogData(UserData userData, ArrayList datas)
    {
        // Unlike the owned-dog parser, this does not clear careDogDict. Entries with the same key
        // are replaced and the rest remain. Null arguments return without change.
        if (userData == null || datas == null)
        {
            return;
        }
        foreach (Hashtable table in datas)
        {
            UserDataAction.AddCareDogData(userData, table);
        }
    }
    public static void AddCareDogData(UserData userData, Hashtable table)
    {
        // The dog is initialised with the owner id from "ui", not the calling user's id, then
        // parsed. It is stored in careDogDict and DataFactory under gtype.key. Clothes and
        // interaction data are applied only when their keys exist.
        GameData gtype = new GameData();
        string uid = CommonUtils.GetVal<string>(table, "ui");
        gtype.Init(uid);
        gtype.UserId = uid;
        ParseDogData(gtype, table);
        userData.careDogDict[gtype.key] = gtype;
        DataFactory.SetData<GameData>(gtype.key, gtype);
        if (table.ContainsKey("cared"))
        {
            Hashtable cared = CommonUtils.GetVal<Hashtable>(table, "cared");
            gtype.clothes = CommonUtils.GetVal<string>(cared, "clothes");
        }
        if (table.ContainsKey("iad"))
        {
            ArrayList iad = CommonUtils.GetVal<ArrayList>(table, "iad");
            InterMng.Instance.ParseInterData(iad);
        }
    }
    public static void AddDogData(UserData userData, Hashtable table)
    {
        GameData gtype = new GameData();
        // Init gets the user's id, but ParseDogBase then overwrites UserId from "ui". The cookie
        // check below therefore compares the parsed owner with MyUserId.
        gtype.Init(userData.ID);// 设置狗的拥有者ID
        ParseDogData(gtype, table); //设置狗的其他属性
        userData.AddGameData(gtype);
        DataFactory.SetData<GameData>(gtype.key, gtype);
        if (ProtocolConstants.CookieConst.USE_COOKIE && gtype.UserId == DataFactory.MyUserId)
        {
            HTTPBase.SetCookieVal("dog_name_" + gtype.dogId, gtype.Name);
            HTTPBase.SetCookieVal("dog_sex_" + gtype.dogId, gtype.sex);
        }
    }

    public static void ParseDogData(GameData gameData, Hashtable datas)
    {                      
        // inited stays false while parsing and becomes true only at the end. InitGameVal must
        // follow ParseDogBase because it reads the Level just parsed.
        gameData.inited = false;
        ParseDogBase(gameData, datas);
        InitGameVal(gameData);
        gameData.DogExp = CommonUtils.GetVal<int>(datas, "e");//经验
        gameData.Hunger = CommonUtils.GetVal<int>(datas, "hu");
        gameData.Clean = CommonUtils.GetVal<int>(datas, "c");
        gameData.Joyful = CommonUtils.GetVal<int>(datas, "j");
        gameData.Water = CommonUtils.GetVal<int>(datas, "w");
        gameData.Health = CommonUtils.GetVal<int>(datas, "h");
        gameData.careId = CommonUtils.GetVal<int>(datas, "c_i");
        gameData.careNm = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(datas, "c_n"));
        gameData.careTime = CommonUtils.GetVal<string>(datas, "care_time");
        // For the player's own dogs, a cached snapshot stored under "dd" and the dog id is merged
        // in when one exists. Each cached stat is reduced through SubMin0 by the matching "sub"
        // cost from the server, and the larger of that and the server value is kept. For example,
        // an adjusted cached hunger of 50 against a server 40 keeps 50, while a server 60 stays.
        // Experience is taken from the cache outright, and gameData.cacheTable is saved back under
        // the same key.
        if (DataFactory.IsMy(gameData.UserId))
        {
            Hashtable ct = CacheMng.i.GetVal<Hashtable>("dd", gameData.dogId);
            if (ct != null)
            {
                int hungerOld = CommonUtils.GetVal<int>(ct, "hu");
                int waterOld = CommonUtils.GetVal<int>(ct, "w");
                int cleanOld = CommonUtils.GetVal<int>(ct, "c");
                int joyfulOld = CommonUtils.GetVal<int>(ct, "j");

                int hungerCost = CommonUtils.GetVal<int>(datas, "subhu");
                int waterCost = CommonUtils.GetVal<int>(datas, "subw");
                int cleanCost = CommonUtils.GetVal<int>(datas, "subc");
                int joyfulCost = CommonUtils.GetVal<int>(datas, "subj");

                int hungerOld1 = CommonUtils.SubMin0(hungerOld, hungerCost);
                int waterOld1 = CommonUtils.SubMin0(waterOld, waterCost);
                int cleanOld1 = CommonUtils.SubMin0(cleanOld, cleanCost);
                int joyfulOld1 = CommonUtils.SubMin0(joyfulOld, joyfulCost);

                //最大值认定客户端
                if (hungerOld1 > gameData.Hunger)
                {
                    gameData.Hunger = hungerOld1;
                }
                if (waterOld1 > gameData.Water)
                {
                    gameData.Water = waterOld1;
                }
                if (cleanOld1 > gameData.Clean)
                {
                    gameData.Clean = cleanOld1;
                }
                if (joyfulOld1 > gameData.Joyful)
                {
                    gameData.Joyful = joyfulOld1;
                }
                int eexp = CacheMng.i.GetDogData(gameData.dogId, "e");
                gameData.DogExp = eexp;
                CacheMng.i.SaveVal(gameData.cacheTable, "dd", gameData.dogId);
               
            }
        }
        gameData.dateSleep = CommonUtils.GetVal<string>(datas, "ds");
        gameData.babyTime = CommonUtils.GetVal<int>(datas, "bt");
        gameData.stopAllTime = CommonUtils.GetVal<int>(datas, "sat");
        gameData.inited = true;
    }
    public static void ParseUserBase(UserData userData, Hashtable datas)
    {
        // Name, sex and source are set first, then the head URL and version on the ImgData for
        // userData.ID, so ID must already be set. roomType changes only when "r" exists.
        userData.isDB = true;
        userData.NickName = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(datas, "n"));
        userData.Sex = CommonUtils.GetVal<string>(datas, "us");
        userData.src = CommonUtils.GetVal<string>(datas, "src");
        string headUrl = CommonUtils.URLDecode(CommonUtils.GetVal<string>(datas, "img"));
        ImgData imgData = HeadImgManager.GetImgData(userData.ID);
        imgData.HeadUrl = headUrl;
        if (!CommonUtils.IsEmpty(imgData.HeadUrl))
        {
            imgData.ImgVer = CommonUtils.ParseInt(CommonUtils.GetVal<string>(datas, "iv"));
        }
        if (datas.ContainsKey("r"))
        {
            userData.roomType = CommonUtils.GetVal<int>(datas, "r");
        }
    }
    public static void ParseCenterData(UserData userData, Hashtable datas)
    {
        // Every text field here except Birthday is Base64 decoded.
        userData.RealName = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(datas, "rn"));
        userData.Birthday = CommonUtils.GetVal<string>(datas, "b");
        userData.Address = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(datas, "a"));
        userData.Sign = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(datas, "s"));
        userData.Constellation = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(datas, "cn"));
    }
    public static void ParseVisitUserData(UserData userData, Hashtable datas)
    {
        // Fills a visited user's profile. black changes only when present, and LoadHead runs after
        // ParseUserBase has stored the head URL and version for userData.ID.
        ParseCenterData(userData, datas);
        ParseUserBase(userData, datas);
        if (datas.ContainsKey("black"))
        {
            userData.black = CommonUtils.GetVal<string>(datas, "black");
        }
        userData.onlineDate = CommonUtils.GetVal<string>(datas, "lft");//最后下线时间
        HeadImgManager.LoadHead(userData.ID, 2);
    }

    // 根据宠物狗的等级返回大小和其他属性
    public static GameData InitGameVal(GameData gameData)
    {
        // Size and maximum stats come from five level bands: below 10, 10–14, 15–19, 20–24 and 25
        // or more, mapped to scaleLvl 1 to 5. Level 12 gives Scale 0.7, MaxHunger 150, MaxWater
        // 125, MaxClean 350 and scaleLvl 2. Negative levels fall in the first band. The same
        // object is returned.
        int level = gameData.Level;// 狗狗的等级
        //根据狗狗的等级,重新设置狗狗属性

        // <10
        if (level < 10)
        {
            gameData.Scale = 0.6f;
            gameData.MaxHunger = 100;
            gameData.MaxWater = 100;
            gameData.MaxClean = 300;
            gameData.scaleLvl = 1;
        }
        else if (level < 15)
        {
            gameData.Scale = 0.7f;
            gameData.MaxHunger = 150;
            gameData.MaxWater = 125;
            gameData.MaxClean = 350;
            gameData.scaleLvl = 2;
        }
        else if (level < 20)
        {
            gameData.Scale = 0.8f;
            gameData.MaxHunger = 200;
            gameData.MaxWater = 150;
            gameData.MaxClean = 400;
            gameData.scaleLvl = 3;
        }
        else if (level < 25)
        {
            gameData.Scale = 0.9f;
            gameData.MaxHunger = 250;
            gameData.MaxWater = 175;
            gameData.MaxClean = 450;
            gameData.scaleLvl = 4;
        }
        else
        {
            gameData.Scale = 1;
            gameData.MaxHunger = 300;
            gameData.MaxWater = 200;
            gameData.MaxClean = 500;
            gameData.scaleLvl = 5;
        }
        return gameData;
    }
}
