/*
 * Holds one pet's state: owner and dog ids, which together form key; level and experience; the
 * hunger, water, clean and joy meters plus health; care and relation data; and display scale. Each
 * meter setter clamps its value, refreshes InfoUi when that panel shows this dog, and reports task
 * progress when the local player's dog reaches the maximum. Hunger, water and clean each map to a
 * good, common or bad state, and that state caps joy, so lowering one of them can pull Joyful down
 * through ChkJoyFul. Experience changes for the local player's dog are written to CacheMng.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * 个人狗狗的信息
 **/
public class GameData : BaseData
{
    public int dogId = 1;
    /// <summary>
    /// inHouse treats every store value other than 100 and 200 as living in the house.
    /// </summary>
    public int store = 1; //默认都住在小屋
    public int tmpStore = 1;
    public int dx = 1; //状态
    public int addCnt;
    /// <summary>
    /// GetNowState only ever returns GOOD, COMM or BAD; STATE_ILL is not produced by it.
    /// </summary>
    public const int STATE_GOOD = 1; //生活状态 好
    public const int STATE_COMM = 2; //生活状态 一般
    public const int STATE_BAD = 3; //生活状态 差
    public const int STATE_ILL = 4;//生病状态
    /// <summary>
    /// These are fractions of a meter's maximum: GetNowState rounds them up as state thresholds,
    /// and GetMaxVal truncates them as joy caps.
    /// </summary>
    public const float STATE_COMM_RATE = 0.8f;
    public const float STATE_BAD_RATE = 0.3f;

    /// <summary>
    /// The same indices 0, 1 and 2 are passed to InfoUi.UpdBar and ChkJoyFul for hunger, water and
    /// clean.
    /// </summary>
    public const int ATTR_TYPE_HUNGER = 0;//饥饿
    public const int ATTR_TYPE_WATER = 1;//口渴
    public const int ATTR_TYPE_CLEAN = 2;//干净
    public const int ATTR_TYPE_JOYFUL = 3;//开心
    public const int ATTR_TYPE_HEALTH = 4;//健康

    /// <summary>
    /// Each flag is a distinct single bit, so several can be OR-ed into one int mask.
    /// </summary>
    public const int ADD_TYPE_HUNGER = 0x00000001;
    public const int ADD_TYPE_WATER = 0x00000002;
    public const int ADD_TYPE_CLEAN = 0x00000004;
    public const int ADD_TYPE_JOYFUL = 0x00000008;
    public const int ADD_TYPE_HEALTH = 0x00000010;

    private string userId;
    string _key;

    int userNId; //FB:Number形式用户UID

    int level;
    int exp;
    public string Name;
    public string TypeStr;

    bool isBoy;
    public string relation;
    public string[] relationArr;
    public Dictionary<string, string> rlName;
    public string blUserId;
    public int blDogId;
    public string blName;

    public int careId = 0;                          //照料哪一个玩家Id
    /// <summary>
    /// Parsed with CommonUtils.DateParse; ResetCare writes it in "yyyy-MM-dd HH:mm:ss" form.
    /// </summary>
    public string careTime;
    public DateTime xoTime;
    int hunger;
    int maxHunger;
    int water;
    public int MaxWater;
    int clean;
    public int MaxClean;

    public string careNm = string.Empty;

    int joyful;
    int maxJoyful;

    int health;

    public string sendCode;
    public string skin;

    public int babyTime = 4321;//宝宝刷新毫秒
    int catchItem;

    public bool inited;
    public DateTime dateCreate;

    public int scaleLvl;//补偿scale

    public int stopAllTime;

    public string clothes;

    public string dateSleep;

    int maxExp;

    public int type; //宠物类型

    /// <summary>
    /// Gives an empty string for any careId below Constants.NPC_NID, otherwise the id as decimal
    /// text.
    /// </summary>
    public string careUID
    {
        get
        {
            if (careId < Constants.NPC_NID)
            {
                return string.Empty;
            }
            return careId.ToString();
        }
    }



    /// <summary>
    /// Builds "UserId_dogId", e.g. user "abc" with dogId 2 gives "abc_2". The same string indexes
    /// happyDict, happyDictFlg, otherDogsStateWhenEnterByDogId, DogMgr and InfoUi.NowGameKey. It is
    /// rebuilt on every read, so it follows later changes to UserId or dogId.
    /// </summary>
    public string key
    {
        get
        {
            if (CommonUtils.IsEmpty(_key))
            {
                _key = UserId + "_" + dogId;
            }
            return UserId + "_" + dogId;
        }
    }


    /// <summary>
    /// Looks up the display name for relationArr[i] in rlName. It returns an empty string if the
    /// array is null or empty, i is past the end, the entry is empty, or rlName lacks it.
    /// </summary>
    public string GetRelaName(int i)
    {
        if (relationArr == null || relationArr.Length <= 0 || i >= relationArr.Length || CommonUtils.IsEmpty(relationArr[i])
            || rlName == null || !rlName.ContainsKey(relationArr[i])
            )
        {
            return string.Empty;
        }
        return rlName[relationArr[i]];
    }

    /// <summary>
    /// 是否正在照顾别人
    /// </summary>
    public bool isCared
    {
        get
        {
            // True only while careId is at least NPC_NID, careTime is set, and careTime still lies
            // ahead of DateTime.Now.
            return careId >= Constants.NPC_NID && !CommonUtils.IsEmpty(careTime) && CommonUtils.DateParse(careTime).Subtract(DateTime.Now).TotalSeconds > 0;
        }
    }



    /// <summary>
    /// Set the first time AddJoyFul refuses an increase, so the notice is shown once. A successful
    /// increase clears it.
    /// </summary>
    bool showAlert = false;
    //是否小时候重来
    int lvlGrowNone = 1;
    /// <summary>
    /// Only affects Scale while IsGrow is false.
    /// </summary>
    public int LvLGrowNone
    {
        get { return lvlGrowNone; }
        set { lvlGrowNone = value; }
    }

    bool isGrow = true;
    public bool IsGrow
    {
        get { return isGrow; }
        set
        {
            isGrow = value;
        }
    }

    int firstSex = 2;
    public int FirstSex
    {
        get { return firstSex; }
        set { firstSex = value; }
    }

    float _scale = 1f;

    /// <summary>
    /// While IsGrow is true, the stored value is returned. Otherwise the value steps by
    /// lvlGrowNone: below 10 gives 0.6, 10–14 gives 0.7, 15–19 gives 0.8, 20–24 gives 0.9, and 25
    /// or more gives 1; e.g. 12 gives 0.7.
    /// </summary>
    public float Scale
    {
        get
        {
            if (IsGrow)
            {
                return _scale;
            }
            else
            {
                if (lvlGrowNone < 10)
                {
                    return 0.6f;
                }
                else if (lvlGrowNone < 15)
                {
                    return 0.7f;
                }
                else if (lvlGrowNone < 20)
                {
                    return 0.8f;
                }
                else if (lvlGrowNone < 25)
                {
                    return 0.9f;
                }
                else return 1f;
            }
        }
        set { _scale = value; }
    }

    /// <summary>
    /// The key passed in is the owner's user id; the type string defaults to "BorderCollie".
    /// </summary>
    public override void Init(string key)
    {
        base.Init(key);
        UserId = key;
        TypeStr = "BorderCollie";
    }

    public string UserId
    {
        get { return userId; }
        set { userId = value; }
    }

    /// <summary>
    /// 设置游戏等级（并设置MAX_VALUE）
    /// </summary>
    /// <value>The level.</value>
    public int Level
    {
        get { return level; }
        set
        {
            // Values of zero or below become 1, so the EXP_VALS[level - 1] lookups stay in range.
            // The bar refresh below runs whenever the panel is active, whichever dog it shows.
            level = value;
            if (level <= 0)
            {
                level = 1;
            }
            if (InfoUi.IsAct)
            {
                InfoUi.i.UpdateBar(this);
            }
        }
    }

    /// <summary>
    /// 获得当前等级的经验值（UI上用）
    /// </summary>
    /// <value>The max exp.</value>
    public int MaxExp
    {
        // EXP_VALS holds cumulative thresholds, and the span of a level is the difference of
        // consecutive entries; if the table were {0,100,250}, level 1 would give 100. At or past
        // the table length, the getter writes level back to the length and returns the last span,
        // so the table needs at least two entries.
        get
        {
            if (level >= Constants.EXP_VALS.Length)
            {
                level = Constants.EXP_VALS.Length;
                return Constants.EXP_VALS[level - 1] - Constants.EXP_VALS[level - 2];
            }
            else
            {
                return Constants.EXP_VALS[level] - Constants.EXP_VALS[level - 1];
            }
        }
    }

    /// <summary>
    /// Adds to the running total through allExp, so the value is cached for the local player's dog,
    /// then refreshes the bar. The new total is returned. Level is not changed here; lvlUp only
    /// reports when a level's span is filled.
    /// </summary>
    public int AddExp(int val)
    {
        allExp += val;
        FreshExp();
        return allExp;
    }

    void FreshExp()
    {
        // This floor writes the field directly, so it bypasses the CacheMng write in allExp.
        if (exp < 0)
        {
            exp = 0;
        }
        // The ratio is pushed only when InfoUi is showing this dog's key.
        if (InfoUi.IsAct && InfoUi.i.NowGameKey == key)
        {
            InfoUi.i.expPer = (float)DogExp / MaxExp;
        }
    }

    public bool lvlUp
    {
        get { return DogExp >= MaxExp; }
    }

    public int allExp
    {
        // The total experience across all levels; the setter saves it under "e", the same short
        // key cacheTable uses.
        get { return exp; }
        set
        {
            exp = value;
            if (UserId == DataFactory.MyUserId)
            {
                CacheMng.i.SetDogData(dogId, exp, "e");
            }
        }
    }

    public int DogExp
    {
        // Progress within the current level; e.g. a total of 130 with a level start of 100 gives
        // 30.
        get { return exp - Constants.EXP_VALS[level - 1]; }
        set
        {
            allExp = value;

            FreshExp();
        }
    }

    /// <summary>
    /// 饥饿值
    /// </summary>
    public int Hunger
    {
        get { return hunger; }
        set
        {
            // The value is clamped to 0..maxHunger. Reaching the maximum after inited starts task
            // (2,4,1) for the local player's dog only.
            hunger = value;
            if (hunger < 0)
            {
                hunger = 0;
            }
            else if (hunger >= maxHunger)
            {
                hunger = maxHunger;
                if (inited && userId == DataFactory.MyUserId)
                    Global.i.StartCoroutine(TaskManager.CompleteTask(2, 4, 1));
            }

            if (InfoUi.i != null && InfoUi.IsAct && InfoUi.i.NowGameKey == key)
            {
                InfoUi.i.UpdBar(0, (float)hunger / MaxHunger);
            }

            // Runs last, so the joy cap reflects the clamped hunger.
            ChkJoyFul(0);
        }
    }

    /// <summary>
    /// prop = 0饥饿上限
    /// </summary>
    public int MaxHunger
    {
        get { return maxHunger; }
        set { maxHunger = value; }
    }

    /// <summary>
    /// 口渴值
    /// </summary>
    public int Water
    {
        get { return water; }
        set
        {
            // Follows the same pattern as Hunger, with bar index 1 and task (2,5,1).
            water = value;
            if (water < 0)
            {
                water = 0;
            }
            else if (water >= MaxWater)
            {
                water = MaxWater;
                if (inited && userId == DataFactory.MyUserId)
                    Global.i.StartCoroutine(TaskManager.CompleteTask(2, 5, 1));

            }

            if (InfoUi.i != null && InfoUi.IsAct && InfoUi.i.NowGameKey == key)
            {
                InfoUi.i.UpdBar(1, (float)water / MaxWater);
            }
            ChkJoyFul(1);
        }
    }

    /// <summary>
    /// 干净值
    /// </summary>
    public int Clean
    {
        get { return clean; }
        set
        {
            // Follows the same pattern as Hunger, with bar index 2, but a full value calls
            // TaskManager.TaskExecute(7, 1) directly instead of starting a coroutine.
            clean = value;
            if (clean < 0)
            {
                clean = 0;
            }
            else if (clean >= MaxClean)
            {
                clean = MaxClean;
                if (inited && userId == DataFactory.MyUserId)
                    TaskManager.TaskExecute(7, 1);

            }

            if (InfoUi.i != null && InfoUi.IsAct && InfoUi.i.NowGameKey == key)
            {
                InfoUi.i.UpdBar(2, (float)clean / MaxClean);
            }
            ChkJoyFul(2);
        }
    }


    /// <summary>
    /// Maps the changed meter to its state and lowers Joyful to that state's cap; it never raises
    /// it. With MaxJoyful 100 and a common state, the cap is (int)(100*0.8) = 80, so joy 95 drops
    /// to 80. Any attr other than 0–2 keeps state 1, so the cap is MaxJoyful.
    /// </summary>
    void ChkJoyFul(int attr)
    {
        int i = 1;

        switch (attr)
        {
            case 0: i = GetHungerState(); break;
            case 1: i = GetWaterState(); break;
            case 2: i = GetCleanState(); break;
        }

        int max = GetMaxVal(i, MaxJoyful);
        if (Joyful > max)
        {
            Joyful = max;
        }
    }

    public bool AddJoyFul(int addVal)
    {
        if (!DataFactory.happyDict.ContainsKey(key))
            DataFactory.happyDict[key] = 0;

        // Because GOOD < COMM < BAD, these steps keep the worst of the three states; e.g. hunger
        // good, water bad, clean common gives bad.
        int stateNow = 1;
        int h = GetHungerState();
        stateNow = h;
        h = GetWaterState();
        if (stateNow != STATE_BAD && h != STATE_GOOD) stateNow = h;
        h = GetCleanState();
        if (stateNow != STATE_BAD && h != STATE_GOOD) stateNow = h;

        // Once joy falls below 80% of max, additions start accumulating in happyDict.
        if (Joyful < (MaxJoyful * STATE_COMM_RATE))
            DataFactory.happyDictFlg[key] = true;

        if (DataFactory.happyDictFlg.ContainsKey(key) && DataFactory.happyDictFlg[key])
            DataFactory.happyDict[key] += addVal;

        // For another player's dog that climbs back above 80% after more than 30 accumulated
        // points, an experience item drops at the dog. The counter and flag are then reset, so
        // another drop needs a new dip below 80%.
        if (
            (DataFactory.happyDictFlg.ContainsKey(key) && DataFactory.happyDictFlg[key]) &&
            Joyful > (MaxJoyful * STATE_COMM_RATE) &&
            UserId != DataFactory.MyUserId &&
            DataFactory.happyDict[key] > 30
            )
        {
            ItemFactory.DropExp(DogMgr.i.GetDog(key).position, 1, 3);
            DataFactory.happyDict[_key] = 0;
            DataFactory.happyDictFlg[key] = false;
        }

        // The cap is checked before adding, and the Joyful setter clamps only to MaxJoyful. With
        // cap 80, joy 78 plus 5 becomes 83.
        int max = GetMaxVal(stateNow, MaxJoyful);

        if (Joyful < max)
        {
            Joyful += addVal;
            showAlert = false;
            return true;
        }
        else
        {
            // Message "10048" is used when joy is full and "10018" when the state cap blocks the
            // increase.
            if (!showAlert)
            {
                showAlert = true;
                string msg = null;
                if (Joyful >= MaxJoyful)
                    msg = MsgManager.GetMsgContent("10048", new string[0]);
                else
                    msg = MsgManager.GetMsgContent("10018", new string[0]);

                NoticeUi.iNote(msg);

                DogMgr.i.GetDog(key).GetComponent<BaseDogScript>().ReCheckProp();

            }

            if (Joyful >= MaxJoyful && IsSick)
                AnimationManager.GetInstance(key).PlayTargetAnimation(DogMgr.i.GetDog(key).animation, "sickSleep");
        }
        return false;
    }

    //活动中-判断Joyful-1-01
    void CheckJoyWhenActivity(int val)
    {
        if (val == 0)
            return;

        Debug.Log("------------------------------------AddJoyFul++++++++Joyful:" + Joyful + "---------------val:" + val + "-------------------MaxJoyful:" + MaxJoyful);

        Debug.Log("-------------------------Curr Key:" + key + "---------------------------------------");
        foreach (string key in DataFactory.otherDogsStateWhenEnterByDogId.Keys)
        {
            Debug.Log(key);
        }
        Debug.Log("---------------------------------------------------------------------------------------");

        if ((Joyful < MaxJoyful && val >= MaxJoyful) && DataFactory.otherDogsStateWhenEnterByDogId.ContainsKey(key) && ChildrenActivityMgr.i.CanGetSweetByJoy())
        {
            int state = DataFactory.otherDogsStateWhenEnterByDogId[key];
            int scope = 0;

            // Entry state 1, 2 or 3 gives a 0%, 10% or 30% chance; Random.Range(0, 100) yields
            // 0..99.
            if (state == 1)
            {
                scope = 0;
            }
            else if (state == 2)
            {
                scope = 10;
            }
            else if (state == 3)
            {
                scope = 30;
            }

            Debug.Log("------scope:" + scope + "preState:" + state + "--------------------------------------------------------------------------------");

            if (scope > 0 && UnityEngine.Random.Range(0, 100) < scope)
            {
                JSONObject jb = new JSONObject();
                jb.Add("m", "childrenregister");
                jb.Add("cmd", "6");
                jb.JustAdd("di", key);
                GameUtils.SendMsg(jb);
            }
        }
    }

    public int Joyful
    {
        get { return joyful; }
        set
        {
            // The order matters: the activity check must see the previous joyful before the
            // assignment replaces it.
            CheckJoyWhenActivity(value);

            joyful = value;
            if (joyful < 0)
            {
                joyful = 0;
            }
            else if (joyful > MaxJoyful)
            {
                joyful = MaxJoyful;
            }
            if (InfoUi.i != null && InfoUi.IsAct && InfoUi.i.NowGameKey == key)
            {
                InfoUi.i.UpdateBar(this);
            }

            // The face updates only if DogMgr currently has a transform for this key.
            Transform dog = DogMgr.i.GetDog(key);
            if (dog != null)
            {
                dog.GetComponent<BaseDogScript>().ChangeFace(this);
            }
        }
    }

    public int MaxJoyful
    {
        get
        {
            // An unset or non-positive maximum falls back to Constants.MAX_PROPS[3] and is stored.
            if (maxJoyful <= 0)
            {
                maxJoyful = Constants.MAX_PROPS[3];
            }
            return maxJoyful;
        }
        set { maxJoyful = value; }
    }

    /// <summary>
    /// 健康度（只用做疾病判断）
    /// </summary>
    public int Health
    {
        get { return health; }
        set
        {
            // The feed is published only when health moves from below max to exactly MaxHealth
            // after inited; it uses the local player's dog name from DataFactory.MyGameData.
            if (inited && health < MaxHealth && value == MaxHealth)
                IPlatform.IPlat.PublishFeed("dog_rehabilitation", new string[] { DataFactory.MyGameData.Name });
            
            health = value;
            if (health < 0)
            {
                health = 0;
            }
            else if (health >= MaxHealth)
            {
                // This task runs for any value at or above max, even if health was already full.
                if (userId == DataFactory.MyUserId)
                    TaskManager.TaskExecute(16, 1);
                
                health = MaxHealth;
            }

            // This runs on every assignment that leaves the local player's dog below full health.
            if (IsSick && userId == DataFactory.MyUserId)
                TaskManager.ChkSpecialTaskById("20001");  // 任务-生病-控制台摄像头

        }
    }

    public bool IsSick
    {
        // Any health below MAX_PROPS[4] counts as sick.
        get { return health < MaxHealth; }
    }

    public int MaxHealth
    {
        get
        {
            return Constants.MAX_PROPS[4];
        }
    }

    string _sex;
    public string sex
    {
        get { return _sex; }
        // Only "1" sets IsBoy; any other string, null included, clears it.
        set { _sex = value; IsBoy = value == "1"; }

    }

    public bool IsBoy
    {
        get { return isBoy; }
        set { isBoy = value; }
    }

    /// <summary>
    /// 饥饿
    /// </summary>
    /// <returns></returns>
    public int GetHungerState()
    {
        return GetNowState(Hunger, MaxHunger);
    }

    /// <summary>
    /// 渴
    /// </summary>
    /// <returns></returns>
    public int GetWaterState()
    {
        return GetNowState(Water, MaxWater);
    }

    /// <summary>
    /// 干净
    /// </summary>
    /// <returns></returns>
    public int GetCleanState()
    {
        return GetNowState(Clean, MaxClean);
    }

    public int GetJoyState()
    {
        return GetNowState(Joyful, MaxJoyful);
    }

    /// <summary>
    /// Thresholds are rounded up. With max 7, ceil(2.1)=3 and ceil(5.6)=6, so 0–2 is bad, 3–5 is
    /// common and 6–7 is good.
    /// </summary>
    int GetNowState(int now, int max)
    {
        if (now < Mathf.CeilToInt(max * STATE_BAD_RATE))
        {
            return STATE_BAD;
        }
        else if (now < Mathf.CeilToInt(max * STATE_COMM_RATE))
        {
            return STATE_COMM;
        }
        else
            return STATE_GOOD;
    }

    /// <summary>
    /// Caps are truncated. With max 7, a common state allows 5 and a bad state allows 2. Any other
    /// state, STATE_ILL included, yields 0.
    /// </summary>
    int GetMaxVal(int state, int max)
    {
        int maxVal = 0;
        switch (state)
        {
            case STATE_GOOD: maxVal = max; break;
            case STATE_COMM: maxVal = (int)(max * STATE_COMM_RATE); break;
            case STATE_BAD: maxVal = (int)(max * STATE_BAD_RATE); break;
        }
        return maxVal;
    }
    public void ResetCare()
    {
        careId = 0;
        careNm = string.Empty;
        // Stamping the current time makes isCared read false, because careTime is no longer ahead
        // of now.
        careTime = CommonUtils.GetFormatDate(DateTime.Now, "yyyy-MM-dd HH:mm:ss");
    }


    public bool inHouse
    {
        get
        {
            return store != 100 && store != 200;
        }
    }

    /// <summary>
    /// 是否过期获取了3天
    /// </summary>
    public bool isExpire3Days
    {
        get
        {
            // Uses fractional days, so 3.01 days between dateCreate and the user's LoginTime
            // already counts.
            return inHouse && DataFactory.MyUserData.LoginTime.Subtract(dateCreate).TotalDays > 3;
        }
    }

    /// <summary>
    /// 扬长值
    /// </summary>
    /// <value>The parse X.</value>
    public Hashtable ParseXT
    {
        // Takes the largest integer value among all keys except "di" and raises xt only upward. If
        // xt is still 0 afterward, it becomes 100; e.g. {"a":"40","b":"75"} from 0 gives 75.
        set
        {
            if (value == null)
            {
                return;
            }
            foreach (var key in value.Keys)
            {
                if (key.ToString() == "di")
                {
                    continue;
                }
                string xtv = value[key] as string;
                int v = CommonUtils.ParseInt(xtv);
                if (v > xt)
                {
                    xt = v;
                }
            }
            if (xt == 0)
            {
                xt = 100;
            }
        }
    }

    /// <summary>
    /// Copies only type, health, level and exp before InitGameVal fills the rest; ids, meters and
    /// care data are not copied here.
    /// </summary>
    public GameData Clone()
    {
        GameData d = new GameData();
        d.TypeStr = TypeStr;
        d.health = health;
        d.level = level;
        d.exp = exp;
        UserDataAction.InitGameVal(d);
        return d;
    }
    public int xt = 0;

    public int hunxue = 0;

    /// <summary>
    /// Uses short keys: "di" id, "e" exp, "hu" hunger, "w" water, "c" clean, "j" joy.
    /// </summary>
    public Hashtable cacheTable
    {
        get
        {
            Hashtable hs = new Hashtable();
            hs["di"] = dogId;
            hs["e"] = exp;
            hs["hu"] = hunger;
            hs["w"] = Water;
            hs["c"] = clean;
            hs["j"] = joyful;
            return hs;
        }
    }

    /// <summary>
    /// Two entries are equal when userId and dogId match; every other field is ignored.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (obj is GameData)
        {
            GameData o = obj as GameData;
            return userId == o.userId && dogId == o.dogId;
        }
        return false;
    }

    //用于Log的方法
    public void Log()
    {
        // Collects ids, meters, clothes and skin into JSON for one Debug.Log line.
        System.Collections.Hashtable jb = new System.Collections.Hashtable();
        jb["dogId"] = dogId;
        jb["exp"] = exp;
        jb["hunger"] = hunger;
        jb["water"] = Water;
        jb["clean"] = clean;
        jb["joy"] = joyful;
        jb["cloth"] = clothes;
        jb["skin"] = skin;

        JSONObject json = new JSONObject();
        json.Add("GameData", jb);
        Debug.Log("GameData : " + json.ToString());
    }
}
