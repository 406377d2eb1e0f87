/*
 * Queues payment records in local FileOpt stores and hands them on again over time. The lazily
 * created singleton i needs Init with the user id before Save, Remove or Update use its stores,
 * and on the web player these methods return at once. Save appends a record to the list keyed by
 * its platform in that platform's store, and Remove takes one out. At most once per 60 seconds,
 * Update takes the first record from each store, hands it to SwithPlat or GameUtils.SendMsg and
 * drops it from memory. LogoutGC releases the stores and discards the singleton.
 */
using System;
using System.Collections;

public class PayFileOpt {
    #region Static
    public const string PAY_FILE_PREFIX = "pay_1_";
    /// <summary>
    /// The user-specific store, named with the prefix plus the user id. ggOpt and krOpt use fixed
    /// names that are the same for every user.
    /// </summary>
    public FileOpt fileOpt;
    public FileOpt ggOpt;
    public FileOpt krOpt;
    #endregion

    public const string PAY_PLAT_IPHONE = "iPhone";
    public const string PAY_PLAT_ANDROID = "android";
    public const string PAY_PLAT_KR = "kr";

    private static PayFileOpt _i;
    public static PayFileOpt i {
        get {
            if(_i == null) {
                _i = new PayFileOpt();
            }
            return _i;
        }
    }
    /// <summary>
    /// Set at Init and at each send in Update. Without Init it stays 0, so the first send can
    /// happen 60 seconds after startup.
    /// </summary>
    private float preSendTime = 0;   //上次的发送时间
    public int repayTimes = 0;
    #region API


    #region Init
    public void Init(string userId) {
        if(Native.i.IsWebPlayer()) {
            return;
        }

        fileOpt = new FileOpt();
        fileOpt.Init(PAY_FILE_PREFIX + userId);
        ggOpt = new FileOpt();
        ggOpt.Init("pay_1_gg_3");
        krOpt = new FileOpt();
        krOpt.Init("pay_1_kr_3");
        preSendTime = UnityEngine.Time.time;
    }

    #endregion

    #region Save
    /// <summary>
    /// keys[0] must be the platform string. It both chooses the store and serves as the key in that
    /// store's dataTable. Android and kr go to their own stores, and anything else, including
    /// iPhone, goes to fileOpt. val is stored only as a string, so a non-string becomes null. A
    /// record already in the list is not added again, and the store is saved on every call.
    /// </summary>
    public void Save(object val, params object[] keys) {
        if(Native.i.IsWebPlayer()) {
            return;
        }

        string plat = keys[0] as string;
        FileOpt opt = null;
        string curval = null;
        switch(plat) {
            case PayFileOpt.PAY_PLAT_ANDROID:
                opt = ggOpt;
                curval = val as string;
                break;
            case PayFileOpt.PAY_PLAT_KR:
                opt = krOpt;
                curval = val as string;
                break;
            default:
                opt = fileOpt;
                curval = val as string;
              break;
        }
        ArrayList arr_val = null;
        if(opt.dataTable.ContainsKey(plat)) {
            arr_val = (ArrayList)opt.dataTable[plat];
        }
        else {
            arr_val = new ArrayList();
        }
        if(!arr_val.Contains(curval)) {
            arr_val.Add(curval);
        }

        opt.dataTable[plat] = arr_val;
        opt.Save();
    }
    #endregion

    #region Remove
    /// <summary>
    /// Unlike Save, the platform is a parameter and keys is not read. A platform other than iPhone,
    /// android or kr leaves opt null, and nothing happens. The store is saved only when a record
    /// was actually removed.
    /// </summary>
    public void Remove(string plat, object val, params object[] keys) {
        if(Native.i.IsWebPlayer()) {
            return;
        }

        ArrayList arr_val = null;
        FileOpt opt = null;

        switch(plat) {
            case PayFileOpt.PAY_PLAT_IPHONE:
                opt = fileOpt;
                break;
            case PayFileOpt.PAY_PLAT_ANDROID:
                opt = ggOpt;
                break;
            case PayFileOpt.PAY_PLAT_KR:
                opt = krOpt;
                break;
        }
        if(opt != null) {
            if(opt == null || opt.dataTable == null
                || opt.dataTable.Count <= 0
                || !opt.dataTable.ContainsKey(plat)) {
                return;
            }
            arr_val = (ArrayList)opt.dataTable[plat];
            if(arr_val.Count <= 0 || !arr_val.Contains(val)) {
                return;
            }
            arr_val.Remove(val);
            opt.Save();
        }
    }
    #endregion

    #region Update
    public void Update() {
        if(Native.i.IsWebPlayer()) {
            return;
        }

        if(!Global.i.isEnterGame) {
            return;
        }
        // Throttles sending. A send at time 100 blocks further sends until time 160.
        if(UnityEngine.Time.time - preSendTime < 60f) {
            return;
        }

        preSendTime = UnityEngine.Time.time;
        #region fileOpt
        if(fileOpt == null || fileOpt.dataTable == null || fileOpt.dataTable.Count <= 0) {
        }
        else {
            try {
                // Only the iPhone key is read here. Its first record goes to
                // SwithPlat.PayReceiveIphone and is removed from the list, and the loop stops
                // after that one record. Any exception ends this store's pass silently, and the
                // next store is still tried.
                foreach(object key in fileOpt.dataTable.Keys) {
                    bool isbreak = false;
                    string plat = key as string;
                    ArrayList arr_val = null;
                    switch(plat) {
                        case PayFileOpt.PAY_PLAT_IPHONE:
                            arr_val = (ArrayList)fileOpt.dataTable[key];
                            if(arr_val.Count > 0) {
                                object r_val = arr_val[0];
                                SwithPlat.PayReceiveIphone(r_val, false);
                                arr_val.RemoveAt(0);
                                isbreak = true;
                            }
                            break;
                    }
                    if(isbreak) {
                        break;
                    }
                }
            }
            catch(Exception) {
            }
        }
        #endregion

        #region ggOpt
        if(ggOpt == null || ggOpt.dataTable == null || ggOpt.dataTable.Count <= 0) {
        }
        else {
            try {
                // Both android and kr keys are read from ggOpt. The record string is parsed as
                // JSON, marked with SetRecdToSend, given its own raw text under json_str and sent
                // through GameUtils.SendMsg.
                foreach(object key in ggOpt.dataTable.Keys) {
                    bool isbreak = false;
                    string plat = key as string;
                    ArrayList arr_val = null;
                    switch(plat) {
                        case PayFileOpt.PAY_PLAT_ANDROID:
                        case PayFileOpt.PAY_PLAT_KR:
                            arr_val = (ArrayList)ggOpt.dataTable[key];
                            if(arr_val.Count > 0) {
                                object r_val = arr_val[0];
                                JSONObject ret = JSONObject.Parse(r_val as string);
                                ret.SetRecdToSend();
                                ret.JustAdd("json_str", r_val);     //验证结果对象
                                GameUtils.SendMsg(ret);
                                // Update never calls Save, so this removal reaches the file only
                                // when SaveGGOpt or another write saves this store.
                                arr_val.RemoveAt(0);
                                isbreak = true;
                            }
                            break;
                    }
                    if(isbreak) {
                        break;
                    }
                }
            }
            catch(Exception) {
            }
        }
        #endregion

        #region krOpt
        if(krOpt == null || krOpt.dataTable == null || krOpt.dataTable.Count <= 0) {
        }
        else {
            try {
                // Works like the ggOpt pass but reads only the kr key, and it logs each key.
                foreach(object key in krOpt.dataTable.Keys) {
                    bool isbreak = false;
                    string plat = key as string;
                    ArrayList arr_val = null;
                    UnityEngine.Debug.Log("krOpt.dataTable.Key :  " + key);
                    switch(plat) {
                        case PayFileOpt.PAY_PLAT_KR:
                            arr_val = (ArrayList)krOpt.dataTable[key];
                            if(arr_val.Count > 0) {
                                object r_val = arr_val[0];
                                JSONObject ret = JSONObject.Parse(r_val as string);
                                ret.SetRecdToSend();
                                ret.JustAdd("json_str", r_val);     //验证结果对象
                                GameUtils.SendMsg(ret);
                                arr_val.RemoveAt(0);
                                isbreak = true;
                            }
                            break;
                    }
                    if(isbreak) {
                        break;
                    }
                }
            }
            catch(Exception) {
            }
        }
        #endregion
    }
    #endregion

    #region Save && Filter
    public void SaveGGOpt() {
        // Skips the write when the store is missing or has no keys. A key whose list is empty
        // still counts, so an emptied list is still written.
        if(ggOpt == null || ggOpt.dataTable == null || ggOpt.dataTable.Count <= 0) {
            return;
        }
        ggOpt.Save();
    }

    public void SaveKROpt() {
        if(krOpt == null || krOpt.dataTable == null || krOpt.dataTable.Count <= 0) {
            return;
        }
        krOpt.Save();
    }
    public void SaveFileOpt() {
        if(fileOpt == null || fileOpt.dataTable == null || fileOpt.dataTable.Count <= 0) {
            return;
        }
        fileOpt.Save();
    }
    #endregion
    #endregion

    #region Static API
    public static void LogoutGC() {
        if(Native.i.IsWebPlayer()) {
            return;
        }

        if(_i != null) {
            // After this, i builds a fresh instance, which needs Init again before its stores
            // exist.
            _i.fileOpt.GC();
            _i.ggOpt.GC();
            if(_i.krOpt != null) {
                _i.krOpt.GC();
            }
            _i = null;
        }
    }
    #endregion
}
