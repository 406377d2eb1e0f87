/*
 * Builds another player's record from a server hashtable: either a full live record or, when an
 * "mhd" sale table is present, a sale entry with only its state and price. Both forms read the
 * "p_n" number first, and SwapNum exchanges that number between two users. CompareTo orders users
 * by level, highest first, then by ascending nId, so a list of users can be sorted with Sort.
 */
using System.Collections;

public class User : System.IComparable<User>
{
    public string familyName = string.Empty;
    public string sNum;
    public int nNum;

    public UserState state;
    public string sId;
    public int nId;
    public int dId; //用户正在抓取的狗狗混血模型ID

    public string uNick;
    public string dNick;
    public bool uIsBoy;
    public bool dIsBoy;
    public string uPicUrl;        //用户头像地址
    public int uPicVer;           
    public int dType;             //用户正在抓取的狗型
    public int lv;
    public int popu;
    public int inter;    //表示魅力和亲密度

    public int vipLv;
    public bool isOnline;
    public bool isInGame;
    public string platId;
    public int room;              //所在房间
    public bool isNotice;
    public bool isBox;
    public string boxId;

    public string price;          //用户抓取
    public bool isCash;
    public int bNum;
    public int bTkt;
    public string bKey;
    public GameData bDog;         //用户抓取需要的狗

    public User()
    { }

    public User(JSONObject jo)
    {
        Parse(jo);
    }

    /// <summary>
    /// Data that is not a Hashtable becomes null through the as cast and is passed on as null.
    /// </summary>
    public User(object data)
    {
        Parse(data as Hashtable);
    }

    private void Parse(JSONObject jo)
    {
        Hashtable data = jo.GetRecd<Hashtable>("d");
        Parse(data);
    }

    /// <summary>
    /// A missing "mhd" key selects the live branch; when it is present, every live field is skipped
    /// and keeps its earlier value.
    /// </summary>
    public void Parse(Hashtable data)
    {
        Hashtable saleData = CommonUtils.GetVal<Hashtable>(data, "mhd");
        sNum = CommonUtils.GetVal<string>(data, "p_n");
        nNum = CommonUtils.ParseInt(sNum);

        if (saleData == null)
        {
            state = UserState.Live;
            sId = CommonUtils.GetVal<string>(data, "i");
            // int.Parse throws if "i" is missing or not a number.
            nId = int.Parse(sId);
            dId = CommonUtils.GetVal<int>(data, "di");
            //用户状态 u:user s:sale y:status
            uNick = CommonUtils.Base64Decode(data["n"]);
            dNick = CommonUtils.Base64Decode(data["name"]);
            uIsBoy = CommonUtils.GetVal<bool>(data, "us");
            dIsBoy = CommonUtils.GetVal<bool>(data, "s");
            uPicUrl = CommonUtils.GetVal<string>(data, "img");
            uPicVer = CommonUtils.GetVal<int>(data, "iv");
            dType = CommonUtils.GetVal<int>(data, "t");
            lv = CommonUtils.GetVal<int>(data, "lvl");     //other user's level
            popu = CommonUtils.GetVal<int>(data, "pp");     //魅力
            inter = CommonUtils.GetVal<int>(data, "love");  //亲密度
            isInGame = true;

            platId = CommonUtils.GetVal<string>(data, "pi");
            room = CommonUtils.GetVal<int>(data, "r");
            isNotice = CommonUtils.GetVal<bool>(data, "ntc");
            isBox = CommonUtils.GetVal<bool>(data, "c");
            boxId = CommonUtils.GetVal<string>(data, "uuid");
            // The "btd" block fills bNum, bTkt and a key from its uid and did; bDog is built only
            // if the outer table also has "dd", and it takes its clothes from the btd table.
            if (data.ContainsKey("btd"))
            {
                Hashtable fData = CommonUtils.GetVal<Hashtable>(data, "btd");
                bNum = CommonUtils.GetVal<int>(fData, "num");
                bTkt = CommonUtils.GetVal<int>(fData, "t");
                string uid = CommonUtils.GetVal<string>(fData, "uid");
                int did = CommonUtils.GetVal<int>(fData, "did");
                bKey = DataFactory.GenKey(uid, did);
                Hashtable dogData = CommonUtils.GetVal<Hashtable>(data, "dd");
                if (dogData != null)
                {
                    bDog = new GameData();
                    bDog.Init(sId);
                    UserDataAction.ParseDogData(bDog, dogData);
                    bDog.clothes = CommonUtils.GetVal<string>(fData, "c");
                }
            }

            // The raw "vipv" value is mapped to a level first, and that level is then passed with
            // the "viptl" and "vipte" values to get vipLv.
            int viptype = CommonUtils.GetVal<int>(data, "vipv");
            viptype = GameUtils.GetVIPLvlByVal(viptype);
            int vipex = CommonUtils.GetVal<int>(data, "viptl");
            string vipte = CommonUtils.GetVal<string>(data, "vipte");
            vipLv = GameUtils.GetVIPLvlByExpire(viptype, vipex, vipte);  //vip情况

            string lastTime = CommonUtils.GetVal<string>(data, "lft");
            isOnline = GameUtils.IsOnline(lastTime);

            if (data.ContainsKey("familyListData"))
            {
                Hashtable fData = CommonUtils.GetVal<Hashtable>(data, "familyListData");
                familyName = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(fData, "name"));
            }

            HeadImgManager.AddData(sId, uPicUrl, uPicVer);
        }
        else
        {
            state = (UserState)CommonUtils.GetVal<int>(saleData, "s");
            // Price fields are read only in the Salable state; other states keep their previous
            // price.
            if (state == UserState.Salable)
            {
                price = CommonUtils.GetVal<string>(saleData, "p");
                isCash = CommonUtils.GetVal<bool>(saleData, "pt");
            }
        }
    }

    /// <summary>
    /// Only the two number fields change hands; every other field stays with its user.
    /// </summary>
    public void SwapNum(User u)
    {
        string s = sNum;
        int i = nNum;

        this.sNum = u.sNum;
        this.nNum = u.nNum;

        u.sNum = s;
        u.nNum = i;
    }

     //按等级排序
    public int CompareTo(User o)
    {
        // The reversed operands give descending level: levels 10 and 5 put the level-10 user
        // first, and equal levels with nId 3 and 9 put nId 3 first.
        int result = o.lv.CompareTo(this.lv);
        if (result == 0)
        {
            result = nId.CompareTo(o.nId);
        }

        return result;
    }
}
