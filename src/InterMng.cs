using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Interaction and courtship between the player's dogs and other players' dogs: the relations
/// ("inter" module), the interaction options of xml/inter and the courtship steps.
/// Courtship stages (opt): "1" friends, "2"/"3" confession pending, "4" in love, "5"/"6" proposal
/// pending, "7" couple. Same-sex pairs skip the confession.
/// </summary>
public class InterMng
{
	public const string OPT_4_FALLING = "4";
	public const string OPT_7_ASK = "7";

	/// <summary> Offset above a dog where its interaction menu opens. </summary>
	public static Vector3 INTER_TOUCH_POS = new Vector3(0, 60, 0);

	/// <summary> Seconds an interaction keeps both dogs busy. </summary>
	public const float INTER_TIME = 5f;

	/// <summary> One interaction of xml/inter: open from relation level lvl and player level uLvl. </summary>
	public class InterOpt
	{
		public string id;
		public string name;
		public int lvl;
		public int uLvl;
	}

	public static List<InterOpt> opts = new List<InterOpt>();

	public static string xml {
		set {
			opts.Clear();
			XmlNode root = (XmlNode)XMLFactory.ParseXML(value);
			if (root == null) return;
			foreach (XmlNode node in root.ChildNodes) {
				if (node.Attributes == null) continue;
				InterOpt opt = new InterOpt();
				foreach (XmlAttribute a in node.Attributes) {
					switch (a.Name) {
						case "id": opt.id = a.Value; break;
						case "name": opt.name = a.Value; break;
						case "lvl": opt.lvl = CommonUtils.ParseInt(a.Value); break;
						case "ulvl": opt.uLvl = CommonUtils.ParseInt(a.Value); break;
					}
				}
				opts.Add(opt);
			}
		}
	}

	private static InterMng _instance;
	public static InterMng Instance {
		get {
			if (_instance == null) {
				_instance = new InterMng();
			}
			return _instance;
		}
	}

	public static void LogoutGC()
	{
		_instance = null;
	}

	/// <summary> An interaction is running. </summary>
	public bool interFlag;
	private float interTime;
	private bool isLoad;

	public Dictionary<string, bool> acceptQH = new Dictionary<string, bool>();
	public Dictionary<string, string> acceptName = new Dictionary<string, string>();
	private Dictionary<string, InterData> datas = new Dictionary<string, InterData>();
	private Dictionary<string, GiftData> gifts = new Dictionary<string, GiftData>();

	/// <summary>
	/// The level of an intimacy value: the highest index of Constants.INTERACTIVE_VAL_ARR it reaches.
	/// </summary>
	public static int GetInterLvl(int val)
	{
		int lvl = 0;
		for (int i = 0; i < Constants.INTER_LVL_CNT; i++) {
			if (val >= Constants.INTERACTIVE_VAL_ARR[i]) {
				lvl = i;
			}
		}
		return lvl;
	}

	public static void OnEnterORoom()
	{
		Instance.interFlag = false;
		InterUI.single = false;
		if (DataFactory.MyUserData.level >= Constants.INTER_OPEN_LVL) {
			InterUI.OpenUI(1, InterUI.initBarPos, DogMgr.mySltName, string.Empty);
		}
	}

	public static void OutRoom()
	{
		Instance.interFlag = false;
		InterUI.UnactAll();
	}

	public static void OutYard()
	{
		Instance.interFlag = false;
		InterUI.UnactAll();
	}

	public void Update()
	{
		if (interFlag && Time.time - interTime > INTER_TIME) {
			interFlag = false;
		}
	}

	public void StartInter()
	{
		interFlag = true;
		interTime = Time.time;
	}

	public void SendMsg(string cmd, params object[] paramVals)
	{
		GameUtils.SendMsg("inter", cmd, paramVals);
	}

	#region data

	public InterData GetInterData(string userId, int dogId, string tUserId, int tDogId)
	{
		string key = InterData.Key(userId, dogId, tUserId, tDogId);
		InterData data;
		if (!datas.TryGetValue(key, out data)) {
			data = new InterData();
			data.userId = userId;
			data.dogId = dogId;
			data.targetUserId = tUserId;
			data.tDogId = tDogId;
			Fill(data);
			datas[key] = data;
		}
		return data;
	}

	/// <summary>
	/// The closest relation with that player, or an empty one (dbData false) when none is known.
	/// </summary>
	public InterData GetInterData(string userId, string tUserId)
	{
		InterData data = GetMaxInterData(userId, tUserId);
		if (data == null) {
			data = new InterData();
			data.userId = userId;
			data.targetUserId = tUserId;
		}
		return data;
	}

	/// <summary> The relation with the highest intimacy between the two players' dogs, or null. </summary>
	public InterData GetMaxInterData(string userId, string tUserId)
	{
		InterData ret = null;
		foreach (InterData data in datas.Values) {
			if (data.userId != userId || data.targetUserId != tUserId) continue;
			if (ret == null || data.Val > ret.Val) ret = data;
		}
		return ret;
	}

	public void DeleteInterData(string userId, int dogId, string tUserId, int tDogId)
	{
		string key = InterData.Key(userId, dogId, tUserId, tDogId);
		datas.Remove(key);
		gifts.Remove(key);
		acceptQH.Remove(key);
		acceptName.Remove(key);
	}

	/// <summary> Names, levels and sexes from the data loaded for both dogs. </summary>
	private void Fill(InterData data)
	{
		GameData my = DataFactory.GetData<GameData>(data.userKey);
		GameData tar = DataFactory.GetData<GameData>(data.tUserKey);
		UserData tUser = DataFactory.GetData<UserData>(data.targetUserId);
		data.IsBoy = tar.IsBoy;
		data.SameSex = my.IsBoy == tar.IsBoy;
		data.tDogName = tar.Name;
		data.tUserName = tUser.NickName;
		data.tLvl = tUser.level;
	}

	/// <summary>
	/// Relation records {u,di,tu,tdi,v,o,bb,im,rate,xc[,tn,tdn,tl,s,ts]}, seen from the player's side.
	/// </summary>
	public void ParseInterData(ArrayList list)
	{
		if (list == null) return;
		foreach (Hashtable ht in list) {
			string u = CommonUtils.GetVal<string>(ht, "u");
			int di = CommonUtils.GetVal<int>(ht, "di");
			string tu = CommonUtils.GetVal<string>(ht, "tu");
			int tdi = CommonUtils.GetVal<int>(ht, "tdi");
			bool isMy = CommonUtils.GetVal<string>(ht, "im") == "1";
			if (u != DataFactory.MyUserId && tu == DataFactory.MyUserId) {
				tu = u;
				u = DataFactory.MyUserId;
				int tmp = di;
				di = tdi;
				tdi = tmp;
				isMy = !isMy;
			}
			InterData data = GetInterData(u, di, tu, tdi);
			data.Val = CommonUtils.GetVal<int>(ht, "v");
			data.opt = CommonUtils.GetVal<string>(ht, "o");
			if (CommonUtils.IsEmpty(data.opt)) data.opt = "1";
			data.baby = CommonUtils.GetVal<int>(ht, "bb");
			data.rate = CommonUtils.GetVal<int>(ht, "rate");
			data.xoCnt = CommonUtils.GetVal<int>(ht, "xc");
			data.isMy = isMy;
			data.dbData = true;
			if (ht.ContainsKey("tn")) data.tUserName = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(ht, "tn"));
			if (ht.ContainsKey("tdn")) data.tDogName = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(ht, "tdn"));
			if (ht.ContainsKey("tl")) data.tLvl = CommonUtils.GetVal<int>(ht, "tl");
			if (ht.ContainsKey("ts")) data.IsBoy = CommonUtils.GetVal<string>(ht, "ts") == "1";
			if (ht.ContainsKey("s")) data.SameSex = data.IsBoy == (CommonUtils.GetVal<string>(ht, "s") == "1");
		}
	}

	/// <summary> Replies of "inter" 1/3/5/7/9 carry relation records in "d". </summary>
	public void MsgExecute(JSONObject json)
	{
		ParseInterData(json.GetRecd<ArrayList>("d"));
		NewsUI.FreshNewUI(5);
	}

	/// <summary> Relations of the player's dogs for the news screen; the first call loads them. </summary>
	public List<MsgData> GetMsgList()
	{
		if (!isLoad) {
			isLoad = true;
			SendMsg("1");
		}
		List<InterData> list = new List<InterData>();
		foreach (InterData data in datas.Values) {
			if (data.dbData && data.userId == DataFactory.MyUserId) list.Add(data);
		}
		list.Sort(delegate(InterData a, InterData b) { return b.Val.CompareTo(a.Val); });
		List<MsgData> ret = new List<MsgData>();
		foreach (InterData data in list) {
			MsgData msg = new MsgData();
			msg.MsgId = "10098";
			msg.fromId = data.targetUserId;
			msg.fromName = data.tUserName;
			msg.interData = data;
			GiftData gift;
			if (gifts.TryGetValue(data.key, out gift)) msg.gift = gift;
			ret.Add(msg);
		}
		return ret;
	}

	public void AddGift(string recUserKey, string reqUserKey, GiftData giftData)
	{
		gifts[recUserKey + "_" + reqUserKey] = giftData;
	}

	#endregion

	#region courtship

	public void SetAccept(int dogId, string tUserId, int tDogId, bool isAccept)
	{
		acceptQH[GetInterData(DataFactory.MyUserId, dogId, tUserId, tDogId).key] = isAccept;
	}

	public void SetAcceptName(int dogId, string tUserId, int tDogId, string name)
	{
		acceptName[GetInterData(DataFactory.MyUserId, dogId, tUserId, tDogId).key] = name;
	}

	public bool IsAccept(int dogId, string tUserId, int tDogId)
	{
		bool ret;
		return acceptQH.TryGetValue(GetInterData(DataFactory.MyUserId, dogId, tUserId, tDogId).key, out ret) && ret;
	}

	public string GetAcceptName(int dogId, string tUserId, int tDogId)
	{
		string ret;
		return acceptName.TryGetValue(GetInterData(DataFactory.MyUserId, dogId, tUserId, tDogId).key, out ret) ? ret : string.Empty;
	}

	/// <summary>
	/// The courtship step a relation stands at: 3 may confess, 4 confession waiting, 5 confession
	/// received, 6 may propose, 7 proposal waiting, 8 proposal received, 10 a couple that may
	/// breed, 0 nothing to do. A pending request was received when its gift is held.
	/// </summary>
	public int InterLvlUp(InterData data, int lvl, bool isAlert)
	{
		int top = Constants.INTER_LVL_CNT - 1;
		bool received = gifts.ContainsKey(data.key);
		int code = 0;
		switch (data.opt) {
			case "1":
				if (data.SameSex) {
					if (lvl >= top) code = 6;
				} else if (lvl >= top - 1) {
					code = 3;
				}
				break;
			case "2":
			case "3":
				code = received ? 5 : 4;
				break;
			case OPT_4_FALLING:
				if (lvl >= top) code = 6;
				break;
			case "5":
			case "6":
				code = received ? 8 : 7;
				break;
			case OPT_7_ASK:
				if (!data.SameSex) code = 10;
				break;
		}
		if (isAlert) AlertInterMsg(code);
		return code;
	}

	/// <summary> True when the step lets the player send a request; a waiting one is noted. </summary>
	public bool AlertInterMsg(int code)
	{
		switch (code) {
			case 3:
			case 6:
				return true;
			case 4:
			case 7:
				NoticeUi.iNote(LocalLang.UITxtConst.BTNWAITING);
				break;
		}
		return false;
	}

	#endregion

	#region baby

	/// <summary> The couple formed by one of the player's dogs and the dog of that key. </summary>
	public InterData GetBabyParentData(string tDogKey)
	{
		foreach (InterData data in datas.Values) {
			if (data.userId == DataFactory.MyUserId && data.tUserKey == tDogKey
			    && data.opt == OPT_7_ASK && !data.SameSex) {
				return data;
			}
		}
		return null;
	}

	public bool CanCreateBaby(string tDogKey)
	{
		return GetBabyParentData(tDogKey) != null;
	}

	#endregion
}
