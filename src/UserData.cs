using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One user's data: profile ("d"), properties ("upda"), money ("md"), dogs ("dd"), dogs in care ("dcared"), dog
/// cards ("dcd") and babies ("bbd"), as UserDataAction and the shop, pay and money replies fill them. exp is the
/// user's whole experience; the level follows it through Constants.EXP_VALS, whose entry i is where level i + 1
/// begins.
/// </summary>
public class UserData : BaseData
{
    /// <summary>Dog card of the adoption card 60201001: one more dog for good.</summary>
    public const string CARD_FOREVER = "60201001";
    /// <summary>Dog card of the reprieve card 60201002: one more dog until it expires.</summary>
    public const string CARD_DELAY = "60201002";
    /// <summary>Dogs a user may keep without cards.</summary>
    public const int BASE_DOG_CNT = 2;

    public static string loginRand;

    public string ID;
    public bool inited;
    /// <summary>The profile came from the server, not from a friend or neighbour list.</summary>
    public bool isDB;

    public string NickName;
    /// <summary>"1" boy, "2" girl.</summary>
    public string Sex;
    public string src;
    public string RealName;
    public string Birthday;
    public string Address;
    public string Sign;
    public string Constellation;
    public int roomType;
    public string black;
    /// <summary>Last time the user went off line.</summary>
    public string onlineDate;
    public string familyName;

    public int plate;
    public int level;
    public int exp;
    public int mainDog;
    private int _power;
    /// <summary>The logged-in user's power shows at once on the top bar.</summary>
    public int power
    {
        get { return _power; }
        set
        {
            _power = value;
            if (ID == DataFactory.MyUserId && UserUi.i != null)
            {
                UserUi.i.FreshPowerLine();
            }
        }
    }
    public int maxPower;
    /// <summary>Coins the dogs may still drop today.</summary>
    public int maxMoney;
    public int star;
    public int love;
    public int vipVal;
    public int vipTestLvl;
    public string vipTestExpire;
    private string _cardFrdExpire;
    /// <summary>Expiry of the robot card; a new one is checked at the next read.</summary>
    public string cardFrdExpire
    {
        get { return _cardFrdExpire; }
        set { _cardFrdExpire = value; preChkExp = 0; }
    }
    public int cardFrdLft;
    public string cardExpExpire;
    public int cardExpType;
    public int cardExpLft;
    public int beautyCnt;
    public int uglyCnt;
    public string pkId;
    public int lotteryCnt;
    public int storage_maxdogs;
    public int butyMax;
    public int butyNum;
    public CareType allowCare = CareType.None;

    private int _gameMoney, _rmbMoney, _bindRMB;
    public int gameMoney
    {
        get { return _gameMoney; }
        set { _gameMoney = value; FreshMoney(); }
    }
    public int rmbMoney
    {
        get { return _rmbMoney; }
        set { _rmbMoney = value; FreshMoney(); }
    }
    public int bindRMB
    {
        get { return _bindRMB; }
        set { _bindRMB = value; FreshMoney(); }
    }

    public int rwdTimes;
    public int loginDays;
    public string addBone;
    public int addBoneCnt;
    public DateTime LoginTime;
    public DateTime m_lastAddTime;

    public UserProp prop = new UserProp();
    public ArrayList babyList = new ArrayList();
    public List<DogCardData> cardList = new List<DogCardData>();
    /// <summary>The user's own dogs by dog id.</summary>
    public Dictionary<int, GameData> dogDict = new Dictionary<int, GameData>();
    /// <summary>Other users' dogs this user looks after, by dog key.</summary>
    public Dictionary<string, GameData> careDogDict = new Dictionary<string, GameData>();

    /// <summary>Time.time of the last robot-card check; 0 makes the next read check again.</summary>
    public float preChkExp;
    private bool cardFrdExpired = true;
    private Dictionary<int, List<GameData>> layers;
    private string currDogKey;

    public override void Init(string key)
    {
        base.Init(key);
        ID = key;
    }

    #region money
    public string sGameMoney
    {
        get { return gameMoney.ToString(); }
    }

    public string sRMBMoney
    {
        get { return rmbMoney.ToString(); }
    }

    /// <summary>Bones of both kinds, bought and bound.</summary>
    public int allRMB
    {
        get { return rmbMoney + bindRMB; }
    }

    public int totalRMBMoney
    {
        get { return allRMB; }
    }

    /// <summary>Coins are counted by the client; the logged-in user's total is kept in the money cache.</summary>
    public void AddGameMoney(int val)
    {
        gameMoney += val;
        SaveGameMoney();
    }

    public void SubGameMoney(int val)
    {
        gameMoney = CommonUtils.SubMin0(gameMoney, val);
        SaveGameMoney();
    }

    private void SaveGameMoney()
    {
        if (ID == DataFactory.MyUserId)
        {
            CacheMng.m.SetGameMoney(gameMoney);
        }
    }

    public void AddRMBMoney(int val)
    {
        rmbMoney += val;
    }

    /// <summary>Takes bought bones first, then bound ones.</summary>
    public void SubRMBMoney(int val)
    {
        int fromRmb = Mathf.Min(val, rmbMoney);
        rmbMoney -= fromRmb;
        bindRMB = CommonUtils.SubMin0(bindRMB, val - fromRmb);
    }

    /// <summary>Takes bound bones first, then bought ones.</summary>
    public void SubBindRMBMoney(int val)
    {
        int fromBind = Mathf.Min(val, bindRMB);
        bindRMB -= fromBind;
        rmbMoney = CommonUtils.SubMin0(rmbMoney, val - fromBind);
    }

    public int m_nLeaf
    {
        get { return prop.m_nLeaf; }
        set { prop.m_nLeaf = value; FreshMoney(); }
    }

    /// <summary>The logged-in user's money shows at once on the top bar and, where it is open, in the shop.</summary>
    private void FreshMoney()
    {
        if (ID != DataFactory.MyUserId)
        {
            return;
        }
        if (UserUi.i != null)
        {
            UserUi.i.UpdateGameMoney(this);
        }
        ShopUi.iUpdMoney();
    }

    public void SubColorLeaf(int val)
    {
        m_nLeaf = CommonUtils.SubMin0(m_nLeaf, val);
    }
    #endregion

    #region exp and level
    /// <summary>The logged-in user's experience is kept in the cache as it grows.</summary>
    public int allExp
    {
        get { return exp; }
        set
        {
            exp = value;
            if (ID == DataFactory.MyUserId)
            {
                CacheMng.i.SetUserExp(exp);
            }
        }
    }

    public void AddExp(int val)
    {
        allExp += val;
    }

    /// <summary>Experience where the next level begins (the last entry at the top level).</summary>
    public int levelExp
    {
        get
        {
            int[] vals = Constants.EXP_VALS;
            return vals[Mathf.Clamp(level, 0, vals.Length - 1)];
        }
    }

    /// <summary>The experience has reached the next level.</summary>
    public bool lvlUp
    {
        get { return level < Constants.EXP_VALS.Length && exp >= Constants.EXP_VALS[level]; }
    }

    public int vipLvl
    {
        get { return GameUtils.GetVIPLvlByExpire(GameUtils.GetVIPLvlByVal(vipVal), vipTestLvl, vipTestExpire); }
    }
    #endregion

    #region profile
    public bool IsBoy
    {
        get { return Sex == Constants.SEX_BOY; }
        set { Sex = value ? Constants.SEX_BOY : Constants.SEX_GIRL; }
    }

    public bool isOnline
    {
        get { return GameUtils.IsOnline(onlineDate); }
    }

    public bool isAddBone
    {
        get { return addBone == "1"; }
    }

    public bool hasBaby
    {
        get { return babyList != null && babyList.Count > 0; }
    }

    /// <summary>Houses of the first set (room code ending in 0) have no second floor.</summary>
    public bool OnlyOneFloor
    {
        get { return roomType % 10 == 0; }
    }

    public int family_id
    {
        get { return prop.family_id; }
        set { prop.family_id = value; }
    }

    public int family_post
    {
        get { return prop.family_post; }
        set { prop.family_post = value; }
    }

    public bool isInFamily
    {
        get { return family_id > 0; }
    }
    #endregion

    #region care robot
    public int CareMachineEnergy
    {
        get { return prop.m_nCareMachineEnergy; }
        set { prop.m_nCareMachineEnergy = value; }
    }

    public bool m_bAutoCare
    {
        get { return prop.m_bAutoCare; }
        set { prop.m_bAutoCare = value; }
    }

    public int m_nCareDogTime
    {
        get { return prop.m_nCareDogTime; }
        set { prop.m_nCareDogTime = value; }
    }
    #endregion

    #region cards
    /// <summary>The robot card (60202001) has run out: its date has passed or no uses are left. Checked once a minute.</summary>
    public bool isCardFrdExpire
    {
        get
        {
            if (preChkExp <= 0 || Time.time - preChkExp > 60)
            {
                preChkExp = Mathf.Max(Time.time, 0.001f);
                cardFrdExpired = IsPast(cardFrdExpire) || cardFrdLft <= 0;
            }
            return cardFrdExpired;
        }
    }

    /// <summary>The experience card (60203001-3) has run out.</summary>
    public bool isCardExpExpire
    {
        get { return IsPast(cardExpExpire); }
    }

    /// <summary>Experience factor of the experience card: 1.5 for the first kind, 2 for the others.</summary>
    public float cardExpRate
    {
        get { return cardExpType <= 1 ? 1.5f : 2f; }
    }

    private static bool IsPast(string date)
    {
        return CommonUtils.IsEmpty(date) || CommonUtils.DateParse(date) <= DateTime.Now;
    }

    private static bool IsValidCard(DogCardData card)
    {
        return card.itemId == CARD_FOREVER || (card.itemId == CARD_DELAY && !IsPast(card.expire));
    }

    public int foreverCardCnt
    {
        get
        {
            int cnt = 0;
            foreach (DogCardData card in cardList)
            {
                if (card.itemId == CARD_FOREVER) cnt++;
            }
            return cnt;
        }
    }

    /// <summary>Dogs the user may keep: two, one more for each adoption card and each reprieve card not expired.</summary>
    public int liveDogCnt
    {
        get
        {
            int cnt = BASE_DOG_CNT;
            foreach (DogCardData card in cardList)
            {
                if (IsValidCard(card)) cnt++;
            }
            return cnt;
        }
    }

    /// <summary>There are more dogs at home than allowed and a reprieve card has expired: the dogs over go back.</summary>
    public bool mustSysBkDog
    {
        get
        {
            if (nowDogCntNoStore <= liveDogCnt)
            {
                return false;
            }
            foreach (DogCardData card in cardList)
            {
                if (card.itemId == CARD_DELAY && IsPast(card.expire)) return true;
            }
            return false;
        }
    }
    #endregion

    #region dogs
    public void AddGameData(GameData gameData)
    {
        dogDict[gameData.dogId] = gameData;
    }

    /// <summary>The user's dog of that id; a new one (registered under its key) if the user has none yet.</summary>
    public GameData GetGameData(int dogId)
    {
        GameData gameData;
        if (!dogDict.TryGetValue(dogId, out gameData))
        {
            gameData = new GameData();
            gameData.Init(ID);
            gameData.dogId = dogId;
            dogDict[dogId] = gameData;
            DataFactory.SetData<GameData>(gameData.key, gameData);
        }
        return gameData;
    }

    public void DelGameData(GameData gameData)
    {
        if (gameData != null)
        {
            dogDict.Remove(gameData.dogId);
        }
    }

    public void DelAllGameData()
    {
        dogDict.Clear();
    }

    public void DelCareGameData(string key)
    {
        careDogDict.Remove(key);
    }

    /// <summary>Lets go the dogs in care whose care time has ended.</summary>
    public void FreshCareDog()
    {
        List<string> ended = new List<string>();
        foreach (KeyValuePair<string, GameData> ie in careDogDict)
        {
            if (!ie.Value.isCared) ended.Add(ie.Key);
        }
        foreach (string key in ended)
        {
            careDogDict.Remove(key);
        }
    }

    public GameData mainDogData
    {
        get { return GetGameData(mainDog); }
    }

    /// <summary>Dogs at home (not in storage 100 or the family 200) plus the dogs in care.</summary>
    public int nowDogCntNoStore
    {
        get
        {
            int cnt = careDogDict.Count;
            foreach (GameData gd in dogDict.Values)
            {
                if (gd.inHouse && !gd.isCared) cnt++;
            }
            return cnt;
        }
    }

    public bool IsNoDogInHouse
    {
        get
        {
            foreach (GameData gd in dogDict.Values)
            {
                if (gd.inHouse && !gd.isCared) return false;
            }
            return true;
        }
    }

    /// <summary>Id of the first sick dog at home, 0 if none.</summary>
    public int SickDogId
    {
        get
        {
            foreach (GameData gd in dogDict.Values)
            {
                if (gd.IsSick && !gd.isCared) return gd.dogId;
            }
            return 0;
        }
    }

    /// <summary>The user's dogs by where they stay: 1 and 2 the floors, 100 the storage, 200 the family.</summary>
    public Dictionary<int, List<GameData>> dogLayerDic
    {
        get
        {
            SetDogLayer();
            return layers;
        }
    }

    /// <summary>Sorts the dogs into the layer lists by their store code; the lists stay the same objects.</summary>
    public void SetDogLayer()
    {
        if (layers == null)
        {
            layers = new Dictionary<int, List<GameData>>();
            foreach (int store in new int[] { 1, 2, 100, 200 })
            {
                layers[store] = new List<GameData>();
            }
        }
        foreach (List<GameData> list in layers.Values)
        {
            list.Clear();
        }
        foreach (GameData gd in dogDict.Values)
        {
            List<GameData> list;
            if (layers.TryGetValue(gd.store, out list))
            {
                list.Add(gd);
            }
        }
    }

    /// <summary>The dog being dressed: the one chosen last, else the acting dog, else the first one in the scene.</summary>
    public GameData currDog
    {
        get
        {
            GameData gd = FindDog(currDogKey);
            if (gd == null)
            {
                gd = FindDog(DogMgr.myNowActName);
            }
            if (gd == null)
            {
                foreach (GameData d in dogDict.Values)
                {
                    if (IsInScene(d)) { gd = d; break; }
                }
            }
            currDogKey = gd == null ? null : gd.key;
            return gd;
        }
    }

    /// <summary>Moves on to the next dog in the scene after the current one, round to the first.</summary>
    public GameData validNextDog
    {
        get
        {
            GameData now = currDog;
            List<GameData> dogs = new List<GameData>();
            foreach (GameData d in dogDict.Values)
            {
                if (IsInScene(d)) dogs.Add(d);
            }
            if (dogs.Count == 0)
            {
                return null;
            }
            GameData next = dogs[(dogs.IndexOf(now) + 1) % dogs.Count];
            currDogKey = next.key;
            return next;
        }
    }

    private GameData FindDog(string key)
    {
        if (CommonUtils.IsEmpty(key))
        {
            return null;
        }
        foreach (GameData gd in dogDict.Values)
        {
            if (gd.key == key && IsInScene(gd)) return gd;
        }
        return null;
    }

    private static bool IsInScene(GameData gd)
    {
        return !gd.isCared && DogMgr.i.GetDog(gd.key) != null;
    }
    #endregion
}
