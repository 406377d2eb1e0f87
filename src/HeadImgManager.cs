/*
 * Caches textures and models for user avatars and shop items in static state, keyed by user id or
 * by "item_" plus an item key. GetImgData and AddData return the cached ImgData or create one, and
 * every new entry also enters a bounded queue whose oldest entry is released once it grows past
 * 80. LoadImg returns a cached texture at once, or else starts a download and returns null.
 * LoadHeadImgEnd stores the texture and refreshes whichever UI the from code names, replaying
 * requests parked in paramArr for item sources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 头衔管理器
/// </summary>
public class HeadImgManager {
    /// <summary>
    /// From codes passed to LoadImg and carried to LoadHeadImgEnd to choose which UI to refresh.
    /// </summary>
    public const int FROM_MSG = 1;
    public const int FROM_USER_DATA = 2;
    public const int FROM_GIFT = 3;
    public const int FROM_GIFT_UI = 4;
    public const int FROM_ITEM_BASE = 5;
    public const int FROM_CLOTHES = 6;
    public const int FROM_EMAIL = 7;

    static Dictionary<string, ImgData> imgDict = new Dictionary<string, ImgData>();
    private static Queue<ImgData> imgQueue = new Queue<ImgData>();
    /// <summary>
    /// Requests still waiting for a texture, grouped by from code; only FROM_ITEM_BASE and
    /// FROM_CLOTHES use it.
    /// </summary>
    private static Dictionary<int, ArrayList> paramArr = new Dictionary<int, ArrayList>();
    private static ImgData myImgData;
    private static void AddImgData(ImgData data) {
        imgDict[data.key] = data;
        EnqueueImgData(data);
    }

    private static void EnqueueImgData(ImgData data) {
        // The oldest entry is released once the queue holds more than 80, so the queue settles at
        // 81 entries. The released entry keeps its place in imgDict.
        if (imgQueue.Count > 80) {
            ImgData img = imgQueue.Dequeue();
            // 释放内存
            if (img != null) {
                img.GC();
            }
        }

        imgQueue.Enqueue(data);
    }

    // 这里进行头衔的添加操作
    // key可能是UserId或ItemId，后者只有在商店中有
    public static ImgData AddData(string key, string url, int ver) {
        // 当前有就直接返回
        if (imgDict.ContainsKey(key)) {
            // An existing entry is returned unchanged; the url and version passed in are ignored.
            return imgDict[key];
        }

        // 否则创建并赋值
        ImgData data = new ImgData();
        data.key = key;
        data.HeadUrl = url;
        data.ImgVer = ver;

        // 添加数据
        AddImgData(data);

        return data;
    }

    ///<summary>
    /// 移除缓存对象
    ///</summary>
    public static void DelData(string key) {
        // Unknown keys are ignored. The texture is destroyed before GC, and the entry is removed
        // from the dictionary only, not from the queue.
        if (!imgDict.ContainsKey(key)) {
            return;
        }

        ImgData imgData = imgDict[key];
        if (imgData.HeadTt != null) {
            Tool.Destroy(imgData.HeadTt);
        }

        imgData.GC();

        imgDict.Remove(key);
    }

    public static ImgData MyImgData {
        get {
            if (myImgData == null) {
                // Resolved once and kept until LogoutGC. It is the same object the dictionary
                // holds for the player's id.
                myImgData = GetImgData(DataFactory.MyUserId);
            }

            return myImgData;
        }
    }

    public static ImgData GetImgData(string key) {
        // Empty keys map to the shared dftimg entry.
        if (CommonUtils.IsEmpty(key)) {
            key = "dftimg";
        }

        // 如果当前有ImgData则取出
        if (imgDict.ContainsKey(key)) {
            return imgDict[key];
        }

        // 否则产生新对象
        ImgData tmp = new ImgData();
        tmp.key = key;

        // 添加数据
        AddImgData(tmp);

        return tmp;
    }



    /// <summary>
    /// Download errors are logged and dropped. The bundle's main asset is cached as item_ plus the
    /// model id, then a copy is instantiated and built with the same paramVals, whose first element
    /// must be the BagItem.
    /// </summary>
    static void LoadModelEnd(WWW res, object paramVals) {
        string errStr = res.error;
        if (!CommonUtils.IsEmpty(errStr)) {
            Debug.Log("[HeadImgManager.LoadModelEnd] error: " + errStr);
            return;
        }

        AssetBundle bundle = res.assetBundle;
        if (bundle == null) {
            return;
        }

        object[] items = paramVals as object[];
        BagItem item = items[0] as BagItem;

        ImgData imgData = GetImgData("item_" + GameUtils.GetResModelById(item.sId));
        imgData.go = bundle.mainAsset as GameObject;
        // 释放包中的Texture量
        Tool.GcAssetBundle(bundle);

        Debug.Log("[HeadImgManager.LoadModelEnd] item: " + item.key);

        GameObject tt = Tool.Inst(imgData.go);
        ItemManager.BuildItem(tt, paramVals);
    }

    public static void LoadModel(string itemId, NativeCallback nCall, object paramVals) {
        GameUtils.GetItemModel(itemId, nCall, new LoadCallback(LoadModelEnd), paramVals);
    }

    static void LoadHeadImgEnd(string uId, Texture tt, object paramVals) {
        if (tt == null) {
            return;
        }

        // GetImgData creates an entry if none exists, so this check does not stop the texture from
        // being stored.
        ImgData data = GetImgData(uId);
        if (data == null) {
            return;
        }

        data.HeadTt = (Texture2D)tt;

        object[] items = paramVals as object[];
        // paramVals is the array built in LoadImg: the from code first, the caller's param second.
        int type = (int)items[0];

        switch (type) {
            case FROM_MSG:
            case FROM_GIFT:
            case FROM_EMAIL:
                if (NewsUI.i != null && NewsUI.i.IsAct) {
                    NewsUI.i.FreshHead(uId);
                }
                break;
            case FROM_GIFT_UI:
                // 礼物界面打开则更新
                if (GiftUI.IsOpen) {
                    GiftUI.i.UpdateHead(uId);
                }
                break;
            case FROM_USER_DATA:
                // 更新用户头像
                if (UserUi.i != null) {
                    UserUi.i.FreshHead(uId, data.HeadTt);
                }

                // 个人中心
                if (Global.i.IsMyRoom && uId == DataFactory.MyUserId || !Global.i.IsMyRoom && uId == DataFactory.VisitUserId) {
                    if (CenterUI.IsOpen) {
                        CenterUI.i.UpdateHead(data.HeadTt);
                    }
                }

                // 通讯录中更新
                if (uId == DataFactory.MyUserId) {
                    Friend.iUpdMyPic(data.HeadTt);
                    ShopUi.iUpdHead(data.HeadTt);
                }

                break;
            case FROM_ITEM_BASE:
                // 更新图片用户
                if (paramArr.ContainsKey(type)) {
                    ArrayList arr = paramArr[type];
                    foreach (ItemBase item in arr) {
                        item.ResetTexture(tt);
                    }
                    paramArr[FROM_ITEM_BASE].Clear();
                }

                ItemBase ib = items[1] as ItemBase;
                ib.ResetTexture(tt);
                break;
            case FROM_CLOTHES:
                if (paramArr.ContainsKey(type)) {
                    ArrayList clothUIds = paramArr[type];
                    foreach (string uid in clothUIds) {
                        Character.i.UserLastFalse(uid);
                    }
                    paramArr[FROM_CLOTHES].Clear();
                }
                break;
        }
    }

    public static Texture LoadImg(string key, int from, object param) {
        ImgData data = null;
        switch (from) {
            case FROM_ITEM_BASE:
            case FROM_CLOTHES:
                // Item sources share one entry per item id, with the url built from its resource
                // path and the version fixed at 1.
                string imgKey = "item_" + key;
                data = GetImgData(imgKey);
                data.HeadUrl = GameUtils.GetResPathById(key) + ".png";
                data.ImgVer = 1;

                if (!paramArr.ContainsKey(from)) {
                    paramArr[from] = new ArrayList();
                }

                // The param is parked only while the texture is missing, to be replayed when the
                // load finishes.
                if (data.HeadTt == null) {
                    paramArr[from].Add(param);
                }
                
                break;
            default:
                data = GetImgData(key);
                break;
        }

        if (data.HeadTt != null) {
            return data.HeadTt;
        }

        // Each call made before the texture arrives starts a download when a url is known. Without
        // a url, null is returned and nothing is loaded.
        if (!CommonUtils.IsEmpty(data.HeadUrl)) {
            GameUtils.GetImg(data, new ImgCall(LoadHeadImgEnd), new object[] {
                from,
                param
            });
        }

        return null;
    }

    public static void LoadHead(string userId, int from) {
        LoadImg(userId, from, null);
    }

    public static void LogoutGC() {
        // Only the cached own-image reference is dropped; the dictionary keeps its entries.
        myImgData = null;
    }
}
