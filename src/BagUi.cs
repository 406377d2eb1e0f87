/*
 * Runs the bag panel. It has one tab per item category, and each tab lists the bag's items as icon
 * tiles in two columns. A tile has a count text or a fill bar, a price tag for gifts, a use
 * highlight and an optional delete button. Per-tab widgets live in parallel dictionaries keyed by
 * item key, always reached as [0][type], and are built from BagMgr data when a tab is shown. The
 * mouse callbacks decide per gesture whether a press is a click, a vertical scroll or a horizontal
 * drag of an item, and Update eases the scroll each frame through StartDrag. Opening and closing
 * go through isAct and tab changes through typeIdx, and Start must run first because it allocates
 * every array and dictionary these use.
 */
using System.Collections.Generic;
using UnityEngine;

public class BagUi : MouseUi
{
	//0:donate 1:entertain 2:dress 3:paint 4:gift 5:seed;
	public const int FEED = 0;
	public const int PLAY = 1;
	public const int DRESS = 2;
	public const int PAINT = 3;
	public const int GIFT = 4;
	public const int PROP = 6;
	public const int SEED = 5;

	//textures
	public Texture2D[] picBgTs;
	public Texture2D picBgM, picBgB;
	public Texture2D picFlagL, picFlagR;
	public Texture2D picClose, picCloseOn;

	/// <summary>
	/// Tab title texts, built in Start in the same order as bgTs and taken from TXT_BTN_BAG_ARR.
	/// </summary>
	private GUIText[] txtBgTtls;

	//guiTexs
	private GUITexture[] bgTs;
	private GUITexture bgM, bgB;
	private GUITexture flagL, flagR;
	private GUITexture close, closeOn;
	private GUITexture sale, next;
	
	//item texts
	public Texture2D itemBgTt;
	public Texture2D delTt, delOnTt;
	public Texture2D numBarTt, numBgTt;
	public Texture2D hLightTt;
	public Texture2D moneyTt, rmbTt;
	public Texture2D saleTt, saleOnTt;
	public Texture2D nextTt, nextOnTt;
	
	//guiTexs
	public static BagUi i;

	/// <summary>
	/// Tab last shown or requested. It survives while the panel is closed, so reopening returns to
	/// it, and the typeIdx getter returns it.
	/// </summary>
	int typeRec;
	
	//dictionary[xData.key][type]
	public Dictionary<string, GUITexture>[][] itemsss;
	public Dictionary<string, GUITexture>[][] itemBgsss;
	public Dictionary<string, GUITexture>[][] itemDelsss;
	public Dictionary<string, GUITexture>[][] numBarsss, numBarBgsss;
	public Dictionary<string, GUIText>[][] numTxsss;
	public Dictionary<string, GUITexture>[][] priceBgsss;
	public Dictionary<string, GUIText>[][] priceNumsss;
	public Dictionary<string, GUITexture>[][] hLightsss;

	//ds
	float itemD, itemBgD, itemDelD;
	float numBarD, numBarBgD;
	float numTxD;
	float priceBgD, priceNumD;
	float hLightD;

	/// <summary>
	/// Full width of a fill bar, read from the last built bar background and shared by every bar.
	/// </summary>
	private float numBarLen;

	//draging
	private GUITexture dragItem;

	//dragPoses: itemBg -> mousePosi
	/// <summary>
	/// 把键的顺序拍下来，不提供删除以外的操作
	/// </summary>
	public KvList<GUIElement, Vector3> dragPosis;
	/// <summary>
	/// Per pressed element: whether the gesture has become a scroll or an item drag. MouseUp uses
	/// it to tell a click from a drag.
	/// </summary>
	public KvList<GUIElement, bool> isMoves;
	public KvList<GUIElement, BagItem> tarDatas;
	//switchToRoom
	public KvList<GUIElement, bool> isRoomBans;
	//switchToYard
	public KvList<GUIElement, bool> isYardBans;

	//currV:currListV; dragVal:recItemDragV(sec frame itemD)
	private float[] currListVs;
	private float[] currDragVals;
	/// <summary>
	/// Scroll target of the shown tab. It includes motion not yet animated and is saved per tab in
	/// currDragVals.
	/// </summary>
	private float currDragVal;
	private float[] maxDragVals;
	private float maxDragVal;

	/// <summary>
	/// Scroll distance still to be animated; StartDrag consumes it and stops once it is under 1.
	/// </summary>
	private float dragVal;
	private bool isDrag;
	private float dragTime;
	private float dragSpeed;

	//del
	public BagItem cacheDelData;
	/// <summary>
	/// Delete mode, toggled by the sale button. While it is on, tiles show their delete buttons.
	/// </summary>
	private bool isDel;

	//cache
	private bool _isAct;
	private int _typeIdx;
	public string[] TXT_BTN_BAG_ARR;
	
	/// <summary>
	/// Opening shows the frame and then sets typeIdx to typeRec, whose setter builds the tab.
	/// Closing first clears any seed choice, then hides everything, resets drag and tab state, and
	/// commits placements and sales in BagMgr. Setting the current value returns before any sound.
	/// </summary>
	public bool isAct
	{
		get
		{
			return _isAct;
		}
		set
		{
			if (_isAct == value) {
				return;
			}
			_isAct = value;
			if (value) {
				//has switchType
				RMenuUi.i.isAct = true;
				Tool.ActComp(true, bgM, bgB);
				typeIdx = typeRec;
			}
			else {
				if (_typeIdx == SEED) {
					//prevChoose
					if (BagMgr.i.hasChoosed) {
						DelItemHl(BagMgr.i.prevChooseSeed);
					}
					BagMgr.i.resetChoose();
				}
				_Unact();
				Reset();
				BagMgr.i.CommitPlace();
				BagMgr.i.CommitSale();
				//frmowl
				TaskManager.OptFunc(0);
			}
			//audio
			SoundManager.ClickBtn();
		}
	}
	/// <summary>
	/// The getter returns typeRec, so it yields the requested tab even while closed. A set while
	/// closed only stores the value and opens the panel, and isAct then re-enters here. Example:
	/// typeIdx = 3 while closed stores 3 and sets isAct true; that calls typeIdx = 3 again, which
	/// now builds the tab.
	/// </summary>
	public int typeIdx
	{
		get
		{
			return typeRec;
		}
		set
		{
			Debug.Log("[BagUi.typeIdx]value ===== " + value);
			if (_typeIdx == value) {
				return;
			}
			//record
			if (!isAct) {
				typeRec = value;
				isAct = true;
				return;
			}
			// The previous tab's widgets are destroyed and its dictionaries cleared, so returning
			// to it rebuilds from data. Reopening the same tab after a close finds _typeIdx at -1
			// and reuses the kept widgets.
			if (_typeIdx != -1) {
				DelType(_typeIdx);
			}
			//has par&prev
			Dictionary<string, GUITexture> items = itemsss[0][value];
			Dictionary<string, GUITexture> itemBgs = itemBgsss[0][value];
			Dictionary<string, GUITexture> itemDels = itemDelsss[0][value];
			Dictionary<string, GUITexture> numBars = numBarsss[0][value];
			Dictionary<string, GUITexture> numBarBgs = numBarBgsss[0][value];
			Dictionary<string, GUIText> numTxs = numTxsss[0][value];
			Dictionary<string, GUITexture> priceBgs = priceBgsss[0][value];
			Dictionary<string, GUIText> priceNums = priceNumsss[0][value];
			Dictionary<string, GUITexture> hLights = hLightsss[0][value];
			
			List<BagItem> datas = BagMgr.i.GetData(value);

			//lastTypeV
			if (_typeIdx > -1) {
				Tool.ActComp(false, 
				             flagL, flagR, sale, next, close,
				             bgTs[_typeIdx], txtBgTtls[_typeIdx],
				             itemsss[0][_typeIdx], itemBgsss[0][_typeIdx], itemDelsss[0][_typeIdx],
				             numBarsss[0][_typeIdx], numBarBgsss[0][_typeIdx], numTxsss[0][_typeIdx],
				             priceBgsss[0][_typeIdx], priceNumsss[0][_typeIdx],
				             hLightsss[0][_typeIdx]);
				Reset();
			}
			//nextTypeV
			Tool.ActComp(true, bgTs[value], txtBgTtls[value]);
			//basic
			if (value == DRESS) {
				Tool.ActComp(true, flagL, next);
			}
			// Tabs 0 to 3 and seed get the right flag, the close button and, in one's own room,
			// the sale button. The flag moves 111 per tab: tab 0 at 563, tab 3 at 230, seed at 8.
			// Plant mode puts it at 25.
			if (value < GIFT || value == SEED) {
				Tool.ActComp(true, flagR, close);
				if (Global.i.IsMyRoom) {
					Tool.ActComp(true, sale);
				}
				Tool.GuiEV(flagR, 563-111*value);
				if (FarmManager.i.PlantMode) {
					Tool.GuiEV(flagR, 25);
				}
			}
			// Equal counts mean this tab's tiles survive from before, so they are only
			// reactivated. Otherwise each data item either reactivates its existing widgets or
			// gets new ones from AddItem at its list index.
			if (items.Count == datas.Count) {
				Tool.ActComp(true, 
				             items, itemBgs, numBars, numBarBgs, numTxs,
				             priceBgs, priceNums, hLights);
				if (isDel) {
					Tool.ActComp(true, itemDels);
				}
			}
			else {
				for (int i=0; i<datas.Count; i++) {
					BagItem data = datas[i];
					if (items.ContainsKey(data.key)) {
						Tool.ActComp(true, items[data.key], itemBgs[data.key]);
						if (isDel) {
							Tool.ActComp(true, itemDels[data.key]);
						}
						if (data.isGift) {
							Tool.ActComp(true, priceBgs[data.key], priceNums[data.key]);
						}
						else {
							if (data.isUse) {
								Tool.ActComp(true, hLights[data.key]);
							}
							// bar or num acd itemStd
							if (data.std.isBar) {
								Tool.ActComp(true, numBars[data.key], numBarBgs[data.key]);
							}
							else {
								Tool.ActComp(true, numTxs[data.key]);
							}
						}
					}
					else {
						AddItem(data, value, i);
					}
				}
			}
			//nextMV
			currDragVal = currDragVals[value];
			maxDragVal = maxDragVals[value];
			//memen
			_typeIdx = value;
			typeRec = value;
			//switch seed
			SwitchCurrType();
			RMenuUi.i.SetMenu();
			//audio
			SoundManager.ClickBtn();
			//frmowl
			TaskManager.OptFunc(12+value);
		}
	}
	
	//life
	public void Awake()
	{
		//recovery
		transform.parent = Global.i.transform;
		i = this;
		TXT_BTN_BAG_ARR = new string[] {
			LocalLang.UITxtConst.BTNCARE,
			LocalLang.UITxtConst.BTNTOJ,
			LocalLang.UITxtConst.BTNZHUANGBAN,
			LocalLang.UITxtConst.BTNZHUANGSHI,
			LocalLang.UITxtConst.BTNCHOOSEGIFT,
			LocalLang.UITxtConst.BTNPLANT
		};
	}
	
	public void Start ()
	{
		// Six tabs; every per-tab array below is sized by this count.
		int typeNum = 6;
		currDragVals = new float[typeNum];
		maxDragVals = new float[typeNum];
		//type0, v[type0H]~v[type4H]
		currListVs = new float[typeNum];

		dragPosis = new KvList<GUIElement, Vector3>();
		isMoves = new KvList<GUIElement, bool>();
		tarDatas = new KvList<GUIElement, BagItem>();
		
		isRoomBans = new KvList<GUIElement, bool>();
		isYardBans = new KvList<GUIElement, bool>();

		itemsss = new Dictionary<string, GUITexture>[1][];
		itemBgsss = new Dictionary<string, GUITexture>[1][];
		itemDelsss = new Dictionary<string, GUITexture>[1][];
		numBarsss = new Dictionary<string, GUITexture>[1][];
		numBarBgsss = new Dictionary<string, GUITexture>[1][];
		numTxsss = new Dictionary<string, GUIText>[1][];
		priceBgsss = new Dictionary<string, GUITexture>[1][];
		priceNumsss = new Dictionary<string, GUIText>[1][];
		hLightsss = new Dictionary<string, GUITexture>[1][];
		//1->N
		itemsss[0] = new Dictionary<string, GUITexture>[typeNum];
		itemBgsss[0] = new Dictionary<string, GUITexture>[typeNum];
		itemDelsss[0] = new Dictionary<string, GUITexture>[typeNum];
		numBarsss[0] = new Dictionary<string, GUITexture>[typeNum];
		numBarBgsss[0] = new Dictionary<string, GUITexture>[typeNum];
		numTxsss[0] = new Dictionary<string, GUIText>[typeNum];
		priceBgsss[0] = new Dictionary<string, GUITexture>[typeNum];
		priceNumsss[0] = new Dictionary<string, GUIText>[typeNum];
		hLightsss[0] = new Dictionary<string, GUITexture>[typeNum];

		// These must run before any tab is shown, since later code reads the [0][type]
		// dictionaries directly.
		Tool.InitArrss(itemsss);
		Tool.InitArrss(itemBgsss);
		Tool.InitArrss(itemDelsss);
		Tool.InitArrss(numBarsss);
		Tool.InitArrss(numBarBgsss);
		Tool.InitArrss(numTxsss);
		Tool.InitArrss(priceBgsss);
		Tool.InitArrss(priceNumsss);
		Tool.InitArrss(hLightsss);

		//build GUIs
		bgTs = new GUITexture[picBgTs.Length];
		//bldGUITtl
		txtBgTtls = new GUIText[TXT_BTN_BAG_ARR.Length];

		for (int i=0; i<picBgTs.Length; i++) {
			// Every tab's background and title sit at the same spot; only the shown tab's pair is
			// switched on.
			bgTs[i] = Tool.BldGuiTt(picBgTs[i], 316, 540, this, "Lang/BgTPaint");
			//bldGUIText
			txtBgTtls[i] = GameUtils.GetGUITextBtnMat(transform, "txtBgTtls", TextAnchor.MiddleLeft, 450f, 560f, TXT_BTN_BAG_ARR[i]);
		}
		bgM = Tool.BldGuiTt(picBgM, 400, 56, this, "Scene/ShopRes/Bag/BgM");
		bgM.gameObject.layer = Constants.LAYER_BG;
		bgB = Tool.BldGuiTt(picBgB, 400, 0, this, "Scene/ShopRes/Bag/BgB");
		flagL = Tool.BldGuiTt(picFlagL, 372.2F, 341F, this, "Scene/ShopRes/Bag/FlagL");
		flagR = Tool.BldGuiTt(picFlagR, this, "Scene/ShopRes/Bag/FlagR");
		close = Tool.BldGuiTt(picClose, 723, 539, this, "Scene/ShopRes/Shop/Close");
		closeOn = Tool.BldGuiTt(picCloseOn, 723, 539, this, "Scene/ShopRes/Shop/CloseOn");
		sale = Tool.BldGuiTt(saleTt, 643, 542.5F, this, "Lang/Rubish");
		sale.gameObject.AddComponent<MsgRecvr>();
		next = Tool.BldGuiTt(nextTt, 190, 320, this);
		//opt
		Tool.GuiEH(flagR, 811);
		close.gameObject.AddComponent<MsgRecvr>();
		
		//dep
		Tool.DepthComp(Cons.bagDepth, bgM, bgTs, txtBgTtls, bgB, flagL, flagR, sale, next, close, closeOn);
		
		//d for comps of one item
		itemBgD = Tool.CompDepth(bgM) + 0.01F;
		itemD = itemBgD + 0.01F;
		numBarBgD = itemD + 0.01F;
		numBarD = numBarBgD + 0.01F;
		numTxD = numBarD + 0.01F;
		priceBgD = numTxD + 0.01F;
		priceNumD = priceBgD + 0.01F;
		hLightD = priceNumD + 0.01F;
		itemDelD = hLightD + 0.01F;

		// Starts hidden with _typeIdx at -1, meaning no tab is shown, which typeIdx treats as
		// nothing to tear down.
		_Unact();
	}
	private void _Unact() {
		Tool.ActComp(false, this);
		Tool.SetActiveSelf(gameObject, true);
		_typeIdx = -1;
	}

	public void Update()
	{
		// Runs the scroll easing each frame until StopDrag clears isDrag.
		if (isDrag) {
			StartDrag();
		}
	}
	
	//base
	public override void MouseDown(GUIElement guiE, Vector3 posi)
	{
		if (guiE == close) {
			Tool.ActComp(true, closeOn);
			Tool.ActComp(false, close);
		}
		else if (guiE == sale) {
			SoundManager.ClickBtn();
			if (isDel) {
				isDel = false;
				sale.texture = saleTt;
			}
			else {
				isDel = true;
				sale.texture = saleOnTt;
			}
		}
		else if (guiE == next) {
			next.texture = nextOnTt;
			//audio
			SoundManager.ClickBtn();
		}
		else {
			int layer = guiE.gameObject.layer;
			bool isItem = layer == Constants.LAYER_ITEM;
			bool isDelT = layer == Constants.LAYER_TEMP1;
			if (isItem || isDelT || layer == Constants.LAYER_BG) {
				//audio
				SoundManager.ClickBtn();
				//record
				dragPosis.Add(guiE, posi);
				isMoves.Add(guiE, false);
				if (isItem) {
					BagItem data = BagMgr.i.GetData(typeIdx, guiE.name);
					ChkBan(guiE, data);
					tarDatas.Add(guiE, data);
				}
				else if (isDelT) {
					(guiE as GUITexture).texture = delOnTt;
				}
			}
		}
	}
	
	/// <summary>
	/// An item drag already under way takes priority: the clone or the ItemManager item simply
	/// follows the mouse.
	/// </summary>
	public override void MouseMove(GUIElement guiE, Vector3 posi)
	{
		int layer = guiE.gameObject.layer;
		bool isItem = layer == Constants.LAYER_ITEM;
		bool isDelT = layer == Constants.LAYER_TEMP1;
		if (isItem || isDelT || layer == Constants.LAYER_BG) {
			if (dragItem != null) {
				Tool.MouseGuiTt(dragItem, posi);
				return;
			}
			if (ItemManager.HasItem) {
				ItemManager.MoveItem(ItemManager.Item_Base, posi);
				return;
			}
			//first move:isDrag -> switchItem/drag else:move/drag
			if (!isDrag) {
				float moveH = Mathf.Abs(posi.x - dragPosis[guiE].x);
				float moveV = Mathf.Abs(posi.y - dragPosis[guiE].y);
				if (isItem && moveH > Cons.moveH && moveH > moveV && !isRoomBans[guiE] && !isYardBans[guiE]) {
					BldItem(guiE, posi);
					isMoves[guiE] = true;
					return;
				}
				else if (!isMoves[guiE]) {
					if (moveV < Cons.moveV || moveV < moveH) {
						return;
					}
				}
			}
			//unicode
			float deltaV = Tool.UnPxV(posi.y - dragPosis[guiE].y);
			dragVal += deltaV;
			currDragVal += deltaV;
			ValidDragVal(168f);
			dragTime = 0.1f;
			isDrag = true;
			dragPosis[guiE] = posi;
			isMoves[guiE] = true;

			//oth
			if (isDelT) {
				(guiE as GUITexture).texture = delTt;
			}
		}
	}
	
	/// <summary>
	/// Close shuts the panel, and in plant mode also hides the right menu. Sale toggles the shown
	/// tab's delete buttons, and next ends its pressed look and switches the dress.
	/// </summary>
	public override void MouseUp(GUIElement guiE, Vector3 posi)
	{
		if (guiE == close) {
			isAct = false;
			//frmowl
			TaskManager.OptFunc(35);
			if (FarmManager.i.PlantMode) {
				RMenuUi.i.isAct = false;
			}
		}
		else if (guiE == sale) {
			Tool.ToggleComp(itemDelsss[0][typeIdx]);
		}
		else if (guiE == next) {
			next.texture = nextTt;
			DogMgr.i.SwitchDress();
		}
		else {
			int layer = guiE.gameObject.layer;
			bool isItem = layer == Constants.LAYER_ITEM;
			bool isDelT = layer == Constants.LAYER_TEMP1;
			if (isItem || isDelT || layer == Constants.LAYER_BG) {
				// A release that passed a threshold, or that moved at all once the gesture was
				// moving, is replayed as a final move before cleanup.
				float moveH = Mathf.Abs(posi.x - dragPosis[guiE].x);
				float moveV = Mathf.Abs(posi.y - dragPosis[guiE].y);
				if (moveH > Cons.moveH || moveV > Cons.moveV || (isMoves[guiE] && (moveH > 0 || moveV > 0))) {
					MouseMove(guiE, posi);
				}
				
				BagItem data = null;
				bool isRoomBan = false, isYardBan = false;
				if (isItem) {
					//rm record
					data = tarDatas.Del(guiE);
					if (!tarDatas.Has(guiE)) {
						isRoomBan = isRoomBans.Del(guiE);
						isYardBan = isYardBans.Del(guiE);
					}
				}
				dragPosis.Del(guiE);
				//isMove/!isMove
				if (isMoves.Del(guiE)) {
					if (ValidDragVal(0)) {
						dragTime = 0.16f;
						isDrag = true;
					}
					//rm temp
					if (dragItem != null) {
						Tool.Destroy(dragItem);
						dragItem = null;
						if (IsOutside(posi)) {
							BagMgr.i.SwitchItem(data, posi);
						}
						ChkDel();
					}
					else if (ItemManager.HasItem) {
						BagMgr.i.SwitchItem(data, posi);
						ChkDel();
					}
				}
				else if (isItem) {
					bool hasDrop = !isRoomBan && !isYardBan;
					if (hasDrop) {
						BagMgr.i.SwitchItem(data, posi);
					}
				}
				else if (isDelT) {
					(guiE as GUITexture).texture = delTt;
					//sale data
					BagMgr.i.SaleItem(guiE.name);
				}
				else {
					//hLight
					if (hLightsss[0][typeIdx].ContainsKey(guiE.name)) {
						BagMgr.i.SwitchHlItem(BagMgr.i[typeIdx, guiE.name], posi);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Decides per press whether the item may be used here, from the location, the paint space bits
	/// and the item's sub value, and shows the matching notice. In the paint tests, bit 1 is
	/// checked in the room and bit 2 in the yard. It records the flags for MouseMove and MouseUp.
	/// It skips elements already recorded and farm items in plant mode.
	/// </summary>
	void ChkBan(GUIElement guiE, BagItem data)
	{
		if (tarDatas.Has(guiE)) {
			return;
		}
		bool isRoomBan = !data.isGift && (
			(Global.i.loc == Locale.Yard && data.typeIdx == BagUi.PAINT && (data.std.inSpace & 2) != 2)
			|| (Global.i.loc == Locale.Room && data.typeIdx == BagUi.PAINT && (data.std.inSpace & 1) != 1)
			|| (Global.i.loc != Locale.Room && data.sub == 541065216)
		);
		bool isYardBan = !data.isGift && (
			(Global.i.loc == Locale.Room && data.typeIdx == PAINT && (data.std.inSpace & 1) != 1)
			|| (Global.i.loc == Locale.Yard && data.typeIdx == PAINT && (data.std.inSpace & 2) != 2)
			|| (data.sub == 541065216  && !Global.i.IsMyRoom)
			|| (Global.i.loc != Locale.Yard && data.sub == 538968064)
			|| (Global.i.loc != Locale.Yard && data.sub == 542113792)
		);
		bool isPlantMode = data.sub == Const.type.AD_FARM && FarmManager.i.PlantMode;
		if (isPlantMode) {
			return;
		}
		if (isRoomBan) {
			//hasIt or do
			switch (Global.i.loc) {
			case Locale.Room:
				NoticeUi.iNote(LocalLang.BagUi.roomBan1, LocalLang.BagUi.roomBan2, LocalLang.BagUi.roomBan3);
				break;
			case Locale.Yard:
				NoticeUi.iNote(LocalLang.BagUi.yardBan);
				break;
			}
		}
		else if (isYardBan) {
			if (data.sub == 541065216) {
				NoticeUi.iNote(LocalLang.BagUi.oRoomBall);
			}
			else {
				NoticeUi.iNote(LocalLang.BagUi.roomBan1, LocalLang.BagUi.roomBan2, LocalLang.BagUi.roomBan3);
			}
		}
		isRoomBans.Add(guiE, isYardBan);
		isYardBans.Add(guiE, isRoomBan);
	}
	
	//item draging
	private void BldItem(GUIElement guiE, Vector3 posi)
	{
		switch (typeIdx) {
		case FEED:
		case PLAY:
			ItemManager.BldItemOnDrag(tarDatas[guiE], posi);
			break;
		case DRESS:
		case PAINT:
			Debug.Log("///////////////////.......");
			dragItem = Tool.Inst(guiE as GUITexture, Global.i.tempTier);
			Tool.DepthComp(Cons.dragDepth, dragItem);
			break;
		default:
			return;
		}
		//audio
		SoundManager.ClickBtn();
	}

	/// <summary>
	/// Clamps the scroll target to [-delta, maxDragVal + delta] and moves the excess into dragVal,
	/// so the easing travels back to the limit. Returns whether it clamped. Example: maxDragVal
	/// 214, currDragVal 250, delta 0 gives dragVal -= 36, currDragVal 214, true.
	/// </summary>
	private bool ValidDragVal(float delta)
	{
		float minDragV = 0 - delta;
		float maxDragV = maxDragVal + delta;
		if (currDragVal < minDragV) {
			dragVal += minDragV - currDragVal;
			currDragVal = minDragV;
			return true;
		}
		if (maxDragV < currDragVal) {
			dragVal -= currDragVal - maxDragV;
			currDragVal = maxDragV;
			return true;
		}
		// currListV is valid
		return false;
	}

	//drag
	private void StartDrag()
	{
		if (Mathf.Abs(dragVal) < 1) {
			StopDrag();
			return;
		}
		float deltaV = Mathf.SmoothDamp(0, dragVal, ref dragSpeed, dragTime);
		dragVal -= deltaV;
		currListVs[typeIdx] -= deltaV;
		//itemd
		foreach (GUITexture gui in itemsss[0][typeIdx].Values) {
			Tool.GuiEDeltaV(gui, deltaV);
		}
		foreach (GUITexture gui in itemBgsss[0][typeIdx].Values) {
			Tool.GuiEDeltaV(gui, deltaV);
		}
		foreach (GUITexture gui in itemDelsss[0][typeIdx].Values) {
			Tool.GuiEDeltaV(gui, deltaV);
		}
		foreach (GUITexture gui in numBarsss[0][typeIdx].Values) {
			Tool.GuiEDeltaV(gui, deltaV);
		}
		foreach (GUITexture gui in numBarBgsss[0][typeIdx].Values) {
			Tool.GuiEDeltaV(gui, deltaV);
		}
		foreach (GUIText gui in numTxsss[0][typeIdx].Values) {
			Tool.GuiEDeltaV(gui, deltaV);
		}
		foreach (GUITexture gui in priceBgsss[0][typeIdx].Values) {
			Tool.GuiEDeltaV(gui, deltaV);
		}
		foreach (GUIText gui in priceNumsss[0][typeIdx].Values) {
			Tool.GuiEDeltaV(gui, deltaV);
		}
		foreach (GUITexture gui in hLightsss[0][typeIdx].Values) {
			Tool.GuiEDeltaV(gui, deltaV);
		}
	}
	
	/// <summary>
	/// Removes the unplayed remainder from the target so the target matches what is shown, then
	/// saves it for this tab.
	/// </summary>
	public void StopDrag()
	{
		isDrag = false;
		dragSpeed = 0;
		currDragVal -= dragVal;
		currDragVals[typeIdx] = currDragVal;
		dragVal = 0;
	}
	
	/// <summary>
	/// Even indices go left at x 453, and odd ones go right at x 624 on the previous item's row, so
	/// rows are 170 apart. Example: idx 2 and 3 both get itemV = currV + 170, so y = 204 - currV.
	/// Returns every widget it created.
	/// </summary>
	public List<GUIElement> AddItem(BagItem data, int type, int idx)
	{
		List<GUIElement> guiEs = new List<GUIElement>();
		//curType bg layout
		float currV = currListVs[type];
		float itemV = currV + 85 * idx;
		float itemH;
		//inLine
		if (Tool.IsOdd(idx)) {
			itemH = 624f;
			itemV -= 85f;
		}
		else {
			itemH = 453f;
		}
		float posiY = 374f - itemV;

		//build
		GUITexture itemT = Store.i.GetIcon(data.std.iconId, itemH+10, posiY+10, this, Constants.LAYER_ITEM);
		GUITexture itemBg = Tool.BldGuiTt(itemBgTt, itemH, posiY, this, Constants.LAYER_BG, "Scene/ShopRes/Item/bg");
		GUITexture itemDel = Tool.BldGuiTt(delTt, itemH + 116, posiY + 116, 50, 50, this, Constants.LAYER_TEMP1);
		itemT.name = data.key;
		itemBg.name = data.key+"Bg";
		itemDel.name = data.key;
		//dp
		Tool.DepthComp(itemD, itemT);
		Tool.DepthComp(itemBgD, itemBg);
		Tool.DepthComp(itemDelD, itemDel);
		itemT.gameObject.AddComponent<MsgRecvr>();
		itemDel.gameObject.AddComponent<MsgRecvr>();
		//global
		Global.i.ScaleIcon(itemT, data.std.iconScale);
		// Delete buttons start hidden unless delete mode is on.
		if (!isDel) {
			Tool.ActComp(false, itemDel);
		}
		//bindDic
		itemsss[0][type][data.key] = itemT;
		itemBgsss[0][type][data.key] = itemBg;
		itemDelsss[0][type][data.key] = itemDel;
		guiEs.Add(itemT);
		guiEs.Add(itemBg);
		guiEs.Add(itemDel);

		//comp's and dict
		if (data.isGift) {
			GUITexture priceBg = Tool.BldGuiTt(data.giftIsCash ? rmbTt : moneyTt, itemH, posiY - 5, this, Constants.LAYER_BG, "Scene/ShopRes/Item/rmbS");
			GUIText priceNum = FontTool.GetGUITextWhiteMatCR(this, itemH + 134F, posiY + 14F, data.giftPrice.ToString(), Constants.LAYER_BG);
			priceBg.name = data.key + "PriceBg";
			priceNum.name = data.key + "PriceNum";
			//depth
			Tool.DepthComp(priceBgD, priceBg);
			Tool.DepthComp(priceNumD, priceNum);
			//reg dict
			priceBgsss[0][type][data.key] = priceBg;
			priceNumsss[0][type][data.key] = priceNum;
			guiEs.Add(priceBg);
			guiEs.Add(priceNum);
		}
		else {
			if (data.isUse) {
				float item_tx = Tool.CompX(itemBg);
				float item_ty = Tool.CompY(itemBg);
				GUITexture hLight = AddItemHl(data, type, item_tx, item_ty);
				guiEs.Add(hLight);
			}
			//show Bar or Text
			if (data.std.isBar) {
				itemH += 6;
				posiY += 1;
				GUITexture numBar = Tool.BldGuiTt(numBarTt, itemH, posiY, this, Constants.LAYER_BG, "Scene/ShopRes/Item/num");
				GUITexture numBarBg = Tool.BldGuiTt(numBgTt, itemH, posiY, this, Constants.LAYER_BG, "Scene/ShopRes/Item/numBg");
				numBar.name = data.key + "Bar";
				numBarBg.name = data.key + "BagBg";
				//depth
				Tool.DepthComp(numBarD, numBar);
				Tool.DepthComp(numBarBgD, numBarBg);
				//save
				numBarLen = numBarBg.pixelInset.width;
				//upd
				UpdItemBar(numBar, data.per);
				//reg dict
				numBarsss[0][type][data.key] = numBar;
				numBarBgsss[0][type][data.key] = numBarBg;
				guiEs.Add(numBar);
				guiEs.Add(numBarBg);
			}
			else {
				GUIText itemNum = FontTool.GetGUITextWhiteMatCR(this, itemH + 134, posiY + 20, data.num.ToString(), Constants.LAYER_BG);
				Tool.DepthComp(numTxD, itemNum);
				//reg
				itemNum.name = data.key + "Num";
				numTxsss[0][type][data.key] = itemNum;
				guiEs.Add(itemNum);
			}
		}

		//adjust maxDragV
		maxDragVals[type] = Mathf.Max(maxDragVals[type], itemV - currV - 296f);
		maxDragVal = maxDragVals[typeIdx];
		return guiEs;
	}

	//hLight
	public void AddItemHl(BagItem data)
	{
		int type = data.typeIdx;
		if (data.sub == Const.type.AD_FARM) {
			type = BagUi.SEED;
		}
		GUITexture itemBg = itemBgsss[0][type][data.key];
		float item_tx = Tool.CompX(itemBg);
		float item_ty = Tool.CompY(itemBg);
		AddItemHl(data, type, item_tx, item_ty);
	}

	private GUITexture AddItemHl(BagItem data, int type, float x, float y)
	{
		GUITexture hLight = Tool.BldGuiTt(hLightTt, this, Constants.LAYER_BG, "Scene/ShopRes/Item/hLight");
		Vector3 posi = new Vector3(x, y, hLightD);
		hLight.name = data.key;
		hLight.transform.position = posi;
		//dict
		hLightsss[0][type][data.key] = hLight;
		return hLight;
	}

	/// <summary>
	/// Does nothing when the item has no highlight.
	/// </summary>
	public void DelItemHl(BagItem data)
	{
		int type = data.typeIdx;
		if (data.sub == Const.type.AD_FARM) {
			type = BagUi.SEED;
		}
		Dictionary<string, GUITexture> hLights = hLightsss[0][type];
		if (hLights.ContainsKey(data.key)) {
			Tool.Destroy(hLights[data.key]);
			hLights.Remove(data.key);
		}
	}
	//upd item
	public void UpdItem(BagItem data)
	{
		if (data.std.isBar) {
			UpdItemBar(data);
		}
		else {
			UpdItemNum(data);
		}
	}

	private void UpdItemNum(BagItem data)
	{
		int type = data.typeIdx;
		if (data.sub == Const.type.AD_FARM) {
			type = BagUi.SEED;
		}
		Dictionary<string, GUIText> numTxs = numTxsss[0][type];
		if (!numTxs.ContainsKey(data.key)) {
			return;
		}
		numTxs[data.key].text = data.num.ToString();
	}

	private void UpdItemBar(BagItem data)
	{
		int type = data.typeIdx;
		if (data.sub == Const.type.AD_FARM) {
			type = BagUi.SEED;
		}
		Dictionary<string, GUITexture> numBars = numBarsss[0][type];
		if (!numBars.ContainsKey(data.key)) {
			return;
		}
		UpdItemBar(numBars[data.key], data.per);
	}

	/// <summary>
	/// The bar width is per times the full width; per 0.5 with a full width of 100 gives 50.
	/// </summary>
	private void UpdItemBar(GUITexture bar, float per)
	{
		Tool.GuiTtPxH(bar, per * numBarLen);
	}
	
	//del item
	public void DelItem(BagItem data)
	{
		if (ItemManager.HasItem || dragItem != null) {
			cacheDelData = data;
		}
		else{
			_DelItem(data);
		}
	}

	private void ChkDel()
	{
		if (cacheDelData == null) {
			return;
		}
		_DelItem(cacheDelData);
		cacheDelData = null;
	}

	/// <summary>
	/// Destroys the tile's widgets and removes their keys, then calls LayoutType to close the gap.
	/// Does nothing if the tile was never built.
	/// </summary>
	private void _DelItem(BagItem data)
	{
		int type = data.typeIdx;
		if (data.sub == Const.type.AD_FARM) {
			type = BagUi.SEED;
		}
		Dictionary<string, GUITexture> items = itemsss[0][type];
		if (!items.ContainsKey(data.key)) {
			return;
		}
		Dictionary<string, GUITexture> itemBgs = itemBgsss[0][type];
		Dictionary<string, GUITexture> itemDels = itemDelsss[0][type];
		Dictionary<string, GUITexture> numBars = numBarsss[0][type];
		Dictionary<string, GUITexture> numBarBgs = numBarBgsss[0][type];
		Dictionary<string, GUIText> numTxs = numTxsss[0][type];
		Dictionary<string, GUITexture> priceBgs = priceBgsss[0][type];
		Dictionary<string, GUIText> priceNums = priceNumsss[0][type];
		//dt
		Tool.Destroy(items[data.key], itemBgs[data.key], itemDels[data.key]);
		items.Remove(data.key);
		itemBgs.Remove(data.key);
		itemDels.Remove(data.key);
		if (data.isGift) {
			Tool.Destroy(priceBgs[data.key], priceNums[data.key]);
			priceBgs.Remove(data.key);
			priceNums.Remove(data.key);
		}
		else {
			if (data.isUse) {
				DelItemHl(data);
			}
			//show Bar or Text
			if (data.std.isBar) {
				Tool.Destroy(numBars[data.key], numBarBgs[data.key]);
				numBars.Remove(data.key);
				numBarBgs.Remove(data.key);
			}
			else {
				Tool.Destroy(numTxs[data.key]);
				numTxs.Remove(data.key);
			}
		}

		//layout
		LayoutType(type);
	}

	/// <summary>
	/// Destroys every widget of a tab and empties its dictionaries; scroll state is kept.
	/// </summary>
	private void DelType(int type)
	{
		//del GUIs's
		Tool.Destroy(itemsss[0][type]);
		Tool.Destroy(itemBgsss[0][type]);
		Tool.Destroy(itemDelsss[0][type]);
		Tool.Destroy(numBarsss[0][type]);
		Tool.Destroy(numBarBgsss[0][type]);
		Tool.Destroy(numTxsss[0][type]);
		Tool.Destroy(priceBgsss[0][type]);
		Tool.Destroy(priceNumsss[0][type]);
		Tool.Destroy(hLightsss[0][type]);
		//clear dict
		itemsss[0][type].Clear();
		itemBgsss[0][type].Clear();
		itemDelsss[0][type].Clear();
		numBarsss[0][type].Clear();
		numBarBgsss[0][type].Clear();
		numTxsss[0][type].Clear();
		priceBgsss[0][type].Clear();
		priceNumsss[0][type].Clear();
		hLightsss[0][type].Clear();
	}

	/// <summary>
	/// Recomputes positions with AddItem's two-column formula, using the index in BagMgr's list.
	/// Positions therefore follow data order, not dictionary order. Items without a built tile are
	/// skipped.
	/// </summary>
	private void LayoutType(int type)
	{
		//fill v
		List<BagItem> datas = BagMgr.i.GetData(type);
		//dictionary !!keep order
		Dictionary<string, GUITexture> items = itemsss[0][type];
		Dictionary<string, GUITexture> itemBgs = itemBgsss[0][type];
		Dictionary<string, GUITexture> itemDels = itemDelsss[0][type];
		Dictionary<string, GUITexture> numBars = numBarsss[0][type];
		Dictionary<string, GUITexture> numBarBgs = numBarBgsss[0][type];
		Dictionary<string, GUIText> numTxs = numTxsss[0][type];
		Dictionary<string, GUITexture> priceBgs = priceBgsss[0][type];
		Dictionary<string, GUIText> priceNums = priceNumsss[0][type];
		Dictionary<string, GUITexture> hLights = hLightsss[0][type];
		//idx == !!ORDER
		int refreshType = 0;
		for (int idx=0; idx<datas.Count; idx++) {
			BagItem data = datas[idx];
			refreshType = data.typeIdx;
			if (data.sub == Const.type.AD_FARM) {
				refreshType = BagUi.SEED;
			}
			//curType bg layout
			float currV = currListVs[refreshType];
			float itemV = currV + 85 * idx;
			float itemH;
			//inLine
			if (Tool.IsOdd(idx)) {
				itemH = 624f;
				itemV -= 85f;
			}
			else {
				itemH = 453f;
			}
			float posiY = 374f - itemV;
			if (!items.ContainsKey(data.key)) {
				continue;
			}
			GUITexture itemT = items[data.key];
			Tool.GuiEHV(itemT, itemH+10, posiY+10);
			Tool.GuiEHV(itemBgs[data.key], itemH, posiY);
			Tool.GuiEHV(itemDels[data.key], itemH+116, posiY+116);
			Global.i.ScaleIcon(itemT, data.std.iconScale);
			if (data.isGift) {
				Tool.GuiEHV(priceBgs[data.key], itemH, posiY-5);
				Tool.GuiEHV(priceNums[data.key], itemH+134, posiY+14);
			}
			else {
				if (data.isUse) {
					Tool.GuiEHV(hLights[data.key], itemH, posiY);
				}
				//show Bar or Text
				if (data.std.isBar) {
					itemH += 6;
					Tool.GuiEHV(numBars[data.key], itemH, posiY);
					Tool.GuiEHV(numBarBgs[data.key], itemH, posiY);
				}
				else {
					Tool.GuiEHV(numTxs[data.key], itemH + 140, posiY + 26);
				}
			}
			//max drag V not valid
			maxDragVals[refreshType] = Mathf.Max(maxDragVals[refreshType], itemV - currV - 296f);
			maxDragVal = maxDragVals[typeIdx];
		}
	}

	/// <summary>
	/// Entering the dress tab starts dressing the current dog; with no current dog nothing happens.
	/// </summary>
	private void SwitchCurrType()
	{
		switch (typeIdx) {
		case BagUi.DRESS:
			GameData data = DataFactory.MyUserData.currDog;
			if (data == null) {
				return;
			}
			DogMgr.i.OnDress(data.key);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Leaving the dress or paint tab ends that mode. Leaving the gift tab destroys its tiles, so
	/// they are rebuilt on every visit.
	/// </summary>
	private void SwitchPrevType()
	{
		//output dress
		switch (typeIdx) {
		case BagUi.DRESS:
			DogMgr.i.OutDress();
			break;
		case BagUi.PAINT:
			DogMgr.i.OutPaint();
			PaintUi.Unact();
			break;
		case BagUi.GIFT:
			DelType(GIFT);
			break;
		}
	}

	/// <summary>
	/// StopDrag saves the scroll of the tab typeIdx reports, and SwitchPrevType leaves that tab's
	/// mode. Both rely on typeRec still naming the outgoing tab.
	/// </summary>
	public void Reset()
	{
		StopDrag();
		SwitchPrevType();
		isDel = false;
		sale.texture = saleTt;
		//rMenu unset
		RMenuUi.i.UnsetMenu();
		ConfirmUi.Unact();
	}

	//posi
	private bool IsOutside(Vector3 posi)
	{
		return !IsInside(posi);
	}

	/// <summary>
	/// False whenever the panel is closed; otherwise a hit test on the middle background.
	/// </summary>
	public bool IsInside(Vector3 posi)
	{
		return isAct && bgM.HitTest(posi);
	}

	public bool IsTypeAct(int idx)
	{
		return isAct && idx == typeIdx;
	}
}
