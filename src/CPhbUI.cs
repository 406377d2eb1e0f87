/*
 * Shows a scrollable ranking screen for two kinds of list: a ranking with five category tabs, and
 * a second list whose rows carry an apply ID and a ticket count. The static Open and OpenBeautyPHB
 * set m_nCurType and the requested tab or page. They then either load the scene or reshow the one
 * live instance held in i. Start builds the frame, headers and buttons for the current kind, then
 * sets IsAct, which runs SetVisible and ShowNews to read rows from CPhbDataMgr into a fixed pool
 * of showCnt row objects. Drags and page buttons add to dragVal and currDragVal, and ValidDragVal
 * clamps them. Each frame, Update eases the pool with SmoothDamp and recycles rows that leave one
 * edge to the other, refilling them through SetItemMsg.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CPhbUI : BaseUI
{
    /// <summary>
    /// The single live instance. Awake sets it, Close clears it, and every static entry point tests
    /// it before acting.
    /// </summary>
    public static CPhbUI i;

    /// <summary>
    /// How far one Prev or Next press scrolls. Start sets it to six row heights (6 × 64 = 384).
    /// </summary>
    float pageV;

	/// <summary>
	/// Category index for the tabbed list. It indexes GuitbBtnSelectArr, CPhbDataMgr's lists and
	/// arrmyPhbItem, so it must stay within 0 to 4 to match the five tabs built in Start.
	/// </summary>
	public static int nCurDataType = 0;
	public static int nCurDataPage = 0;

	/// <summary>
	/// The two values of m_nCurType. Every per-kind branch tests against them, and a value matching
	/// neither leaves those branches doing nothing.
	/// </summary>
	const int curTypePHB = 100;
	const int curTypeBTY = 101;

	/// <summary>
	/// The kind the screen is built for. It is static, so it survives Close and lets the open
	/// methods tell when the screen must be rebuilt for the other kind.
	/// </summary>
	public static int m_nCurType = 0;
	
	//Back-ground
	public Texture2D ImgbgTop, ImgbgMid, ImgbgBottom;
    public Texture2D ImgTextbgMid1, ImgTextbgMid2;

    /// <summary>
    /// Row background templates built in Start and kept inactive. CreateItem clones one per row, so
    /// rows alternate colour by index.
    /// </summary>
    GUITexture GuiTextbgMid1, GuiTextbgMid2;
	GUITexture GuibgTop, GuibgMid, GuibgMidUp,GuibgMidDown, m_pGUIMyPHB;

	GUITexture GuibgBtm;
	
	//MiddleButton
	public Texture2D ImgtbNormal, ImgtbSelect, ImgtbLevel, ImgtbCoins, ImgtbRenqi, ImgtbLove, imgtbFamily;
	
	GUITexture GuitbNormal, GuitbSelect, GuitbLevelIcon, GuitbCoinsIcon, GuitbRenqiIcon, GuitbLoveIcon, guitbFamilyIcon;
	/// <summary>
	/// Parallel per-tab arrays. The same index in all three refers to one tab's plain, selected and
	/// icon parts.
	/// </summary>
	GUITexture[] GuitbBtnNormalArr, GuitbBtnSelectArr, GuitbBtnIconArr;
	
	GUIText ListHeadText1, ListHeadText2, ListHeadText3, ListHeadText4;
	GUIText m_pMyOrderText, m_pMyTicketText, m_pMyNickText, m_pMyApplyText;
    GUIText ListHeadTitle;
	
	GUIText txtMyPHB, m_pMyTicket;

	//CLOSE
	public Texture2D ImgbtnCloseNormal, ImgbtnCloseDown;
	GUITexture GuibtnClose;
	
	//Prev Next First Last
	public Texture2D ImgbtnLastNormal, ImgbtnLastDown;
	GUITexture GuibtnLast;
	
	public Texture2D ImgbtnNextNormal, ImgbtnNextDown;
	GUITexture GuibtnNext;
	
	public Texture2D ImgbtnPrevNormal, ImgbtnPrevDown;
	GUITexture GuibtnPrev;
	
	public Texture2D ImgbtnFirstNormal, ImgbtnFirstDown;
	GUITexture GuibtnFirst;
	
	public Texture2D picSend, picSendDown, bgVisit, bgVisitDown, picSearch, picSearchDown;

	/// <summary>
	/// Layout uses h as a width and v as a height. For example, Start centres the frame with (960 −
	/// top.h) / 2 and places the top frame at 640 − top.v.
	/// </summary>
	ResInfo bgBtmInfo, bgTopInfo, logTitleInfo, giftTitleInfo, picBtnCityInfo;

	/// <summary>
	/// Empty fallbacks returned when the data manager gives null, so the row code always has a list
	/// to count and index.
	/// </summary>
	private List<PhbItem> dftList = new List<PhbItem>();
	private List<BeautyPHBItem> m_pdftList = new List<BeautyPHBItem>();
	/// <summary>
	/// Size of the recycled row pool. It is also the distance from the top data index to the entry
	/// a row receives when it wraps from top to bottom.
	/// </summary>
	private int showCnt = 20;
	private float preFreshTime;

    /// <summary>
    /// Parent of every row element. The mouse handlers treat any element under it as part of the
    /// scrolling list.
    /// </summary>
    public Transform dragParent;
    private float itemHeight, itemWidth;
    private float initX;
    private float menuInitX;
    private bool isAct;
    private bool isFirst;
    /// <summary>
    /// Last pointer position per pressed element. MouseMove takes each delta from it, and MouseUp
    /// removes the entry.
    /// </summary>
    private KvList<GUIElement, Vector3> dragPosis;
    /// <summary>
    /// dragVal is the scroll distance still to animate. currDragVal is the target scroll position,
    /// clamped near 0..maxDragVal. dragTime is the SmoothDamp smoothing time.
    /// </summary>
    private float dragVal, currDragVal, dragTime;
    private bool isDrag;
    /// <summary>
    /// maxDragVal is the largest scroll position, computed from the list length plus one extra row.
    /// dragSpeed is SmoothDamp's velocity state, carried between frames.
    /// </summary>
    private float maxDragVal, dragSpeed;
    private List<PhbItem> newMsgList;
	private List<BeautyPHBItem> m_pnewMsgList;

    /// <summary>
    /// Data index of the top pool row. The pool rows hold consecutive indexes counting from here.
    /// </summary>
    public int showMsgIdx;
    /// <summary>
    /// Row pools, one per kind. Rows are kept in top-to-bottom order, which StartDrag relies on
    /// when it takes rows from the ends.
    /// </summary>
    public List<CPhbItem> itemList;
	public List<CBeautyItem> m_pitemList;
    /// <summary>
    /// The most recently built "get more" hit area. MouseUp compares the released element against
    /// this one.
    /// </summary>
    private GUITexture clickTexture;


	private void Init()
	{

	}

	/// <summary>
	/// The setter does more than store the flag. It calls SetVisible, which on show reloads the
	/// data and resets the row pool.
	/// </summary>
	public bool IsAct
    {
        get { return isAct; }
        set
        {
            isAct = value;
            SetVisible(isAct,nCurDataType);
        }
    }

    //---------------------STATIC---------------------

    public static void Unact()
    {
        if (i == null) return;
        i.IsAct = false;
    }

	public static bool IsOpen {
        get {
            return i != null && i.IsAct;
        }
    }

	/// <summary>
	/// Opens the tabbed list at category nType. With no instance, param is stored in pVals under
	/// PHB_UI and the scene is loaded; a call made while that entry is still pending changes
	/// nothing. With a live instance, the screen is reshown at once and the pending entry is
	/// dropped.
	/// </summary>
	public static void Open(int nType, int nPage, params object[] param)
	{
		Debug.Log("open enter");
		// Start builds the screen for one kind of list only, so a screen left from the other kind
		// is closed and loaded anew.
		if (i != null && m_nCurType != curTypePHB) Close();
		m_nCurType = curTypePHB;
        if (i == null)
        {
            if (!pVals.ContainsKey(PHB_UI))
            {
                pVals[PHB_UI] = param;
				LoadLevel(PHB_UI);
				nCurDataType = nType;
				nCurDataPage = nPage;
            }
        }
        else
        {
						nCurDataType = nType;
						nCurDataPage = nPage;
						// Setting IsAct runs SetVisible, which re-reads the data for the new
						// nCurDataType.
						i.IsAct = true;
						i.Init();
						if (pVals.ContainsKey(PHB_UI))
						{
								pVals.Remove(PHB_UI);
						}
        }
	}
	/// <summary>
	/// Same flow as Open for the second kind. It takes no category and writes pVals without
	/// checking for a pending load.
	/// </summary>
	public static void OpenBeautyPHB(int nPage, params object[] param)
	{
		if (i != null && m_nCurType != curTypeBTY) Close();
		m_nCurType = curTypeBTY;
		if(i == null)
		{
			pVals[PHB_UI] = param;
			LoadLevel(PHB_UI);

			nCurDataPage = nPage;
		}
		else
		{
			nCurDataPage = nPage;
			i.IsAct = true;
			i.Init();
		}
	}

    /// <summary>
    /// Destroys the live instance and clears i, so the next open call loads the scene again.
    /// m_nCurType is left unchanged.
    /// </summary>
    public static void Close()
    {
        if (i == null) return;
        Tool.Destroy(i);
        i.RemoveData(PHB_UI);
        i = null;
    }

    //--------------------award UI---------------------

    public void Awake()
    {
        // Moves under Global.i's transform and registers itself as the instance the static methods
        // act on.
        transform.parent = Global.i.transform;
        i = this;
    }

    /// <summary>
    /// On show, ShowNews refills the rows. For the tabbed list it also highlights tab type and
    /// relabels the headers; for example, type 2 selects GuitbBtnSelectArr[2] and shows PHB_RENQI.
    /// On hide, any scroll in progress stops.
    /// </summary>
    void SetVisible(bool visible,int type)
    {
        Tool.ActComp(visible, this);
        if (visible)
        {
            ShowNews();
			if(m_nCurType == curTypePHB)
			{
				Tool.ActComp(false, GuitbBtnSelectArr);
				// Hiding every selected image and then showing one leaves exactly one tab
				// highlighted.
				Tool.ActComp(true, GuitbBtnSelectArr[type]);
				string strText = string.Empty;
				switch(type)
				{
				case 0://等级
					strText = LocalLang.PhbConst.PHB_LEVEL;
					break;
				case 1://财富
					strText = LocalLang.PhbConst.PHB_COINS;
					break;
				case 2://人气
					strText = LocalLang.PhbConst.PHB_RENQI;
					break;
				case 3://热恋
					strText = LocalLang.PhbConst.PHB_LOVE;
					break;
				case 4://家族
					strText = LocalLang.PhbConst.PHB_COINS;
					break;
				}
				ListHeadText4.text = strText;
				// Category 4 uses family headings for columns 2 and 3; every other category uses
				// the user headings.
				switch(type)
				{
				case 4:
					ListHeadText3.text = LocalLang.PHB_FAMILY_HEAD;
					ListHeadText2.text = LocalLang.PHB_FAMILY_NAME;
					break;
				default:
					ListHeadText3.text = LocalLang.PhbConst.PHB_USER;
					ListHeadText2.text = LocalLang.PhbConst.PHB_NO;
					break;
				}
			}
        }
        else
        {
			Tool.SetActiveSelf(gameObject,true);

            StopDrag();
        }
    }

    /// <summary>
    /// Resets scrolling to the top: first data index, no motion, position 0. InitItemDatas calls it
    /// before moving the pool back to its starting layout.
    /// </summary>
    private void GotoTop()
    {
        showMsgIdx = 0;
        isDrag = false;
        dragSpeed = 0;
        dragVal = 0;
        currDragVal = 0;
    }

	public void Update()
	{
        // Animates one scroll step per frame while a drag or page turn is pending.
        if (isDrag)
        {
            StartDrag();
        }
	}

    private void StopDrag()
    {
        isDrag = false;
        dragSpeed = 0;
        // currDragVal holds the target position, so subtracting the distance not yet animated
        // brings it back to where the rows actually are. For example, a target of 200 with 30
        // still to go gives 170.
        currDragVal -= dragVal;
        dragVal = 0;
    }

    /// <summary>
    /// Advances the scroll by one frame. Under one unit left, it stops; otherwise it moves the rows
    /// by a smoothed step and removes that step from dragVal, so dragVal shrinks toward zero.
    /// </summary>
    private void StartDrag()
    {
        if (Mathf.Abs(dragVal) < 1)
        {
            StopDrag();
            return;
			
        }
		if(m_nCurType == curTypePHB)
		{
	        // With current 0 and target dragVal, SmoothDamp returns this frame's share of the
	        // remaining distance and updates dragSpeed through ref.
	        float dragDlt = Mathf.SmoothDamp(0, dragVal, ref dragSpeed, dragTime);
	
	        int size = itemList.Count;
	        // A positive step moves rows toward larger Y (upward). A negative step moves them
	        // down, and the other branch handles it.
	        if (dragDlt > 0)
	        {
	            // i advances only when a row is dragged. A recycled row is removed and appended,
	            // which shifts the next row into slot i, and the moved row is reached again at the
	            // end of the loop and dragged.
	            for (int i = 0; i < size; )
	            {
	                CPhbItem item = itemList[i];
	                // A row whose top is above Y 768 has left the top. It goes one row below the
	                // last row and takes entry showMsgIdx + showCnt; for example, top index 5 with
	                // 20 rows gives entry 25, and the top index becomes 6.
	                if (item.topY > 768)//顶端消失
	                {
	                    item.SetPosY(itemList[size - 1].topY - itemHeight);
	                    itemList.Remove(item);
	                    itemList.Add(item);
	
	                    SetItemMsg(showMsgIdx + showCnt, item);
	                    showMsgIdx++;
	                }
	                else
	                {
	                    item.DragY(dragDlt);
	                    i++;
	                }
	            }
	        }
	        else
	        {
	            // Scrolling down walks from the bottom. A row whose top is below minus two row
	            // heights moves above the first row.
	            for (int i = size - 1; i >= 0; )
	            {
	                CPhbItem item = itemList[i];
	                if (item.topY < -itemHeight * 2)//底部消失
	                {
	                   
	                    // Decrementing first gives the recycled row the entry just before the old
	                    // top; for example, a top of 6 makes the row show entry 5.
	                    showMsgIdx--;
	                    SetItemMsg(showMsgIdx, item);
	                    item.SetPosY(itemList[0].topY + itemHeight);
	                    itemList.Remove(item);
	                    itemList.Insert(0, item);
	                }
	                else
	                {
	                    item.DragY(dragDlt);
	                    i--;
	                }
	            }
	        }
	        dragVal -= dragDlt;
		}
		else if(m_nCurType == curTypeBTY)
		{
			// Same per-frame step and recycling as above, applied to the second kind's pool.
			float dragDlt = Mathf.SmoothDamp(0, dragVal, ref dragSpeed, dragTime);
			
			int size = m_pitemList.Count;
			if (dragDlt > 0)
			{
				for (int i = 0; i < size; )
				{
					CBeautyItem item = m_pitemList[i];
					if (item.topY > 768)//顶端消失
					{
						item.SetPosY(m_pitemList[size - 1].topY - itemHeight);
						m_pitemList.Remove(item);
						m_pitemList.Add(item);
						
						SetItemMsg(showMsgIdx + showCnt, item);
						showMsgIdx++;
					}
					else
					{
						item.DragY(dragDlt);
						i++;
					}
				}
			}
			else
			{
				for (int i = size - 1; i >= 0; )
				{
					CBeautyItem item = m_pitemList[i];
					if (item.topY < -itemHeight * 2)//底部消失
					{
						
						showMsgIdx--;
						SetItemMsg(showMsgIdx, item);
						item.SetPosY(m_pitemList[0].topY + itemHeight);
						m_pitemList.Remove(item);
						m_pitemList.Insert(0, item);
					}
					else
					{
						item.DragY(dragDlt);
						i--;
					}
				}
			}
			dragVal -= dragDlt;
		}
    }

    /// <summary>
    /// Binds a row to a data index. An index in range shows that entry. An index exactly one past
    /// the last entry becomes a "click to get more" row with a new hit texture, but only if the
    /// list is non-empty and the index is below 100. Any other index blanks the row. The row
    /// records msgIdx in every case.
    /// </summary>
    private void SetItemMsg(int msgIdx, CPhbItem item)
    {
        if (newMsgList == null) return;
        int size = newMsgList.Count;
        if (msgIdx < size && msgIdx >= 0)
        {
            PhbItem newsMsgItem = newMsgList[msgIdx];
            item.SetMsg(newsMsgItem);
        }
		else if (size != 0 && msgIdx == size && msgIdx < 100)
        {
            Debug.Log("[NewsUI.SetItemMsg] show click get more msg... ");
            item.SetMsg(null);
            GUIText text = GameUtils.GetGUITextOrgMat(dragParent, "msgNext", TextAnchor.UpperCenter);
			text.text = LocalLang.CommConst.STR_CLICK_GET_MORE;
            item.msgNext = text;

            // Each call builds a new hit texture and overwrites clickTexture, and MouseUp matches
            // only the current value.
            clickTexture = Tool.BldGuiTt(initX, 0, 600, (int)itemHeight, dragParent);

            item.ClickTexture = clickTexture;
            item.SetMsgNext(initX);
            Tool.ActComp(true, clickTexture);
        }
        else
        {
            item.SetMsg(null);
        }
        item.msgIdx = msgIdx;
    }

	/// <summary>
	/// Same binding rules as the overload above, for the second kind's rows and list.
	/// </summary>
	private void SetItemMsg(int msgIdx, CBeautyItem item)
	{
		if (m_pnewMsgList == null) return;
		int size = m_pnewMsgList.Count;
		if (msgIdx < size && msgIdx >= 0)
		{
			BeautyPHBItem newsMsgItem = m_pnewMsgList[msgIdx];
			item.SetMsg(newsMsgItem);
		}
		else if (size != 0 && msgIdx == size && msgIdx < 100)
		{
			Debug.Log("[NewsUI.SetItemMsg] show click get more msg... ");
			item.SetMsg(null);
			GUIText text = GameUtils.GetGUITextOrgMat(dragParent, "msgNext", TextAnchor.UpperCenter);
			text.text = LocalLang.CommConst.STR_CLICK_GET_MORE;
			item.msgNext = text;
			
			clickTexture = Tool.BldGuiTt(initX, 0, 600, (int)itemHeight, dragParent);
			
			item.ClickTexture = clickTexture;
			item.SetMsgNext(initX);
			Tool.ActComp(true, clickTexture);
		}
		else
		{
			item.SetMsg(null);
		}
		item.msgIdx = msgIdx;
	}

    /// <summary>
    /// Builds showCnt rows in order. Each create call appends to the pool and places its row below
    /// the previous one, and row i then receives entry i.
    /// </summary>
    private void CreateNewsItems()
    {
        for (int i = 0; i < showCnt; i++)
        {
			if(m_nCurType == curTypePHB)
			{
	            CPhbItem item = CreateItem();
	            SetItemMsg(i, item);
			}
			else if(m_nCurType == curTypeBTY)
			{
				CBeautyItem item = CreateBeautyItem();
				SetItemMsg(i, item);
			}
        }
    }

    /// <summary>
    /// Fetches the current list, resets the top index, recomputes the scroll limit, lays out the
    /// rows and refreshes the viewer's own rank line.
    /// </summary>
    private void ShowNews()
    {
		if(m_nCurType == curTypePHB)
		{
	        newMsgList = GetMsgList();
	        if (newMsgList == null)
	        {
	            newMsgList = dftList;
	        }
	
	        int listSize = newMsgList.Count;
	        showMsgIdx = 0;
	        // Visible list height: the 640 screen height minus the top and bottom frame heights
	        // minus a fixed 150.
	        float h = 640 - bgTopInfo.v - bgBtmInfo.v - 150;
	        // Adds one row for the "get more" row. For example, 30 entries at 64 with h = 300
	        // gives 31 × 64 − 300 = 1684. A list that fits gives a negative value, which is set to
	        // 0.
	        maxDragVal = (listSize + 1) * itemHeight - h;
	        if (maxDragVal < 0) maxDragVal = 0;
	
	        InitItemDatas();
			FreshMyPHB();
		}
		else if(m_nCurType == curTypeBTY)
		{
			m_pnewMsgList = GetBeautyMsgList();
			if (m_pnewMsgList == null)
			{
				m_pnewMsgList = m_pdftList;
			}
			
			int listSize = m_pnewMsgList.Count;
			showMsgIdx = 0;
			// Same limit calculation for the second kind.
			float h = 640 - bgTopInfo.v - bgBtmInfo.v - 150;
			maxDragVal = (listSize + 1) * itemHeight - h;
			if (maxDragVal < 0) maxDragVal = 0;
			
			InitItemDatas();
			FreshMyPHB();
		}
        
        
    }
    
    /// <summary>
    /// Fills the viewer's own rank. The tabbed list shows its rank for the current category, or a
    /// fixed out-of-ranking text when there is none. The second kind fills rank, apply ID, nickname
    /// and ticket texts, or blanks all six when there is no entry.
    /// </summary>
    public void FreshMyPHB()
    {
		if(m_nCurType == curTypePHB)
		{
			PhbItem item = GetMyPHB();
	        if (item == null)
	        {
	            txtMyPHB.text = LocalLang.PhbConst.MY_PHB + LocalLang.PhbConst.MY_PHB_OUT_1000;
	        }
	        else
	        {
	            txtMyPHB.text = LocalLang.PhbConst.MY_PHB + item.nUserOrderIndex;
	        }
		}
		else if(m_nCurType == curTypeBTY)
		{
			BeautyPHBItem item = GetMyBeautyPB();
			if (item == null)
			{
				txtMyPHB.text = string.Empty;
				m_pMyTicket.text = string.Empty;
				m_pMyApplyText.text = string.Empty;
				m_pMyNickText.text = string.Empty;
				m_pMyOrderText.text = string.Empty;
				m_pMyTicketText.text = string.Empty;
			}
			else
			{
				txtMyPHB.text = LocalLang.BeautyPHBConst.MY_PHB + item.m_nUserOrder;

				m_pMyTicket.text = LocalLang.BeautyPHBConst.MY_TICKET + item.m_nTicketCount;
				m_pMyApplyText.text = "" + item.m_nApplyID;
				m_pMyNickText.text = item.m_strUserNickName;
				m_pMyOrderText.text = "" + item.m_nUserOrder;
				m_pMyTicketText.text = "" + item.m_nTicketCount;
			}
		}
		
    }
    
    private PhbItem GetMyPHB()
    {
      // Indexed by category, so each tab has its own entry for the viewer.
      PhbItem item = CPhbDataMgr.i.arrmyPhbItem[nCurDataType];
      return item;
    }
    
    private BeautyPHBItem GetMyBeautyPB()
    {
		BeautyPHBItem item = CPhbDataMgr.i.m_pBeautyItem;
		return item;
    }

    private List<PhbItem> GetMsgList()
    {
        List<PhbItem> list = null;

            // The data manager's indexer returns the list for the current category; a null result
            // falls back to dftList.
            list = CPhbDataMgr.i[nCurDataType];
        if (list == null) list = dftList;

        return list;
    }

	private List<BeautyPHBItem> GetBeautyMsgList()
	{
		List<BeautyPHBItem> list = null;
			
		list = CPhbDataMgr.i.getBeautyList();
		if (list == null) list = m_pdftList;
		
		return list;
	}
    
    /// <summary>
    /// Moves the top index and the scroll position by newCnt rows and recomputes the limit for the
    /// new list length. It then rebinds every pool row from the new top index. For example, newCnt
    /// 10 adds 10 to showMsgIdx and 640 to currDragVal.
    /// </summary>
    public void FreshNews(int newCnt)
    {
		if(m_nCurType == curTypePHB)
		{
	        showMsgIdx += newCnt;
	
	        newMsgList = GetMsgList();
	        int listSize = newMsgList.Count;
	        currDragVal += newCnt * itemHeight;
	        float h = 640 - bgTopInfo.v - bgBtmInfo.v - 150;
	        maxDragVal = (listSize + 1) * itemHeight - h;
	        if (maxDragVal <= 0)
	            maxDragVal = 0;
	        for (int j = 0; j < itemList.Count; j++)
	        {
	            CPhbItem item = itemList[j];
	            SetItemMsg(showMsgIdx + j, item);
	        }
		}
		else if(m_nCurType == curTypeBTY)
		{
			showMsgIdx += newCnt;
			
			m_pnewMsgList = GetBeautyMsgList();
			int listSize = m_pnewMsgList.Count;
			currDragVal += newCnt * itemHeight;
			float h = 640 - bgTopInfo.v - bgBtmInfo.v - 150;
			maxDragVal = (listSize + 1) * itemHeight - h;
			if (maxDragVal <= 0)
				maxDragVal = 0;
			for (int j = 0; j < m_pitemList.Count; j++)
			{
				CBeautyItem item = m_pitemList[j];
				SetItemMsg(showMsgIdx + j, item);
			}
		}
    }

    /// <summary>
    /// On the first show, the pool is built. On later shows, scrolling is reset and the existing
    /// rows return to their starting slots with entries 0 to showCnt − 1.
    /// </summary>
    private void InitItemDatas()
    {
		if(m_nCurType == curTypePHB)
		{
	        if (isFirst)
	        {
	            isFirst = false;
	            CreateNewsItems();
	        }
	        else
	        {
	            GotoTop();
	            for (int i = 0; i < showCnt; i++)
	            {
	                CPhbItem item = itemList[i];
	                // Slot Y is 640 − i × 64 − 128 − 76, so row 0 sits at 436 and row 1 at 372.
	                // CreateItem uses the same formula, so reset rows match freshly built ones.
	                item.SetPos(initX, 640 - i * itemHeight - itemHeight * 2-76);
	                SetItemMsg(i, item);
	            }
	        }
		}
		else if(m_nCurType == curTypeBTY)
		{
			if (isFirst)
			{
				isFirst = false;
				CreateNewsItems();
			}
			else
			{
				GotoTop();
				for (int i = 0; i < showCnt; i++)
				{
					CBeautyItem item = m_pitemList[i];
					// The second kind starts 115 below instead of 76 (row 0 at 397), the same
					// offset Start uses for the light strip behind the viewer's own entry.
					item.SetPos(initX, 640 - i * itemHeight - itemHeight * 2-115);
					SetItemMsg(i, item);
				}
			}
		}
    }
	
	public void FreshHead(string userId) {
		if(m_nCurType == curTypePHB) {
			foreach(var item in itemList) {
				if (item == null) continue;
			}
		} else if(m_nCurType == curTypeBTY) {
			foreach(var item in m_pitemList) {
				if (item == null) continue;
			}
		}
	}

    /// <summary>
    /// Builds one row: four texts, a background clone (odd pool index uses the first colour, even
    /// the second), and visit and send buttons. The row takes the current pool size as its index,
    /// is placed in that slot and is appended.
    /// </summary>
    private CPhbItem CreateItem()
    {
		CPhbItem item = new CPhbItem();
		GUIText msgOrderText = GameUtils.GetGUITextOrgMat(dragParent, "msgOrderText", TextAnchor.UpperCenter);
		GUIText msgNOText = GameUtils.GetGUITextOrgMat(dragParent, "msgNOText", TextAnchor.UpperCenter);
		GUIText msgNameText = GameUtils.GetGUITextOrgMat(dragParent, "msgNameText", TextAnchor.UpperCenter);
		GUIText msgValue = GameUtils.GetGUITextOrgMat(dragParent, "msgValue", TextAnchor.UpperCenter);

		item.itemIdx = itemList.Count;

		if (itemList.Count % 2 == 1)
		{
			item.bgTexture = (GUITexture)UnityEngine.Object.Instantiate(GuiTextbgMid1);
		}
		else
		{
			item.bgTexture = (GUITexture)UnityEngine.Object.Instantiate(GuiTextbgMid2);
		}
		Tool.GuiTtV(item.bgTexture, itemHeight);
		item.bgTexture.transform.parent = dragParent;

		item.visitTt = Tool.BldGuiTt(bgVisit, dragParent, "Lang/visit01");
		item.guiSend = Tool.BldGuiTt(picSend, dragParent, "Lang/gift_log_b");
		item.m_btnVisitText = GameUtils.GetGUITextBtnMat(dragParent, "m_btnVisitText", TextAnchor.MiddleCenter, 0f, 0f, LocalLang.UITxtConst.BTNVISIT);
		item.m_btnSendText = GameUtils.GetGUITextBtnMat(dragParent, "m_btnSendText", TextAnchor.MiddleCenter, 0f, 0f, LocalLang.UITxtConst.BTNSENDGIFT);
		// The buttons start hidden. MouseDown shows them when the row body is clicked and the
		// row's user is not the viewer.
		Tool.ActComp(false, item.visitTt, item.guiSend, item.m_btnVisitText, item.m_btnSendText);
		
		item.msgOrderText = msgOrderText;
		item.msgNOText = msgNOText;
		item.msgNameText = msgNameText;
		item.msgValue = msgValue;

		item.SetPos(initX, 640 - itemList.Count * itemHeight - itemHeight * 2-76);
		itemList.Add(item);

        return item;
    }

	/// <summary>
	/// Same as CreateItem, but the second button is a search/watch button instead of send.
	/// </summary>
	private CBeautyItem CreateBeautyItem()
	{
		CBeautyItem item = new CBeautyItem();
		GUIText msgOrderText = GameUtils.GetGUITextOrgMat(dragParent, "msgOrderText", TextAnchor.UpperCenter);
		GUIText msgNOText = GameUtils.GetGUITextOrgMat(dragParent, "msgNOText", TextAnchor.UpperCenter);
		GUIText msgNameText = GameUtils.GetGUITextOrgMat(dragParent, "msgNameText", TextAnchor.UpperCenter);
		GUIText msgValue = GameUtils.GetGUITextOrgMat(dragParent, "msgValue", TextAnchor.UpperCenter);
		
		item.itemIdx = m_pitemList.Count;
		
		if (m_pitemList.Count % 2 == 1)
		{
			item.bgTexture = (GUITexture)UnityEngine.Object.Instantiate(GuiTextbgMid1);
		}
		else
		{
			item.bgTexture =(GUITexture)UnityEngine.Object.Instantiate(GuiTextbgMid2);
		}
		Tool.GuiTtV(item.bgTexture, itemHeight);
		item.bgTexture.transform.parent = dragParent;
		
		item.visitTt = Tool.BldGuiTt(bgVisit, dragParent, "Lang/visit01");
		item.guiSend = Tool.BldGuiTt(picSearch, dragParent, "Lang/b_check");
		item.m_btnVisitText = GameUtils.GetGUITextBtnMat(dragParent, "m_btnVisitText", TextAnchor.MiddleCenter, 0f, 0f, LocalLang.UITxtConst.BTNVISIT);
		item.m_btnSendText = GameUtils.GetGUITextBtnMat(dragParent, "m_btnSendText", TextAnchor.MiddleCenter, 0f, 0f, LocalLang.UITxtConst.BTNWATCH);
		Tool.ActComp(false, item.visitTt, item.guiSend, item.m_btnVisitText, item.m_btnSendText);
		
		item.msgOrderText = msgOrderText;
		item.msgNOText = msgNOText;
		item.msgNameText = msgNameText;
		item.msgValue = msgValue;
		item.SetPos(initX, 640 - m_pitemList.Count * itemHeight - itemHeight * 2-115);
		m_pitemList.Add(item);
		
		return item;
	}

    /// <summary>
    /// Queues a page scroll. The shift is added to both the remaining distance and the target, the
    /// target is clamped strictly to 0..maxDragVal, and the 0.2 smoothing animates it. For example,
    /// at position 100, First passes −1684; the target −1584 clamps to 0 and dragVal becomes −100.
    /// </summary>
    private void TurnPage(float delta)
    {
        dragVal += delta;
        currDragVal += delta;

        ValidDragVal(0);

        dragTime = 0.2f;
        isDrag = true;
        SoundManager.Instance.PlaySound("chg_page", false);
    }

	//PHB RELATED
    private bool ValidDragVal(int delta)
    {
        float minVal = 0 - delta;
        float maxVal = maxDragVal + delta;
        if (currDragVal < minVal)
        {
            dragVal += (minVal - currDragVal);
            currDragVal = minVal;
            return true;
        }
        if (maxVal < currDragVal)
        {
            dragVal -= (currDragVal - maxVal);
            currDragVal = maxVal;
            return true;
        }
        return false;
    }
//PHB RELATED
	public void Start()
	{
		Debug.Log("Start enter");

		isFirst = true;
        //读取资源信息
		string btmPath = "Scene/PhbUI/res/bottom";
        bgBtmInfo = ResInfoMgr.i.GetPic(btmPath);
        string midPath = "Scene/PhbUI/res/mid";
		string topPath = "Scene/PhbUI/res/top";
        bgTopInfo = ResInfoMgr.i.GetPic(topPath);
        string headPath = "Lang/button_liwu";
        ResInfo headInfo = ResInfoMgr.i.GetPic(headPath);

        //创建背景
        initX = (960 - bgTopInfo.h) / 2;

        float startY = 640-bgTopInfo.v;
		GuibgTop = Tool.BldGuiTt(ImgbgTop, initX, startY,this,topPath);
        GuibgMid = Tool.BldGuiTt(ImgbgMid, initX, bgBtmInfo.v-1, this, midPath);
        // Stretches the middle panel vertically to fill the space between the bottom and top frame
        // pieces.
        Tool.GuiTtV(GuibgMid, (640 - bgBtmInfo.v * 2+10));
        GuibgBtm = Tool.BldGuiTt(ImgbgBottom, initX, 0, this, btmPath);

		GuibgMidUp = Tool.BldGuiTt(ImgbgMid, initX, startY - 75, this, midPath);
        Tool.GuiTtV(GuibgMidUp, 80);
		GuibgMidDown = Tool.BldGuiTt(ImgbgMid, initX, bgBtmInfo.v - 1, this, midPath);
        Tool.GuiTtV(GuibgMidDown, 60);

		if(m_nCurType == curTypeBTY)
		{
			// The second kind only: a light one-pixel strip behind the viewer's own entry row.
			m_pGUIMyPHB = Tool.BldGuiTt(Tool.Bld1PxTt(255,217,255), initX + 30, startY - 115, this);
			Tool.GuiTtHV(m_pGUIMyPHB, 550, 40);
		}
		string phbConst = LocalLang.PhbConst.PHB_NONE;
		if(m_nCurType == curTypePHB)
		{
	        GuitbNormal = Tool.BldGuiTt(ImgtbNormal, initX, startY - 28, this, "Scene/PhbUI/res/phbbtnnormal");
	        GuitbSelect = Tool.BldGuiTt(ImgtbSelect, initX, startY - 28, this, "Scene/PhbUI/res/phbbtnnormal");
	        GuitbLevelIcon = Tool.BldGuiTt(ImgtbLevel, initX, startY - 28, this, "Scene/PhbUI/res/leve-up");
	        GuitbCoinsIcon = Tool.BldGuiTt(ImgtbCoins, initX, startY - 28, this, "Scene/PhbUI/res/riches");
	        GuitbRenqiIcon = Tool.BldGuiTt(ImgtbRenqi, initX, startY - 28, this, "Scene/PhbUI/res/popularity");
	        GuitbLoveIcon = Tool.BldGuiTt(ImgtbLove, initX, startY - 28, this, "Scene/PhbUI/res/loveing-heart");
	        guitbFamilyIcon = Tool.BldGuiTt(imgtbFamily, initX, startY - 28, this, "Scene/PhbUI/res/loveing-heart");
			
			GuitbBtnIconArr = new GUITexture[] { GuitbLevelIcon, GuitbCoinsIcon, GuitbRenqiIcon, GuitbLoveIcon, guitbFamilyIcon };
			int iconLen = GuitbBtnIconArr.Length;
			GuitbBtnNormalArr = new GUITexture[iconLen];
			GuitbBtnSelectArr = new GUITexture[iconLen];
			itemWidth = headInfo.h - 20;
			// Centres the tab strip in the top frame by four tab widths, then shifts it 60 left.
			menuInitX = initX + (bgTopInfo.h - (itemWidth * 4))/2 - 60;
			for (int i = 0; i < iconLen; i++)
			{
				// Each tab gets clones of the plain and selected templates, placed itemWidth
				// apart, with its icon 32 further right. The templates are destroyed after the
				// loop.
				GuitbBtnSelectArr[i] = Tool.Inst(GuitbSelect);
				GuitbBtnNormalArr[i] = Tool.Inst(GuitbNormal);
				Tool.GuiEH(GuitbBtnNormalArr[i], menuInitX + i * itemWidth);
				Tool.GuiEH(GuitbBtnSelectArr[i], menuInitX + i * itemWidth);
				Tool.GuiEH(GuitbBtnIconArr[i], menuInitX + i * itemWidth + 32);
			}
			Tool.Destroy(GuitbNormal, GuitbSelect);
			
			Tool.ActComp(false, GuitbBtnSelectArr);
			// nCurDataType indexes the five-entry array here, so it must be 0 to 4.
			Tool.ActComp(true, GuitbBtnSelectArr[nCurDataType]);
			switch(nCurDataType)
			{
			case 0://等级
				phbConst = LocalLang.PhbConst.PHB_LEVEL;
				break;
			case 1://财富
				phbConst = LocalLang.PhbConst.PHB_COINS;
				break;
			case 2://人气
				phbConst = LocalLang.PhbConst.PHB_RENQI;
				break;
			case 3://热恋
				phbConst = LocalLang.PhbConst.PHB_LOVE;
				break;
			case 4://家族
				phbConst = LocalLang.PhbConst.PHB_COINS;
				break;
			}

			ListHeadText4 = FontTool.GetGUITextCC(this, initX + 510, startY - 25 - 28, phbConst);
			switch(nCurDataType)
			{
			case 4:
				ListHeadText3 = FontTool.GetGUITextCC(this, initX + 350 + 15, startY - 25 - 28, LocalLang.PHB_FAMILY_HEAD);
				ListHeadText2 = FontTool.GetGUITextCC(this, initX + 200, startY - 25 - 28, LocalLang.PHB_FAMILY_NAME);
				break;
			default:
				ListHeadText3 = FontTool.GetGUITextCC(this, initX + 350 + 15, startY - 25 - 28, LocalLang.PhbConst.PHB_USER);
				ListHeadText2 = FontTool.GetGUITextCC(this, initX + 200, startY - 25 - 28, LocalLang.PhbConst.PHB_NO);
				break;
			}
			ListHeadText1 = FontTool.GetGUITextCC(this, initX + 65, startY - 25 - 28, LocalLang.PhbConst.PHB_ORDER);
		}
		else if(m_nCurType == curTypeBTY)
		{
			ListHeadText4 = FontTool.GetGUITextCC(this, initX + 510, startY - 25 - 28, LocalLang.BeautyPHBConst.TICKET);
			ListHeadText3 = FontTool.GetGUITextCC(this, initX + 350 + 15, startY - 25 - 28, LocalLang.BeautyPHBConst.USERNAME);
			ListHeadText2 = FontTool.GetGUITextCC(this, initX + 200, startY - 25 - 28, LocalLang.BeautyPHBConst.APPLYID);
			ListHeadText1 = FontTool.GetGUITextCC(this, initX + 65, startY - 25 - 28, LocalLang.BeautyPHBConst.ORDER);
			ListHeadTitle = FontTool.GetGUITextCC(this, initX + 300, startY - 25 + 10, LocalLang.BeautyPHBConst.TITLE);
			
			// Placeholder texts. The final IsAct calls FreshMyPHB, which overwrites them with real
			// values or blanks.
			m_pMyOrderText = FontTool.GetGUITextCC(this, initX + 65, startY - 25 - 28 - 40, "aa");
			m_pMyApplyText = FontTool.GetGUITextCC(this, initX + 200, startY - 25 - 28 - 40, "bb");
			m_pMyNickText = FontTool.GetGUITextCC(this, initX + 350 + 15, startY - 25 - 28 - 40, "cc");
			m_pMyTicketText = FontTool.GetGUITextCC(this, initX + 510, startY - 25 - 28 - 40, "dd");
		}
		//创建四个增长更新按钮
        string btnPath= "Scene/SettleUI/NewsRes/up1";

		// The four paging buttons sit on a common baseline at Y 38.
		GuibtnPrev = Tool.BldGuiTt(ImgbtnPrevNormal, initX + 420, 38, this, btnPath);
		GuibtnFirst = Tool.BldGuiTt(ImgbtnFirstNormal, initX + 490, 38, this, btnPath);
		GuibtnNext = Tool.BldGuiTt(ImgbtnNextNormal, initX + 120, 38, this, btnPath);
		GuibtnLast = Tool.BldGuiTt(ImgbtnLastNormal, initX + 50, 38, this, btnPath);

        GuibtnClose = Tool.BldGuiTt(ImgbtnCloseNormal, initX + 560, 580, this, "Scene/ShopRes/Shop/Close");
        
		//我的榜单
		txtMyPHB = GameUtils.GetGUITextOrgMat(transform, "txtMyPHB", TextAnchor.MiddleCenter, 480, 90);
		
		m_pMyTicket = GameUtils.GetGUITextOrgMat(transform, "myTicket", TextAnchor.MiddleCenter, 480, 60);
        
        // Row colours are built at runtime. The two textures below serve only as clone templates,
        // so they are deactivated.
        ImgTextbgMid1 = Tool.Bld1PxTt(255, 248, 220);
        ImgTextbgMid2 = Tool.Bld1PxTt(255, 236, 211);
        GuiTextbgMid1 = Tool.BldGuiTt(ImgTextbgMid1, initX + 30, startY -25 - 28 - 128, 543, 64, this);
        GuiTextbgMid2 = Tool.BldGuiTt(ImgTextbgMid2, initX + 30, startY -25 - 28 - 64- 128, 543, 64, this);

        Tool.ActComp(false, GuiTextbgMid1, GuiTextbgMid2);

        GuibtnPrev.gameObject.AddComponent<MsgRecvr>();
        GuibtnFirst.gameObject.AddComponent<MsgRecvr>();
        GuibtnNext.gameObject.AddComponent<MsgRecvr>();
        GuibtnLast.gameObject.AddComponent<MsgRecvr>();

		if(m_nCurType == curTypePHB)
		{
			// The middle panel and row templates get Cons.phbDepth; the frame, headers, tabs and
			// buttons get 10700.
			Tool.DepthComp(Cons.phbDepth, GuibgMid, GuiTextbgMid1, GuiTextbgMid2);
	        Tool.DepthComp(10700,
				GuibgTop, GuibgMidUp, GuibgBtm, GuibgMidDown,
	                GuitbBtnNormalArr, GuitbBtnSelectArr, GuitbBtnIconArr, 
				ListHeadText1, ListHeadText2, ListHeadText3, ListHeadText4,
	                GuibtnClose, GuibtnPrev, GuibtnFirst, GuibtnNext, GuibtnLast,
	                txtMyPHB);
		}
		else if(m_nCurType == curTypeBTY)
		{
			Tool.DepthComp(Cons.phbDepth, GuibgMid, GuiTextbgMid1, GuiTextbgMid2);
	        Tool.DepthComp(10700,
				GuibgTop, GuibgMidUp, GuibgBtm, GuibgMidDown,
					ListHeadText1, m_pGUIMyPHB, ListHeadText2, ListHeadText3, ListHeadText4,
					ListHeadTitle, 
	                GuibtnClose, GuibtnPrev, GuibtnFirst, GuibtnNext, GuibtnLast,
	                txtMyPHB, m_pMyTicket,
					m_pMyOrderText, m_pMyApplyText, m_pMyNickText, m_pMyTicketText);
		}
        // Must be set before IsAct below. The row background templates above are built 64 high to
        // match.
        itemHeight = 64;
        pageV = 6 * itemHeight;
        itemList = new List<CPhbItem>();
		m_pitemList = new List<CBeautyItem>();
        dragPosis = new KvList<GUIElement, Vector3>();
		
        // Triggers the first show: SetVisible, then ShowNews, builds the pool and loads the data.
        IsAct = true;
    }

    /// <summary>
    /// Swaps in the pressed textures. For a row element, it records the press position and walks
    /// the pool, hiding each row's buttons. A press on a row button sets its pressed look and
    /// returns; a press on a row body shows that row's buttons. A tab press moves the highlight at
    /// once.
    /// </summary>
    public override void MouseDown(GUIElement guiE, Vector3 posi)
    {
        if (guiE == GuibtnClose)
        {
            GuibtnClose.texture = ImgbtnCloseDown;
        }
        else if (guiE.transform.parent == dragParent)
        {
            dragPosis.Add(guiE, posi);
			if(m_nCurType == curTypePHB)
			{
	            foreach (CPhbItem item in itemList)
	            {
	                Tool.ActComp(false, item.visitTt, item.guiSend, item.m_btnVisitText, item.m_btnSendText);
	                if (guiE == item.visitTt || guiE == item.m_btnVisitText)
	                {
	                    item.visitTt.texture = bgVisitDown;
	               		item.m_btnVisitText.text = LocalLang.UITxtConst.BTNVISIT;
	                    return;
	                }
	                if (guiE == item.guiSend || guiE == item.m_btnSendText)
	                {
	                    item.guiSend.texture = picSendDown;
						item.m_btnSendText.text = LocalLang.UITxtConst.BTNSENDGIFT;
	                    return;
	                }
	                // Buttons appear for the clicked row only when its fromUserId differs from the
	                // viewer's ID.
	                if (item.Clicked(guiE) && item.fromUserId != DataFactory.MyUserId)
	                {
	                    Tool.ActComp(true, item.visitTt, item.guiSend, item.m_btnSendText, item.m_btnVisitText);
	                }
	            }
			}
			else if(m_nCurType == curTypeBTY)
			{
				foreach (CBeautyItem item in m_pitemList)
				{
					Tool.ActComp(false, item.visitTt, item.guiSend, item.m_btnSendText, item.m_btnVisitText);
					if (guiE == item.visitTt || guiE == item.m_btnVisitText)
					{
						item.visitTt.texture = bgVisitDown;
						item.m_btnVisitText.text = LocalLang.UITxtConst.BTNVISIT;
						return;
					}
					if (guiE == item.guiSend || guiE == item.m_btnSendText)
					{
						item.guiSend.texture = picSearchDown;
						item.m_btnSendText.text = LocalLang.UITxtConst.BTNWATCH;
						return;
					}
					if (item.Clicked(guiE) && item.fromUserId != DataFactory.MyUserId)
					{
						Tool.ActComp(true, item.visitTt, item.guiSend, item.m_btnSendText, item.m_btnVisitText);
					}
				}
			}
        }
        else if (guiE == GuibtnPrev)
        {
            GuibtnPrev.texture = ImgbtnPrevDown;
        }
        else if (guiE == GuibtnFirst)
        {
            GuibtnFirst.texture = ImgbtnFirstDown;
        }
        else if (guiE == GuibtnNext)
        {
            GuibtnNext.texture = ImgbtnNextDown;
        }
        else if (guiE == GuibtnLast)
        {
            GuibtnLast.texture = ImgbtnLastDown;
        }
        else 
        {
			if(m_nCurType == curTypePHB)
			{
	            int dataLen = GuitbBtnNormalArr.Length;
	            for (int i = 0; i < dataLen; i++)
	            {
	                if (guiE == GuitbBtnNormalArr[i] || guiE == GuitbBtnIconArr[i])
	                {
	                    Tool.ActComp(false, GuitbBtnSelectArr);
	                    Tool.ActComp(true, GuitbBtnSelectArr[i]);
	                    break;
	                }
	            }
			}
        }
    }

    /// <summary>
    /// Converts the pointer's Y change since the last event with Tool.UnPxV and adds it to both the
    /// remaining distance and the target. It clamps with 168 units of slack, uses the shorter 0.1
    /// smoothing and stores the position for the next delta.
    /// </summary>
    public override void MouseMove(GUIElement guiE, Vector3 posi)
    {
        if (guiE.transform.parent == dragParent)
        {
            float dlt = Tool.UnPxV(posi.y - dragPosis[guiE].y);

            dragVal += dlt;
            currDragVal += dlt;

            ValidDragVal(168);//窗口大小   + 窗口位置

            dragTime = 0.1f;
            isDrag = true;
            dragPosis[guiE] = posi;
            return;
        }
    }

    /// <summary>
    /// The close button is handled first. For any other element, the squared distance from the
    /// press point is computed. On the "get more" area, a release within 20 pixels (under 400
    /// squared) counts as a click.
    /// </summary>
    public override void MouseUp(GUIElement guiE, Vector3 posi)
    {
        if (guiE == GuibtnClose)
        {
            IsAct = false;
            GuibtnClose.texture = ImgbtnCloseNormal;
            Close();
            return;
        }
        float dis = (posi - dragPosis[guiE]).sqrMagnitude;

        if (guiE == clickTexture)
        {
            Debug.Log("[CPhbUi.MouseUp] dis: " + dis);
            if (dis < 20 * 20)
            {
				if(m_nCurType == curTypePHB)
				{
	                Tool.ActComp(false, clickTexture);
	                // More is requested only when the loaded count is a multiple of 10, with the
	                // page number being count / 10; for example, 30 entries requests "3". A moved
	                // release only hides the area.
	                if (newMsgList.Count % 10 == 0)
	                {
						int nCnt = newMsgList.Count / 10;
	                    CPhbDataMgr.i.ReqPhbData(CPhbUI.nCurDataType, nCnt.ToString());
	                }
				}
				else if(m_nCurType == curTypeBTY)
				{
					Tool.ActComp(false, clickTexture);
					if (m_pnewMsgList.Count % 10 == 0)
					{
						int nCnt = m_pnewMsgList.Count / 10;
						CPhbDataMgr.i.RequestBeautyPHBData(nCnt.ToString());
					}
				}
				return;
            }
            else
            {
                Tool.ActComp(false, clickTexture);
            }
        }
        if (guiE.transform.parent == dragParent)
        {
            // Applies any movement since the last move event before the press record is removed.
            if (posi != dragPosis[guiE])
            {
                MouseMove(guiE, posi);
            }
            dragPosis.Del(guiE);

            // Pulls the position back inside 0..maxDragVal after drag slack. If it was outside,
            // the easing animation starts.
            if (ValidDragVal(0))
            {
                dragTime = 0.2f;
                isDrag = true;
            }
			if(m_nCurType == curTypePHB)
			{
	            //访问游戏好友
	            foreach (CPhbItem item in itemList)
	            {
	                if (guiE == item.visitTt || guiE == item.m_btnVisitText)
	                {
	                    // Hides the screen before visiting the row's user.
	                    IsAct = false;
	                    ParkMgr.i.VisitUser(item.fromUserId);
	                    item.visitTt.texture = bgVisit;
	                    return;
	                }
	                if (guiE == item.guiSend || guiE == item.m_btnSendText)
	                {
	                    item.guiSend.texture = picSend;
	                    GiftUI.OpenUI(1, item.fromUserId, item.msgItem.userNickname);
	                    return;
	                }
	            }
			}
			else if(m_nCurType == curTypeBTY)
			{
				//访问游戏好友
				foreach (CBeautyItem item in m_pitemList)
				{
					if (guiE == item.visitTt || guiE == item.m_btnVisitText)
					{
						IsAct = false;
						ParkMgr.i.VisitUser(item.fromUserId);
						item.visitTt.texture = bgVisit;
						return;
					}
					if (guiE == item.guiSend || guiE == item.m_btnSendText)
					{
						item.guiSend.texture = picSearch;
						// The row's apply ID is used as the room to find. If the ID is not valid,
						// an alert shows it and the screen stays open; otherwise the screen closes
						// first.
						int nRoomId = item.msgItem.m_nApplyID;
						if(!ParkMgr.i.IsValidPy(nRoomId))
						{
							MsgConfirmUI.i.Alert("10203", new string[] {item.msgItem.m_nApplyID.ToString()});
							return;
						}
						Close();
						ParkMgr.i.FindPy(nRoomId);
						return;
					}
				}
			}
        }
        else if (guiE == GuibtnPrev)
        {
            GuibtnPrev.texture = ImgbtnPrevNormal;
            // Prev scrolls toward position 0 by one page and Next scrolls away from it. First and
            // Last pass the whole range, so after clamping they reach the ends.
            TurnPage(-pageV);
        }
        else if (guiE == GuibtnFirst)
        {
            GuibtnFirst.texture = ImgbtnFirstNormal;
            TurnPage(-maxDragVal);
        }
        else if (guiE == GuibtnNext)
        {
            GuibtnNext.texture = ImgbtnNextNormal;
            TurnPage(pageV);
        }
        else if (guiE == GuibtnLast)
        {
            GuibtnLast.texture = ImgbtnLastNormal;
            TurnPage(maxDragVal);
        }
        else 
        {
			// A tab release asks the data manager to open category i; MouseDown has already moved
			// the highlight.
			if(m_nCurType == curTypePHB)
			{
	            int dataLen = GuitbBtnNormalArr.Length;
	            for (int i = 0; i < dataLen; i++)
	            {
	                if (guiE == GuitbBtnNormalArr[i] || guiE == GuitbBtnIconArr[i])
	                {
	                    CPhbDataMgr.i.OpenPhbUI(i);
	                    break;
	                }
	            }
			}
        }
    }
}
