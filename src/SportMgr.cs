using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Rules of the sport outing from xml/sport: the track and its props, the rewards of a practice
/// race (by rank) and of a match, the match grades won by wins, the least bet, the dog power each
/// race takes and how many races a day are allowed. Rewards are applied when the result is closed
/// and reported later with the coins and exp collected in the house (MoneyManager).
/// </summary>
public class SportMgr
{
	private static SportMgr _i;
	public static SportMgr i {
		get {
			if (_i == null) _i = new SportMgr();
			return _i;
		}
	}

	public static void LogoutGC()
	{
		_i = null;
	}

	/// <summary> Names of the match grades. </summary>
	public static string[] jobLvs {
		get { return new string[] { LocalLang.Sport.jobLv1, LocalLang.Sport.jobLv2, LocalLang.Sport.jobLv3, LocalLang.Sport.jobLv4 }; }
	}

	public float trackLen = 3000f;
	public float speed = 150f;
	public float propGap = 500f;

	public int pPower, pMax;
	public int[] pGainCoins = new int[0];
	public int[] pGainExps = new int[0];
	public int mPower, mMax;
	public int mGainCoin, mGainExp;
	/// <summary> Match wins needed for each grade. </summary>
	public int[] mWins = new int[] { 0 };
	public int bMinCost, bMax;

	public int mLv;
	int mWin;
	int pCnt, mCnt, bCnt;
	int rank;

	List<PropType> propTypes = new List<PropType>();
	public List<PropData> props = new List<PropData>();
	int propIdx;
	Dictionary<string, User> npcs = new Dictionary<string, User>();

	public string xml {
		set {
			XmlNode root = (XmlNode)XMLFactory.ParseXML(value);
			propTypes.Clear();
			foreach (XmlNode node in root.ChildNodes) {
				if (node.Attributes == null) continue;
				switch (node.Name) {
					case "race":
						trackLen = Attr(node, "len");
						speed = Attr(node, "speed");
						propGap = Attr(node, "gap");
						break;
					case "pract":
						pPower = (int)Attr(node, "power");
						pMax = (int)Attr(node, "max");
						pGainCoins = Tool.Split<int>(XMLFactory.GetAttributeValue(node, "coin"), ',');
						pGainExps = Tool.Split<int>(XMLFactory.GetAttributeValue(node, "exp"), ',');
						break;
					case "match":
						mPower = (int)Attr(node, "power");
						mMax = (int)Attr(node, "max");
						mGainCoin = (int)Attr(node, "coin");
						mGainExp = (int)Attr(node, "exp");
						mWins = Tool.Split<int>(XMLFactory.GetAttributeValue(node, "win"), ',');
						break;
					case "bet":
						bMinCost = (int)Attr(node, "min");
						bMax = (int)Attr(node, "max");
						break;
					case "prop":
						PropType type = new PropType();
						type.name = XMLFactory.GetAttributeValue(node, "name");
						type.isFit = XMLFactory.GetAttributeValue(node, "fit") == "1";
						type.offset = Attr(node, "offset");
						type.range = Attr(node, "range");
						type.fit = Attr(node, "fitp");
						type.speedP = Attr(node, "speedp");
						type.speedD = Attr(node, "speedd");
						type.speedV = Attr(node, "speedv");
						string time = XMLFactory.GetAttributeValue(node, "time");
						type.speedTs = CommonUtils.IsEmpty(time) ? new float[0] : Tool.Split<float>(time, ',');
						propTypes.Add(type);
						break;
				}
			}
		}
	}

	static float Attr(XmlNode node, string name)
	{
		return CommonUtils.ParseFloat(XMLFactory.GetAttributeValue(node, name));
	}

	public void ChgDay()
	{
		pCnt = 0;
		mCnt = 0;
		bCnt = 0;
	}

	#region forbid

	public bool IsForbidP()
	{
		return IsForbidCnt(pCnt, pMax) || IsForbidPower(pPower);
	}

	public bool IsForbidM()
	{
		return IsForbidCnt(mCnt, mMax) || IsForbidPower(mPower);
	}

	public bool IsForbidB()
	{
		if (IsForbidCnt(bCnt, bMax)) return true;
		UserData ud = DataFactory.MyUserData;
		if (ud.gameMoney < bMinCost && ud.rmbMoney < bMinCost) {
			GameUtils.AlertMoney();
			return true;
		}
		return false;
	}

	bool IsForbidCnt(int cnt, int max)
	{
		if (cnt < max) return false;
		NoticeUi.iNoteFormat(LangMgr.GetMsgContent("sportMax"), max.ToString());
		return true;
	}

	bool IsForbidPower(int power)
	{
		if (DataFactory.MyUserData.power >= power) return false;
		GameUtils.AlertPower("10013", DataFactory.MyGameData.Name);
		return true;
	}

	#endregion

	/// <summary>
	/// Fills the free cards of the chosen mode with park neighbours and the park NPCs, at random.
	/// </summary>
	public void RdmPlayer()
	{
		List<User> cands = new List<User>();
		for (int num = ParkMgr.i.minId; num <= ParkMgr.i.maxId; num++) {
			User u = ParkMgr.i.GetNbByNum(num);
			if (u != null && u.state == UserState.Live && u.sId != DataFactory.MyUserId) cands.Add(u);
		}
		cands.Add(Npc(Constants.NPC_SID));
		cands.Add(Npc(Constants.NPC_2_SID));
		User[] currUs = SportOutUi.i.currUs;
		while (cands.Count > 0) {
			int k = Tool.Rdm(cands.Count);
			User u = cands[k];
			cands.RemoveAt(k);
			bool isIn = false;
			foreach (User cu in currUs) {
				if (cu != null && cu.sId == u.sId) isIn = true;
			}
			if (isIn) continue;
			if (!SportOutUi.i.SetCard(u, false)) break;
		}
	}

	User Npc(string sId)
	{
		User u;
		if (!npcs.TryGetValue(sId, out u)) {
			UserData ud = DataFactory.GetData<UserData>(sId);
			u = new User();
			u.state = UserState.Live;
			u.sId = sId;
			u.nId = CommonUtils.ParseInt(sId);
			u.uNick = ud.NickName;
			u.lv = ud.level;
			u.isInGame = true;
			npcs[sId] = u;
		}
		return u;
	}

	#region props

	/// <summary> Lays the props of a new race along the track, about propGap apart. </summary>
	public void InitRace()
	{
		props.Clear();
		propIdx = 0;
		if (propTypes.Count == 0) return;
		float h = propGap;
		while (h < trackLen - propGap / 2) {
			props.Add(new PropData(propTypes[Tool.Rdm(propTypes.Count)], h));
			h += propGap * Tool.Rdm(0.75f, 1.25f);
		}
	}

	/// <summary> The next prop to place on a track unit, or null. </summary>
	public PropData GetProp()
	{
		return propIdx < props.Count ? props[propIdx] : null;
	}

	public void PassProp()
	{
		propIdx++;
	}

	#endregion

	#region over

	public void PerOver(int rank, string uIds, string dTypes)
	{
		this.rank = rank;
	}

	/// <summary> Gives the reward of the race just closed and takes the power it cost. </summary>
	public void PostOver()
	{
		UserData ud = DataFactory.MyUserData;
		switch (Sport.i.mode) {
			case SportMode.Pract:
				pCnt++;
				ud.power -= pPower;
				Gain(pGainCoins[rank], pGainExps[rank]);
				break;
			case SportMode.Match:
				mCnt++;
				ud.power -= mPower;
				Gain(mGainCoin, mGainExp);
				if (rank == 0) {
					mWin++;
					while (mLv + 1 < mWins.Length && mWin >= mWins[mLv + 1]) mLv++;
				}
				break;
			case SportMode.Bet:
				bCnt++;
				int cost = SportOutUi.i.cost;
				if (SportOutUi.i.isBetCoin) {
					ud.AddGameMoney(rank == 0 ? cost : -cost);
				} else if (rank == 0) {
					ud.AddRMBMoney(cost);
				} else {
					ud.SubRMBMoney(cost);
				}
				break;
		}
		SportOutUi.iUpdMoney();
	}

	/// <summary> Coins and exp won, kept to be reported with the others collected (MoneyManager). </summary>
	void Gain(int coin, int exp)
	{
		DataFactory.MyUserData.AddGameMoney(coin);
		MoneyManager.collectMoney += coin;
		MoneyManager.preMoneySendTime = System.DateTime.Now;
		DataFactory.MyUserData.AddExp(exp);
		MoneyManager.AddCltExp(0, exp);
	}

	#endregion
}
