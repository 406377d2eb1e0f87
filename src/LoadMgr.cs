/*
 * Drives the startup download. It downloads a versioned root XML listing resources, turns each
 * entry that passes the platform and language filters into a download, and stores the results in
 * the shared Store. Each finished or failed download bumps a counter, and the last one triggers
 * EndLoad. EndLoad hands the stored XML texts to the game's managers, removes most of them from
 * the Store and, unless another path already took over, sends the login request. Business is the
 * entry point. It first settles which login route applies, then always starts the load, except in
 * the bind case.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class LoadMgr {
    /// <summary>
    /// Store keys for XML texts. PreParseXml reads the bundled copies of all four; LoadEach flags
    /// the last three when a fresh copy arrives, so PostParseXml knows to reload them.
    /// </summary>
    const string LANG_GN_XML = "xml/lang/cn";
    const string L_CONS_XML = "xml/lang/cons";
    const string CONS_XML = "xml/constants";
    const string RES_INFO = "xml/res_info";

    public string uId;
    public string uPw;

    bool isLogin = false;

    /// <summary>
    /// Root entries waiting for download. LoadRes sets it to null once every request is issued.
    /// </summary>
    List<ResInfo> nowLoadInfos;
    /// <summary>
    /// Set by LoadEach when the matching XML is downloaded, so PostParseXml only replaces the
    /// values PreParseXml set when a new copy exists.
    /// </summary>
    bool isUpdUrlXml = false;
    bool isUpdConsXml = false;
    bool isUpdResInfo = false;
    /// <summary>
    /// resCnt counts every expected completion. loadCnt starts at -1 because one extra TryEndLoad,
    /// made before the downloads start, moves it to 0.
    /// </summary>
    int resCnt = 0;
    int loadCnt = -1;

    List<ResourceData> nowLoadDatas;
    public Queue battleResourceQueue = new Queue();
    public Dictionary<string, ResourceData> ResourceDic = new Dictionary<string, ResourceData>();

    #region
    /// <summary>
    /// Set when the root list holds a resCfg entry. ParseRoot then leaves the counting and the
    /// download start to the resCfg callback.
    /// </summary>
    bool IsHasResCfg = false;
    #endregion

    static LoadMgr _i;
    /// <summary>
    /// Lazy singleton. Init runs once on first access and sets up the counter and lists.
    /// </summary>
    public static LoadMgr i {
        get {
            if (_i == null) {
                _i = new LoadMgr();
                _i.Init();
            }
            return _i;
        }
    }

    LoadMgr() {
    }

    /// <summary>
    /// Drops the instance, so the next access to i builds a fresh one with reset counters and
    /// flags.
    /// </summary>
    public static void LogoutGC() {
        _i = null;
    }

    void Init() {
        loadCnt = -1;
        nowLoadInfos = new List<ResInfo>();
        nowLoadDatas = new List<ResourceData>();
    }

    /// <summary>
    /// Picks the login route before loading. Every branch except the bind case ends in StartLoad.
    /// </summary>
    public void Business() {
		Debug.Log ("[LoadMgr.StartBus] Start business.");
        // A pending bind goes to the register step and skips loading entirely.
        if (LoginUi.isBind)
        {
            LoginUi.iActStep(LoginStep.Reg);
            return;
        }
        // The empty branch makes debug builds with isDelPrefs skip both auto-login and the
        // stored-credentials lookup.
        if (Debug.isDebugBuild && Constants.isDelPrefs)
        {
        }
        else if (SwithPlat.AutoLogin())
        {
            Debug.Log("Business.AutoLogin");
            // isLogin makes Login return early after the load, so no second login request is sent.
            isLogin = true;
            uId = "Any Value";
        } 
        else if (uId == null) 
        {
            if (SwithPlat.NeedPlatLogin())
            {
                Debug.Log("Business.NeedPlatLogin");
            }
            else
            {
                Debug.Log("Business.LoadIdPw");
                // Called before the uId check below, so any id it provides decides that branch.
                Native.i.LoadIdPw();
            }
        }
        Debug.Log("Business.uId:" + uId);
        // With no user id there are three routes: platform login (Facebook web init or the entry
        // screen), the entry screen when switching accounts, or an immediate request with empty
        // credentials.
        if (string.IsNullOrEmpty(uId))
        {
            if (SwithPlat.NeedPlatLogin())
            {
                if (SwithPlat.ISWebFaceBook())
                {
                    SwithPlat.CallFBInit();
                }
                else
                {
                    LoginUi.iActStep(LoginStep.Entry);
                }
            }
            else if (LoginUi.isSwitch)
            {
                Debug.Log("[LoadMgr.Business] switch login .");
                LoginUi.iActStep(LoginStep.Entry);
            }
            else
            {
                // Marked as logged in so that Login, reached after the load, does not send a
                // second request.
                isLogin = true;
                LoginAction.i.ReqLogin(true, string.Empty, string.Empty);
            }
        } 
        else
        {
            Debug.Log("[LoadMgr.Business]");
            Debug.Log("[LoadMgr.Business]:" + uId);
            LoadUi.i.Go();
        }
        
        // Runs after the login step has been chosen, so downloads overlap the login UI or request.
        StartLoad();
    }

    public void StartLoad() {
        // The root list is versioned, for example "down/root_12.xml". A non-empty curRootVer
        // replaces innerVer in the name, and the same relative path is used for the server URL and
        // the local file.
        string path = "down/root_" + Constants.innerVer + ".xml";
        if (!CommonUtils.IsEmpty(BaseData.curRootVer))
        {
            path = "down/root_" + BaseData.curRootVer + ".xml";
        }
        string url = UrlMgr.downServer + path;
        string fPath = Native.i.rwPath + path;

        ImgData newData = HeadImgManager.GetImgData(path);
        newData.HeadUrl = path;
        newData.LoadCnt = 3;
        GameUtils.DownloadFile(newData, url, fPath, ParseRoot, null);
    }

    void ParseRoot(WWW res, object param) {
        ResourceDic.Clear();
        // On a download error the bundled "xml/root" text from the Store is parsed instead, so
        // loading continues offline.
        string xml = string.IsNullOrEmpty(res.error) ? res.text : Store.i.GetRes<string>("xml/root");
        XmlNodeList list = XMLFactory.ParseXML(xml);
        foreach (XmlElement ele in list) {
            ParseEle(ele, string.Empty);
        }
		Debug.Log ("[LoadMgr.LoadRoot] Start to load resource.");
        // Without a resCfg entry, this TryEndLoad takes loadCnt from -1 to 0, and each later
        // LoadEach moves it toward resCnt. With no entries at all, resCnt is 0 and EndLoad fires
        // right here.
        if (!IsHasResCfg)
        {
            TryEndLoad();
            LoadRes();
        }
    }

    void ParseResCfg(string text)
    {
        // An empty resCfg text falls back to the bundled "xml/resCfg" copy.
        string xml = !CommonUtils.IsEmpty(text) ? text : Store.i.GetRes<string>("xml/resCfg");
        XmlNodeList list = XMLFactory.ParseXML(xml);
        foreach (XmlElement ele in list) {
            ParseResCfgEle(ele, string.Empty);
        }
		Debug.Log ("[LoadMgr.LoadRoot] Start to load resource.");
        // This plays the part of the -1 offset that ParseRoot skipped when a resCfg existed.
        TryEndLoad();
        LoadRes();
    }

    void ParseResCfgEle(XmlElement ele, string path)
    {
        // Only leaf elements become resources. Inner elements are only walked through.
        if (!ele.HasChildNodes)
        {
            ResourceData rs = new ResourceData();
            foreach (XmlAttribute att in ele.Attributes)
            {
                string val = att.Value;
                switch (att.Name)
                {
                    case "key":rs.key = val;
                        break;
                    case "name":rs.name = val;
                        break;
                    case "type":rs.type =(ResourceModule) int.Parse(val);
                        break;
                    case "version":rs.version = int.Parse(val);
                        break;
                    case "priority":rs.priority = int.Parse(val);
                        break;
                    case "path": rs.URL = val;
                        break;
                }
            }
            // A repeated key replaces the earlier entry. Every parsed entry is registered, even
            // ones that are not downloaded.
            ResourceDic[rs.key] = rs;
            string path1 = rs.GetNativePath();
            // Only entries above necessaryUpdateLevel whose local file is missing are queued and
            // counted. An entry with priority equal to the level is not downloaded here.
            if (rs.priority > Constants.necessaryUpdateLevel)
            {
                if (!File.Exists(path1))
                {
                    nowLoadDatas.Add(rs);
                    resCnt++;
                }
                else
                {
                    rs = null;
                }
            }
            else
            {
                rs = null;
            }
            return;
        }
        // Inner element names build the folder path, for example <a><b><leaf/></b></a> gives
        // "a/b/".
        path += ele.Name + "/";
        foreach (XmlElement ele1 in ele)
        {
            ParseResCfgEle(ele1, path);
        }
    }

    void ParseEle(XmlElement ele, string path) {
        // Leaf elements become downloads. An early return anywhere in the attribute loop drops the
        // entry before it is counted, so a filtered entry never holds up the end of the load.
        if (!ele.HasChildNodes) {
            ResInfo info = new ResInfo();
            bool isResCfg = false;
            foreach (XmlAttribute att in ele.Attributes) {
                string val = att.Value;
                switch (att.Name) {
                    case "name":
                        info.name = val;
                        // The entry named "resCfg" is not downloaded like the others. Instead it
                        // triggers the second, resCfg-driven list below.
                        isResCfg = "resCfg".Equals(info.name);
                        break;
                    case "type":
                        info.type = val.ToLower();
                        break;
                    case "ver":
                        info.ver = int.Parse(val);
                        break;
                    case "width":
                        // Width goes to h and height to v. LoadEach passes them in that order when
                        // it builds a texture.
                        info.h = int.Parse(val);
                        break;
                    case "height":
                        info.v = int.Parse(val);
                        break;
                    case "is_alpha":
                        info.isAlpha = val == "1";
                        break;
                    case "is_pow2":
                        info.isPow2 = val == "1";
                        break;
                    // The plat attribute keeps an entry only for the running platform. The editor
                    // accepts every value.
                    case "plat":
                        switch (Native.i.myPlat)
                        {
                            case MyPlat.EDITOR:
                                break;
                            case MyPlat.IOS_CN:
                            case MyPlat.IOS_TW:
                            case MyPlat.IOS_JP:
                            case MyPlat.IOS_KR:
                            case MyPlat.PLG_IOS_DE:
                            case MyPlat.PLG_IOS_EN:
                            case MyPlat.PLG_IOS_ES:
                                if (SwithPlat.IsLoadMgrIos(val))
                                {
                                    return;
                                }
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
                                if (SwithPlat.IsLoadMgrAndr(val))
                                {
                                    return;
                                }
                                break;
                            case MyPlat.WEB_RR:
                                if (val != "rr")
                                {
                                    return;
                                }
                                break;
                            case MyPlat.WEB_QQ:
                                if (val != "qq")
                                {
                                    return;
                                }
                                break;
                            case MyPlat.WEB_SINA:
                                if (val != "xl")
                                {
                                    return;
                                }
                                break;
                            case MyPlat.PLG_WEB_DE:
                                if (val != "161")
                                {
                                    return;
                                }
                                break;
                            default:
                                // On any other platform, an entry with a plat attribute is kept
                                // only on Facebook builds, and only for "android_facebook_tw".
                                if (SwithPlat.ISFaceBook())
                                {
                                    if (val != "android_facebook_tw")
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    return; 
                                }
                                break;
                        }
                        break;
                    case "lang":
                        // Outside the editor, an entry tagged for another language, or any entry
                        // when the language is not in this list, is dropped. Entries without a
                        // lang attribute are always kept.
                        if (Native.i.myPlat == MyPlat.EDITOR)
                        {
                        }
                        else
                        {
                            switch (LocalLang.myLang)
                            {
                                case MyLang.CN:
                                    if (val !="cn")
                                    {
                                        return;
                                    }
                                    break;
                                case MyLang.TW:
                                    if (val != "tw")
                                    {
                                        return;
                                    }
                                    break;
                                case MyLang.JP:
                                    if (val != "jp")
                                    {
                                        return;
                                    }
                                    break;
                                case MyLang.DE:
                                    if (val != "de")
                                    {
                                        return;
                                    }
                                    break;
                                case MyLang.EN:
                                    if (val != "en")
                                    {
                                        return;
                                    }
                                    break;
                                case MyLang.ES:
                                    if (val != "es")
                                    {
                                        return;
                                    }
                                    break;
                                case MyLang.US:
                                    if (val != "us")
                                    {
                                        return;
                                    }
                                    break;
                                default:
                                    return;
                            }
                        } 
                        break;
                }
            }
            if (isResCfg)
            {
                // Counted once. The callback's TryEndLoad pays for it. Example: 2 root files plus
                // a resCfg that queues 1 missing file gives resCnt 4. The callback and ParseResCfg
                // take loadCnt from -1 to 1, and the three downloads bring it to 4.
                resCnt++;
                IsHasResCfg = true;
                isResCfg = false;
                // Fetched by name and version, for example "down/resCfg_5.xml".
                string filePath = "down/" + info.name + "_" + info.ver + ".xml";
                Store.i.GetRes<string>(filePath,
                    delegate(string path1, object obj, object param)
                    {
                        TryEndLoad();
                        ParseResCfg((string) obj);
                    }, null);
            }
            else
            {
                // The folder path is kept, so the URL and the Store key can be built from it
                // later.
                info.path = path;
                nowLoadInfos.Add(info);
                resCnt++;
            }
        } else {
            path += ele.Name + "/";
            foreach (XmlElement ele1 in ele) {
                ParseEle(ele1, path);
            }
        }
    }

    void LoadRes() {
        foreach (ResInfo info in nowLoadInfos) {
            // The URL is path, name and lowercased type, for example "datas/xml/constants.xml".
            string url = string.Format("{0}{1}.{2}", info.path, info.name, info.type);
            GameUtils.GetWWW(new ImgData { HeadUrl = url, ImgVer = info.ver, callback = LoadEach }, null, info);
        }
        // The resCfg entries that ParseResCfgEle queued are saved too; each closes its count.
        foreach (ResourceData rs in nowLoadDatas) {
            GameUtils.GetWWW(new ImgData { HeadUrl = rs.URL, ImgVer = rs.version, callback = delegate(DownLoadData data) { TryEndLoad(); } }, null, rs);
        }
        nowLoadInfos = null;
    }

    /// <summary>
    /// Every call ends in exactly one TryEndLoad, including on error, so a failed file still lets
    /// the load finish. A failed file is not stored.
    /// </summary>
    void LoadEach(DownLoadData data) {
        if (data.error != null) {
            Debug.LogWarning("[LoadMgr.LoadEach] Error: " + data.error);
            TryEndLoad();
            return;
        }
        WWW res = data.www;
        object obj = null;
        ResInfo ri = data.param as ResInfo;
        string realPath = ri.path + ri.name;
        switch (ri.type) {
            case "xml":
            case "txt":
                //物理存储的第一段datas没用，需要裁掉
                int idx = realPath.IndexOf("/");
                // For example "datas/xml/constants" becomes "xml/constants", which matches
                // CONS_XML. If there is no slash, IndexOf gives -1 and the whole path is kept.
                // Image and audio keys keep their first segment.
                realPath = realPath.Substring(idx + 1);
                switch (realPath) {
                    case L_CONS_XML: isUpdUrlXml = true; break;
                    case CONS_XML: isUpdConsXml = true; break;
                    case RES_INFO: isUpdResInfo = true; break;
                }
                obj = res.text;
                break;
            case "assetbundle":
                obj = res.assetBundle;
                break;
            case "png":
            case "jpg":
                // Builds the texture at the size given in the root entry and records the picture's
                // info under the same key it is stored with.
                obj = Tool.WWWTexture(res, (int)ri.h, (int)ri.v, ri.isAlpha);
                ResInfoMgr.i.SetPic(realPath, ri);
                break;
            case "ogg":
            case "mp3":
            case "wav":
                obj = res.GetAudioClip(true);
                break;
        }
        // An unlisted type stores null under its key.
        Store.i.SetRes(realPath, obj);
        TryEndLoad();
    }

    /// <summary>
    /// EndLoad runs only when the count exactly equals resCnt. Example: resCnt 3 with loadCnt at 0
    /// needs three completions: 1, 2, then 3.
    /// </summary>
    void TryEndLoad() {
        loadCnt++;
        if (loadCnt != resCnt) {
            return;
        }
        EndLoad();
    }

    /// <summary>
    /// Order matters here: the loaded XML is handed out before Login, so everything is configured
    /// before the login request.
    /// </summary>
    void EndLoad() {
        Checker.i.LoadOk();
        PostParseXml();
        Login();
    }

    /// <summary>
    /// Public and separate from the load: it sets these four values from whatever the Store holds
    /// now, and PostParseXml later replaces the ones that were downloaded.
    /// </summary>
    public void PreParseXml() {
        LangMgr.xml = Store.i.GetRes<string>(LANG_GN_XML);
        Constants.lConsXml = Store.i.GetRes<string>(L_CONS_XML);
        Constants.xml = Store.i.GetRes<string>(CONS_XML);
        ResInfoMgr.i.xml = Store.i.GetRes<string>(RES_INFO);
    }

    void PostParseXml() {
        // Only replaced when a fresh copy arrived. Otherwise the values PreParseXml set stay in
        // place.
        if (isUpdUrlXml) {
            Constants.lConsXml = Store.i.GetRes<string>(L_CONS_XML);
        }
        if (isUpdConsXml) {
            Constants.xml = Store.i.GetRes<string>(CONS_XML);
        }
        if (isUpdResInfo) {
            ResInfoMgr.i.xml = Store.i.GetRes<string>(RES_INFO);
        }
        // These texts are read from the Store whether they were downloaded or bundled, so the keys
        // must exist by now.
        ItemMgr.i.coreXml = Store.i.GetRes<string>("xml/item");
        ItemMgr.i.desXml = Store.i.GetRes<string>("xml/lang/item_des");
        Constants.adoptXml = Store.i.GetRes<string>("xml/lang/adopt");
        SettleMgr.xml = Store.i.GetRes<string>("xml/lang/settle_prototype");
        MsgManager.xml = Store.i.GetRes<string>("xml/lang/msg_prop");
        TaskManager.xml = Store.i.GetRes<string>("xml/lang/task");
        AchieveManager.xml = Store.i.GetRes<string>("xml/lang/achieve_prop");
        IPlatform.xml = Store.i.GetRes<string>("xml/lang/feed");
        ShopMgr.i.xml = Store.i.GetRes<string>("xml/shop");
        CmdBase.xml = Store.i.GetRes<string>("xml/dog_base");
        BehavBase.xml = Store.i.GetRes<string>("xml/behav_base");
        AnimBase.xml = Store.i.GetRes<string>("xml/anim_base");
        SportMgr.i.xml = Store.i.GetRes<string>("xml/sport");
        GiftManager.i.xml = Store.i.GetRes<string>("xml/gift");
        InterMng.xml = Store.i.GetRes<string>("xml/inter");
        RwdMng.xml = Store.i.GetRes<string>("xml/rwd");
        ActivityMgr.xml = Store.i.GetRes<string>("xml/lang/activity");
        ChildrenActivityMgr.xml = Store.i.GetRes<string>("xml/children_activity");
        NActivityMgr.xml = Store.i.GetRes<string>("xml/lottery");
        Constants.PostParseXml();

        // Store entries are deleted once their text has been handed out. The activity,
        // children_activity and lottery texts are not in this list, so they stay in the Store.
        Store.i.DelRes(L_CONS_XML);
        Store.i.DelRes(CONS_XML);
        Store.i.DelRes(RES_INFO);
        Store.i.DelRes("xml/item");
        Store.i.DelRes("xml/lang/item_des");
        Store.i.DelRes("xml/lang/adopt");
        Store.i.DelRes("xml/lang/settle_prototype");
        Store.i.DelRes("xml/lang/msg_prop");
        Store.i.DelRes("xml/lang/task");
        Store.i.DelRes("xml/lang/achieve_prop");
        Store.i.DelRes("xml/lang/feed");
        Store.i.DelRes("xml/shop");
        Store.i.DelRes("xml/dog_base");
        Store.i.DelRes("xml/behav_base");
        Store.i.DelRes("xml/anim_base");
        Store.i.DelRes("xml/sport");
        Store.i.DelRes("xml/gift");
        Store.i.DelRes("xml/inter");
        Store.i.DelRes("xml/rwd");
        Store.i.DelRes(LANG_GN_XML);
        Checker.i.ParseOk();
    }


	/// <summary>
	/// Runs after EndLoad and sends the request only when no earlier path has claimed login. A set
	/// bindEnd flag is cleared here, so it blocks only one login.
	/// </summary>
	void Login() {
        if (isLogin) {
            Debug.Log("Business.isLogin");
			return;
		}
        if (SwithPlat.NeedPlatLogin())
        {
            Debug.Log("Business.NeedPlatLogin");
            return;
        }
		if (LoginUi.bindEnd) {
			LoginUi.bindEnd = false;
			return;
		}
		if (LoginUi.isSwitch) {
			return;
		}
		Debug.Log("Business.ReqLogin");
		LoginAction.i.ReqLogin(false, uId, uPw);
    }
}
