/*
 * Holds the dog layout that the storage window edits. storageDic is the user data's own layer
 * dictionary, keyed 1, 2, 100 and 200; alongside it sit a snapshot of each dog's starting layer,
 * per-layer counts of cared dogs, and family lists derived from the layers. The lazy singleton
 * runs Init on first access, and ParseGetStore runs it again when the server reply arrives and
 * then opens the window. Confirming sends the layout with SendMsg, cancelling restores the
 * snapshot with SetOriginalLayer, and LogoutGC drops the instance so the next access rebuilds from
 * fresh user data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StorageMgr
{
    private static StorageMgr _i;
    public Dictionary<int, int> dogStoreDic;  //用于收回所有的狗狗
    public Dictionary<int, List<GameData>> fDogListDic;  //0家族狗 1狗园狗
    public Dictionary<int, List<GameData>> storageDic;     //在楼层滑动列表里面的所有的狗 1楼 2楼 3仓库
    /// <summary>
    /// Index of the floor shown in the right list, 0 or 1; StorageUI sets it and StorageItem reads
    /// it to choose layer key 1 or 2.
    /// </summary>
    public int floor;      //有多少层 一层和两层
    public Dictionary<int, int> fStorageMaxDogs;  //家族仓库最大狗的数量
    public Dictionary<int, int> storageMaxDogs;   //仓库有多少楼 
    public Dictionary<int, int> careDogFloorDic;  //狗园狗的楼层信息 key为红旗得到
    /// <summary>
    /// Set by ParseGetStore after the first reply; CilckStorage then opens the window without
    /// sending another request.
    /// </summary>
    private bool hasRequest;

    private StorageMgr()
    {
        fStorageMaxDogs = new Dictionary<int, int>();
        fStorageMaxDogs.Add(1, 1);
        fStorageMaxDogs.Add(2, 2);
        fStorageMaxDogs.Add(3, 3);
        fStorageMaxDogs.Add(4, 4);
        fStorageMaxDogs.Add(5, 5);

        storageMaxDogs = new Dictionary<int, int>();
        // StorageUI's confirm check caps each floor's allowance at these two entries.
        storageMaxDogs.Add(1, Constants.MAX_FIRST_FLOOR_DOG_CNT);
        storageMaxDogs.Add(2, Constants.MAX_SEC_FLOOR_DOG_CNT);
        storageMaxDogs.Add(200, 0);
    }

    public static StorageMgr i
    {
        get
        {
            // Init reads DataFactory.MyUserData, so user data must be loaded before i is first
            // used.
            if (_i == null)
            {
                _i = new StorageMgr();
                _i.Init();
            }
            return _i;
        }
    }

    public void Init()
    {
        // A reference, not a copy: every move changes the user data's dogLayerDic directly, which
        // is why SetOriginalLayer is needed to undo moves.
        storageDic = DataFactory.MyUserData.dogLayerDic;
        SetCareDogFloor();
        fDogListDic = new Dictionary<int, List<GameData>>();
        SetFamilyDic();

        //用于收回的数据
        dogStoreDic = new Dictionary<int, int>();
        // Snapshot of each dog's starting layer for SetOriginalLayer; Dictionary.Add throws if one
        // dogId appears in two layers.
        foreach (KeyValuePair<int, List<GameData>> ie in storageDic)
        {
            foreach (GameData d in ie.Value)
            {
                dogStoreDic.Add(d.dogId, d.store);
            }
        }
    }

    //关注的狗的楼层信息
    public void SetCareDogFloor()
    {
        careDogFloorDic = new Dictionary<int, int>();
        careDogFloorDic[1] = 0;
        careDogFloorDic[2] = 0;
        careDogFloorDic[100] = 0;
        // Each cared dog's store must be 1, 2 or 100; any other value has no entry, and the
        // increment throws KeyNotFoundException.
        foreach (KeyValuePair<string, GameData> ie in DataFactory.MyUserData.careDogDict)
        {
            careDogFloorDic[ie.Value.store]++;
        }
    }

    //狗园列表设置
    public void SetFamilyDic()
    {
        // Existing lists are cleared rather than replaced; list 0 then gets floors 1 and 2, list 1
        // gets layer 200, and storage (100) goes to neither.
        if (!fDogListDic.ContainsKey(0))
        {
            fDogListDic.Add(0, new List<GameData>());
        }
        else if (fDogListDic[0].Count != 0)
        {
            fDogListDic[0].Clear();
        }

        if (!fDogListDic.ContainsKey(1))
        {
            fDogListDic.Add(1, new List<GameData>());
        }
        else if (fDogListDic[1].Count != 0)
        {
            fDogListDic[1].Clear();
        }

        //设置家族的狗园列表
        foreach (KeyValuePair<int, List<GameData>> ie in storageDic)
        {
            if (ie.Key == 1 || ie.Key == 2)
            {
                fDogListDic[0].AddRange(ie.Value);
            }
            else if (ie.Key == 200)
            {
                fDogListDic[1].AddRange(ie.Value);
            }
        }
    }

    //取消保存回到原来的情况
    public void SetOriginalLayer()
    {
        // Store fields are restored from the snapshot before the lists are emptied; a dog absent
        // from dogStoreDic makes the lookup throw.
        foreach (KeyValuePair<int, List<GameData>> ie in i.storageDic)
        {
            for (int j = 0; j < ie.Value.Count; j++)
            {
                GameData d = ie.Value[j];
                d.store = i.dogStoreDic[d.dogId];
            }
        }

        if (i.storageDic.ContainsKey(1))
        {
            i.storageDic[1].Clear();
        }
        if (i.storageDic.ContainsKey(2))
        {
            i.storageDic[2].Clear();
        }

        if (i.storageDic.ContainsKey(100))
        {
            i.storageDic[100].Clear();
        }

        if (i.storageDic.ContainsKey(200))
        {
            i.storageDic[200].Clear();
        }

        // After clearing, the layout is whatever SetDogLayer puts back into the user data's
        // layers, and the family lists are rebuilt from that.
        DataFactory.MyUserData.SetDogLayer();
        SetFamilyDic();
    }

    /// <summary>
    /// Builds one pipe-separated id string per layer, e.g. dogs 7 then 9 on floor 1 give "7|9", and
    /// sets each dog's store to the layer it is sent in. Empty layers, and layer 200 when
    /// isFamilyStore is false, go out as empty strings.
    /// </summary>
    public void SendMsg(bool isFamilyStore)  //狗狗存放及展示的楼层
    {
        string sFirst = string.Empty;
        string sSec = string.Empty;
        string sStorage = string.Empty;
        string sFamily = string.Empty;

        foreach (KeyValuePair<int, List<GameData>> ie in i.storageDic)
        {
            foreach (GameData gd in ie.Value)
            {
                switch (ie.Key)
                {
                    case 1:
                        if (string.IsNullOrEmpty(sFirst))
                        {
                            sFirst += gd.dogId;
                        }
                        else
                        {
                            sFirst += "|" + gd.dogId;
                        }
                        gd.store = 1;
                        break;
                    case 2:
                        if (string.IsNullOrEmpty(sSec))
                        {
                            sSec += gd.dogId;
                        }
                        else
                        {
                            sSec += "|" + gd.dogId;
                        }
                        gd.store = 2;
                        break;
                    case 100:
                        if (string.IsNullOrEmpty(sStorage))
                        {
                            sStorage += gd.dogId;
                        }
                        else
                        {
                            sStorage += "|" + gd.dogId;
                        }
                        gd.store = 100;
                        break;
                    case 200:
                        if (isFamilyStore)
                        {
                            if (string.IsNullOrEmpty(sFamily))
                            {
                                sFamily += gd.dogId;
                            }
                            else
                            {
                                sFamily += "|" + gd.dogId;
                            }

                            gd.store = 200;
                        }
                        break;
                }
            }
        }
        Hashtable ht = new Hashtable();
        ht.Add(1, sFirst);
        ht.Add(2, sSec);
        ht.Add(100, sStorage);
        ht.Add(200, sFamily);
        GameUtils.SendMsg("d", "19", new object[] { "store", JSONObject.ToString(ht) });
    }

    //获得仓库里面的 MSG=19
    public void ParseGetStore(JSONObject json)
    {
        // Adds each dog from the reply's "dd" table, then re-runs Init so the layout and snapshot
        // include them, before marking the request done and opening the window.
        if (json == null) { return; }
        Hashtable dds = json.GetRecd<Hashtable>("dd");
        if (dds != null)
        {
            foreach (Hashtable dogData in dds.Values)
            {
                UserDataAction.AddDogData(DataFactory.MyUserData, dogData);
            }
        }
        Init();
        hasRequest = true;
        StorageUI.OpenUI();
    }

    public void ParseAllDog(JSONObject json)
    {
        Debug.Log("=======================ParseAllDog");
        if (json == null) { return; }
        // Here "dd" is read as a list, not a table as in ParseGetStore.
        ArrayList dds = json.GetRecd<ArrayList>("dd");
        if (dds != null)
        {
            foreach (Hashtable dogData in dds)
            {
                UserDataAction.AddDogData(DataFactory.MyUserData, dogData);
            }
        }

        DogMgr.i.GcAllMyDog();
        DogMgr.i.BldIAllDog();
    }

    public void CilckStorage()
    {
        if (hasRequest)
        {
            StorageUI.OpenUI();
        }
        else
        {
            GameUtils.SendMsg("d", "20", new object[] { "store", 100, "client_flag", "200" });
        }
    }

    public static void LogoutGC()
    {
        _i = null;
    }
}
