/*
 * Keeps the client's market listings for each list type, splits them into pages for the market UI,
 * and builds the JSON requests sent to the market server. A lazily created singleton maps each
 * list type to a TypeDict, which splits entries into pages of CNT_PER_PAGE keyed by trade UUID.
 * AddItemData fills these pages; ShowList reads one page and pushes it to MarketUI, using the
 * current type and page that the singleton stores. Opening a tab either shows cached data or sends
 * a fetch request. Buy, listing, removal and continue actions build a message and hand it to a
 * confirmation dialog, and only RealSendRQ sends it. A static fee table is parsed from XML when
 * the instance is built and is emptied when xml is set to null.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections.Generic;


// 1 道具, 2 狗, 3 我的寄卖, 4 我的过期, 

///////////////////////////////////////////////////////////////////

public class MarketMgr
{
    /// <summary>
    /// Empties the fee table (assigning null to xml clears it), drops the singleton and then forces
    /// a garbage collection.
    /// </summary>
    public static void GC() {
        Debug.Log("________GC");
        xml = null;
        _i = null;
        // Since _i was just cleared, reading i here builds a fresh instance, and its constructor
        // reloads the fee XML; that new instance's type dictionary is then replaced with an empty
        // one.
        if(i != null) {
            i.m_dict = new Dictionary<int, TypeDict>();
        }
        System.GC.Collect();
    }

    /// <summary>
    /// Page size used by TypeDict.AddData: once the last page holds this many entries, the next
    /// entry opens a new page.
    /// </summary>
    public const int CNT_PER_PAGE = 10;

    static MarketMgr _i;
    /// <summary>
    /// The first read builds the instance, and its constructor loads the fee XML from Store.
    /// </summary>
    public static MarketMgr i {
        get {
            if(_i == null) {
                _i = new MarketMgr(); 
            }
            return _i;
        }
    }

	private MarketMgr() {
		xml = Store.i.GetRes<string>("xml/marketFee");
	}

    /// <summary>
    /// Type and page of the list last shown. ShowList, OpenTab and the page-turn methods read and
    /// update them, and FreshCurrPage redraws only when its type matches this one.
    /// </summary>
    private int _currType = 1;
    public int m_nCurrType {
        get { return _currType; }
        set { _currType = value; }
    }

    private int _currPage = 1;
    public int m_nCurrPage {
        get { return _currPage; }
        set { _currPage = value; }
    }

    /// <summary>
    /// Smallest Item UUID seen so far, with -1 meaning none yet. The setter can only lower it: from
    /// -1, setting 50 stores 50; setting 70 then leaves 50; setting 30 stores 30. ShowList hands it
    /// on when the last Item page is reached.
    /// </summary>
    private int _minItemUUID = -1;
    public int m_nMinItemUUID {
        get { return _minItemUUID; }
        set {
            if(_minItemUUID == -1) {
                _minItemUUID = value;
            } else {
                if(value < _minItemUUID) {
                    _minItemUUID = value;
                }
            }
        }
    }

    /// <summary>
    /// Same lower-only rule as the Item value, applied to the Pet list.
    /// </summary>
    private int _minPetUUID = -1;
    public int m_nMinPetUUID {
        get { return _minPetUUID; }
        set {
            if(_minPetUUID == -1) {
                _minPetUUID = value;
            } else {
                if(value < _minPetUUID) {
                    _minPetUUID = value;
                }
            }
        }
    }

    /// <summary>
    /// Maps each list type to its paged entries. GetTypeDict fills it lazily, so a type can have an
    /// entry with no data in it, and HasTypeData already reports true for it.
    /// </summary>
    private Dictionary<int, TypeDict> m_dict = new Dictionary<int, TypeDict>();

    public bool HasTypeData(int type) {
        return m_dict.ContainsKey(type);
    }

    /// <summary>
    /// Creates an empty TypeDict on the first request for a type, so the result is never null. From
    /// then on HasTypeData is true for that type.
    /// </summary>
    public TypeDict GetTypeDict(int type) {
        if(!m_dict.ContainsKey(type)) {
            m_dict[type] = new TypeDict(type);
        }
        return m_dict[type];
    }

    public List<MarketListItemData> GetList(int type, int page) {
        TypeDict td = GetTypeDict(type);
        return td.GetDataList(page);
    }

    /// <summary>
    /// Appends the entry to the tail of the type's pages.
    /// </summary>
    public bool AddItemData(MarketListItemData data, int type) {
        return AddItemData(data, type, true);
    }

    /// <summary>
    /// 添加到列表
    /// </summary>
    public bool AddItemData(MarketListItemData data, int type, bool bTail) {
        // Null data, or data with null trade data, is refused before anything reads m_tradeData;
        // IsExpireData below relies on this check.
        if(IsEmptyData(data)) {
            return false;
        }

        // The lowest UUID is tracked before the expiry check, so expired Item or Pet entries still
        // lower it even though they are then dropped.
        if(type == (int)MarketType.Item) {
            m_nMinItemUUID = data.m_tradeData.m_nUUID;
        } else if(type == (int)MarketType.Pet) {
            m_nMinPetUUID = data.m_tradeData.m_nUUID;
        }

        // Expired entries from the MyAdd list are filed under MyExpire instead and count as added.
        // Expired entries of any other type are discarded, and the method returns false.
        if(IsExpireData(data)) {
            if(type == (int)MarketType.MyAdd) {
                GetTypeDict((int)MarketType.MyExpire).AddData(data);
                return true;
            } else {
                return false;
            }
        } else {
            if(bTail) {
                GetTypeDict(type).AddData(data); // 加到尾部 
            } else {
                // Head insertion always targets page 1 and does not change the page count.
                GetTypeDict(type).AddDataAtHead(data);
            }
            return true;
        }
    }

    public static bool IsEmptyData(MarketListItemData data) {
        if(data == null || data.m_tradeData == null) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// An entry is expired when its end time is strictly earlier than the server's current time; an
    /// end time equal to it still counts as live. It reads m_tradeData without a null check, so
    /// call IsEmptyData first.
    /// </summary>
    public static bool IsExpireData(MarketListItemData data) {
        int b = DateTime.Compare(data.m_tradeData.m_endTime, BaseData.nowServerDateTime);
        Debug.Log(data.m_tradeData.m_endTime + "_____" + BaseData.nowServerDateTime);
        Debug.Log(b);
        if(b < 0) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Looking up the type creates an empty TypeDict if none existed, and in that case the result
    /// is false.
    /// </summary>
    public bool RemoveData(int uuid, int type) {
        return GetTypeDict(type).RemoveData(uuid);
    }

    /// <summary>
    /// 刷新当前列表当前页 (翻页专用)
    /// </summary>
    public void FreshCurrPage(int type) {
        // Requests for any type other than the one on screen are ignored, so updates to data in
        // the background do not redraw the open list.
        if(type == m_nCurrType) {
            ShowList(m_nCurrType, m_nCurrPage);
        }
    }

    /// <summary>
    /// Stores the type and page first, then pushes that page's entries and the page count to
    /// MarketUI. A page number with no stored entries gives an empty list rather than an error.
    /// </summary>
    public void ShowList(int type, int page) {
        m_nCurrType = type;
        m_nCurrPage = page;

        TypeDict td = GetTypeDict(m_nCurrType);
        List<MarketListItemData> list = td.GetDataList(_currPage);

        MarketUI.i.FreshList(list, _currType);
        MarketUI.i.SetPage(m_nCurrPage, td.m_nPageCount);

        // On the last page of the Item or Pet list, the smallest UUID seen for that type is passed
        // to MarketUI.InstMoreItem. The MyAdd and MyExpire lists never take this path.
        if(m_nCurrPage == td.m_nPageCount) {
            if(type == (int)MarketType.Item) {
                MarketUI.i.InstMoreItem(type, m_nMinItemUUID);
            } else if(type == (int)MarketType.Pet) {
                MarketUI.i.InstMoreItem(type, m_nMinPetUUID);
            }
        }
    }

    /// <summary>
    /// 前一页
    /// </summary>
    public void ShowPrePage() {
        // Does nothing when already on page 1.
        int page = m_nCurrPage - 1;
        if(page >= 1) {
            ShowList(m_nCurrType, page);
        }
    }

    /// <summary>
    /// 后一页
    /// </summary>
    public void ShowNextPage() {
        int page = m_nCurrPage + 1;
        // The upper bound is the page count of the current type: with 3 pages, being on page 3
        // does not advance.
        if(page <= GetTypeDict(m_nCurrType).m_nPageCount) {
            ShowList(m_nCurrType, page);
        }
    }
    #region 打开UI

    /// <summary>
    /// 打开交易Tab
    /// </summary>
    public void OpenTab(MarketType type) {
        OpenTab((int)type);
    }

    /// <summary>
    /// 打开交易Tab
    /// </summary>
    void OpenTab(int type) {
        // Only values above None and up to MyExpire are accepted. Anything else is logged and
        // ignored, and no state changes.
        if(type <= (int)MarketType.None || type > (int)MarketType.MyExpire) {
            Debug.Log("类型有误 : " + type);
            return;
        }

        Debug.Log("打开类型 : " + type);

        // Each tab open starts again at page 1.
        m_nCurrType = type;
        m_nCurrPage = 1;

        if(MarketUI.i == null) {
            MarketUI.OpenUI(m_nCurrType);
        } else {
            // The tab index passed is one less than the type value.
            MarketUI.i.ShowTab(m_nCurrType - 1);
        }

        // Any cached TypeDict, even an empty one created earlier, is shown directly. Only a type
        // that was never looked up triggers a server request.
        bool hasData = HasTypeData(m_nCurrType);
        if(hasData) {
            ShowList(m_nCurrType, 1);
        } else {
            // For MyExpire the request carries the type value just below it. AddItemData is the
            // place where expired MyAdd entries are filed under MyExpire.
            if(m_nCurrType == (int)MarketType.MyExpire) {
                SendGetRQ(m_nCurrType - 1);
            } else {
                SendGetRQ(m_nCurrType);
            }
            
            // The visible list is cleared while the request is outstanding.
            MarketUI.iClearList();
        }

        if(MarketUI.i != null) {
            MarketUI.i.Reposition();
        }
    }

    #endregion

    #region 列表排序

    /// <summary>
    /// Comparison for List.Sort that orders entries by descending UUID. With a at 5 and b at 9 it
    /// returns 4, so 9 comes first.
    /// </summary>
    public static int SortByUUID(MarketListItemData a, MarketListItemData b) {
        return b.m_tradeData.m_nUUID - a.m_tradeData.m_nUUID; // 前减
    }

    #endregion

    #region 发送协议

    /// <summary>
    /// 请求获得摊位
    /// </summary>
    public void SendGetRQ(int type) {
        // Sent at once with no confirmation dialog, unlike the buy, listing, removal and continue
        // requests.
        Debug.Log("[MarketMgr.SendGetRQ] type : " + type);
        JSONObject m = new JSONObject();
        m.Add("m", "market");
        m.Add("cmd", "1");
        m.Add("market_type", type);
		GameUtils.SendMsg(m);
    }

    /// <summary>
    /// 请求获得摊位 (刷新特定条目)
    /// </summary>
    public void SendGetRQ(int type, int uuid) {
        // Same request, with a uuid field added.
        Debug.Log("[MarketMgr.SendGetRQ] type : " + type + ", uuid : " + uuid);
        JSONObject m = new JSONObject();
        m.Add("m", "market");
        m.Add("cmd", "1");
        m.Add("market_type", type);
        m.Add("uuid", uuid);
		GameUtils.SendMsg(m);
    }

    /// <summary>
    /// 购买
    /// </summary>
    public void SendBuyRQ(MarketListItemData md) {
        // Checks the buyer's balance in the matching currency before anything is sent: gold prices
        // against gameMoney, other prices against rmbMoney. A price above the balance shows an
        // alert and stops; a price equal to the balance passes.
        TradeData td = md.m_tradeData;

        if(td.m_bGold) { // 金币
            if(td.m_nPrice > DataFactory.MyUserData.gameMoney) {
                TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.ConfirmUi.payTip, LocalLang.OK);
                return;
            }
        } else { // 钻石
            if(td.m_nPrice > DataFactory.MyUserData.rmbMoney) {
                TipDlg.i.AlertMsg(LocalLang.CommConst.STR_PROMPT, LocalLang.ConfirmUi.rmbTip, LocalLang.OK);
                return;
            }
        }

        SendBuyRQ(md.m_tradeData.m_nUUID, md.m_strName);
    }

    /// <summary>
    /// 购买
    /// </summary>
    void SendBuyRQ(int uuid, string name) {
        Debug.Log("[MarketMgr.SendBuyRQ] uuid : " + uuid);

        // The message is not sent here. It is handed to the confirmation dialog as the argument
        // for RealSendRQ, so it goes out only if the player confirms; CancelSendRQ only logs.
        JSONObject m = new JSONObject();
        m.Add("m", "market");
        m.Add("cmd", "2");
        m.Add("uuid", uuid);

        TipDlg.i.AlertMsg(2, 
            "10298", 
            new BtnClickCall(RealSendRQ), m,
            new BtnClickCall(CancelSendRQ), null,
            name);
    }

    /// <summary>
    /// 继续寄售
    /// </summary>
    public void SendContinueAddRQ(MarketListItemData md) {
        SendContinueAddRQ(md.m_tradeData.m_nUUID, md.m_strName);
    }

    private void SendContinueAddRQ(int uuid, string name) {
        Debug.Log("[MarketMgr.SendContinueAddRQ] uuid : " + uuid);

        JSONObject m = new JSONObject();
        m.Add("m", "market");
        // Same confirm-then-send pattern, with cmd 7.
        m.Add("cmd", "7");
        m.Add("uuid", uuid);

        TipDlg.i.AlertMsg(2,
            "10301",
            new BtnClickCall(RealSendRQ), m,
            new BtnClickCall(CancelSendRQ), null,
            name);
    }

    /// <summary>
    /// 请求交易物品
    /// </summary>
    public void SendAddItemRQ(string id, string idx, int price, bool bGold, int timeId, string name, string des) {
        // bGold becomes 1 and anything else becomes 0; no other value is produced here.
        int priceIsGold = bGold ? 1 : 0;
        Debug.Log("[MarketMgr.SendAddItemRQ] id : " + id + " idx : " + idx);
        JSONObject m1 = new JSONObject();
        m1.Add("m", "market");
        m1.Add("cmd", "3");
        // Item listings identify the item by the id and idx strings. Pet listings in SendAddPetRQ
        // use di instead, with the same cmd and pricing fields.
        m1.Add("obj_type", (int)MarketType.Item);
        m1.Add("i", id);
        m1.Add("idx", idx);
        m1.Add("price", price);
        m1.Add("price_is_gold", priceIsGold); // 0钻石,1金币,2骨头,3,经验
        m1.Add("time_limit", timeId);
        m1.Add("seller_des", des);

        TipDlg.i.AlertMsg(2,
            "10299",
            new BtnClickCall(RealSendRQ), m1,
            new BtnClickCall(CancelSendRQ), null,
            name);
    }

    /// <summary>
    /// 请求交易狗
    /// </summary>
    public void SendAddPetRQ(int dogId, int price, bool bGold, int timeId, string name, string des) {
        int priceIsGold = bGold ? 1 : 0;

        Debug.Log("[MarketMgr.SendAddPetRQ] dogId : " + dogId);
        JSONObject m1 = new JSONObject();
        m1.Add("m", "market");
        m1.Add("cmd", "3");
        m1.Add("di", dogId);
        m1.Add("obj_type", (int)MarketType.Pet);
        m1.Add("price", price);
        m1.Add("price_is_gold", priceIsGold); // 0钻石,1金币,2骨头,3,经验
        m1.Add("time_limit", timeId);
        m1.Add("seller_des", des);

        TipDlg.i.AlertMsg(2,
            "10299",
            new BtnClickCall(RealSendRQ), m1,
            new BtnClickCall(CancelSendRQ), null,
            name);
    }

    /// <summary>
    /// 请求下架
    /// </summary>
    public void SendRemoveRQ(MarketListItemData md) {
        SendRemoveRQ(md.m_tradeData.m_nUUID, md.m_strName);
    }

    private void SendRemoveRQ(int uuid, string name) {
        Debug.Log("[MarketMgr.SendRemoveRQ] uuid : " + uuid);

        JSONObject m = new JSONObject();
        m.Add("m", "market");
        m.Add("cmd", "4");
        m.Add("uuid", uuid);

        TipDlg.i.AlertMsg(2,
            "10300",
            new BtnClickCall(RealSendRQ), m,
            new BtnClickCall(CancelSendRQ), null,
            name);
    }

    /// <summary>
    /// Confirm callback: param is the JSONObject that was given to the dialog, cast back and sent.
    /// </summary>
    void RealSendRQ(object param) {
        Debug.Log("-----[RealSendRQ]");
        JSONObject m = (JSONObject)param;
		GameUtils.SendMsg(m);
    }

    void CancelSendRQ(object param) {
        Debug.Log("-----[QuitSendRQ]");
    }

    #endregion

    #region ################## 手续费表

	/// <summary>
	/// Assigning null empties the shared fee table. Any other value clears the table and rebuilds
	/// it from the child nodes of the parsed document. The id, time, type and count attributes are
	/// read with int.Parse, which throws on non-numeric text, and other attributes are ignored. A
	/// node without an id gets id 0, and for a repeated id the last node wins.
	/// </summary>
	public static string xml {
		set {
			if (value == null) {
				m_dicFee.Clear();
                Debug.Log("______清空MarketFee xml");
                return;
			} 
			
			
			m_dicFee.Clear();
            Debug.Log("______加载MarketFee xml");

			//XML构建
			XmlNode subXMLDoc = XMLFactory.ParseXML(value);
			
			XmlNode rootSubXMLDoc = subXMLDoc;
			
			foreach (XmlNode node in rootSubXMLDoc.ChildNodes){
				MarketFeeData X = new MarketFeeData();
				foreach (XmlAttribute attr in node.Attributes)
				{
					switch (attr.Name){
					case "id":
						X.id = int.Parse(attr.Value);
						break;
					case "time":
						X.m_nTime = int.Parse(attr.Value);
						break;
					case "type":
						X.m_nType = int.Parse(attr.Value);
						break;
					case "count":
						X.m_nCount = int.Parse(attr.Value);
						break;
					}
				}
				
				m_dicFee[X.id] = X;
			}
		}
	}

	/// <summary>
	/// Static, so every MarketMgr instance shares this fee table and it outlives a reset of the
	/// singleton.
	/// </summary>
	static Dictionary<int, MarketFeeData> m_dicFee = new Dictionary<int, MarketFeeData>();

    public bool HasFeeId(int id) {
        return m_dicFee.ContainsKey(id);
    }

    /// <summary>
    /// Returns null with a warning for an unknown id, so check HasFeeId or the result.
    /// </summary>
    public MarketFeeData GetDataById(int id) {
        if(m_dicFee.ContainsKey(id)) {
            return m_dicFee[id];
        }

        Debug.LogWarning("没有该手续费数据 " + id);
        return null;
    }

    #endregion

    #region ################## 词典

    static Dictionary<string, int> hl;
    
    #endregion
}

// 交易数据
public class TradeData {
    public string m_strSellerID;
    public string m_strSellerName;
    public string m_strSellerDes;
    public int m_nPrice;
    /// <summary>
    /// When true, the price is in gold: SendBuyRQ checks it against gameMoney and the row draws the
    /// gold icon. When false, the other branch is used in both places.
    /// </summary>
    public bool m_bGold;
    public int m_nLimitTime;
    public DateTime m_addTime;
    /// <summary>
    /// IsExpireData compares this with server time, while the row's remaining-time text compares it
    /// with local time.
    /// </summary>
    public DateTime m_endTime;
    public int m_nType;
    /// <summary>
    /// Key within a TypeDict page, and the basis of SortByUUID and of the tracked minimum UUIDs.
    /// </summary>
    public int m_nUUID; // 唯一ID
}

// 列表项子类
public class MarketListItemData {
    /// <summary>
    /// Each constructor sets one of m_bagItem and m_dogData; m_strName and the row UI branch on
    /// whichever is non-null.
    /// </summary>
    public BagItem m_bagItem;
    public GameData m_dogData;
    public TradeData m_tradeData;

    public MarketListItemData(BagItem bag, TradeData trade) {
        m_bagItem = bag; m_tradeData = trade;
    }

    public MarketListItemData(GameData dog, TradeData trade) {
        m_dogData = dog; m_tradeData = trade;
    }

    /// <summary>
    /// Uses the bag item's name first, then the dog's name, and otherwise returns an empty string.
    /// </summary>
    public string m_strName {
        get {
            if(m_bagItem != null) {
                return m_bagItem.std.name;
            } else if(m_dogData != null) {
                return m_dogData.Name;
            } 
            return string.Empty;
        }
    }
}

// 手续费数据类
public class MarketFeeData
{
	public int id;
	public int m_nTime;
	public int m_nType;
	public int m_nCount;
}

/// <summary>
/// 某类型词典
/// </summary>
public class TypeDict
{
    public int m_nType;

    /// <summary>
    /// Highest page number in use. It starts at 1 even when the dictionary is empty; AddData raises
    /// it and nothing lowers it.
    /// </summary>
    public int m_nPageCount;
    //page        uuid
    public Dictionary<int, Dictionary<int, MarketListItemData>> m_dict;
    /// <summary>
    /// Entries added minus entries removed, across all pages.
    /// </summary>
    public int m_nTotalCount;

    public TypeDict(int type) {
        m_nType = type;
        m_nPageCount = 1;
        m_nTotalCount = 0;
        m_dict = new Dictionary<int, Dictionary<int, MarketListItemData>>();
    }

    /// <summary>
    /// Copies the page's entries in the dictionary's enumeration order, with no sorting. A missing
    /// page gives an empty list.
    /// </summary>
    public List<MarketListItemData> GetDataList(int page) {
        Debug.Log("取类型 " + m_nType + " 词典的 " + page + " 页");
        List<MarketListItemData> list = new List<MarketListItemData>();
        if(m_dict.ContainsKey(page)) {
            foreach(MarketListItemData data in m_dict[page].Values) {
                list.Add(data);
            }
        }
        return list;
    }

    /// <summary>
    /// Appends to the last page and opens a new one when that page already holds CNT_PER_PAGE
    /// entries: with 10 on page 1, the 11th goes to page 2. The page count rises before the
    /// duplicate check, and duplicates are detected only within the page being filled.
    /// </summary>
    public void AddData(MarketListItemData data) {
        int cnt = GetDataList(m_nPageCount).Count;
        if(cnt >= MarketMgr.CNT_PER_PAGE) {
            ++m_nPageCount;
        }
        if(!m_dict.ContainsKey(m_nPageCount)) {
            m_dict[m_nPageCount] = new Dictionary<int, MarketListItemData>();
        }
        if(!m_dict[m_nPageCount].ContainsKey(data.m_tradeData.m_nUUID)) {
            m_dict[m_nPageCount].Add(data.m_tradeData.m_nUUID, data);
            ++m_nTotalCount;
        }
    }

    /// <summary>
    /// 添加到最前 ()
    /// </summary>
    public void AddDataAtHead(MarketListItemData data) {
        // Fills page 1 whatever its size, so it can exceed CNT_PER_PAGE; the page count does not
        // change.
        if(!m_dict.ContainsKey(1)) {
            m_dict[1] = new Dictionary<int, MarketListItemData>();
        }
        if(!m_dict[1].ContainsKey(data.m_tradeData.m_nUUID)) {
            m_dict[1].Add(data.m_tradeData.m_nUUID, data);
            ++m_nTotalCount;
        }
    }

    public bool RemoveData(int uuid) {
        // Scans pages 1 to m_nPageCount and removes the first match, creating any missing page
        // along the way as an empty one. Pages are not repacked after a removal, so a page can end
        // up holding fewer than CNT_PER_PAGE entries.
        for(int i = 1; i <= m_nPageCount; i++) {
            if(!m_dict.ContainsKey(i)) {
                m_dict[i] = new Dictionary<int, MarketListItemData>();
            } 
            if(m_dict[i].ContainsKey(uuid)) {
                Debug.Log("成功删除 " + uuid);
                m_dict[i].Remove(uuid);
                --m_nTotalCount;
                return true;
            }
        }
        Debug.Log("没有找到 " + uuid);
        return false;
    }
}
