/*
 * Runs a legacy Unity GUI panel that lists up to six settle options for one bag item and lets the
 * player scroll them vertically and tap one to start it. Start builds template elements, clones
 * one set per row under itemParents, destroys the templates and fills the rows from the parameter
 * stored under SETTLE_UI. OpenUI reuses the live instance, or loads the scene and stores its
 * parameters in pVals for Start to read. Pointer moves add to a pending distance that Update
 * animates each frame, clamping it to a range with some overshoot. A short tap on an unlocked row
 * runs level, money and power checks, then sends a request.
 */
using UnityEngine;
using System;

public class SettleUi : BaseUI {

	public Texture2D picTop;
	public Texture2D picBtm;
	public Texture2D picMid;
	public Texture2D picItem;
	public Texture2D picItem2;
	public Texture2D picLock;

	public Texture2D picZCCoin;
	public Texture2D picHFCoin;

	/// <summary>
	/// Templates that Start clones once per row and then destroys.
	/// </summary>
	GUIText guiLblZC;
	GUIText guiLblHF;
	GUIText guiLblHS;

	GUIText[] guiLblZCArr;
	GUIText[] guiLblHFArr;
	GUIText[] guiLblHSArr;
	GUIText bgTimeHr;
	GUIText bgTimeMin;
	GUITexture btnClose;
	GUIText m_btnClose;

	GUIText[] bgTimeHrArr;
	GUIText[] bgTimeMinArr;
	GUITexture guiZCCoin;
	GUITexture guiHFCoin;

	GUITexture bgTop;
	GUITexture bgBtm;
	GUITexture bgMid;
	GUITexture bgItem;
	GUITexture bgItem2;
	GUITexture bgLock;
	GUITexture bgDark;
	GUIText txtTitle;
	GUIText txtDes;

	public Transform[] itemParents;

	public Texture2D closeTt;
	public Texture2D closeOnTt;

	GUITexture[] items;
	GUITexture[] lockArr;
	GUITexture[] darkArr;

	GUIText[] txtLvlArr;
	GUIText[] txtCostArr;
	GUIText[] txtMoneyArr;
	GUIText[] txtTimeArr;
	GUITexture[] guiZCCoinArr;
	GUITexture[] guiHFCoinArr;

	/// <summary>
	/// Row count from the last SetItems call, used to hide the rest and to size the scroll range.
	/// </summary>
	int itemCnt;
	float initX = 250f;
	float initTopY;
	BagItem itemData;

	/// <summary>
	/// dragVal is the distance still to be animated; currDragVal is the full scroll offset,
	/// including that pending part, and is what gets clamped.
	/// </summary>
	bool isMoved;
	bool isAct;
	/// <summary>
	/// Last pointer position and moved flag for each pressed row element, added on press and
	/// removed on release.
	/// </summary>
	KvList<GUIElement, Vector3> dragPosis;
	KvList<GUIElement, bool> isMoveds;
	float dragVal;
	float currDragVal;
	float dragTime;
	bool isDrag;
	float maxDragVal;
	float dragSpeed;

	static SettleUi _i;

	public static SettleUi i {
		get {
			return _i;
		}
	}

	public void Awake() {
		// Reparenting under Global.i and storing the singleton let OpenUI and Unact reach this
		// instance.
		this.transform.parent = Global.i.transform;
		_i = this;
	}

	/// <summary>
	/// With an instance already loaded, it is reshown and refilled at once; otherwise the
	/// parameters wait in pVals until Start reads them.
	/// </summary>
	public static void OpenUI(string sence, params object[] paramVals) {
		if (i != null) {
			i.IsAct = true;
			i.SetItems((BagItem)paramVals[0]);
			return;
		}
		LoadLevel(sence);
		pVals[sence] = paramVals;
	}

	public static void Unact() {
		if (i == null) return;
		i.IsAct = false;
	}

	public bool IsAct {
		get {
			return isAct;
		}
		set {
			isAct = value;
			Tool.ActComp(value, this);
			if (isAct) {
				Show();
			} else {
				Close();
			}
		}
	}

	void Show() {
	}

	/// <summary>
	/// StopDrag drops any unfinished scroll animation.
	/// </summary>
	void Close() {
		Tool.SetActiveSelf(this.gameObject, true);
		StopDrag();
	}

	/// <summary>
	/// Fills rows from the item's settleTypes; an empty entry leaves its row untouched but still
	/// counts toward itemCnt.
	/// </summary>
	public void SetItems(BagItem itemData) {
		string[] strs = itemData.std.settleTypes;
		itemCnt = 0;
		txtTitle.text = itemData.std.name;
		if (strs != null) {
			this.itemData = itemData;
			itemCnt = strs.Length;
			for (int i = 0; i < strs.Length; ++i) {
				string str = strs[i];
				if (CommonUtils.IsEmpty(str)) continue;
				var settle = SettleMgr.GetSettlePrototype(str);
				Tool.ActComp(true, items[i]);
				txtMoneyArr[i].text = settle.val.ToString();
				int showTime = 0;
				// Times of 60 or more show whole hours with the minute label hidden, so 150 shows
				// 2 with the hour label; 45 shows 45 with the minute label.
				if (settle.time >= 60) {
					Tool.SetActiveSelf(bgTimeMinArr[i].gameObject, false);
					showTime = settle.time / 60;
				} else {
					Tool.SetActiveSelf(bgTimeHrArr[i].gameObject, false);
					showTime = settle.time;
				}
				txtTimeArr[i].text = showTime.ToString();
				txtCostArr[i].text = settle.cost.ToString();
				// A player below the required level sees the row covered by the dark overlay and
				// lock icon.
				if (DataFactory.MyUserData.level < settle.level) {
					Tool.SetActiveSelf(darkArr[i].gameObject, true);
					Tool.SetActiveSelf(lockArr[i].gameObject, true);
				} else {
					Tool.SetActiveSelf(darkArr[i].gameObject, false);
					Tool.SetActiveSelf(lockArr[i].gameObject, false);
				}
				txtLvlArr[i].text = settle.lvlText;
			}
		}
		// Rows past itemCnt are hidden, along with every element cloned for them.
		for (int i = itemCnt; i < items.Length; ++i) {
			Tool.ActComp(false, items[i]);
			Tool.ActComp(false, new object[] {lockArr[i], bgTimeHrArr[i], bgTimeMinArr[i],
				darkArr[i], txtCostArr[i], txtLvlArr[i],
				txtMoneyArr[i], txtTimeArr[i],
				guiLblZCArr[i], guiLblHFArr[i], guiLblHSArr[i],
				guiZCCoinArr[i], guiHFCoinArr[i]});
		}
		// Scroll range is the rows' total height minus the viewport height; six rows of 100 in a
		// 400-high middle give 200.
		maxDragVal = itemCnt * bgItemInfo.v - bgMidInfo.v;
		// Clamps any offset left from a longer list so a shorter one springs back into range.
		ValidCurrVal();
	}
	
	ResInfo bgBtmInfo;
	ResInfo bgMidInfo;
	ResInfo bgTopInfo;
	ResInfo bgItemInfo;

	public void Start() {
		// Overrides the field default before any layout uses it.
		initX = 200f;

		string keyBtm = "Scene/SettleUI/Res/find-out_03";
		bgBtmInfo = ResInfoMgr.i.GetPic(keyBtm);
		string keyMid = "Scene/SettleUI/Res/find-out_02";
		bgMidInfo = ResInfoMgr.i.GetPic(keyMid);
		string keyTop = "Scene/SettleUI/Res/find-out_01";
		bgTopInfo = ResInfoMgr.i.GetPic(keyTop);
		string keyItem = "Scene/SettleUI/Res/find-out_04";
		bgItemInfo = ResInfoMgr.i.GetPic(keyItem);

		dragPosis = new KvList<GUIElement, Vector3>();
		isMoveds = new KvList<GUIElement, bool>();

		bgDark = Tool.BldGuiTt(542, 120, this);
		bgDark.texture = DarkUi.i.darkTt;
		// Backgrounds stack upward: bottom at 0, middle on top of it, top above both.
		bgBtm = Tool.BldGuiTt(picBtm, initX, 0, this, keyBtm);
		bgMid = Tool.BldGuiTt(picMid, initX, bgBtmInfo.v, this, keyMid);
		bgTop = Tool.BldGuiTt(picTop, initX, bgBtmInfo.v + bgMidInfo.v, this, keyTop);
		bgItem = Tool.BldGuiTt(picItem, initX, bgBtmInfo.v + bgMidInfo.v, this, keyItem);
		bgItem2 = Tool.BldGuiTt(picItem2, initX, bgBtmInfo.v + bgMidInfo.v, this, keyItem);
		Tool.GuiTtH(bgItem, 542);
		Tool.GuiTtH(bgItem2, 542);
		btnClose = Tool.BldGuiTt(closeTt, initX + 205, 46, this, "Lang/Close");
		var resInfo = ResInfoMgr.i.GetPic("Lang/Close");
		m_btnClose = GameUtils.GetGUITextBtnMat(transform, "m_btnClose", TextAnchor.MiddleCenter, 
			initX + 205 + resInfo.h / 2, 46 + resInfo.v / 2, LocalLang.UITxtConst.BTNCLOSE);
		guiLblZC = GameUtils.GetGUITextOrgMat(this.transform, "guiLblZC", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.BTNFIND);
		guiLblHF = GameUtils.GetGUITextOrgMat(this.transform, "guiLblHF", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.BTNCOST);
		guiLblHS = GameUtils.GetGUITextOrgMat(this.transform, "guiLblHS", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.BTNHAOSHI);
		bgTimeHr = GameUtils.GetGUITextOrgMat(this.transform, "bgTimeHr", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.HOUR);
		bgTimeMin = GameUtils.GetGUITextOrgMat(this.transform, "bgTimeMin", TextAnchor.MiddleCenter, 0, 0, LocalLang.UITxtConst.MINUTE);

		guiZCCoin = Tool.BldGuiTt(picZCCoin, this);
		guiHFCoin = Tool.BldGuiTt(picHFCoin, this);

		bgLock = Tool.BldGuiTt(picLock, this, "Scene/SettleUI/Res/lock");
		txtTitle = FontTool.GetGUITextCC(this, initX + bgTopInfo.h / 2, 580);
		txtDes = GameUtils.GetGUITextOrgMat(transform, "txtDes", TextAnchor.MiddleCenter);
		Tool.GuiEHV(txtDes, initX + bgTopInfo.h / 2, 490);
		txtDes.text = Tool.BreakLine(LocalLang.CommConst.STR_SETTLE_DES, 40);

		Tool.DepthComp(Cons.settleDepth, bgMid, bgItem, bgBtm, bgTop, btnClose, m_btnClose, txtTitle, txtDes);

		// Row 0's bottom edge sits one row height below the middle section's top edge; row i sits
		// i row heights lower.
		initTopY = bgBtmInfo.v + bgMidInfo.v - bgItemInfo.v;

		items = new GUITexture[6];
		lockArr = new GUITexture[6];
		darkArr = new GUITexture[6];
		txtMoneyArr = new GUIText[6];
		txtTimeArr = new GUIText[6];
		txtLvlArr = new GUIText[6];
		txtCostArr = new GUIText[6];
		bgTimeHrArr = new GUIText[6];
		bgTimeMinArr = new GUIText[6];
		guiLblZCArr = new GUIText[6];
		guiLblHFArr = new GUIText[6];
		guiLblHSArr = new GUIText[6];
		guiZCCoinArr = new GUITexture[6];
		guiHFCoinArr = new GUITexture[6];

		for (int i = 0; i < items.Length; ++i) {
			// Even and odd rows clone different backgrounds so they alternate.
			if (i % 2 == 0)
				items[i] =	(GUITexture)Instantiate(bgItem);
			else
				items[i] =	(GUITexture)Instantiate(bgItem2);
			Tool.InitGuiTt(items[i], initX + 35, initTopY - bgItemInfo.v * i, keyItem);
			Tool.GuiTtH(items[i], 542);
			// Each z offset from bgMid sets draw order: row background at +0.01, labels and coins
			// at +0.02, texts just above, the dark overlay 0.1 above the texts and the lock above
			// that.
			Vector3 posi = items[i].transform.position; posi.z = bgMid.transform.position.z + 0.01f;
			items[i].transform.position = posi;
			// Parenting to itemParents[i] is how pointer handlers find a row and its index.
			items[i].transform.parent = itemParents[i];

			bgTimeHrArr[i] = (GUIText)Instantiate(bgTimeHr);
			Tool.GuiEHV(bgTimeHrArr[i], initX + 480, 9 + initTopY - bgItemInfo.v * i + 25);
			posi = bgTimeHrArr[i].transform.position; posi.z = bgMid.transform.position.z + 0.02f;
			bgTimeHrArr[i].transform.position = posi;
			bgTimeHrArr[i].transform.parent = itemParents[i];

			bgTimeMinArr[i] = (GUIText)Instantiate(bgTimeMin);
			Tool.GuiEHV(bgTimeMinArr[i], initX + 480, 9 + initTopY - bgItemInfo.v * i + 25);
			posi = bgTimeMinArr[i].transform.position; posi.z = bgMid.transform.position.z + 0.02f;
			bgTimeMinArr[i].transform.position = posi;
			bgTimeMinArr[i].transform.parent = itemParents[i];

			guiLblZCArr[i] = (GUIText)Instantiate(guiLblZC);
			Tool.GuiEHV(guiLblZCArr[i], initX + 90, initTopY - bgItemInfo.v * i + 35);
			posi = guiLblZCArr[i].transform.position; posi.z = bgMid.transform.position.z + 0.02f;
			guiLblZCArr[i].transform.position = posi;
			guiLblZCArr[i].transform.parent = itemParents[i];

			guiLblHFArr[i] = (GUIText)Instantiate(guiLblHF);
			Tool.GuiEHV(guiLblHFArr[i], initX + 350, initTopY - bgItemInfo.v * i + 95);
			posi = guiLblHFArr[i].transform.position; posi.z = bgMid.transform.position.z + 0.02f;
			guiLblHFArr[i].transform.position = posi;
			guiLblHFArr[i].transform.parent = itemParents[i];
		
			guiLblHSArr[i] = (GUIText)Instantiate(guiLblHS);
            Tool.GuiEHV(guiLblHSArr[i], initX + 350, initTopY - bgItemInfo.v * i + 35);
			posi = guiLblHSArr[i].transform.position; posi.z = bgMid.transform.position.z + 0.02f;
			guiLblHSArr[i].transform.position = posi;
			guiLblHSArr[i].transform.parent = itemParents[i];

			guiZCCoinArr[i] = (GUITexture)Instantiate(guiZCCoin);
			Tool.InitGuiTt(guiZCCoinArr[i], initX + 220, initTopY - bgItemInfo.v * i + 10, "Scene/SettleUI/Res/coins2");
			posi = guiZCCoinArr[i].transform.position; posi.z = bgMid.transform.position.z + 0.02f;
			guiZCCoinArr[i].transform.position = posi;
			guiZCCoinArr[i].transform.parent = itemParents[i];

			guiHFCoinArr[i] = (GUITexture)Instantiate(guiHFCoin);
			Tool.InitGuiTt(guiHFCoinArr[i], initX + 460, initTopY - bgItemInfo.v * i + 80, "Scene/SettleUI/Res/coins");
			posi = guiHFCoinArr[i].transform.position; posi.z = bgMid.transform.position.z + 0.02f;
			guiHFCoinArr[i].transform.position = posi;
			guiHFCoinArr[i].transform.parent = itemParents[i];

			txtLvlArr[i] = FontTool.GetGUITextCL(itemParents[i], initX + 70, initTopY - bgItemInfo.v * i + 90);
			posi = txtLvlArr[i].transform.position; posi.z = bgTimeHrArr[i].transform.position.z + 0.01f;
			txtLvlArr[i].transform.position = posi;

			txtCostArr[i] = FontTool.GetGUITextCC(itemParents[i], initX + 440, initTopY - bgItemInfo.v * i + 95);
			posi = txtCostArr[i].transform.position; posi.z = guiLblHFArr[i].transform.position.z + 0.01f;
			txtCostArr[i].transform.position = posi;

			txtMoneyArr[i] = FontTool.GetGUITextCC(itemParents[i], initX + 195, initTopY - bgItemInfo.v * i + 30);
			posi = txtMoneyArr[i].transform.position; posi.z = guiLblHFArr[i].transform.position.z + 0.01f;
			txtMoneyArr[i].transform.position = posi;

			txtTimeArr[i] = FontTool.GetGUITextCC(itemParents[i], initX + 440, initTopY - bgItemInfo.v * i + 35);
			posi = txtTimeArr[i].transform.position; posi.z = guiLblHFArr[i].transform.position.z + 0.01f;
			txtTimeArr[i].transform.position = posi;

			darkArr[i] = (GUITexture)Instantiate(bgDark);
			Tool.GuiEHV(darkArr[i], initX + 35, initTopY - bgItemInfo.v * i);
			darkArr[i].transform.parent = itemParents[i];
			posi = darkArr[i].transform.position; posi.z = txtTimeArr[i].transform.position.z + 0.1f;
			darkArr[i].transform.position = posi;

			lockArr[i] = (GUITexture)Instantiate(bgLock);
			Tool.InitGuiTt(lockArr[i], initX + bgItemInfo.h / 2, initTopY - bgItemInfo.v * i + bgItemInfo.v / 4, "Scene/SettleUI/Res/lock");
			lockArr[i].transform.parent = itemParents[i];
			posi = lockArr[i].transform.position; posi.z = darkArr[i].transform.position.z + 0.01f;
			lockArr[i].transform.position = posi;

		}

		// Templates are destroyed only after every row is cloned from them.
		Tool.Destroy(bgItem);
		Tool.Destroy(bgItem2);
		Tool.Destroy(bgTimeMin);
		Tool.Destroy(bgTimeHr);
		Tool.Destroy(bgLock);
		Tool.Destroy(bgDark);
		Tool.Destroy(guiLblZC);
		Tool.Destroy(guiLblHF);
		Tool.Destroy(guiLblHS);
		Tool.Destroy(guiZCCoin);
		Tool.Destroy(guiHFCoin);

		// Fills from the parameters OpenUI stored, then removes them.
		IsAct = true;
		SetItems((BagItem)pVals[SETTLE_UI][0]);
		RemoveData(SETTLE_UI);
	}

	public void Update() {
		if (isDrag) {
			StartDrag();
		}
	}

	/// <summary>
	/// Each frame SmoothDamp moves from 0 toward the remaining distance and gives this frame's
	/// step; the step is subtracted, so the list eases in and the animation ends once less than one
	/// unit is left.
	/// </summary>
	void StartDrag() {
		if (Mathf.Abs(dragVal) < 1) {
			StopDrag();
			return;
		}
		float val = Mathf.SmoothDamp(0, dragVal, ref dragSpeed, dragTime);
		// The step goes to all fourteen per-row arrays; a new per-row array must be added here too
		// or it will not scroll with its row.
		foreach (var guiTt in items) {
			Tool.GuiEDeltaV(guiTt, val);
		}
		foreach (var guiT in bgTimeHrArr) {
			Tool.GuiEDeltaV(guiT, val);
		}
		foreach (var guiT in bgTimeMinArr) {
			Tool.GuiEDeltaV(guiT, val);
		}
		foreach (var guiT in guiLblZCArr) {
			Tool.GuiEDeltaV(guiT, val);
		}
		foreach (var guiT in guiLblHFArr) {
			Tool.GuiEDeltaV(guiT, val);
		}
		foreach (var guiT in guiLblHSArr) {
			Tool.GuiEDeltaV(guiT, val);
		}
		foreach (var guiT in guiHFCoinArr) {
			Tool.GuiEDeltaV(guiT, val);
		}
		foreach (var guiT in guiZCCoinArr) {
			Tool.GuiEDeltaV(guiT, val);
		}
		foreach (var guiT in lockArr) {
			Tool.GuiEDeltaV(guiT, val);
		}
		foreach (var guiT in darkArr) {
			Tool.GuiEDeltaV(guiT, val);
		}
		foreach (var guiT in txtLvlArr) {
			Tool.GuiEDeltaV(guiT, val);
		}
		foreach (var guiT in txtCostArr) {
			Tool.GuiEDeltaV(guiT, val);
		}
		foreach (var guiT in txtMoneyArr) {
			Tool.GuiEDeltaV(guiT, val);
		}
		foreach (var guiT in txtTimeArr) {
			Tool.GuiEDeltaV(guiT, val);
		}

		dragVal -= val;
	}

	public void GC() {
	}

	/// <summary>
	/// Removes the unplayed remainder from currDragVal so the stored offset matches what was
	/// actually moved.
	/// </summary>
	void StopDrag() {
		isDrag = false;
		dragSpeed = 0;
		currDragVal -= dragVal;
		dragVal = 0;
	}

	Vector3 startPos;
	/// <summary>
	/// Pressing the close button only swaps its texture; closing happens on release.
	/// </summary>
	public override void MouseDown(GUIElement guiE, Vector3 posi) {
		if (guiE == btnClose || guiE == m_btnClose) {
			btnClose.texture = closeOnTt;
			return;
		}
		// Start point of the gesture, used on release to tell a tap from a drag.
		startPos = posi;
		// Only elements parented to a row are tracked for dragging.
		foreach (var tr in itemParents) {
			if (guiE.transform.parent == tr) {
				dragPosis.Add(guiE, posi);
				isMoveds.Add(guiE, false);
				break;
			}
		}
	}

	public override void MouseMove(GUIElement guiE, Vector3 posi) {
		foreach (var tr in itemParents) {
			if (guiE.transform.parent == tr) {
				// Vertical movement since the last event, passed through Tool.UnPxV, is added to
				// the pending and total offsets.
				var delta = Tool.UnPxV(posi.y - dragPosis[guiE].y);
				dragVal += delta;
				currDragVal += delta;
				// While dragging, the list may overshoot each end by 168 before it is held back.
				ValidDragVal(168);
				dragTime = 0.1f;
				isDrag = true;
				dragPosis[guiE] = posi;
				isMoveds[guiE] = true;
				break;
			}
		}
	}

	/// <summary>
	/// Releasing on the close button restores its texture and hides the panel.
	/// </summary>
	public override void MouseUp(GUIElement guiE, Vector3 posi) {
		if (guiE == btnClose || guiE == m_btnClose) {
			btnClose.texture = closeTt;
			IsAct = false;
			return;
		}
		foreach (var tr in itemParents) {
			if (guiE.transform.parent == tr) {
				// Applies any last movement that no move event delivered.
				if (posi != dragPosis[guiE]) {
					MouseMove(guiE, posi);
				}
				dragPosis.Del(guiE);
				// When isMoveds.Del reports true, the offset is clamped with no overshoot so an
				// overscrolled list springs back.
				if (isMoveds.Del(guiE)) {
					ValidCurrVal();
				}
				float sqDist = (posi - startPos).sqrMagnitude;
				// A release more than 30 units (900 squared) from the press counts as a drag, not
				// a selection.
				if (sqDist > 900) {
					return;
				}
				string key = tr.name;
				// The row index comes from the part of the parent's name after the first
				// underscore, so a name ending in _2 selects index 2.
				int sltIdx = CommonUtils.ParseInt(key.Split('_')[1]);
				// itemData is cleared after a selection, so further taps stop here until SetItems
				// runs again.
				if (itemData == null || itemData.std == null ||
					itemData.std.settleTypes == null) return;
				string typeStr = itemData.std.settleTypes[sltIdx];
				var settle = SettleMgr.GetSettlePrototype(typeStr);
				if (settle.level > DataFactory.MyUserData.level) {
					MsgConfirmUI.i.Alert("10087");
					return;
				}
				if (DataFactory.MyUserData.gameMoney < settle.cost) {
					GameUtils.AlertMoney();
                    return;
                }

				// Power must be strictly greater than USE_POWER_ONCE; an equal value is refused.
				if (DataFactory.MyUserData.power <= Constants.USE_POWER_ONCE) {
					GameUtils.AlertPower("10013", new string[] {DataFactory.MyGameData.Name});
					return;
				}

				// The request is sent before the panel closes and the task counter is notified.
				SltItem(sltIdx);
				IsAct = false;

				TaskManager.TaskExecute(9, 1);
				break;
			}
		}
	}

	/// <summary>
	/// Opens the shop's power page and hides this panel.
	/// </summary>
	void ActPowerPage(object param) {
		ShopUi.ActPowerPage(param);
		IsAct = false;
	}

	/// <summary>
	/// Keeps currDragVal within -delta to maxDragVal + delta and moves the excess into dragVal the
	/// other way, so the animation pulls back. With delta 168 and currDragVal -200, dragVal grows
	/// by 32 and currDragVal becomes -168. Returns true when it clamps.
	/// </summary>
	bool ValidDragVal(int delta) {
		float minVal = 0 - delta;
		float maxVal = maxDragVal + delta;
		if (currDragVal < minVal) {
			dragVal += minVal - currDragVal;
			currDragVal = minVal;
			return true;
		}
		if (maxVal < currDragVal) {
			dragVal -= currDragVal - maxVal;
			currDragVal = maxVal;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Clamps with no overshoot and, if needed, starts a 0.2 s spring-back, slower than the 0.1 s
	/// used while dragging.
	/// </summary>
	void ValidCurrVal() {
		if (ValidDragVal(0)) {
			dragTime = 0.2f;
			isDrag = true;
		}
	}

	/// <summary>
	/// The item key is split on underscores: the first part is sent as i and the second as idx, so
	/// a key "12_3" sends i "12" and idx "3".
	/// </summary>
	void SltItem(int sltIdx) {
		if (itemData.std.settleTypes == null) return;
		int type = CommonUtils.ParseInt(itemData.std.settleTypes[sltIdx]);
		string[] strs = itemData.key.Split('_');
		JSONObject msg = new JSONObject();
		msg.Add("m", "st");
		msg.Add("cmd", "1");
		msg.Add("i", strs[0]);
		msg.Add("idx", strs[1]);
		msg.Add("st", type);
		// Passes the message to MoneyManager.AddMoneyInMsg before sending.
		MoneyManager.AddMoneyInMsg(msg);
		GameUtils.SendMsg(msg);
		itemData = null;
	}
}
