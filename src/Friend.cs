/*
 * Runs the in-game friend and blacklist panel as a horizontally dragged strip of FrdUnit cell
 * groups, with one extra neighbour unit recycled in front of or behind the visible one. MouseDown,
 * MouseMove and MouseUp turn presses on cells or the background into drag distance in dragVal and
 * the static currDragVal. While isDrag is set, Update calls StartDrag each frame, which eases
 * dragVal toward zero, moves the active unit and swaps it with nbUnit once it passes halfway.
 * Start calls SetShowType, which calls StartFunc: StartEvery runs on every start, while StartOnce
 * runs on the first start and hands Init to ParkMgr.i.InitFrd as a callback. The static loc and i
 * decide whether Act loads the "Friend" level, restarts this instance, or does nothing.
 */
using UnityEngine;

/// <summary> 游戏中的好友 </summary>
public class Friend : MouseGo {
	/// <summary>当前类型，好友列表</summary>
	public const int FRIEND_LIST = 1;
	/// <summary>当前类型，黑名单</summary>
	public const int BLACK_LIST = 2;
	#region 当前好友 单例
	/// <summary> 好友界面 单实例 </summary>
	public static Friend i;
	#endregion

	#region 初始化 静态

	/// <summary>
	/// Locale the panel was opened for. None means no panel is loaded, so Act loads the level.
	/// Awake compares it with Global.i.loc, and OnDestroy resets it to None.
	/// </summary>
	static Locale loc;
	/// <summary> 基础渲染队列索引 </summary>
	static int baseQ = -1;

	/// <summary> 当前拖动值（静态）（公园玩法用） </summary>
	static float currDragVal;

	/// <summary> 缩放倍率 </summary>
	static float scale;

	#endregion

	#region 初始化 精灵 - 公共、私有

	/// <summary>
	/// Chooses which of currUnit and m_blacklistUnit the drag, height and refresh code works on.
	/// </summary>
	public int m_nCurType;
	/// <summary>
	/// SwapUnit exchanges this reference with nbUnit, so after scrolling it may point at the clone
	/// made by Tool.Inst.
	/// </summary>
	public FrdUnit currUnit;
	public FrdUnit m_blacklistUnit;

	public Transform bg;

	public Transform prev;
	public Transform prevAll;
	public Transform prevBg;
	public Transform next;
	public Transform nextAll;
	public Transform nextBg;
	public Transform invite;

	public Transform visit;
	public TextMesh m_textVisit;
	public Transform m_friendBtn;
	public TextMesh m_friendBtnTxt;
	public Transform m_blacklistBtn;
	public TextMesh m_blacklistBtnTxt;
	public Transform del;

	public Texture2D prevTt;
	public Texture2D prevOnTt;
	public Texture2D prevAllTt;
	public Texture2D prevAllOnTt;
	public Texture2D nextTt;
	public Texture2D nextOnTt;
	public Texture2D nextAllTt;
	public Texture2D nextAllOnTt;
	public Texture2D inviteTt;
	public Texture2D inviteOnTt;
	public Texture2D visitTt;
	public Texture2D visitOnTt;
	public Texture2D visitIvtTt;
	public Texture2D visitIvtOnTt;
	public Texture2D delTt;
	public Texture2D delOnTt;
	public Texture2D m_friendTt;
	public Texture2D m_friendDownTt;

	#endregion

	#region 初始化 数据

	/// <summary>
	/// Neighbour unit, cloned from the active unit and kept one unitH away along local X. It is
	/// reused as the previous or next page while dragging.
	/// </summary>
	public FrdUnit nbUnit;
	/// <summary> 单行高度 </summary>
	public float eachH;
	/// <summary> 组件高度 </summary>
	public float unitH;
	/// <summary> 组件一半高度 </summary>
	public float halfH;
	/// <summary> 每页高度 </summary>
	public float pageH;
	/// <summary> 按下位置（鼠标可能从格子内拖至格子外） </summary>
	public KvList<Transform, Vector3> dragPosis;
	/// <summary> 每次按下后，鼠标是否至少动过一次 </summary>
	public KvList<Transform, bool> isMoves;
	/// <summary> 按下的格子对象，可能为空 </summary>
	public KvList<Transform, FrdCell > tarCells;
	/// <summary> 是否正在拖动 </summary>
	public bool isDrag;
	/// <summary> 鼠标中按住mouseDrag鼠标后鼠标移动的大小倍率 </summary>
	public float mouseScale;
	/// <summary> 当前拖动值 </summary>
	public float dragVal;
	/// <summary> 拖动值额外宽度（拖至头尾时超出头尾的距离） </summary>
	public float extDragVal;
	/// <summary> 最小拖动值（低于1块但高于0时会自动变为1块或0） </summary>
	public float minDragVal;
	/// <summary> 最大拖动值（拖至头尾） </summary>
	public float maxDragVal;
	/// <summary> 额外拖动值偏移（可为负） </summary>
	public float maxValOffset;
	/// <summary> 拖动时，完成该值所需的时间（s） </summary>
	public float dragTime;
	/// <summary> 拖动速度 </summary>
	public float dragSpeed;
	/// <summary> 当前选中的玩家 </summary>
	public User frd;
	/// <summary> 是否需要初始化数据 </summary>
	public bool isInit;
	/// <summary> 是否需要在下一个场景激活时gc </summary>
	public bool isGc;
	/// <summary> 是否延迟更新头像</summary>
	public bool isDelayPic;

	#endregion

	#region 工具

	/// <summary> 是否可以访问好友 </summary>
	public static bool iVisitAct {
		set {
			if (i == null) {
				return;
			}
			// Hides the visit popup when false; see the instance visitAct setter.
			i.visitAct = value;
		}
	}

	/// <summary> 更新好友列表 </summary>
	public static void iUpdFrd() {
		if (i == null) {
			return;
		}
		// Recomputes the drag limit from the current count, then redraws the cells of whichever
		// list m_nCurType selects.
		i.UpdMaxH();
		i.UpdUnit();
	}

	/// <summary>
	/// 更新黑名单列表
	/// </summary>
	public static void UpdateBlackList()
	{
	    if (i == null)
	    {
	        return;
	    }
		// Same steps as iUpdFrd; the list refreshed depends on m_nCurType, not on which wrapper is
		// called.
		i.UpdMaxH();
		i.UpdUnit();
	}


	/// <summary>
	/// 设置当前要显示的类FrdUnit的类型，1表示好友类型，2代表黑名单类型,会走Start的话程序。
	/// </summary>
	/// <param name="type">FRIEND_LIST 或 BLACK_LIST</param>
	public void SetShowType(int type)
	{
		// Set before StartFunc because StartEvery reads it to choose which unit's cell count sets
		// unitH.
		m_nCurType = type;
		StartFunc();
		// On the first start StartOnce has just created a neighbour, so this destroys it and a new
		// one is cloned from the list being shown.
		if (nbUnit != null) {
			Destroy(nbUnit.gameObject);
		}
		switch (type)
		{
			case FRIEND_LIST:
				m_friendBtn.renderer.material.mainTexture = m_friendTt;
				m_blacklistBtn.renderer.material.mainTexture = m_friendDownTt;
				NGUITools.SetActive(currUnit.gameObject, true);
				NGUITools.SetActive(m_blacklistUnit.gameObject, false);
				nbUnit = Tool.Inst(currUnit);
				// Places the fresh clone one full unit height beyond the active unit.
				Tool.CompLocalX(nbUnit, unitH);
				nbUnit.UpdType(NbType.None);
				m_textVisit.text = LocalLang.UITxtConst.BTNVISIT;
				// Goes through the static wrapper, so nothing is refreshed when i is null.
				iUpdFrd();
				break;
			case BLACK_LIST:
				m_blacklistBtn.renderer.material.mainTexture = m_friendTt;
				m_friendBtn.renderer.material.mainTexture = m_friendDownTt;
				NGUITools.SetActive(currUnit.gameObject, false);
				NGUITools.SetActive(m_blacklistUnit.gameObject, true);
				nbUnit = Tool.Inst(m_blacklistUnit);
				Tool.CompLocalX(nbUnit, unitH);
				nbUnit.UpdType(NbType.None);
				m_textVisit.text = LocalLang.UITxtConst.BTNDELETE;
				UpdateBlackList();
				break;
		}
	}

	/// <summary> 更新自己头像 </summary>
	/// <param name="tt">自己的头像（有可能为null）</param>
	public static void iUpdMyPic(Texture2D tt) {
		if (i == null) {
			return;
		}
		i.UpdMyPic(tt);
	}

	/// <summary> 根据玩家id跳至指定位置 </summary>
	/// <param name="id">玩家id</param>
	public static void iGo2TarById(int id) {
		if (i == null) {
			return;
		}
		i.Go2TarById(id);
	}

	/// <summary> 地图中点击宠物小卡 </summary>
	public static void Act() {
		// With no instance and no locale recorded, the level is loaded. With no instance but a
		// locale already recorded, only loc is updated. With an instance whose locale differs, it
		// is unactivated for the old locale and restarted for the new one.
		if (i == null) {
			if (loc == Locale.None) {
				Native.i.LoadLv("Friend");
			}
			loc = Global.i.loc;
		} else if (loc != Global.i.loc) {
			// Runs before loc changes so OnUnact notifies the UI of the old locale.
			i.OnUnact();
			loc = Global.i.loc;
			i.Start();
		}
	}

	/// <summary> 地图中点击关闭按钮 </summary>
	public static void Unact() {
		if (i == null) {
			return;
		}
		// Gc runs before OnUnact, and loc is still set, so SportOutUi is still notified in Sport.
		i.Gc();
		i.OnUnact();
	}

	/// <summary> 用户登出时释放本模块持有的资源 </summary>
	public static void LogoutGC() {
		// Only the static scroll state is cleared; loc and baseQ keep their values.
		currDragVal = 0;
		scale = 0;
	}

	#endregion
	#region 更新 访问按钮触发

	/// <summary> 是否可以访问好友 </summary>
	bool visitAct {
		set {
			// True shows the popup for frd, which must already be set. False hides every popup
			// part and clears frd.
			if (value) {
				if (m_nCurType == FRIEND_LIST) {
					// An in-game friend gets the visit texture and the delete button; otherwise
					// the invite texture is used. MouseDown and MouseUp later read this texture to
					// choose between visiting and inviting.
					if (frd.isInGame) {
						visit.renderer.sharedMaterial.mainTexture = visitTt;
						m_textVisit.text = LocalLang.UITxtConst.BTNVISIT;
						Tool.SetActiveSelf(del.gameObject, true);
					} else {
						visit.renderer.sharedMaterial.mainTexture = visitIvtTt;
						m_textVisit.text = LocalLang.UITxtConst.BTNINVITE;
					}
					Tool.SetActiveSelf(visit.gameObject, true);
					Tool.SetActiveSelf(m_textVisit.gameObject, true);
				} else if (m_nCurType == BLACK_LIST) {
					visit.renderer.sharedMaterial.mainTexture = visitIvtTt;
					Tool.SetActiveSelf(visit.gameObject, true);
					Tool.SetActiveSelf(m_textVisit.gameObject, true);
					Tool.SetActiveSelf(del.gameObject, false);
				}
			} else {
				Tool.SetActiveSelf(del.gameObject, false);
				Tool.SetActiveSelf(visit.gameObject, false);
				Tool.SetActiveSelf(m_textVisit.gameObject, false);
				frd = null;
			}
		}
	}

	#endregion

	#region 生命流程

	public void Awake() {
		// Registers the singleton only when the panel was opened for the current locale; otherwise
		// StartFunc destroys it through Gc.
		if (loc == Global.i.loc) {
			i = this;
		} else {
			isGc = true;
		}
		// Tags tell the two template units apart.
		m_blacklistUnit.tag = "Blacklist";
		currUnit.tag = "Friend";
		m_nCurType = FRIEND_LIST;
	}

	public void Start()
    {
	    SetShowType(FRIEND_LIST);
	}

	/// <summary>
	/// main entry
	/// </summary>
	private void StartFunc()
    {
		if (isGc) {
			// A panel flagged in Awake is destroyed before any setup runs.
			Gc();
			return;
		}
		StartEvery();
		// Later starts call Init directly; the first start builds state once and waits for ParkMgr
		// to call Init back.
		if (isInit) {
			Init();
		} else {
			isInit = true;
			StartOnce();
			ParkMgr.i.InitFrd(Init);
		}
		OnAct();
	}

	private void StartEvery() {
		// Drops any unplayed animation so the stored offset matches what is shown.
		StopDrag();
		// Must run before the heights below, because they use scale.
		AddInCam();
		switch (loc) {
			case Locale.Park:
				ParkMgr.i.SwitchFilterFrd(false);
				break;
			case Locale.Sport:
				ParkMgr.i.SwitchFilterFrd(true);
				break;
		}
		if (m_nCurType == FRIEND_LIST) {
			// One row is 15.8 local units. With scale 1.185, eachH ≈ 18.72 drag units, and a unit
			// of 6 cells gives unitH 94.8 and halfH 47.4. unitH stays unscaled, while eachH,
			// extDragVal and minDragVal are scaled.
			unitH = 15.8f;
			eachH = scale * unitH;
			unitH *= currUnit.cells.Length;
			extDragVal = scale * 18;
			minDragVal = scale * 0.2f;
			pageH = 5 * eachH + minDragVal;
			halfH = unitH / 2;
		} else if (m_nCurType == BLACK_LIST) {
			unitH = 15.8f;
			eachH = scale * unitH;
			unitH *= m_blacklistUnit.cells.Length;
			extDragVal = scale * 18;
			minDragVal = scale * 0.2f;
			pageH = 5 * eachH + minDragVal;
			halfH = unitH / 2;
		}
		Tool.InitTextMesh(m_blacklistBtnTxt, Global.i.btnFont, Global.i.btnMat, LocalLang.UITxtConst.BLACKLIST);
		Tool.InitTextMesh(m_friendBtnTxt, Global.i.btnFont, Global.i.btnMat, LocalLang.UITxtConst.BTNHAOYOU);
	}

	private void StartOnce() {
		dragPosis = new KvList<Transform, Vector3>();
		isMoves = new KvList<Transform, bool>();
		tarCells = new KvList<Transform, FrdCell>();
		Tool.InitTextMesh(m_textVisit, Global.i.btnFont, Global.i.btnMat, LocalLang.UITxtConst.BTNVISIT);
		// Guarded so the offset is added only once per session.
		if (baseQ < 0) {
			baseQ = prev.renderer.sharedMaterial.renderQueue + 2;
		}
		prev.renderer.sharedMaterial.renderQueue = baseQ;
		prevAll.renderer.sharedMaterial.renderQueue = baseQ;
		prevBg.renderer.sharedMaterial.renderQueue = baseQ;
		next.renderer.sharedMaterial.renderQueue = baseQ;
		nextAll.renderer.sharedMaterial.renderQueue = baseQ;
		nextBg.renderer.sharedMaterial.renderQueue = baseQ;
		invite.renderer.sharedMaterial.renderQueue = baseQ;
		// Buttons draw one queue above the arrow bars and labels two above; the delete button
		// shares the units' queue of baseQ - 1.
		m_blacklistBtn.renderer.sharedMaterial.renderQueue = baseQ + 1;
		m_blacklistBtnTxt.renderer.sharedMaterial.renderQueue = baseQ + 2;
		visit.renderer.sharedMaterial.renderQueue = baseQ + 1;
		m_textVisit.renderer.sharedMaterial.renderQueue = baseQ + 2;
		m_friendBtn.renderer.sharedMaterial.renderQueue = baseQ + 1;
		m_friendBtnTxt.renderer.sharedMaterial.renderQueue = baseQ + 2;
		del.renderer.sharedMaterial.renderQueue = baseQ - 1;

		// Both templates get baseQ - 1, the same queue given to the delete button.
		currUnit._Start(baseQ - 1);
		m_blacklistUnit._Start(baseQ - 1);

		if (nbUnit != null) {
			Destroy(nbUnit.gameObject);
		}
		if (m_nCurType == FRIEND_LIST) {
			nbUnit = Tool.Inst(currUnit);
			Tool.ActComp(true, currUnit.gameObject);
			Tool.ActComp(false, m_blacklistUnit.gameObject);
		} else if (m_nCurType == BLACK_LIST) {
			nbUnit = Tool.Inst(m_blacklistUnit);
			Tool.ActComp(false, currUnit.gameObject);
			Tool.ActComp(true, m_blacklistUnit.gameObject);
		}
		// Places the neighbour one unitH beyond the active unit.
		Tool.CompLocalX(nbUnit, unitH);
		Tool.SetActiveSelf(nbUnit.gameObject, true);
		Tool.SetActiveSelf(m_textVisit.gameObject, false);
	}

	private void Init() {
		// In Sport the friend data is filtered to in-game players before the units are
		// initialised.
		switch (loc) {
			case Locale.Sport:
				ParkMgr.i.FilterFrdByInGame();
				break;
		}
		// Resets both templates to x 0 and the neighbour to unitH, then replays the saved offset
		// with Go2Curr.
		Tool.CompLocalX(currUnit, 0);
		Tool.CompLocalX(m_blacklistUnit, 0);
		Tool.CompLocalX(nbUnit, unitH);
		currUnit.Init();
		m_blacklistUnit.Init();
		nbUnit.UpdType(NbType.None);
		UpdMaxH();
		Go2Curr();
	}

	public void Update() {
		// Each frame of an active drag or page turn advances the animation.
		if (isDrag) {
			StartDrag();
		}
	}

	public void OnDestroy() {
		if (nbUnit != null) {
			nbUnit.Gc();
		}
		currUnit.Gc();
		m_blacklistUnit.Gc();
		StopDrag();
		// Resetting loc makes the next Act load the level again.
		loc = Locale.None;
		ParkMgr.i.ClearFilterFrd();
	}

	#endregion

	#region 事件

	/** 鼠标按下 */
	override public void MouseDown(Transform tf, Vector3 posi) {
		// In Park, pressing visit or delete only shows the pressed texture. Any other press closes
		// the popup first.
		if (loc == Locale.Park) {
			if (tf == visit || tf == m_textVisit.transform) {
				bool visitSpt = visit.renderer.sharedMaterial.mainTexture == visitTt;
				visit.renderer.sharedMaterial.mainTexture = visitSpt ? visitOnTt : visitIvtOnTt;
				return;
			} else if (tf == del) {
				del.renderer.sharedMaterial.mainTexture = delOnTt;
				return;
			}
			visitAct = false;
			ParkUi.i.isAct = false;
		}
		bool isCell = tf.gameObject.layer == Constants.LAYER_ITEM;
		if (isCell || tf == bg) {
			// The press position is stored per transform so later moves are measured from it, even
			// if the pointer leaves the cell.
			dragPosis.Add(tf, posi);
			isMoves.Add(tf, false);
			if (isCell) {
				FrdCell c = tf.parent.GetComponent<FrdCell>();
				// Highlights the pressed cell until a drag starts or the press ends.
				Tool.ActComp(true, c.on);
				tarCells.Add(tf, c);
			}
		} else if (tf == prev) {
			prev.renderer.sharedMaterial.mainTexture = prevOnTt;
		} else if (tf == prevAll) {
			prevAll.renderer.sharedMaterial.mainTexture = prevAllOnTt;
		} else if (tf == next) {
			next.renderer.sharedMaterial.mainTexture = nextOnTt;
		} else if (tf == nextAll) {
			nextAll.renderer.sharedMaterial.mainTexture = nextAllOnTt;
		} else if (tf == invite) {
			invite.renderer.sharedMaterial.mainTexture = inviteOnTt;
		}
	}

	/** 鼠标移动 */
	override public void MouseMove(Transform tf, Vector3 posi) {
		bool isCell = tf.gameObject.layer == Constants.LAYER_ITEM;
		if (isCell || tf == bg) {
			// Press x minus current x, so moving left gives a positive drag.
			float dist = dragPosis[tf].x - posi.x;
			// Until the first real move, changes under Cons.moveH are ignored; after that every
			// change counts.
			if (!isMoves[tf] && Mathf.Abs(dist) < Cons.moveH) {
				return;
			}
			dist = mouseScale * Tool.UnPxH(dist);
			dragVal += dist;
			currDragVal += dist;
			// Lets the strip overshoot either end by extDragVal while dragging. MouseUp clamps
			// again with no margin, which springs it back.
			ValidDragVal(extDragVal);
			dragTime = 0.1f;
			isDrag = true;
			// Resets the baseline so the next move adds only the new distance.
			dragPosis[tf] = posi;
			isMoves[tf] = true;
			if (isCell) {
				Tool.SetActiveSelf(tarCells[tf].on.gameObject, false);
			}
		}
	}

	/** 鼠标弹起 */
	override public void MouseUp(Transform tf, Vector3 posi) {
		bool isCell = tf.gameObject.layer == Constants.LAYER_ITEM;
		if (isCell || tf == bg) {
			float dist = Mathf.Abs(posi.x - dragPosis[tf].x);
			if (dist > Cons.moveH || (isMoves[tf] && dist > 0)) {/* 用dx>0会有意外bug */
				MouseMove(tf, posi);
			}
			FrdCell c = tarCells.Del(tf);
			dragPosis.Del(tf);
			// Del returns the stored moved flag. A press that moved ends a drag and springs back
			// for 0.2 s only if the strip is past an end; a press that never moved counts as a tap
			// on the cell.
			if (isMoves.Del(tf)) {
				if (ValidDragVal(0)) {
					dragTime = 0.2f;
					isDrag = true;
				}
			} else if (isCell) {
				// The cell's name is read as a user id. Your own id opens your house in Park or
				// shows a notice in Sport, a negative id opens the invite view, and other ids are
				// looked up in the shown list.
				long id = long.Parse(c.name);
				Tool.ActComp(false, c.on);
				if (id == DataFactory.MyUserNId) {
					switch (loc) {
						case Locale.Park:
							House.optType = 2;
							DogMgr.outOptType = 2;
							House.i.Enter();
							break;
						case Locale.Sport:
							NoticeUi.iNote(LocalLang.Sport.myCard);
							break;
					}
				} else if (id < 0) {
					Native.i.InviteFrd("MailDemoViewController", InviteCallBack);
				} else {
					User frd = null;
					if (m_nCurType == FRIEND_LIST) {
						frd = ParkMgr.i.GetFrdByYxId(c.name);
					} else if (m_nCurType == BLACK_LIST) {
						frd = ParkMgr.i.GetUserFromBlacklistByID(c.name);
					}
					if (frd == null) {
						Debug.LogWarning("this is no player in the list");
						return;
					}
					switch (loc) {
						case Locale.Park:
							// Puts the popup next to the tapped cell: visit at 6, its label at 11
							// and delete at 13.5 units left of the cell's x.
							float cx = Tool.CompX(c);
							Tool.CompX(visit, cx - 6f);
							Tool.CompX(m_textVisit.transform, cx - 11f);
							Tool.CompX(del, cx - 13.5f);
							this.frd = frd;
							visitAct = true;
							break;
						case Locale.Sport:
							SportOutUi.i.SetCard(frd,true);
							break;
					}
				}
			}
		} else if (tf == prev) {
			prev.renderer.sharedMaterial.mainTexture = prevTt;
			// Single arrows move by one page of 5 rows. The double arrows move by the whole range,
			// which ValidDragVal(0) then clamps.
			TurnPage(-pageH);
		} else if (tf == prevAll) {
			prevAll.renderer.sharedMaterial.mainTexture = prevAllTt;
			TurnPage(-maxDragVal);
		} else if (tf == next) {
			next.renderer.sharedMaterial.mainTexture = nextTt;
			TurnPage(pageH);
		} else if (tf == nextAll) {
			nextAll.renderer.sharedMaterial.mainTexture = nextAllTt;
			TurnPage(maxDragVal);
		} else if (tf == invite) {
			invite.renderer.sharedMaterial.mainTexture = inviteTt;
			Native.i.InviteFrd("MailDemoViewController", InviteCallBack);
		} else if (tf == visit || tf == m_textVisit.transform) {
			if (m_nCurType == FRIEND_LIST)
            {
				switch (loc) {
					case Locale.Park:
						// The pressed visit texture was set only for in-game friends, so it means
						// visit by sId; any other texture means invite.
						if (visit.renderer.sharedMaterial.mainTexture == visitOnTt) {
							visit.renderer.sharedMaterial.mainTexture = visitTt;
							ParkMgr.i.VisitUser(frd.sId);
						} else {
							visit.renderer.sharedMaterial.mainTexture = visitIvtTt;
							Native.i.InviteFrd(frd);
						}
						break;
				}
			}
			else if(m_nCurType == BLACK_LIST)
				MsgConfirmUI.i.Alert(false, ParkMgr.i.DelFromBlackListt, frd, null, null, "10258", frd.uNick);
			// Closes the popup and clears frd after the action.
			visitAct = false;
		} else if (tf == del) {
			// The delete button only works in Park, where it asks for confirmation before removing
			// from the shown list.
			switch (loc) {
				case Locale.Park:
					del.renderer.sharedMaterial.mainTexture = delTt;
					if (m_nCurType == FRIEND_LIST)
                    {
						MsgConfirmUI.i.Alert(false, ParkMgr.i.DelFrd, frd, null, null, "10085", frd.uNick);
					}
					else if(m_nCurType == BLACK_LIST)
                    {
						MsgConfirmUI.i.Alert(false, ParkMgr.i.DelFromBlackListt, frd, null, null, "10258", frd.uNick);
					}
					visitAct = false;
					break;
			}
		}
		else if(tf == m_friendBtn || tf == m_friendBtnTxt.transform)
		{
			// Tab presses rebuild the panel for the chosen list through SetShowType.
			SetShowType(FRIEND_LIST);
		}
		else if(tf == m_blacklistBtn || tf == m_blacklistBtnTxt.transform)
		{
			SetShowType(BLACK_LIST);
		}
	}

	/// <summary> 邀请好友回调 </summary>
	/// <param name="param">回调参数</param>
	private void InviteCallBack(object param) {
	}

	#endregion

	#region 实现

	#region 拖动

	/// <summary> 开始拖动 </summary>
	private void StartDrag() {
		FrdUnit frds = null;
		if (m_nCurType == FRIEND_LIST) {
			frds = currUnit;
		} else if (m_nCurType == BLACK_LIST) {
			frds = m_blacklistUnit;
		}

		// Below minDragVal the animation stops, and any picture refresh delayed by a page turn
		// runs now.
		if (Mathf.Abs(dragVal) < minDragVal) {
			StopDrag();
			if (isDelayPic) {
				isDelayPic = false;
				frds.UpdAllPic();
			}
			return;
		}
		// Eases from 0 toward the remaining dragVal. dragSpeed keeps the velocity between frames,
		// and StopDrag zeroes it.
		float speed = Mathf.SmoothDamp(0, dragVal, ref dragSpeed, dragTime);
		float dx = Tool.CompLocalDX(frds, speed);
		dragVal -= speed;
		// dx is used as the active unit's new offset, and the neighbour is placed one unitH before
		// or after it. Say unitH is 94.8 and dx is -50: the neighbour sits at 44.8, below halfH
		// 47.4, so it becomes the active unit. On the next pass its neighbour lands at -50, which
		// is not above -47.4, so the loop ends. Large steps can cross several units this way.
		while (true) {
			if (dx < 0) {//发生像上滑动
				dx += unitH;
				Tool.CompLocalX(nbUnit, dx);
				if (nbUnit.TryUpd(NbType.Prev)) {
					// The neighbour is refilled only when TryUpd reports a role change, starting
					// just past the active unit's index range.
					nbUnit.UpdCell(frds.minIdx - 1);
				}
				if (dx < halfH) {
					frds = nbUnit;
					SwapUnit(NbType.Next);
					continue;
				}
			} else {//发生下滑动
				dx -= unitH;
				Tool.CompLocalX( nbUnit, dx);
				if (nbUnit.TryUpd(NbType.Next)) {
					nbUnit.UpdCell(frds.maxIdx + 1);
				}
				if (dx > -halfH) {
					frds = nbUnit;
					SwapUnit(NbType.Prev);
					continue;
				}
			}
			break;
		}
	}

	/// <summary> 停止拖动 </summary>
	private void StopDrag() {
		isDrag = false;
		dragSpeed = 0;
		// Removes the unplayed remainder, so currDragVal matches the position actually reached.
		currDragVal -= dragVal;
		dragVal = 0;
	}

	/// <summary>
	/// The old active unit becomes the neighbour with the given role, and the new active one is
	/// marked Curr.
	/// </summary>
	private void SwapUnit(NbType type) {
		if (m_nCurType == FRIEND_LIST) {
			FrdUnit temp = currUnit;
			currUnit = nbUnit;
			nbUnit = temp;
			currUnit.UpdType(NbType.Curr);
			nbUnit.UpdType(type);
		} else if (m_nCurType == BLACK_LIST) {
			FrdUnit temp = m_blacklistUnit;
			m_blacklistUnit = nbUnit;
			nbUnit = temp;
			m_blacklistUnit.UpdType(NbType.Curr);
			nbUnit.UpdType(type);
		}
		
	}

	/// <summary> 修正drag值 </summary>
	/// <returns>true：产生了矫正效果</returns>
	bool ValidDragVal(float delta) {
		// The allowed range is [-delta, maxDragVal + delta], and overshoot is moved from
		// currDragVal into dragVal so the animation heads back. For maxDragVal 100 and currDragVal
		// 110 with delta 0, dragVal drops by 10, currDragVal becomes 100, and the result is true.
		float minVal = 0 - delta;
		float maxVal = maxDragVal + delta;
		if (currDragVal < minVal) {
			dragVal += minVal - currDragVal;
			currDragVal = minVal;
			return true;
		} else if (maxVal < currDragVal) {
			dragVal -= currDragVal - maxVal;
			currDragVal = maxVal;
			return true;
		}
		return false;
	}

	/// <summary> 翻页</summary>
	/// <param name="delta">拖动值</param>
	private void TurnPage(float delta) {
		// Delays picture refreshes until StartDrag finds the scroll has stopped.
		isDelayPic = true;
		dragVal += delta;
		currDragVal += delta;
		ValidDragVal(0);
		dragTime = 0.2f;
		isDrag = true;
		SoundManager.Instance.PlaySound("chg_page", false);
	}
	/// <summary>
	/// 回到当前位置
	/// </summary>
	void Go2Curr() {
		if (currDragVal == 0) {
			return;
		}
		// Zeroing before TurnPage replays the whole saved offset as an animated scroll from the
		// start.
		float delta = currDragVal;
		currDragVal = 0;
		TurnPage(delta);
	}

	/// <summary> 根据索引跳至指定位置 </summary>
	/// <param name="idx">根据索引跳至指定位置</param>
	void Go2TarByIdx(int idx) {
		// Works out the current 1-based row from the offset. With eachH 18.72 and currDragVal
		// 37.44, cIdx is 3, so going to idx 7 scrolls by 4 * 18.72 = 74.88. The local dragVal
		// hides the field of the same name.
		float cIdx = currDragVal / eachH + 1;
		float dragVal = eachH * (idx - cIdx);
		TurnPage(dragVal);
	}

	/// <summary> 根据ID跳至指定位置 </summary>
	/// <param name="id">ID</param>
	void Go2TarById(int id) {
		int idx = ParkMgr.i.GetFrdIdx(id);
		// Ids unknown to ParkMgr leave the position unchanged.
		if (idx < 0) {
			return;
		}
		Go2TarByIdx(idx);
	}

	#endregion

	#region 初始化、更新

	/// <summary> 把自己放到Transform的子集 </summary>
	private void AddInCam() {
		// Keeps the old scale so the saved offset can be rescaled to the new one.
		float theScale = scale;
		transform.parent = Global.i.actCamera;
		switch (loc) {
			case Locale.Park:
				bg.localPosition = new Vector3(28, -0.34F, -1);
				transform.localEulerAngles = 180 * Vector3.up;

				scale = Screen.width * 2f / (Screen.height * 3f);
				transform.localPosition = new Vector3(-41.6f * scale, -32.14f, 120.2f);
				break;
			case Locale.Sport:
				bg.localPosition = new Vector3(28, -0.1F, -1);
				transform.localEulerAngles = 180 * Vector3.up;

				float scale0 = Screen.width * 2f / (Screen.height * 3f);
				scale = scale0 * 4.38f;
				transform.localPosition = new Vector3(-181.85f * scale0, -140.64f, 30);
				break;
		}

		transform.localScale = scale * Vector3.one;

		maxValOffset = scale * 5;
		mouseScale = scale / 9.95f;

		// On the first layout the old scale is 0, so nothing is rescaled and no division by zero
		// happens.
		if (theScale != 0) {
			currDragVal *= scale / theScale;
		}
	}

	/// <summary> 更新最大拖动高度 </summary>
	void UpdMaxH() {
		// Rows beyond what one unit holds, times eachH, plus a small end margin, and never below
		// 0. With 20 friends, 6 cells and eachH 18.72, that is 14 * 18.72 = 262.08 plus
		// maxValOffset.
		int maxRow = 0;
		if (m_nCurType == FRIEND_LIST) {
			maxRow = ParkMgr.i.frdCnt - currUnit.cells.Length;
		} else if (m_nCurType == BLACK_LIST) {
			maxRow = ParkMgr.i.blacklistLength - m_blacklistUnit.cells.Length;
		}
		maxDragVal = maxRow * eachH + maxValOffset;
		if (maxDragVal < 0) {
			maxDragVal = 0;
		}
	}

	/// <summary> 更新各单元格 </summary>
	void UpdUnit() {
		// Closes the popup first, because the cells it pointed at may change.
		visitAct = false;
		if (m_nCurType == FRIEND_LIST) {
			currUnit.UpdCell();
		} else if (m_nCurType == BLACK_LIST) {
			m_blacklistUnit.UpdCell();
		}
		nbUnit.UpdCell();
	}

	/// <summary> 更新自己的头像 </summary>
	/// <param name="tt">自己的头像（为null时不更新）</param>
	void UpdMyPic(Texture2D tt) {
		if (tt == null) {
			Debug.LogWarning("[Friend.UpdMyPic] My portrait texture is null.");
			return;
		}
		FrdUnit frds = null;
		if (m_nCurType == FRIEND_LIST) {
			frds = currUnit;
		} else if (m_nCurType == BLACK_LIST) {
			frds = m_blacklistUnit;
		}
		// Tries the active unit first; the neighbour is only updated when the active unit returns
		// false.
		if (frds.UpdMyPic(tt)) {
			return;
		}
		nbUnit.UpdMyPic(tt);
	}

	#endregion

	#region 内存管理

	private void Gc() {
		// Destroys this component, then calls Tool.MemoryUpDeep.
		Tool.Destroy(this);
		Tool.MemoryUpDeep();
	}

	#endregion

	#region 事件升级 -> 好友界面位置不够用

	void OnAct() {
        // Only Sport has a UI to notify when the panel opens.
        switch (loc) {
            case Locale.Sport:
                SportOutUi.i.FrdAct();
                break;
        }
	}

	void OnUnact() {
		// Called from Act and Unact while loc still holds the locale being closed.
		switch (loc) {
			case Locale.Sport:
				SportOutUi.i.FrdUnact();
				break;
		}
	}

    #endregion

    #endregion
}
