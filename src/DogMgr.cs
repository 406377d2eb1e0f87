/*
 * Keeps one lazily created manager that builds dog scene objects from GameData records, registers
 * the interactive ones by GameObject name in a store, and tears them down again. Every build
 * method loads the same prefab, adds skin, hit-cube and behaviour components, dresses and scales
 * it, and only BldDog adds the result to the store that GetDog, iDog and GetRandomDog read. Static
 * selection names (nowSltName, mySltName, myNowActName, tarSltName) decide which stored dog counts
 * as the player's dog or the visited user's dog. OnHouse builds and places dogs when a house scene
 * opens. Update, when called, drives the circle, lick and follow interactions between the two
 * selected dogs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DogMgr
{
    /// <summary>
    /// The constructor is private, so the i accessor is the only way to create the manager.
    /// </summary>
    private DogMgr() { }
    /// <summary>
    /// Every build method loads this one resource, so all dogs come from the same prefab.
    /// </summary>
    private const string resPath = "characters/BorderCollie/BorderCollie1";

    private static DogMgr _i;
    /// <summary>
    /// Creates the manager and runs Init on first access. After LogoutGC clears _i, the next access
    /// builds a fresh manager with an empty store, so dogs registered earlier can no longer be
    /// found through it.
    /// </summary>
    public static DogMgr i
    {
        get
        {
            if (_i == null)
            {
                _i = new DogMgr();
                _i.Init();
            }
            return _i;
        }
    }

    /// <summary>
    /// Only the instance reference is dropped. The static selection names keep their values, while
    /// bedDict is replaced by the next Init.
    /// </summary>
    public static void LogoutGC()
    {
        _i = null;
    }

    public static string nowSltName; // 当前选中狗名字
    public static string mySltName;  // 己狗可见ID
    private static string _myNowActName = null;
    /// <summary>
    /// The getter falls back to mySltName when the cached name is empty, and it stores that
    /// fallback. Example: with _myNowActName null and mySltName "a", it returns "a" and keeps it,
    /// so a later change of mySltName to "b" still returns "a" until the name is set again.
    /// </summary>
    public static string myNowActName // 己狗行为主角ID
    {
        get
        {
            if (CommonUtils.IsEmpty(_myNowActName))
            {
                _myNowActName = mySltName;
            }
            return _myNowActName;
        }
        set
        {
            Debug.Log("[DogMgr.myNowActName] set val : " + value);
            _myNowActName = value;
        }
    }
    public static string tarSltName; // 对方狗可见ID

    /// <summary>
    /// The lookup is repeated on every access. The result is null while myNowActName is empty or
    /// names a dog not in the store.
    /// </summary>
    public Transform iDog // 主角自己的狗
    {
        get { return GetDog(myNowActName); }
    }

    /// <summary>
    /// Init replaces this static dictionary with an empty one each time the manager is created.
    /// </summary>
    public static Dictionary<string, BagItem> bedDict;

    private BaseDogScript _iDogScript;
    /// <summary>
    /// The getter refreshes the cached script from iDog whenever iDog resolves. When iDog is null,
    /// it returns whatever was last cached, such as a script assigned by BldIAllDog or BldIDog.
    /// </summary>
    public BaseDogScript iDogScript // 主角自己的狗脚本
    {
        get
        {
            Transform tr = iDog;
            if (tr != null)
            {
                _iDogScript = tr.gameObject.GetComponent<BaseDogScript>();
            }
            return _iDogScript;
        }
        // Assigning a dog also routes the sound manager's IAudioSource to that dog's "AudioObject"
        // child. Assigning null leaves the previous audio source in place.
        set
        {
            _iDogScript = value;
            if (value != null)
            {
                SoundManager.Instance.IAudioSource = value.transform.Find("AudioObject").GetComponent<AudioSource>();
            }
        }
    }

    public Transform oDog;           // 对方的狗
    private BaseDogScript _oDogScript;
    public BaseDogScript oDogScript // 对方的狗脚本
    {
        get { return _oDogScript; }
        // The setter dereferences value to set oDog and the sound manager's OAudioSource, so it
        // must be given a built dog script.
        set
        {
            _oDogScript = value;
            oDog = value.transform;
            SoundManager.Instance.OAudioSource = value.transform.Find("AudioObject").GetComponent<AudioSource>();
        }
    }

    /// <summary>
    /// Maps GameObject name to dog root. SetDog, called from BldDog, adds entries, and GcDog
    /// removes them.
    /// </summary>
    private Dictionary<string, Transform> store;
    /// <summary>
    /// BldIAllDog sets this flag at its end. From then on, cared dogs are no longer queued into
    /// careDogNmDict, so care notices are collected only on the first build of each manager.
    /// </summary>
    private bool addCared;
    /// <summary>
    /// Records when FollowRun last acted. Init starts it at creation time, which delays the first
    /// follow by 60 seconds.
    /// </summary>
    private float preTarTime;
    protected float circleTime;
    protected Vector3 centerPos;
    private Vector3[] circlePath;
    private float waitTime;
    private float iAngle;
    private float oAngle;
    /// <summary>
    /// Records when a lick was last attempted or seen; Lick uses it for a 60-second cooldown.
    /// </summary>
    private float lickTime;
    private float followTime;
    private static Dictionary<string, int> gx;
    private static Dictionary<string, int> gy;

    private void Init()
    {
        store = new Dictionary<string, Transform>();
        preTarTime = Time.time;
        bedDict = new Dictionary<string, BagItem>();
    }

    /// <summary>
    /// Groups the player's cared dogs by careId. FreshCareMsg turns each key into one confirmation
    /// notice.
    /// </summary>
    private Dictionary<int, ArrayList> careDogNmDict = new Dictionary<int, ArrayList>();
    public bool HasDog(string key)
    {
        // Null or empty keys are rejected before ContainsKey, which would throw on a null key.
        return !string.IsNullOrEmpty(key) && store.ContainsKey(key);
    }
    public Transform GetDog(string key)
    {
        return HasDog(key) ? store[key] : null;
    }

    /// <summary>
    /// A key that does not resolve yields the player's iDogScript instead of null.
    /// </summary>
    public BaseDogScript GetDogScript(string key)
    {
        Transform t = GetDog(key);
        if (t == null)
        {
            return iDogScript;
        }
        return t.GetComponent<BaseDogScript>();
    }

    public BaseDogScript GetMySltDogScript()
    {
        return GetDogScript(mySltName);
    }

    /// <summary>
    /// An empty mySltName falls back to iDog. A non-empty name that is not registered returns null.
    /// </summary>
    public Transform GetMySltDog()
    {

        if (CommonUtils.IsEmpty(mySltName))
        {
            return iDog;
        }
        return GetDog(mySltName);
    }
    public string GetMySltDogName()
    {
        return GetMySltDog().name;
    }

    /// <summary>
    /// An empty tarSltName falls back to oDog. A non-empty name that is not registered returns
    /// null.
    /// </summary>
    public Transform GetTarSltDog()
    {
        if (CommonUtils.IsEmpty(tarSltName))
        {
            return oDog;
        }
        return GetDog(tarSltName);
    }
    public string GetTarSltDogName()
    {
        return GetTarSltDog().name;
    }

    /// <summary>
    /// 获取当前楼层的狗
    /// </summary>
    /// <returns></returns>
    public Transform GetNowSltDog()
    {
        // Same fallback rule as the other selection getters: an empty nowSltName means iDog.
        if (CommonUtils.IsEmpty(nowSltName))
        {
            return iDog;
        }
        return GetDog(nowSltName);
    }

    /// <summary>
    /// The key is the GameObject name, which BldDog sets to gd.key, so rebuilding the same key
    /// overwrites the earlier entry.
    /// </summary>
    private void SetDog(Transform dog)
    {
        store[dog.name] = dog;
    }

    public void GcDog(string key)
    {
        // An unknown key gives null, and the Component overload then returns without doing
        // anything.
        Transform dog = GetDog(key);
        GcDog(dog);
    }

    /// <summary>
    /// Accepts either the BaseDogScript itself or any component on the dog, such as its Transform.
    /// The dog's name is read before the script is destroyed, and that name is the key used to drop
    /// the command behaviours, the CmdData and the store entry. The skin is released through
    /// Character.
    /// </summary>
    public void GcDog(Component dog)
    {
        if (dog == null)
        {
            return;
        }
        BaseDogScript script = dog as BaseDogScript;
        if (script == null)
        {
            script = dog.GetComponent<BaseDogScript>();
        }
        script.DestroyRes();
        string key = dog.name;
        CmdBehavClses.RemoveCmdBehavCls(key);
        Character.i.GC(script.skin);
        DataFactory.RemoveData<CmdData>(key);
        Tool.Destroy(script);
        store.Remove(key);
    }

    /// <summary>
    /// Intended for dogs from BldButyDog, which are never put in the store, so no store entry is
    /// removed. The caller passes in the skin that BldButyDog returned through its out parameter.
    /// </summary>
    public void GcButyDog(Component dog, DogSkin skin)
    {
        if (dog == null)
        {
            return;
        }
        string key = dog.name;
        CmdBehavClses.RemoveCmdBehavCls(key);
        Character.i.GC(skin);
        DataFactory.RemoveData<CmdData>(key);
        Tool.Destroy(dog);
    }

    public void Gc()
    {
        GcIAllDog();
        GcOAllDog();
    }

    /// <summary>
    /// Skips the dog named by myNowActName, so the acting dog survives. Every dog in careDogDict is
    /// released. Keys not in the store are ignored by GcDog.
    /// </summary>
    public void GcIAllDog()
    {
        UserData me = DataFactory.MyUserData;
        foreach (GameData gd in me.dogDict.Values)
        {
            if (gd.key == myNowActName)
                continue;
            GcDog(gd.key);
            Debug.Log("[DogMgr.GcIAllDog] gd.key = " + gd.key);
        }
        foreach (GameData gd in me.careDogDict.Values)
        {
            GcDog(gd.key);
        }
    }

    /// <summary>
    /// Same as GcIAllDog, except that the acting dog is released too.
    /// </summary>
    public void GcAllMyDog()
    {
        UserData me = DataFactory.MyUserData;
        foreach (GameData gd in me.dogDict.Values)
        {
            GcDog(gd.key);
        }
        foreach (GameData gd in me.careDogDict.Values)
        {
            GcDog(gd.key);
        }
    }

    /// <summary>
    /// Finds the visited user through the UserId stored on oDog's GameData. It returns early when
    /// there is no oDog or that id is empty.
    /// </summary>
    public void GcOAllDog()
    {
        if (oDog == null)
        {
            return;
        }
        string o = DataFactory.GetData<GameData>(oDog.name).UserId;
        if (CommonUtils.IsEmpty(o))
        {
            return;
        }
        UserData ou = DataFactory.GetData<UserData>(o);
        foreach (GameData gd in ou.dogDict.Values)
        {
            GcDog(gd.key);
        }
        foreach (GameData gd in ou.careDogDict.Values)
        {
            GcDog(gd.key);
        }
    }

    public BaseDogScript BldDog(string uId)
    {
        // Builds the given user's main dog through the GameData overload.
        GameData gd = DataFactory.GetData<UserData>(uId).mainDogData;
        return BldDog(gd);
    }

    /// <summary>
    /// Builds a display-only dog. It gets ChooseAI and a ButyDogCollie on each hit cube, with each
    /// pointing back to the root. The dog is not registered in the store. Its scale is 2.5 times
    /// the data scale, so Scale 1.2 gives localScale 3.
    /// </summary>
    public Transform BldButyDog(GameData gd, Transform parent, out DogSkin skin)
    {
        if (gd == null)
        {
            skin = null;
            return null;
        }
        Debug.Log("[DogMgr.BldButyDog] " + gd.key);
        GameObject go = Store.i.GetGo(resPath, parent, Constants.LAYER_DOG);
        Transform gotr = go.transform;
        gotr.localPosition = Vector3.zero;
        // Naming the object gd.key lets Character.i.InitDog and later CmdData lookups use the same
        // key.
        go.name = gd.key;
        gd.TypeStr = "BorderCollie";

        go.AddComponent<ChooseAI>();

        skin = go.AddComponent<DogSkin>();
        skin.Init(gd.skin, gd.type);

        GameUtils.AddComponent<ButyDogCollie>(go, "rig/root/spine/chest/head/HeadCube").dog = gotr;
        GameUtils.AddComponent<ButyDogCollie>(go, "rig/root/spine/chest/Lshought/Larm1/Larm2/Lhand1/LHandCube").dog = gotr;
        GameUtils.AddComponent<ButyDogCollie>(go, "rig/root/spine/chest/Rshought/Rarm1/Rarm2/Rhand1/RHandCube").dog = gotr;
        GameUtils.AddComponent<ButyDogCollie>(go, "rig/root/spine/chest/Lshought/Larm1/Larm2/LLegCube").dog = gotr;
        GameUtils.AddComponent<ButyDogCollie>(go, "rig/root/spine/chest/Rshought/Rarm1/Rarm2/RLegCube").dog = gotr;
        GameUtils.AddComponent<ButyDogCollie>(go, "rig/root/spine/FubuCube").dog = gotr;
        GameUtils.AddComponent<ButyDogCollie>(go, "rig/root/spine/AssCube").dog = gotr;
        GameUtils.AddComponent<ButyDogCollie>(go, "rig/root/tail1/TailCube").dog = gotr;
        GameUtils.AddComponent<ButyDogCollie>(go, "rig/root/spine/chest/head/FrisbeeCube").dog = gotr;
        GameUtils.AddComponent<ButyDogCollie>(go, "BodyCube").dog = gotr;

        Character.i.InitDog(go.name);
        Character.i.DressByCloth(gd.clothes, gotr);
        Character.i.UpdateTraget(go);
        ScaleDog(gotr, 2.5f * gd.Scale);
        DogBodyCubeActive(gotr, false);
        
        return gotr;
    }

    /// <summary>
    /// Same build as BldButyDog without ChooseAI or hit-cube colliders. The dog is also left out of
    /// the store.
    /// </summary>
    public Transform BldGameDog(GameData gd, Transform parent)
    {
        if (gd == null)
        {
            return null;
        }

        GameObject go = Store.i.GetGo(resPath, parent, Constants.LAYER_DOG);
        Transform gotr = go.transform;
        gotr.localPosition = Vector3.zero;
        go.name = gd.key;
        gd.TypeStr = "BorderCollie";

        DogSkin skin = go.AddComponent<DogSkin>();
        skin.Init(gd.skin, gd.type);
        Character.i.InitDog(go.name);
        Character.i.DressByCloth(gd.clothes, gotr);
        Character.i.UpdateTraget(go);
        ScaleDog(gotr, 2.5f * gd.Scale);
        DogBodyCubeActive(gotr, false);
        return gotr;
    }

    /// <summary>
    /// The name combines key and cloth, for example key "d1" and cloth "c3" give "market_d1_c3".
    /// This keeps it apart from a stored dog with the same key. A shadow child copies the dog's
    /// position and layer, and the dog is dressed with strCloth rather than gd.clothes.
    /// </summary>
    public Transform BldMarketDog(GameData gd, Transform tfParent, string strCloth, LayerMask layer)
    {
        if (gd == null)
        {
            Debug.Log("GameData为空 无法生成狗");
            return null;
        }

        GameObject go = Store.i.GetGo(resPath, tfParent, layer);
        Transform gotr = go.transform;
        gotr.localPosition = Vector3.zero;
        Transform shawdow = Store.i.GetGo("other/fbx/shadow", gotr).transform;
        shawdow.position = gotr.position;
        shawdow.gameObject.layer = gotr.gameObject.layer;
        go.name = "market_" + gd.key + "_" + strCloth;
        gd.TypeStr = "BorderCollie";
        DogSkin skin = go.AddComponent<DogSkin>();
        skin.Init(gd.skin, gd.type);
        Character.i.InitDog(go.name);
        Character.i.DressByCloth(strCloth, gotr);
        Character.i.UpdateTraget(go);
        ScaleDog(gotr, 2.5f * gd.Scale);
        DogBodyCubeActive(gotr, false);
        return gotr;
    }

    /// <summary>
    /// Builds a full interactive dog under Global.i.dogTier. It adds the BorderCollie script, skin
    /// and AI components, runs StartFunc before the skin is initialised, and gives each hit cube a
    /// body-part component. It then dresses the dog by owner and care state, scales it at 1 times
    /// the data scale, registers it in the store and plays stand.
    /// </summary>
    public BaseDogScript BldDog(GameData gd)
    {
        GameObject go = Store.i.GetGo(resPath, Global.i.dogTier, Constants.LAYER_DOG);
        Transform gotr = go.transform;
        go.name = gd.key;
        gd.TypeStr = "BorderCollie";


        BaseDogScript bc = go.AddComponent<BorderCollie>();
        bc.skin = go.AddComponent<DogSkin>();
        go.AddComponent<AIFollow>();
        go.AddComponent<AiAnim>();
        go.AddComponent<CursorHit>();
        bc.StartFunc();
        bc.skin.Init(gd.skin, gd.type);

        GameUtils.AddComponent<BorderCollieHead>(go, "rig/root/spine/chest/head/HeadCube");
        GameUtils.AddComponent<BorderCollieHand>(go, "rig/root/spine/chest/Lshought/Larm1/Larm2/Lhand1/LHandCube");
        GameUtils.AddComponent<BorderCollieHand>(go, "rig/root/spine/chest/Rshought/Rarm1/Rarm2/Rhand1/RHandCube");
        GameUtils.AddComponent<BorderCollieLeg>(go, "rig/root/spine/chest/Lshought/Larm1/Larm2/LLegCube");
        GameUtils.AddComponent<BorderCollieLeg>(go, "rig/root/spine/chest/Rshought/Rarm1/Rarm2/RLegCube");
        GameUtils.AddComponent<BorderCollieFubu>(go, "rig/root/spine/FubuCube");
        GameUtils.AddComponent<BorderCollieAss>(go, "rig/root/spine/AssCube");
        GameUtils.AddComponent<BorderCollieTail>(go, "rig/root/tail1/TailCube");
        GameUtils.AddComponent<BorderCollieFrisbee>(go, "rig/root/spine/chest/head/FrisbeeCube");
        GameUtils.AddComponent<BorderCollieBody>(go, "BodyCube");

        Character.i.InitDog(go.name);
        // Own non-cared dogs are dressed from the player's bag, and another user's non-cared dogs
        // from that user's bag. A cared dog in either case uses the clothes string on its own
        // data.
        if (gd.UserId == DataFactory.MyUserId)
        {
            if (!gd.isCared) { BagMgr.i.DressIDog(gotr); }
            else { Character.i.DressByCloth(gd.clothes, gotr); }
        }
        else
        {
            if (gd.isCared) { Character.i.DressByCloth(gd.clothes, gotr); }
            else { BagMgr.i.DressODog(gotr, gd.UserId); }
        }

        Character.i.UpdateTraget(go);
        ScaleDog(gotr, gd.Scale);
        DogBodyCubeActive(gotr, false);
        // Registration makes the dog reachable through GetDog and iDog for every later lookup.
        SetDog(gotr);
        DogStand(gotr);
        return bc;
    }

    private void VisitOK(object param)
    {
        // The confirmation dialog passes the careId string from FreshCareMsg back as param.
        string uId = (string)param;
        ParkMgr.i.VisitUser(uId);
    }

    public bool IsNoDog
    {
        // True when the player's dogDict holds no non-cared dog, which includes an empty
        // dictionary.
        get
        {
            foreach (GameData gd in DataFactory.MyUserData.dogDict.Values)
            {
                if (gd.isCared)
                {
                    continue; // 此处判定即可
                }
                return false;
            }
            return true;
        }
    }

    public bool HasCurFloorDog
    {
        // True as soon as one non-cared dog's store value equals the current floor.
        get
        {
            int f = House.i.m_nCurFloor;
            foreach (GameData gd in DataFactory.MyUserData.dogDict.Values)
            {
                Debug.Log("[DogMgr.HasCurFloorDog] dogCnt : " + DataFactory.MyUserData.dogDict.Values.Count + ", curFloor : " + f + ", gd.store : " + gd.store);
                if (gd.isCared)
                {
                    continue; // 此处判定即可
                }
                if (gd.store == f)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public string GetDogNowFloorFirst()
    {
        // Tries the current floor first. If no dog is found there, it tries floor 2 when on floor
        // 1 and floor 1 otherwise, so on floor 3 it falls back to floor 1. The result can still be
        // empty.
        string sltStr = i.GetSltName(House.i.m_nCurFloor);
        if (CommonUtils.IsEmpty(sltStr))
        {
            if (House.i.m_nCurFloor == 1)
            {
                sltStr = i.GetSltName(2);
            }
            else
            {
                sltStr = i.GetSltName(1);
            }
        }
        return sltStr;
    }

    public string GetSltName(int floor)
    {
        // Returns the key of the first non-cared dog on that floor in dictionary enumeration
        // order, or an empty string.
        foreach (GameData gd in DataFactory.MyUserData.dogDict.Values)
        {
            Debug.Log("[DogMgr.HasCurFloorDog] dogCnt : " + DataFactory.MyUserData.dogDict.Values.Count + ", curFloor : " + floor + ", gd.store : " + gd.store);
            if (gd.isCared)
            {
                continue; // 此处判定即可
            }
            if (gd.store == floor)
            {
                return gd.key;
            }
        }
        return string.Empty;
    }

    public int GetCareDogCnt(string tUserId)
    {
        int cnt = 0;
        foreach (GameData gd in DataFactory.MyUserData.dogDict.Values)
        {
            // Compares the careId's string form to tUserId, so careId 57 matches "57" but not
            // "057".
            if (gd.isCared && gd.careId.ToString() == tUserId)
            {
                cnt++;
            }
        }
        return cnt;
    }

    /// <summary>
    /// Counts every cared dog in the player's dogDict, whatever careId it has.
    /// </summary>
    public int careDogCnt
    {
        get
        {
            int cnt = 0;
            foreach (GameData gd in DataFactory.MyUserData.dogDict.Values)
            {
                if (gd.isCared)
                {
                    cnt++;
                }
            }
            return cnt;
        }
    }

    /// <summary>
    /// Shows one notice per call, for the first key in enumeration order. That key is removed
    /// before the dialog opens, so cancelling (VisitCancel) shows the next group, while confirming
    /// visits that caretaker and ends the chain.
    /// </summary>
    public void FreshCareMsg()
    {
        if (careDogNmDict.Count <= 0)
        {
            return;
        }
        // 一个一个依次弹出
        int careId = 0;
        foreach (int tmp in careDogNmDict.Keys)
        {
            careId = tmp;
            break;
        }
        ArrayList al = careDogNmDict[careId];
        string dogs = string.Empty;
        string osNm = string.Empty;
        // A comma is added only once osNm has taken a non-empty careNm from an earlier dog. For
        // dogs "A" and "B" with careNm "X", dogs becomes "A,B" and osNm becomes "X".
        foreach (GameData gd in al)
        {
            if (CommonUtils.IsEmpty(osNm))
            {
                dogs += gd.Name;
            }
            else
            {
                dogs += "," + gd.Name;
            }
            osNm = gd.careNm;
        }
        careDogNmDict.Remove(careId);
        MsgConfirmUI.i.Alert(true, VisitOK, careId.ToString(), VisitCancel, null, "10219", osNm, dogs);
    }

    private void VisitCancel(object param)
    {
        FreshCareMsg();
    }

    /// <summary>
    /// The setter maps 2 to floor 1 and 1 to floor 2. Any other value, such as 3, leaves _outFloor
    /// unchanged, and the build checks treat 3 separately as admitting floors 1 and 2.
    /// </summary>
    private static int _outOptType = 2;
    private static int _outFloor = 1;
    public static int outOptType
    {
        get { return _outOptType; }
        set
        {
            _outOptType = value;
            switch (_outOptType)
            {
                case 2:
                    // 一楼入二楼出
                    _outFloor = 1;
                    break;

                case 1:
                    _outFloor = 2;
                    break;
            }
        }
    }

    /// <summary>
    /// Builds the player's dogs that are visible in the current context and picks iDogScript. On
    /// the first call it also queues care notices. It then settles the selection names and builds
    /// the dogs in careDogDict.
    /// </summary>
    public void BldIAllDog()
    {
        UserData me = DataFactory.MyUserData;
        GameData md = me.GetGameData(me.mainDog);
        string mdSltName = GetDogNowFloorFirst();

        // In the player's own room with optType 1, 2 or 3, both selection names are reset to the
        // floor's first dog. Otherwise names cached from an earlier scene are kept.
        if (Global.i.IsMyRoom) {
            if (House.optType == 3 || House.optType == 1 || House.optType == 2) {
                nowSltName = mdSltName;
                mySltName = mdSltName;
            }
        }
        bool mayFirstCreated = false;
        BaseDogScript mayFirstCreatedScr = null;
        string fc_nm = string.Empty;// 可能的被优先选中的名字
        foreach (GameData gd in me.dogDict.Values)
        {
            Debug.Log("[DogMgr.BldIAllDog] gd.key = " + gd.key);
            // Cared dogs in dogDict are never built here. They are only queued by careId for
            // FreshCareMsg, and only until addCared is set.
            if (gd.isCared)
            {
                if (addCared)
                {
                    continue; // 此处判定即可
                }
                if (!careDogNmDict.ContainsKey(gd.careId))
                {
                    careDogNmDict[gd.careId] = new ArrayList();
                }
                careDogNmDict[gd.careId].Add(gd);
            }
            else
            {
                // The acting dog is built only when its store is neither 100 nor 200 and no iDog
                // is registered yet, which prevents a second copy.
                if (gd.key == myNowActName && gd.store != 200 && gd.store != 100)
                {
                    if (iDog == null)
                    {
                        bool pass = false;
                        if (Global.i.IsMyRoom)
                        {
                            // 在迎宾的时候做特别处理
                            if ((House.optType == 3 && (gd.store == 1 || gd.store == 2)) || gd.store == House.i.m_nCurFloor)
                            {
                                pass = true;
                            }
                        }
                        else
                        {
                            if ((outOptType == 3 && (gd.store == 1 || gd.store == 2)) || (outOptType != 3 && gd.store == _outFloor))
                            {
                                pass = true;
                            }
                        }
                        if (pass)
                        {
                            // Only the acting dog gets a shadow with true. Setting mayFirstCreated
                            // stops later dogs from replacing iDogScript.
                            iDogScript = BldDog(gd);
                            iDogScript.FreshShadow(true);
                            mayFirstCreated = true;
                            fc_nm = gd.key;
                        }
                    }
                }
                else
                {
                    // Other dogs use the same visibility rule as the acting dog.
                    bool pass = false;
                    if (Global.i.IsMyRoom)
                    {
                        // 在迎宾的时候做特别处理
                        if ((House.optType == 3 && (gd.store == 1 || gd.store == 2)) || gd.store == House.i.m_nCurFloor)
                        {
                            pass = true;
                        }
                    }
                    else
                    {
                        if ((outOptType == 3 && (gd.store == 1 || gd.store == 2)) || (outOptType != 3 && gd.store == _outFloor))
                        {
                            pass = true;
                        }
                    }
                    if (pass)
                    {
                        mayFirstCreatedScr = BldDog(gd);
                        mayFirstCreatedScr.FreshShadow(false);
                    }
                }
                // Until the acting dog is built, each other dog built here also becomes
                // iDogScript. The last one built therefore wins when the acting dog is hidden or
                // comes later.
                if (!mayFirstCreated)
                {
                    if (Global.i.IsMyRoom)
                    {
                        // 在迎宾的时候不重设 iDogScript
                        if ((House.optType == 3 && (gd.store == 1 || gd.store == 2)) || gd.store == House.i.m_nCurFloor)
                        {
                            iDogScript = mayFirstCreatedScr;
                        }
                    }
                    else
                    {
                        if ((outOptType == 3 && (gd.store == 1 || gd.store == 2)) || (outOptType != 3 && gd.store == _outFloor))
                        {
                            iDogScript = mayFirstCreatedScr;
                        }
                    }
                }
            }
        }
        // When no name survives from an earlier scene, the floor-first name is used. myNowActName
        // then follows mySltName, and its setter logs the value.
        if (CommonUtils.IsEmpty(mySltName)) // 无缓存可用 进入新场景
        {
            mySltName = mdSltName;
        }
        myNowActName = mySltName;

        // Dogs in careDogDict go through the same visibility rule and get no shadow. They never
        // become iDogScript.
        foreach (GameData gd in me.careDogDict.Values)
        {
            if (Global.i.IsMyRoom)
            {
                if ((House.optType == 3 && (gd.store == 1 || gd.store == 2)) || gd.store == House.i.m_nCurFloor)
                {
                    mayFirstCreatedScr = BldDog(gd);
                    mayFirstCreatedScr.FreshShadow(false);
                }
            }
            else
            {
                if ((outOptType == 3 && (gd.store == 1 || gd.store == 2)) || (outOptType != 3 && gd.store == _outFloor))
                {
                    mayFirstCreatedScr = BldDog(gd);
                    mayFirstCreatedScr.FreshShadow(false);
                }
            }
        }
        addCared = true;
    }

    /// <summary>
    /// Makes the new dog iDogScript and the selected dog, but leaves myNowActName alone. If iDog
    /// still resolves to another registered dog, the iDogScript getter returns that dog instead of
    /// this one.
    /// </summary>
    public Transform BldIDog(GameData gd)
    {
        iDogScript = BldDog(gd);
        iDogScript.FreshShadow(true);
        mySltName = gd.key;
        return iDogScript.transform;
    }

    public void BldOAllDog()
    {
        // Only an exact empty string stops the build.
        if (DataFactory.VisitUserId == string.Empty)
        {
            return;
        }
        // The joy-state snapshot is rebuilt for each visible non-cared dog of the visited user.
        DataFactory.otherDogsStateWhenEnterByDogId.Clear();
        UserData ou = DataFactory.OUserData;
        bool hasCFloor = false;
        foreach (GameData gd in ou.dogDict.Values)
        {
            Debug.Log("dog store == " + gd.store);
            if (gd.isCared)
            {
                continue; // 此处判定即可
            }
            // In the yard, any store except 100 and 200 is visible. Otherwise the dog must be on
            // the current floor.
            if ((Global.i.loc == Locale.Yard && (gd.store != 100 && gd.store != 200)) || gd.store == House.i.m_nCurFloor)
            {
                BaseDogScript ot = BldDog(gd);
                // The main dog always becomes the target. Before it is found, each built dog
                // becomes the target in turn, and after it is found hasCFloor blocks overwrites.
                // Example: with A, B (main) and C visible, the target goes A, then B, and stays B.
                if (gd.dogId == ou.mainDog)
                {
                    oDogScript = ot;
                    tarSltName = oDogScript.name;
                    hasCFloor = true;
                }
                if (!hasCFloor)// 兼容切出场景时狗万不得已切换了楼层
                {
                    oDogScript = ot;
                    tarSltName = oDogScript.name;
                }
                DataFactory.otherDogsStateWhenEnterByDogId[gd.key] = gd.GetJoyState();
            }
        }
        // The visited user's cared dogs are built without a shadow and never become the target.
        foreach (GameData gd in ou.careDogDict.Values)
        {
            if ((Global.i.loc == Locale.Yard && (gd.store != 100 && gd.store != 200)) || gd.store == House.i.m_nCurFloor)
            {
                BaseDogScript ot = BldDog(gd);
                ot.FreshShadow(false);
            }
        }
    }

    public void BldOMainDog()
    {
        GameData ogd = DataFactory.OUserData.mainDogData;
        oDogScript = BldDog(ogd);
    }

    /// <summary>
    /// 重设狗的比例...
    /// </summary>
    public void ScaleIDog()
    {
        // Looks up data by myNowActName and applies the plain data scale, without the 2.5 factor
        // used by display builds.
        GameData a = DataFactory.GetData<GameData>(myNowActName);
        if (a != null) {
            ScaleDog(iDog, a.Scale);
        }
    }
    public Transform ScaleIDog(int dogId)
    {
        // Returns the dog, or null when that dog is not registered; in that case nothing is
        // scaled.
        GameData a = DataFactory.GetMyGameData(dogId);
        Transform d = GetDog(a.key);

        if (d != null)
        {
            ScaleDog(d, a.Scale);
        }
        return d;
    }
    public void ScaleDogByPer(Transform dog, float per)
    {
        // Multiplies per by the data scale, so per 2.5 with Scale 0.8 gives 2.
        GameData gd = DataFactory.GetData<GameData>(dog.name);
        ScaleDog(dog, per * gd.Scale);
    }
    public void ScaleDog(Transform dog, float scale)
    {
        if (dog == null)
        {
            return;
        }
        // Applies a uniform scale on all three axes. A null dog is ignored.
        dog.localScale = scale * Vector3.one;
    }

    public void OnHouse(Vector3 posi)
    {
        // In the player's own room, only the player's dogs are built. When visiting, both sides
        // are built and the visited dogs are placed first. Every dog is put on the same point
        // posi, and iDog then plays stand.
        if (Global.i.IsMyRoom)
        {
            BldIAllDog();
        }
        else
        {
            BldIAllDog();
            BldOAllDog();
            PlaceOAllDog(posi);
            if (oDog != null)
            {
                DogStand(oDog);
            }
        }
        PlaceIAllDog(posi);
        DogStand(iDog);
    }

    public void Update()
    {
        // Does nothing in these locations or in the player's own room. It also needs both dogs
        // present, neither busy, and both current commands of type "1". The checks then run in
        // priority order: lick, circle, meet, follow.
        if (Global.i.loc == Locale.Park || Global.i.loc == Locale.Buty || Global.i.loc == Locale.AuctionStreet || Global.i.loc == Locale.AuctionHouse)
        {
            return;
        }
        if (Global.i.IsMyRoom)
        {
            return;
        }
        if (iDog == null || iDogScript == null || iDogScript.IsBusing() || oDogScript == null || oDogScript.IsBusing())
        {
            return;
        }
        CmdData iCmd = DataFactory.GetData<CmdData>(iDog.name);
        CmdData oCmd = DataFactory.GetData<CmdData>(oDog.name);
        if (iCmd.NowCmdBaseData.Type != "1" || oCmd.NowCmdBaseData.Type != "1")
        {
            return;
        }
        if (Lick())
        {
            return;
        }
        if (iCmd.NowState.Equals("t_circle") && oCmd.NowState.Equals("t_circle"))
        {
            // The circle lasts 2 seconds from circleTime. After that, only iDog is switched to
            // t_walk.
            if (Time.time - circleTime > 2f)
            {
                AnimationManager.MyMgr.PlayTargetAnimation(iDog.animation, "t_walk");
                return;
            }
            // Each dog moves toward a point on a circle of radius 40 in the XZ plane around
            // centerPos, and its angle grows by 0.01 radians per call. Each dog faces 1 radian
            // further ahead. Example: at iAngle 0 the target is centerPos+(0,0,40), and the look
            // point at 1.01 radians is about centerPos+(33.9,0,21.2).
            float radius = 40f;
            Vector3 iTarget = centerPos + new Vector3(radius, 0, 0) * Mathf.Sin(iAngle) + new Vector3(0, 0, radius) * Mathf.Cos(iAngle);
            GameUtils.SimpleMove(iDog.gameObject, iTarget, 1f, true);
            Vector3 oTarget = centerPos + new Vector3(radius, 0, 0) * Mathf.Sin(oAngle) + new Vector3(0, 0, radius) * Mathf.Cos(oAngle);
            GameUtils.SimpleMove(oDog.gameObject, oTarget, 1f, true);
            iAngle += 0.01f;
            oAngle += 0.01f;
            Vector3 lookPos = centerPos + new Vector3(radius, 0, 0) * Mathf.Sin(iAngle + 1f) + new Vector3(0, 0, radius) * Mathf.Cos(iAngle + 1f);
            iDog.LookAt(lookPos);
            lookPos = centerPos + new Vector3(radius, 0, 0) * Mathf.Sin(oAngle + 1f) + new Vector3(0, 0, radius) * Mathf.Cos(oAngle + 1f);
            oDog.LookAt(lookPos);
            return;
        }
        // When only one dog is circling, both dogs play t_meet.
        if (iCmd.NowState.Equals("t_circle") || oCmd.NowState.Equals("t_circle"))
        {
            AnimationManager.MyMgr.PlayTargetAnimation(iDog.animation, "t_meet");
            AnimationManager.GetInstance(oDog.name).PlayTargetAnimation(oDog.animation, "t_meet");
            return;
        }
        FollowRun();
    }

    private bool FollowRun()
    {
        // Does nothing during the guide, within 60 seconds of the last trigger, or while the dogs
        // are closer than about 54.8 units (a squared distance of 3000).
        if (TaskManager.IsOnGuide || Time.time - preTarTime < 60f || (iDog.position - oDog.position).sqrMagnitude < 3000f)
        {
            return false;
        }
        CmdData cmd = DataFactory.GetData<CmdData>(iDog.name);
        // If iDog is already following, only the timer restarts. Otherwise a random registered dog
        // is told to follow.
        if (cmd.NowState == "t_follow" || cmd.NowState == "t_follow_to")
        {
            preTarTime = Time.time;
            return true;
        }
        preTarTime = Time.time;
        Transform dog = GetRandomDog();
        AnimationManager.GetInstance(dog.name).PlayTargetAnimation(dog.animation, "t_follow");
        return true;
    }

    private bool Lick()
    {
        // Returns false in the player's own room. Otherwise it picks a random dog; if that dog is
        // already licking, it refreshes the cooldown and returns true, so Update stops there.
        if (Global.i.IsMyRoom)
        {
            return false;
        }
        Transform dog = GetRandomDog();
        CmdData cmd = DataFactory.GetData<CmdData>(dog.name);
        if (cmd.NowState == "t_lick" || cmd.NowState == "t_lick_run")
        {
            lickTime = Time.time;
            return true;
        }
        if (Time.time - lickTime < 60f)
        {
            return false;
        }
        // After the 60-second cooldown, a draw under 500 out of 1000 skips the attempt and
        // restarts the cooldown.
        if (CommonUtils.GetRandomInt(1000) < 500)
        {
            lickTime = Time.time;
            return false;
        }
        return LickDo(dog);
    }

    private bool LickDo(Transform dog)
    {
        lickTime = Time.time;
        // The partner comes from GetAnotherDog, which gives the other side's selected dog.
        Transform other = GetAnotherDog(dog.name);
        if (other == null)
        {
            return false;
        }
        CmdData cmd = DataFactory.GetData<CmdData>(other.name);
        if (cmd.NowState == "t_lick" || cmd.NowState == "t_lick_run")
        {
            lickTime = Time.time;
            return true;
        }
        // Dogs closer than 100 units (a squared distance of 10000) are not sent to lick.
        if ((dog.position - other.position).sqrMagnitude < 10000f)
        {
            return false;
        }
        // Both behaviours get the midpoint before either animation starts. Example: dogs at
        // (0,0,0) and (200,0,0) meet at (100,0,0). The runner starts only if the partner's t_lick
        // actually plays.
        Vector3 midPos = (dog.position + other.position) / 2f;
        CmdBehavBase behav = CmdBehavClses.GetCmdBehavCls(dog.name, "t_lick_run");
        behav.TargetPos = midPos;
        behav = CmdBehavClses.GetCmdBehavCls(other.name, "t_lick");
        behav.TargetPos = midPos;
        if (AnimationManager.PlayTargetAnimation(other, "t_lick"))
        {
            AnimationManager.PlayTargetAnimation(dog, "t_lick_run");
        }
        return true;
    }

    private void PlaceIAllDog(Vector3 posi)
    {
        // iDog is placed first, then every registered player dog goes to the same point, so iDog
        // may be placed twice.
        if (iDog != null)
        {
            PlaceDog(iDog, posi);
        }
        foreach (GameData gd in DataFactory.MyUserData.dogDict.Values)
        {
            Transform dog = GetDog(gd.key);
            if (dog == null)
            {
                continue;
            }
            PlaceDog(dog, posi);
        }
    }

    private void PlaceOAllDog(Vector3 posi)
    {
        // oDog is given a fixed 60-degree yaw and then turned toward posi.
        if (oDog != null)
        {
            PlaceDog(oDog, posi);
            oDog.localRotation = Quaternion.AngleAxis(60, Vector3.up);
            oDog.LookAt(posi);
        }
        foreach (GameData gd in DataFactory.OUserData.dogDict.Values)
        {
            Transform dog = GetDog(gd.key);
            if (dog == null)
            {
                continue;
            }
            PlaceDog(dog, posi);
        }
        // Cared dogs of the visited user go to the same point as the rest.
        foreach (GameData gd in DataFactory.OUserData.careDogDict.Values)
        {
            Transform dog = GetDog(gd.key);
            if (dog == null)
            {
                continue;
            }
            PlaceDog(dog, posi);
        }
    }

    private void PlaceDog(Transform dog, Vector3 posi)
    {
        // posi is a value copy, so forcing y to 180 on floor 2 does not change the caller's
        // vector.
        if (House.i.m_nCurFloor == 2)
        {
            posi.y = 180;
        }
        dog.position = posi;
        // Rotation is reset only while Global.i.isEnterGame is set.
        if (Global.i.isEnterGame)
        {
            dog.eulerAngles = Vector3.zero;
        }
    }

    // 楼层 客人 与 召回 调用
    public void Seek2Camera()
    {
        // Skips these locations, a missing iDog, and a current dog whose type is 0.
        if (Global.i.loc == Locale.Park || Global.i.loc == Locale.Sport || Global.i.loc == Locale.Buty || Global.i.loc == Locale.AuctionStreet)
        {
            return;
        }
        if (iDog == null || DataFactory.MyGameData.type == 0)
        {
            return;
        }
        TaskManager.OptFunc(25);
        // The target sits 120 units in front of the camera, or 220 units while task "10002" is
        // current.
        float addZ = 120;
        if (TaskManager.IsCurrentTask("10002")) // 2楼引导任务中是作为特殊处理，满足任务条件
        {
            addZ += 100;
        }
        Vector3 adp = Global.i.actCamera.TransformPoint(new Vector3(0, 0, addZ));
        if (House.i.m_nCurFloor == 2)
        {
            adp.y = 180;
        }

        SeekDog(adp);
    }

    /// <summary>
    /// These x offsets spread several dogs around one point: 0, +20, -20, -40, +40, -60, +60. The
    /// index wraps to 0 after all seven are used.
    /// </summary>
    public static Vector3[] addPos = new Vector3[] { Vector3.zero, Vector3.right * 20, Vector3.right * -20, Vector3.right * -40, Vector3.right * 40, Vector3.right * -60, Vector3.right * 60 };

    private void SeekDog(Vector3 posi)
    {
        // In the player's own room, each non-cared dog on the current floor is handled. Any dog in
        // ball play aborts the whole call, including dogs not yet reached.
        if (Global.i.IsMyRoom)
        {
            // 判断一次任务条件是否满足
            bool f = false;
            int addIdx = 0;
            foreach (GameData gd in DataFactory.MyUserData.dogDict.Values)
            {
                if (gd.isCared)
                {
                    continue; // 此处判定即可
                }
                if (gd.store != House.i.m_nCurFloor)
                {
                    continue;
                }
                Transform dog = GetDog(gd.key);
                CmdData cdata = DataFactory.GetData<CmdData>(gd.key);
                switch (cdata.NowState)
                {
                    case "playBall":
                    case "playBallAct":
                    case "viewPlayBall":
                        return;
                }
                // A dog already within 10 units (a squared distance of 100) counts toward the
                // task, and TaskExecute runs once per call however many dogs are close.
                if ((dog.position - posi).sqrMagnitude < 100)
                {
                    if (!f)
                    {
                        TaskManager.TaskExecute(2, 1);
                        f = true;
                    }
                }
                else
                {
                    // Far dogs take successive slots. A slot whose x lies outside actScope skips
                    // that dog but still uses up the slot. Example: with posi.x 0, the third far
                    // dog gets slot 2 at x -20.
                    if (addIdx >= addPos.Length) addIdx = 0;
                    Vector3 adp = posi + addPos[addIdx];
                    if (adp.x > House.i.actScope[0] && adp.x < House.i.actScope[1])
                    {
                        BaseDogScript bds = dog.GetComponent<BaseDogScript>();
                        SeekDog(dog, adp);
                        bds.callIdx = addIdx;
                    }
                    addIdx++;
                }
            }
            return;
        }
        // Outside the own room, only iDog's ball play aborts the call.
        CmdData cdata2 = DataFactory.GetData<CmdData>(iDog.name);
        switch (cdata2.NowState)
        {
            case "playBall":
            case "playBallAct":
            case "viewPlayBall":
                return;
        }
        // Both dogs go 20 units either side of posi, keeping their left-right order. Example:
        // posi.x 0, iDog.x 50, oDog.x 80 puts iDog at -20 and oDog at +20.
        Vector3 idogPos = posi, odogPos = posi;
        if (oDog != null)
        {
            if (iDog.position.x > posi.x)
            {
                if (oDog.position.x > posi.x && oDog.position.x > iDog.position.x)
                {
                    idogPos = posi + new Vector3(-20, 0, 0);
                    odogPos = posi + new Vector3(20, 0, 0);
                }
                else
                {
                    idogPos = posi + new Vector3(20, 0, 0);
                    odogPos = posi + new Vector3(-20, 0, 0);
                }
            }
            else
            {
                if (oDog.position.x <= posi.x && oDog.position.x < iDog.position.x)
                {
                    idogPos = posi + new Vector3(20, 0, 0);
                    odogPos = posi + new Vector3(-20, 0, 0);
                }
                else
                {
                    idogPos = posi + new Vector3(-20, 0, 0);
                    odogPos = posi + new Vector3(20, 0, 0);
                }
            }

        }
        // If iDog is already within 3 units (a squared distance of 9) of its slot, neither dog is
        // moved.
        if ((iDog.position - idogPos).sqrMagnitude < 9)
        {
            return;
        }
        SeekDog(iDog, idogPos);
        if (oDog != null)
        {
            if ((oDog.position - odogPos).sqrMagnitude < 9)
            {
                return;
            }
            SeekDog(oDog, odogPos);
        }
    }

    private void SeekDog(string name, Vector3 posi)
    {
        SeekDog(GetDog(name), posi);
    }

    /// <summary>
    /// Only an animation is chosen. Joy state 3 always walks quickly. Otherwise the dog runs when
    /// farther than 100 units, and that distance is measured after y is forced to 180 on floor 2.
    /// </summary>
    private void SeekDog(Transform dog, Vector3 posi)
    {
        if (House.i.m_nCurFloor == 2)
        {
            posi.y = 180;
        }
        switch (DataFactory.GetData<GameData>(dog.name).GetJoyState())
        {
            case 3:
                AnimationManager.GetInstance(dog.name).PlayTargetAnimation(dog.animation, "callWalkQuick");
                break;
            default:
                if ((posi - dog.position).sqrMagnitude > 10000)
                {
                    AnimationManager.GetInstance(dog.name).PlayTargetAnimation(dog.animation, "callRun");
                }
                else
                {
                    AnimationManager.GetInstance(dog.name).PlayTargetAnimation(dog.animation, "callWalkQuick");
                }
                break;
        }
    }

    private void SeekIDog(Vector3 posi)
    {
        SeekDog(iDog, posi);
    }

    public void DogBodyCubeActive(bool act)
    {
        // Affects only dogs registered in the store; display and market dogs are not included.
        foreach (Transform tr in store.Values)
        {
            DogBodyCubeActive(tr, act);
        }
    }
    private void DogBodyCubeActive(Transform dog, bool act)
    {
        Tool.SetActiveSelf(dog.Find("BodyCube").gameObject, act);
    }

    private void LookAtCamera(string name)
    {
        // Turns the dog toward the camera about the vertical axis only, because the dog's own y is
        // kept in the look point.
        GetDog(name).LookAt(new Vector3(Global.i.actCamera.position.x, GetDog(name).position.y, Global.i.actCamera.position.z));
    }

    public void SwitchDress()
    {
        // Returns the current dressDog to the room or yard spot and stands it. It then dresses the
        // player's validNextDog, if there is one.
        Vector3 dogPosi = Global.i.loc == Locale.Room ? House.i.dogRoomPosi : House.i.dogYardPosi;
        PlaceDog(dressDog, dogPosi);
        OutDress();
        GameData ngd = DataFactory.MyUserData.validNextDog;
        if (ngd == null)
        {
            return;
        }
        OnDress(ngd.key);
    }

    public Transform dressDog;

    public void OnDress(string key)
    {
        if (CommonUtils.IsEmpty(key))
        {
            return;
        }
        dressDog = GetDog(key);
        if (dressDog == null)
        {
            return;
        }
        // Converts a screen point at x Tool.PxH(220) to world space, then resets y to the floor's
        // dog height.
        Vector3 posi = new Vector3(Tool.PxH(220), House.i.GetDogYPos(), 150);
        posi = GameUtils.GetWorldPosition(posi);
        posi.y = House.i.GetDogYPos();
        PlaceDog(dressDog, posi);
        dressDog.localRotation = Quaternion.AngleAxis(-40, Vector3.up);
        AnimationManager.GetInstance(dressDog.name).PlayTargetAnimation(dressDog.animation, "dress");
    }

    public void OutDress()
    {
        // DogStand ignores a null dog, so calling this with no dressDog is harmless.
        DogStand(dressDog);
        dressDog = null;
    }

    /// <summary>
    /// The flag is set before currDog is checked, so without a current dog OnPaint stays blocked
    /// until OutPaint clears it.
    /// </summary>
    private bool isOnPaint;
    public void OnPaint()
    {
        if (isOnPaint)
        {
            return;
        }
        isOnPaint = true;
        GameData gd = DataFactory.MyUserData.currDog;
        if (gd == null)
        {
            return;
        }
        Transform currDog = GetDog(gd.key);
        if (currDog != null)
        {
            PlaceDog(currDog, House.i.dogRoomPosi);
            AnimationManager.GetInstance(currDog.name).PlayTargetAnimation(currDog.animation, "dress");
        }
    }
    public void OutPaint()
    {
        isOnPaint = false;
        GameData gd = DataFactory.MyUserData.currDog;
        if (gd == null)
        {
            return;
        }
        DogStand(gd.key);
    }

    private Transform GetRandomDog()
    {
        // In the player's own room the result is always iDog.
        if (Global.i.IsMyRoom)
        {
            return iDog;
        }
        // Picks an index and walks the store values to it, so with Count 3 and idx 2 the third
        // value is returned. If the walk ends without a match, null is returned.
        int idx = CommonUtils.GetRandomInt(store.Count);
        foreach (Transform dog in store.Values)
        {
            if (idx <= 0)
            {
                return dog;
            }
            idx--;
        }
        return null;
    }

    public Transform DogStand(string name)
    {
        // Returns the dog it looked up, which is null when the name is not registered.
        Transform dog = GetDog(name);
        DogStand(dog);
        return dog;
    }

    public void DogStand(Transform dog)
    {
        if (dog == null)
        {
            return;
        }
        // Playing stand is enough when it succeeds. Otherwise the command data is reset and
        // AIFollow points are cleared, unless the current command has a non-empty breakedOnly
        // list.
        if (AnimationManager.GetInstance(dog.name).PlayTargetAnimation(dog.animation, "stand"))
        {
            return;
        }
        CmdData cmd = DataFactory.GetData<CmdData>(dog.name);
        if (cmd.NowCmdBaseData.breakedOnly != null && cmd.NowCmdBaseData.breakedOnly.Length > 0)
        {
            return;
        }
        cmd.Init(dog.name);
        AIFollow af = dog.GetComponent<AIFollow>();
        if (af != null)
        {
            af.ClearPoints();
        }
    }

    public Transform GetAnotherDog(string thisName)
    {
        // A dog owned by the player is paired with the target selection. Any other dog is paired
        // with the player's selection.
        GameData thisGd = DataFactory.GetData<GameData>(thisName);
        if (thisGd.UserId == DataFactory.MyUserId)
        {
            return i.GetTarSltDog();
        }
        else
        {
            return i.GetMySltDog();
        }
    }

    public Dictionary<string, Transform> AllDogs {
        // Exposes the live store dictionary itself, so changes made through it change the
        // registry.
        get { return store; }
    }
}
