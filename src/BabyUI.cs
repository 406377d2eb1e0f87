using UnityEngine;

/// <summary>
/// Breeding and puppy dialog. OpenUI(type, args...) picks the page:
/// 4 breeding (args: the couple's InterData): try "inter" 103, raise the rate "inter" 106 {tu,di,tdi}; with no couple
///   (a birth at home) it waits for the puppies of "inter" 104;
/// 5 a puppy born and not yet adopted (BabyData), at the login: adopt "baby" 4 {uuid};
/// 6 a puppy just born (BabyData), the answer of "inter" 104: adopt "baby" 4 {uuid};
/// 7 a puppy found by code (BabyData): adopt "baby" 4 {uuid};
/// 9 send a dog (GameData): its code from "d" 17 {di};
/// 11 too many dogs: send the selected one back "baby" 7 {di};
/// 12 get a dog by its code: "baby" 3 {dc};
/// 13 enter the beauty contest with the selected dog: "u" 21 {di};
/// 14 no dog: adopt from a dog card "baby" 1 {i}.
/// </summary>
public class BabyUI : BaseUI
{
	public const int TYPE_4_REQ = 4;
	public const int TYPE_5_HAVE_BABY = 5;
	public const int TYPE_6_BABY_DATA = 6;
	public const int TYPE_7_FOUND = 7;
	public const int TYPE_9_SEND = 9;
	public const int TYPE_11_SYS_BK = 11;
	public const int TYPE_12_GIVE = 12;
	public const int TYPE_13_BUTY = 13;
	public const int TYPE_14_NO_DOG = 14;

	private static BabyUI _i;
	public static BabyUI i { get { return _i; } }

	public static bool IsOpen { get { return _i != null && _i.IsAct; } }

	public Texture2D picBg;
	public Texture2D picBtn;
	public Texture2D picBtnDown;
	public Texture2D picClose;

	private GUITexture guiBg;
	private GUITexture guiOk;
	private GUITexture guiRate;
	private GUITexture guiClose;
	private GUIText txtTitle;
	private GUIText txtDes;
	private GUIText txtOk;
	private GUIText txtRate;
	private Rect codeRect;
	private string code = string.Empty;

	private int type;
	private BabyData baby;
	private InterData inter;
	private GameData dog;

	public static void OpenUI(params object[] paramVals)
	{
		if (_i != null) {
			_i.Show(paramVals);
			return;
		}
		LoadLevel(BABY_UI);
		BaseUI.pVals[BABY_UI] = paramVals;
	}

	public static void OpenUI(LoadUi.LoadUiType type, BabyData babyData, bool isNew)
	{
		OpenUI((int)type, babyData, isNew);
	}

	public static void Unact()
	{
		if (_i == null) return;
		_i.IsAct = false;
	}

	public static void FreshRate(int rate)
	{
		if (_i == null || _i.type != TYPE_4_REQ) return;
		_i.txtRate.text = LocalLang.BabyConst.TXT_RATE + rate + "%";
	}

	public static void FreshTxtSendCode(GameData gameData)
	{
		if (_i == null || _i.type != TYPE_9_SEND || _i.dog != gameData) return;
		_i.txtDes.text = LocalLang.BabyConst.SEND_DES + " " + gameData.sendCode;
	}

	bool isAct;
	public bool IsAct {
		get { return isAct; }
		set {
			isAct = value;
			Tool.ActComp(value, this);
			if (!value) {
				Native.i.UnactKb();
				RemoveData(BABY_UI);
				// The alerts held while the login's puppy page was up (Global.DailyShow) show now, as after the day's reward.
				MsgManager.Instance.alertFlag = true;
				MsgManager.AlertMsgData();
			}
		}
	}

	public void Awake()
	{
		_i = this;
		transform.parent = Global.i.transform;
	}

	public void Start()
	{
		guiBg = Tool.BldGuiTt(picBg, 240, 160, 480, 320, this);
		guiClose = Tool.BldGuiTt(picClose, 672, 432, 48, 48, this);
		guiClose.name = "babyClose";
		guiOk = Tool.BldGuiTt(picBtn, 290, 190, 160, 50, this);
		guiOk.name = "babyOk";
		guiRate = Tool.BldGuiTt(picBtn, 510, 190, 160, 50, this);
		guiRate.name = "babyRate";
		txtTitle = GameUtils.GetGUITextOrgMat(transform, "txtBabyTitle", TextAnchor.MiddleCenter, 480, 450);
		txtDes = GameUtils.GetGUITextOrgMat(transform, "txtBabyDes", TextAnchor.MiddleCenter, 480, 360);
		txtOk = GameUtils.GetGUITextOrgMat(transform, "txtBabyOk", TextAnchor.MiddleCenter, 370, 215, LocalLang.UITxtConst.BTNOK);
		txtRate = GameUtils.GetGUITextOrgMat(transform, "txtBabyRate", TextAnchor.MiddleCenter, 590, 215);
		codeRect = Tool.PxRect(330, 270, 300, 48);
		// Above the screens it opens from (the news at 11000, the gift pages at 15000), below the alerts (29000).
		Tool.DepthComp(16000f, guiBg, guiClose, guiOk, guiRate, txtTitle, txtDes, txtOk, txtRate);
		object[] vals = BaseUI.pVals.ContainsKey(BABY_UI) ? BaseUI.pVals[BABY_UI] : null;
		Show(vals);
	}

	public void OnGUI()
	{
		if (isAct && type == TYPE_12_GIVE) {
			Native.i.GuiTxSetting();
			code = Native.i.NameField("Baby.code", codeRect, code, false, 16);
		}
	}

	private void Show(object[] vals)
	{
		IsAct = true;
		type = vals != null && vals.Length > 0 ? (int)vals[0] : TYPE_4_REQ;
		object arg = vals != null && vals.Length > 1 ? vals[1] : null;
		baby = arg as BabyData;
		inter = arg as InterData;
		dog = arg as GameData;
		code = string.Empty;
		Tool.ActComp(false, guiRate, txtRate);
		Tool.ActComp(true, guiOk, txtOk);
		txtTitle.text = string.Empty;
		string des = string.Empty;
		switch (type) {
			case TYPE_4_REQ:
				txtTitle.text = LocalLang.BabyConst.REQ_TITLE;
				if (inter == null) {
					des = LocalLang.BabyConst.REQ_DES;
					Tool.ActComp(false, guiOk, txtOk);
					break;
				}
				des = LocalLang.BabyConst.XXOO_DES;
				txtRate.text = LocalLang.BabyConst.TXT_RATE + inter.rate + "%";
				Tool.ActComp(true, guiRate, txtRate);
				break;
			case TYPE_5_HAVE_BABY:
			case TYPE_6_BABY_DATA:
			case TYPE_7_FOUND:
				des = LocalLang.BabyConst.BABY_DES + " " + baby.matherName;
				break;
			case TYPE_9_SEND:
				des = LocalLang.BabyConst.SEND_DES + " " + dog.sendCode;
				if (CommonUtils.IsEmpty(dog.sendCode)) {
					GameUtils.SendMsg("d", "17", "di", dog.dogId);
				}
				Tool.ActComp(false, guiOk, txtOk);
				break;
			case TYPE_11_SYS_BK:
				des = LocalLang.BabyConst.BABY_SYS_BK_DES;
				break;
			case TYPE_12_GIVE:
				des = LocalLang.BabyConst.INPUT_CODE_DES;
				break;
			case TYPE_13_BUTY:
				des = LocalLang.BabyConst.BABY_BEAUTY_DES;
				break;
			case TYPE_14_NO_DOG:
				des = LocalLang.BabyConst.BABY_CARE_DES;
				Tool.ActComp(DataFactory.MyUserData.cardList.Count > 0, guiOk, txtOk);
				break;
		}
		txtDes.text = des;
	}

	public override void MouseDown(GUIElement guiE, Vector3 posi)
	{
		if (guiE == guiOk || guiE == txtOk) {
			guiOk.texture = picBtnDown;
			SoundManager.ClickBtn();
		} else if (guiE == guiRate || guiE == txtRate) {
			guiRate.texture = picBtnDown;
			SoundManager.ClickBtn();
		}
	}

	public override void MouseUp(GUIElement guiE, Vector3 posi)
	{
		if (guiE == guiClose) {
			IsAct = false;
		} else if (guiE == guiRate || guiE == txtRate) {
			guiRate.texture = picBtn;
			InterMng.Instance.SendMsg("106", "tu", inter.targetUserId, "di", inter.dogId, "tdi", inter.tDogId);
		} else if (guiE == guiOk || guiE == txtOk) {
			guiOk.texture = picBtn;
			Ok();
		}
	}

	private void Ok()
	{
		switch (type) {
			case TYPE_4_REQ:
				InterMng.Instance.SendMsg("103", "tu", inter.targetUserId, "di", inter.dogId, "tdi", inter.tDogId);
				break;
			case TYPE_5_HAVE_BABY:
			case TYPE_6_BABY_DATA:
			case TYPE_7_FOUND:
				GameUtils.SendMsg("baby", "4", "uuid", baby.uuid);
				IsAct = false;
				break;
			case TYPE_11_SYS_BK:
				GameUtils.SendMsg("baby", "7", "di", DataFactory.GetData<GameData>(DogMgr.mySltName).dogId);
				break;
			case TYPE_12_GIVE:
				if (CommonUtils.IsEmpty(code)) return;
				GameUtils.SendMsg("baby", "3", "dc", code);
				Native.i.UnactKb();
				IsAct = false;
				break;
			case TYPE_13_BUTY:
				GameUtils.SendMsg("u", "21", "di", DataFactory.GetData<GameData>(DogMgr.mySltName).dogId);
				break;
			case TYPE_14_NO_DOG:
				DogCardData card = DataFactory.MyUserData.cardList[0];
				GameUtils.SendMsg("baby", "1", "i", card.itemId);
				IsAct = false;
				break;
			default:
				IsAct = false;
				break;
		}
	}
}
