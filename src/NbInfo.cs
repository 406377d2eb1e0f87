/*
 * Shows an info panel for one user, either parented to a room transform through Toggle and ActRoom
 * or placed beside a ParkDog through ActDog. Both paths call ReAct, which clears the previous
 * target through Unact, then set nb or dog and call ActInfo. ActInfo fills the panel from the
 * user's state. MouseDown swaps a button to its pressed texture, and MouseUp runs the button's
 * action. The static i holds the instance set in Awake, and the static wrappers do nothing while
 * it is null.
 */
using UnityEngine;

public class NbInfo : MouseGo{

	public static NbInfo i;

	/// <summary>
	/// Shared by all instances and computed once from bgT's shared material, so the background sits
	/// one queue below the widgets. With a material queue of 3000, baseQ becomes 3002, bgT gets
	/// 3001, the icons get 3002 and two button labels get 3003. Without the guard, a second Start
	/// would read the already lowered queue of 3001 and move every value up.
	/// </summary>
	private static int baseQ = -1;

	// UI
	public Transform beFrd;
	public TextMesh textAddFriend;
	public Transform vote;
	public TextMesh textVote;
	public Transform visit;
	public TextMesh textVisit;
	public Transform  sex , vipBg;
	public Transform uPic , dPic;

	public Transform bgT , bgB;

	// INFO
	public TextMesh nick;
	public TextMesh lv;
	public TextMesh  popu;
	public TextMesh  inter;
	public TextMesh des;
	public TextMesh txtFamily;

	public Texture2D beFrdTt;
	public Texture2D beFrdOnTt;
	public Texture2D voteTt;
	public Texture2D voteOnTt;
	public Texture2D visitTt;
	public Texture2D visitOnTt;
	public Texture2D liveTt;
	public Texture2D liveOnTt;
	public Texture2D iBgTt;
	public Texture2D xBgTt;
	public Texture2D oBgTt;
	public Texture2D homeTt;
	public Texture2D homeOnTt;

	public static void iUpdFrd() {
		if (i == null) return;
		// With no dog attached, friend state is refreshed only while Park.loc is Locale.Park.
		if ((i.dog == null) && (Park.loc != Locale.Park)) return;
		i.UpdFrd();
	}

	public static void iUpdInfo() {
		if (i == null) return;
		i.ActInfo();
	}
	
	public static void iUnact() {
		if (i == null) return;
		i.Unact();
	}

	public Vector3 initPosi , initScale;
	public User nb;
	public ParkDog dog;
	/// <summary>
	/// dog takes precedence, so nb is only read when no dog is attached.
	/// </summary>
	private User user {
		get { return dog != null ? dog.u : nb; }
	}
	public void Awake() { i = this; }
	public void Start() {
		
		if (baseQ < 0) baseQ = bgT.renderer.sharedMaterial.renderQueue + 2;
		bgT.renderer.sharedMaterial.renderQueue = baseQ - 1;

		textVote.renderer.material = Global.i.btnMat;
		textVote.text = LocalLang.UITxtConst.BTNTOUPIAO;
		textVisit.renderer.material = Global.i.btnMat;
		textVisit.text = LocalLang.UITxtConst.BTNVISIT;
		textAddFriend.renderer.material = Global.i.btnMat;
		textAddFriend.text = LocalLang.UITxtConst.BTNADDFRIEND;
		
		uPic.renderer.sharedMaterial.renderQueue = baseQ;
		dPic.renderer.sharedMaterial.renderQueue = baseQ;
		sex.renderer.sharedMaterial.renderQueue = baseQ;
		vipBg.renderer.sharedMaterial.renderQueue = baseQ;
			


		beFrd.renderer.sharedMaterial.renderQueue = baseQ;
		vote.renderer.sharedMaterial.renderQueue = baseQ;
		visit.renderer.sharedMaterial.renderQueue = baseQ;
		des.renderer.material.renderQueue = baseQ;
		nick.renderer.material.renderQueue = baseQ;
		lv.renderer.material.renderQueue = baseQ;
		popu.renderer.material.renderQueue = baseQ;
		inter.renderer.material.renderQueue = baseQ;
		textVote.renderer.sharedMaterial.renderQueue = baseQ;
		textAddFriend.renderer.material.renderQueue = baseQ+1;
		textVisit.renderer.material.renderQueue = baseQ+1;
		txtFamily.renderer.sharedMaterial.renderQueue = baseQ;

		nick.font = Global.i.font;
		lv.font = Global.i.font;
		popu.font = Global.i.font;
		inter.font = Global.i.font;
		des.font = Global.i.font;
		textVote.font = Global.i.btnFont;
		textVisit.font = Global.i.btnFont;
		textAddFriend.font = Global.i.btnFont;

		initPosi = transform.position;
		initScale = transform.localScale;
		// Start ends with the panel's components turned off while its GameObject stays active.
		_Unact();

	}

	private void _Unact() {
		Tool.ActComp(false, this);
		Tool.SetActiveSelf(gameObject, true);
	}

	public void Unact() {
		// Returns early when neither nb nor dog's user is set, so nothing is hidden in that case.
		if (user == null) return;
		nb = null;
		if (dog != null) {
			// Undoes the isHeadAct = false that ActDog set, then resumes the dog.
			dog.Go();
			dog.isHeadAct = true;
			dog = null;
		}
		_Unact();
	}



	public override void MouseDown(Transform tf , Vector3 posi) {
		if (tf == beFrd || tf == textAddFriend.transform) {
			beFrd.renderer.sharedMaterial.mainTexture = beFrdOnTt;
			SoundManager.ClickBtn();
		} else if (tf == vote || tf == textVote.transform) {
			vote.renderer.sharedMaterial.mainTexture = voteOnTt;
			SoundManager.ClickBtn();
		} else if (tf == visit || tf == textVisit.transform) {
			SoundManager.ClickBtn();
			// The current texture tells which mode HasInfoAct or NoInfoAct left the button in; any
			// other texture falls through to the pressed live texture.
			if (visit.renderer.sharedMaterial.mainTexture == homeTt) {
				visit.renderer.sharedMaterial.mainTexture = homeOnTt;
			} else if (visit.renderer.sharedMaterial.mainTexture == visitTt) {
				visit.renderer.sharedMaterial.mainTexture = visitOnTt;
			} else {
				visit.renderer.sharedMaterial.mainTexture = liveOnTt;
			}
		} else if (tf == vipBg){//vip等级

			MoneyAction.ShowVIPDes(user.vipLv);
		}
	}

	public override void MouseUp(Transform tf , Vector3 posi) {
		if (tf == beFrd || tf == textAddFriend.transform) {
			beFrd.renderer.sharedMaterial.mainTexture = beFrdTt;
			ParkMgr.i.BeFrd(user.sId);
		} else if (tf == vote || tf == textVote.transform) {
			vote.renderer.sharedMaterial.mainTexture = voteTt;
			// When GameUtils.IsByRcd is true, an alert is shown and no vote is sent.
			if (GameUtils.IsByRcd){
				MsgConfirmUI.i.Alert("10235");
			}
			else{
				ParkMgr.i.VoteButy(user, transform.parent);
			}
		} else if (tf == visit || tf == textVisit.transform) {
			// The action is picked from the label text. The else branch covers the BTNRUZHU label
			// set for Salable users and asks for confirmation before ParkMgr.i.ReqLive runs with
			// the user's price, sNum and a currency string chosen by isCash.
			if (textVisit.text == LocalLang.UITxtConst.BTNGOHOME) {
				visit.renderer.sharedMaterial.mainTexture = homeTt;
				House.optType = 2;
				DogMgr.outOptType = 2;
				House.i.Enter();
			} else if (textVisit.text == LocalLang.UITxtConst.BTNVISIT) {
				visit.renderer.sharedMaterial.mainTexture = visitTt;
				ParkMgr.i.VisitUser(user.sId);
			} else {
				User u = user;
				string type = u.isCash == true ? LocalLang.CommConst.STR_BONE : LocalLang.CommConst.STR_MONEY;
				visit.renderer.sharedMaterial.mainTexture = liveTt;
				MsgConfirmUI.i.Alert(true, new OkFunction(ParkMgr.i.ReqLive), u, null, null, "10168" , u.price , type , u.sNum);
			}
        } else if (tf == bgT) {
			Unact();
		}
	}

	/// <summary>
	/// A room matches nb by bNum when bNum is positive, otherwise by sNum. For example, if nb.bNum
	/// is 12, room "12" is the same room and closes the panel only when isUnact is true, while room
	/// "7" switches the panel there.
	/// </summary>
	public void Toggle(Transform room , bool isUnact) {
		if (nb == null) {
			ActRoom(room);
		} else if (nb.bNum > 0 && nb.bNum.ToString() != room.name) {
			ActRoom(room);
		} else if (nb.bNum <= 0 && nb.sNum != room.name) {
			ActRoom(room);
		} else if (isUnact) {
			Unact();
		}
	}

	private void ActRoom(Transform room) {
		// A room named "0" is ignored.
		if (room.name == "0") return;
		// Restores the transform saved in Start so that an earlier ActDog scale of 3 does not
		// carry over into a room.
		transform.localScale = initScale;
		transform.position = initPosi;
		transform.parent = room;
        switch(Global.i.loc){
            case Locale.Buty:
		        Tool.CompLocalX(this, 25);
                break;
            case Locale.Park:
            case Locale.AuctionStreet:
                Tool.CompLocalX(this, -20);
                break;
        }

		// ReAct has to run before nb is assigned, because Unact clears nb.
		ReAct();
		switch (Global.i.loc) {
		case Locale.Park:
		case Locale.AuctionStreet:
			nb = ParkMgr.i.GetNbByNum(room.name);
			break;
		case Locale.Buty:
			nb = ParkMgr.i.GetPyByNum(room.name);
			break;
		}

		ActInfo();

    }

	public void ActDog(ParkDog _dog) {


		// The panel is scaled to 3 and offset by (15, 20, 0) from the dog's position.
		transform.localScale = 3 * Vector3.one;
		Vector3 posi = _dog.posi;
		posi += new Vector3(15, 20, 0);
		transform.position = posi;
		_dog.isHeadAct = false;
		// Called before dog is set, because Unact releases whichever dog was attached before and
		// clears the field.
		ReAct();
		dog = _dog;
		ActInfo();
	}

	private void ReAct() {
		Unact();
		Tool.ActComp(true, bgT, bgB);
	}

	private void ActInfo() {
		User u = user;
		if (u == null) return;
		// Only Live users get full details; every other state takes the reduced layout.
		if (u.state == UserState.Live) {
			HasInfoAct();
		} else {
			NoInfoAct();
		}
		
	}

	private void NoInfoAct() {
		// Only Close and Salable change the visit button; any other state just sets the
		// description and background.
		switch (user.state) {
		case UserState.Close:
			des.text = LocalLang.NbInfo.close;
			Tool.ActComp(false, visit, textVisit);
			break;
		case UserState.Salable:
			des.text = LocalLang.NbInfo.salable;
			visit.renderer.sharedMaterial.mainTexture = liveTt;
			textVisit.text = LocalLang.UITxtConst.BTNRUZHU;
			Tool.ActComp(true, visit, textVisit);
			break;
		}

		bgT.renderer.sharedMaterial.mainTexture = xBgTt;

		Tool.ActComp(true, des);
	}

	private void HasInfoAct() {

		User u = user;

		if (u.uIsBoy) {
			uPic.renderer.sharedMaterial.mainTexture = ResRef.i.boyIcon;
			sex.renderer.sharedMaterial.mainTexture = ResRef.i.boySex;
		} else {
			uPic.renderer.sharedMaterial.mainTexture = ResRef.i.girlIcon;
			sex.renderer.sharedMaterial.mainTexture = ResRef.i.girlSex;
		}

		// Overrides the gender icon for the NPC.
		if (u.nId == Constants.NPC_NID) {
			uPic.renderer.sharedMaterial.mainTexture = ResRef.i.npcIcon;
		}
		
		// The player's own entries get the go home action in place of visit, and MouseUp reads
		// that label.
		if (u == ParkMgr.i.me || u == ParkMgr.i.bMe) {
			bgT.renderer.sharedMaterial.mainTexture = iBgTt;
			visit.renderer.sharedMaterial.mainTexture = homeTt;
			textVisit.text = LocalLang.UITxtConst.BTNGOHOME;
		} else {
			bgT.renderer.sharedMaterial.mainTexture = oBgTt;
			visit.renderer.sharedMaterial.mainTexture = visitTt;
			textVisit.text = LocalLang.UITxtConst.BTNVISIT;
		}
		
		dPic.renderer.sharedMaterial.mainTexture = ResRef.i.dogPics(u.dType);

		vipBg.renderer.sharedMaterial.mainTexture = ResRef.i.vipLvs(u.vipLv);//设置vip等级图片

		nick.text = u.uNick;
		lv.text = u.lv.ToString();
		popu.text = u.popu.ToString();
		inter.text = u.inter.ToString();
		txtFamily.text = u.familyName;

		Tool.ActComp(true, uPic, dPic, sex, lv, popu, inter, nick, visit, textVisit , txtFamily);

		// The avatar loads asynchronously and replaces uPic's texture later through GetImgBack.
		GameUtils.GetImg(u.sId , GetImgBack, null);

		// In the Buty locale, the friend button is used when a dog is attached; otherwise the vote
		// button is shown.
		switch (Park.loc) {

		case Locale.Park:
			UpdFrd();
			break;
		case Locale.Buty:
			if (dog != null) {
				UpdFrd();
				break;
			}
			Tool.ActComp(true, vote , textVote);
			
			break;
		}

		if (u.vipLv > 0) {
			Tool.ActComp(true, vipBg);
		}
	}

	private void GetImgBack(string id, Texture tt, object param) {
		if (tt == null) {
			Debug.LogWarning("[NbInfo.GetImgBack] Callback texture is null. id: " + id);
			return;
		}
		User u = user;
		// The sId check drops a late image for a user the panel no longer shows.
		if (uPic == null || null == u || u.sId != id) return;

		uPic.renderer.sharedMaterial.mainTexture = tt;
	}

	private void UpdFrd() {
		User u = user;
		if (u == null) return;
		if (u.state != UserState.Live) return;
		if (u == ParkMgr.i.me) return;
		bool hasAdd = ParkMgr.i.HasFrdByYxId(u.sId);

		// The add-friend button shows only while the user is not already a friend.
		Tool.ActComp(!hasAdd, beFrd, textAddFriend);
	}
}
