/*
 * Caches leaderboard pages received from the server and opens the leaderboard screens over them.
 * There is one path for the beauty board and another for up to eight numbered boards. Opening a
 * screen sends a first-page request only when no request for that board is outstanding and the
 * cache check calls for one; otherwise it shows what is already cached. Server replies arrive
 * through DoSuccess, which routes cmd 6 to the beauty handler and every other cmd to the general
 * one. Each handler clears its in-flight flag, stores the player's own entry on page 0, merges the
 * page's rows into the caches and then opens or refreshes the UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CPhbDataMgr : AbstractBaseAction
{
    public const int BeautyPHBType = 101;
	public const int PHBType = 100;
    #region 变量声明
    /// <summary>
    /// Beauty entries keyed by user ID; m_pListData holds the same objects in arrival order, so
    /// SetBeautyData can replace an entry in both collections.
    /// </summary>
    private Dictionary<string, BeautyPHBItem> m_pDicData;           //美女排行榜数据
    private List<BeautyPHBItem> m_pListData;
    private bool m_bRequested;                                          //是否在请求状态
    /// <summary>
    /// Time.time recorded when page 0 of the beauty board last arrived.
    /// </summary>
    private float m_fUpdateTime;

	public BeautyPHBItem m_pBeautyItem;      //本人的排行榜数据
    

    /// <summary>
    /// One slot per numbered board, indexed by the reply's cmd; the dictionary is keyed by userId
    /// and the list keeps arrival order for display.
    /// </summary>
    private Dictionary<string, PhbItem>[] phbitemss;
    private List<PhbItem>[] _phbitemss;
    /// <summary>
    /// reqDataArr is the per-board in-flight flag, and phbUpdateTime is the Time.time at which that
    /// board's page 0 last arrived.
    /// </summary>
    private bool[] reqDataArr;
    private float[] phbUpdateTime;

	public PhbItem[] arrmyPhbItem;                      //本人的排行榜数据
    
    #endregion 变量声明 end
    private static CPhbDataMgr _i = null;

    private CPhbDataMgr()
    {
        
    }

    public static CPhbDataMgr i
    {
        get
        {
            if (_i == null)
            {
                _i = new CPhbDataMgr();
                _i.Init();
            }
            return _i;
        }
    }
    /// <summary>
    /// Drops the singleton, so the next access to i builds a fresh instance with empty caches and
    /// cleared request flags.
    /// </summary>
    public static void LogoutGC()
    {
        _i = null;
    }

    public List<BeautyPHBItem> getBeautyList()
    {
        return m_pListData;
    }

    /// <summary>
    /// Returns the live cached list for a board, so changes made by callers show up in the cache;
    /// type must be 0–7.
    /// </summary>
    public List<PhbItem> this[int type]
    {
        get
        {
            return _phbitemss[type];
        }
    }

    private PhbItem this[int type, int sub]
    {
        get
        {
            return _phbitemss[type][sub];
        }
    }

    private void Init()
    {
        m_pDicData = new Dictionary<string, BeautyPHBItem>();
        m_pListData = new List<BeautyPHBItem>();
        m_bRequested = false;

        // Every per-board array shares this length, so any board type or reply cmd outside 0–7
        // throws IndexOutOfRangeException.
        int len = 8;
        phbitemss = new Dictionary<string, PhbItem>[len];
        _phbitemss = new List<PhbItem>[len];
        phbUpdateTime = new float[len];
        arrmyPhbItem = new PhbItem[len];
        reqDataArr = new bool[len];

        for (int i = 0; i < phbitemss.Length; i++)
        {
            phbitemss[i] = new Dictionary<string, PhbItem>();
        }
        for (int i = 0; i < _phbitemss.Length; i++)
        {
            _phbitemss[i] = new List<PhbItem>();
        }
    }

    private void SetBeautyData(BeautyPHBItem item)
    {
        // A user ID that arrives again, such as a contestant who moved across a page boundary
        // between two page requests, replaces the stored entry in both the dictionary and the list.
        BeautyPHBItem old;
        if (m_pDicData.TryGetValue(item.m_strUserID, out old))
        {
            m_pDicData[item.m_strUserID] = item;
            m_pListData[m_pListData.IndexOf(old)] = item;
            return;
        }
        m_pDicData.Add(item.m_strUserID, item);
        m_pListData.Add(item);
    }

    /// <summary>
    /// The dictionary keeps one entry per userId, and the last write wins. The list, however, gets
    /// an append on every call, so a userId delivered twice appears twice in the list.
    /// </summary>
    private void SetIData(int ntype, PhbItem pitem)
    {
        phbitemss[ntype][pitem.userId] = pitem;
        _phbitemss[ntype].Add(pitem);
    }

    public void OpenBeautyPHBUI()
    {
        // While a request is flagged the screen opens on cached data without sending again;
        // m_bRequested is cleared when the beauty board reply arrives.
        if (!m_bRequested)          //不是在请求数据，可以重新请求
        {
            //是否在过期时间外
            if (m_pListData.Count <= 0 || (m_fUpdateTime - Time.time) > 43200f)
            {
                m_bRequested = true;        //开始请求
                //向服务器请求数据
                RequestBeautyPHBData("0");          //请求第一页
				// The screen opens at page 0 right away on whatever is cached, even if that is
				// empty; DoRecvBeautyPHBData opens it again once the reply arrives.
				CPhbUI.OpenBeautyPHB (0);
                return;
            }
        }
        
		CPhbUI.OpenBeautyPHB (0);
    }

    public void OpenPhbUI(int nType)
    {
        Debug.Log("[CPhbDataMgr.OpenPhbUI]");
        // Same pattern per board: reqDataArr[nType] blocks a second request until DoRevPhbData
        // clears it. A request goes out only when the board's list is empty or the stored time
        // minus Time.time exceeds 43200.
        if (!reqDataArr[nType])
        {
            if (_phbitemss[nType].Count <= 0 || phbUpdateTime[nType] - Time.time > 43200f)
            {
                reqDataArr[nType] = true;
                ReqPhbData(nType, "0");         //请求第一页
				CPhbUI.Open (nType, 0);
                return;
            }
        }
		CPhbUI.Open (nType, 0);
    }
    
    public override void DoSuccess(JSONObject jo)
    {
        Debug.Log("reveive data on DoSuccess");
        // 6 is the cmd that RequestBeautyPHBData sends, so only beauty-board replies take the
        // second branch.
        int cmd = jo.GetSend<int>("cmd");
        if (cmd != 6)
        {
            DoRevPhbData(jo);
        }else{
            DoRecvBeautyPHBData(jo);
        }
    }
    
    /// <summary>
    /// 向服务器请求排行榜数据
    /// </summary>
    /// <param name="strPage">请求页码</param>
    public void RequestBeautyPHBData(string strPage)
    {
        Debug.Log("send beauty phb request");
        JSONObject action = new JSONObject();
        action.Add("m", "phb");
        // Sent as an int here, whereas ReqPhbData sends the board number as a string.
        action.Add("cmd", 6);           //排行榜ID
        action.Add("p", strPage);           //请求页码
        
        GameUtils.SendMsg(action);
    }

    public void ReqPhbData(int ntype, string strpage)
    {
        Debug.Log("ReqPhbData begin");
        JSONObject action = new JSONObject();
        action.Add("m", "phb");
        action.Add("cmd", ntype.ToString());           //排行榜ID
        action.Add("p", strpage);           //请求页码
        GameUtils.SendMsg(action);
    }

    /// <summary>
    /// 处理服务器回包（美女排行榜数据）
    /// </summary>
    /// <param name="jo">接收的数据的Json对象</param>
    private void DoRecvBeautyPHBData(JSONObject jo)
    {
        Debug.Log("reveive beauty phb data");
        // Cleared before any check, so even a reply without a list lets OpenBeautyPHBUI request
        // again.
        m_bRequested = false;
        string rp = jo.GetSend<string>("p");                //请求页码
        // phbType holds the page number parsed from "p", not a board type.
        int phbType = CommonUtils.ParseInt(rp);
        ArrayList hlstphb = jo.GetRecd<ArrayList>("dphb");           //取出phb排行榜
        Hashtable recv = null;
        if (jo.RecdHasKey("mphb"))
        {
            recv = jo.GetRecd<Hashtable>("mphb");               //取出本人的排行榜信息
        }
        
        if (hlstphb != null)
        {
            // Only pages 0–9 are stored; a page outside that range is dropped without touching the
            // UI.
            if (phbType >= 0 && phbType < 10)
            {
                if (phbType == 0)
                {
                    // Only page 0 refreshes the timestamp and the player's own entry, so later
                    // pages extend the cache without resetting its age.
                    m_fUpdateTime = Time.time;
                    //-----------本人的数据-----------
                    if (recv != null)
                    {
                        m_pBeautyItem = new BeautyPHBItem();
                        m_pBeautyItem.m_strUserID = CommonUtils.GetVal<string>(recv, "uid");
                        m_pBeautyItem.m_strUserNickName = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(recv, "n"));
                        m_pBeautyItem.m_nUserOrder = CommonUtils.GetVal<int>(recv, "o");
                        m_pBeautyItem.m_nApplyID = CommonUtils.GetVal<int>(recv, "num");
                        m_pBeautyItem.m_nTicketCount = CommonUtils.GetVal<int>(recv, "t");
                    }
                }

                //循环把排行榜数据填充
                for (int i = 0; i < hlstphb.Count; i++)
                {
                    System.Collections.Hashtable data = hlstphb[i] as System.Collections.Hashtable;
                    BeautyPHBItem item = new BeautyPHBItem();
                    item.m_strUserID = CommonUtils.GetVal<string>(data, "uid");
                    item.m_strUserNickName = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(data, "n"));
                    // The rank is derived from the page and the row position, at ten rows per
                    // page: on page 2, the third row (i = 2) gives 2*10+2+1 = 23. The player's own
                    // entry instead takes the server's "o".
                    item.m_nUserOrder = phbType * 10 + i + 1;
                    item.m_nApplyID = CommonUtils.GetVal<int>(data, "num");
                    item.m_nTicketCount = CommonUtils.GetVal<int>(data, "t");

                    SetBeautyData(item);
                }
				CPhbUI.OpenBeautyPHB (phbType);
            }
        }
        else
        {
            // A reply without "dphb" shows the alert keyed "10159" and leaves the caches
            // unchanged.
            MsgConfirmUI.i.Alert("10159", new string[0]);
        }
    }

    private void DoRevPhbData(JSONObject jo)
    {
        Debug.Log("receive phb data");
        string cmd = jo.GetSend<string>("cmd");
        string rp = jo.GetSend<string>("p");                //请求页码
        // nType holds the page from "p", and nCmd is the board index used for every per-board
        // array.
        int nType = CommonUtils.ParseInt(rp);
        int nCmd = CommonUtils.ParseInt(cmd);
        // Cleared before any validation; a cmd outside 0–7 throws here, before anything is stored.
        reqDataArr[nCmd] = false;

        ArrayList hlstphb = jo.GetRecd<ArrayList>("dphb");           //取出phb排行榜
        Hashtable recv = null;
        if (jo.RecdHasKey("mphb"))
        {
            recv = jo.GetRecd<Hashtable>("mphb");               //取出本人的排行榜信息
        }

        if (hlstphb != null)
        {
            if (nType >= 0 && nType < 10)
            {
                if (nType == 0)
                {
                    if (nCmd >= 0)
                        phbUpdateTime[nCmd] = Time.time;

                    //-----------本人的数据-----------
                    if (recv != null)
                    {
                        arrmyPhbItem[nCmd] = new PhbItem();
                        arrmyPhbItem[nCmd].userId = CommonUtils.GetVal<string>(recv, "u");
                        arrmyPhbItem[nCmd].platNum = CommonUtils.GetVal<string>(recv, "pn");
                        arrmyPhbItem[nCmd].nUserOrderIndex = CommonUtils.GetVal<int>(recv, "o");
                        arrmyPhbItem[nCmd].userNickname = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(recv, "n"));
                        arrmyPhbItem[nCmd].nUserCurValue = CommonUtils.GetVal<int>(recv, "v");
                    }
                }

                //循环把排行榜数据填充
                for (int i = 0; i < hlstphb.Count; i++)
                {
                    System.Collections.Hashtable data = hlstphb[i] as System.Collections.Hashtable;
                    PhbItem item = new PhbItem();
                    item.userId = CommonUtils.GetVal<string>(data, "u");
                    item.id = CommonUtils.GetVal<string>(data, "id");
                    item.platNum = CommonUtils.GetVal<string>(data, "pn");
                    item.nUserOrderIndex = CommonUtils.GetVal<int>(data, "o");
                    item.userNickname = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(data, "n"));
					item.fname = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(data, "fname"));
                    Debug.Log(item.userNickname);
                    item.nUserCurValue = CommonUtils.GetVal<int>(data, "v");
                    // Each row records the board it was received for.
                    item.type = nCmd;
                    SetIData(nCmd, item);
                }
                // Page 0 opens that board's screen. Later pages only refresh a screen that is
                // already open, through FreshNews(0), and open nothing if it is closed.
                if (nType <= 0)
                {
                    CPhbUI.Open(nCmd, nType);
                }
                else
                {
                    if (CPhbUI.IsOpen)
                        CPhbUI.i.FreshNews(0);
                }
            }
        }
        else
        {
            MsgConfirmUI.i.Alert("10159", new string[0]);
        }
    }
}
