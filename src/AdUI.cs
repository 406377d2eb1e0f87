/*
 * Shows an advertisement panel whose settings arrive as static fields through setURL before any
 * panel exists. OpenUI loads the panel only when setURL enabled an ad, the stored no-remind date
 * is not today, and no instance is registered. Start lays out the textures, keeps the panel
 * inactive and starts the image download. The download callback fills in the image and activates
 * the panel. Button releases open down_url, close the panel or toggle a no-remind mark that is
 * stored in the prefs as today's date.
 */
#pragma warning disable 109
public class AdUi : BaseUI
{
	public UnityEngine.GUITexture bgBtm;
	public UnityEngine.GUITexture bgMid2;
	public UnityEngine.GUITexture bgTopTask;
	public UnityEngine.GUITexture ad;
	public UnityEngine.GUITexture mark;
	public UnityEngine.GUITexture box;
	private UnityEngine.GUIText remindText;
	public UnityEngine.GUITexture btnClose;
	private UnityEngine.GUIText m_btnCloseText;
	public UnityEngine.Texture2D btnCloseTt;
	public UnityEngine.Texture2D btnCloseOnTt;
	public UnityEngine.GUITexture btnURL;
	private UnityEngine.GUIText m_btnURLText;
	private float initX;
	/// <summary>
	/// Picture metadata read in Start; their v and h values feed the layout arithmetic in Start and
	/// in the IsAct setter.
	/// </summary>
	private  ResInfo bgBtmInfo;
	private  ResInfo bgMidInfo;
	private  ResInfo bgTopInfo;
	private  ResInfo btnCloseInfo;
	private  ResInfo btnCloseInfo2;
	private  ResInfo adInfo;
	/// <summary>
	/// Filled only by setURL and static, so OpenUI can check them before any panel instance exists.
	/// </summary>
	private static  bool haveAd;
	private static  string img_url;
	private static  string down_url;
	private static  int img_v;
	private static  int plat;
	/// <summary>
	/// Starts false on every new panel; only the stored date carries the player's choice from one
	/// panel to the next.
	/// </summary>
	private  bool noRemind;
	private static AdUi _i;
	private  bool isAct;
	private  ResInfo picBtmInfo;
	public static AdUi i
	{
		get
		{
			return   _i;
		}
	}
	
	public static void  OpenUI()
	{
		UnityEngine.Debug.Log("[OpenUI.OpenUI]");
		UnityEngine.Debug.Log("[OpenUI.OpenUI] have ad : " + haveAd + ", no remind today : " + noRemindToday());
		if(false == haveAd || true == noRemindToday()){
			return;
		}
		// A registered instance means the panel is already loaded; GC clears it, so a later call
		// can load it again.
		if(i != null){
			return;
		}
		BaseUI.LoadLevel(AD_UI);
		
		return;
	}
	
	public bool  IsAct
	{
		get
		{
			return isAct;
		}
		// With no download link, activation hides the link button and its text. It passes 480 to
		// Tool.GuiEH for the close text and 480 minus half of btnCloseInfo.h for the close button,
		// keeping the same half-h offset between them that Start uses.
		set
		{
			isAct = value;
			Tool.ActComp(isAct, this);
			if(isAct && CommonUtils.IsEmpty(down_url)){
				Tool.ActComp(false, m_btnURLText, btnURL);
				Tool.GuiEH(m_btnCloseText, 480f);
				Tool.GuiEH(btnClose, 480f - btnCloseInfo.h / 2);
			}
		}
	}
	
	public static bool  IsOpen
	{
		get
		{
			return i != null && i.IsAct;
		}
	}
	
	public void  Awake()
	{
		 // Registers the singleton that OpenUI and IsOpen test.
		 _i = this;
		transform.parent = Global.i.transform;
		
		return;
	}
	
	public void  GC()
	{
		Tool.Destroy(this);
		 _i = null;
		
		return;
	}
	
	public void  Start()
	{
		 var bgBtmPath = "Scene/UiRes/Ad/bg_bottom" ;
		bgBtmInfo = ResInfoMgr.i.GetPic(bgBtmPath);
		 var bgTopPath = "Scene/UiRes/Ad/bg_top" ;
		bgTopInfo = ResInfoMgr.i.GetPic(bgTopPath);
		 var btnClosePath = "Lang/Close" ;
		btnCloseInfo = ResInfoMgr.i.GetPic(btnClosePath);
		 var btnClosePath2 = "Scene/ShopRes/Shop/Close" ;
		btnCloseInfo2 = ResInfoMgr.i.GetPic(btnClosePath2);
		initX = 200;
		Tool.InitGuiTt(bgBtm, initX, 0, bgBtmPath);
		// The middle strip starts 3 below the end of the bottom piece and is 6 taller than the
		// gap, so it overlaps both neighbours by 3. With both v values at 100, it spans 97 to 543
		// and the top piece starts at 540.
		Tool.InitGuiTt(bgMid2, initX, bgBtmInfo.v - 3, "Scene/UiRes/Ad/bg_mid");
		Tool.InitGuiTt(bgTopTask, initX, 640 - bgTopInfo.v, bgTopPath);
		Tool.GuiTtV(bgMid2, 640 - bgTopInfo.v - bgBtmInfo.v + 6);
		Tool.InitGuiTt(ad, initX + 25, 150, "Scene/UiRes/Ad/ad");
		Tool.InitGuiTt(box, initX + 205 - 10, btnCloseInfo.v / 2 + 50 + 45, "Scene/UiRes/Ad/box");
		Tool.InitGuiTt(mark, initX + 205 - 10, btnCloseInfo.v / 2 + 50 + 45, "Scene/UiRes/Ad/mark");
		remindText = GameUtils.GetGUITextBtnMat(transform, "remindText", UnityEngine.TextAnchor.MiddleLeft, initX + 205 + 50, 50 + btnCloseInfo.v / 2 + 50 + 18, LocalLang.UITxtConst.REMINDME);
		 // With initX at 200, the close button lands at x 535 and the link button at x 275, 130
		 // either side of 405.
		 var btnCloseDis = 130;
		Tool.InitGuiTt(btnClose, initX + 205 + btnCloseDis, 50, btnClosePath);
		// The link button is built from the close-button picture, which is why the mouse handlers
		// swap it with the close textures.
		Tool.InitGuiTt(btnURL, initX + 205 - btnCloseDis, 50, btnClosePath);
		m_btnCloseText = GameUtils.GetGUITextBtnMat(transform, "m_btnCloseText", UnityEngine.TextAnchor.MiddleCenter, initX + 205 + btnCloseDis + btnCloseInfo.h / 2, 50 + btnCloseInfo.v / 2, LocalLang.UITxtConst.BTNCLOSE);
		m_btnCloseText.alignment = UnityEngine.TextAlignment.Center;
		m_btnURLText = GameUtils.GetGUITextBtnMat(transform, "m_btnURLText", UnityEngine.TextAnchor.MiddleCenter, initX + 205 - btnCloseDis + btnCloseInfo.h / 2, 50 + btnCloseInfo.v / 2, LocalLang.UITxtConst.BTNDOWNGAME);
		m_btnURLText.alignment = UnityEngine.TextAlignment.Center;
		// ad and bgMid2 share one depth and the other elements share adDepth + 100, so the two
		// groups are ordered apart.
		Tool.DepthComp(Cons.adDepth, ad, bgMid2);
		Tool.DepthComp(Cons.adDepth + 100, bgBtm, bgTopTask, btnClose, m_btnCloseText, btnURL, m_btnURLText, box, mark, remindText);
		// The panel stays inactive until GetResCallback has an image; SetPhoto starts that
		// download.
		IsAct = false;
		SetPhoto();
		
		return;
	}
	
	private void  InitGUIText(UnityEngine.GUIText text, string txtName, UnityEngine.Material mat, UnityEngine.TextAnchor anchor)
	{
		text.name = txtName;
		text.anchor = anchor;
		text.font = Global.i.font;
		text.material = mat;
		
		return;
	}
	
	public override void  MouseDown(UnityEngine.GUIElement guiE, UnityEngine.Vector3 posi)
	{
		// Only shows the pressed texture; the action runs on MouseUp.
		if(guiE == btnClose || guiE == m_btnCloseText){
			btnClose.texture = btnCloseOnTt;
			return;
		}
		else if(guiE == btnURL || guiE == m_btnURLText){
			btnURL.texture = btnCloseOnTt;
			return;
		}
		
		return;
	}
	
	public override void  MouseUp(UnityEngine.GUIElement guiE, UnityEngine.Vector3 posi)
	{
		if(guiE == btnClose || guiE == m_btnCloseText){
			btnClose.texture = btnCloseTt;
			close();
			return;
		}
		else if(guiE == btnURL || guiE == m_btnURLText){
			btnURL.texture = btnCloseTt;
			if(!CommonUtils.IsEmpty(down_url)){
				UnityEngine.Application.OpenURL(down_url);
			}
			close();
			return;
		}
		else if(guiE == box || guiE == mark || guiE == remindText){
			// Checking the mark stores today's date and unchecking removes it; noRemindToday
			// compares that value with the current date, so the choice lapses the next day.
			noRemind = !noRemind;
			Tool.ActComp(noRemind, mark);
			if(noRemind == true){
				Tool.SetPrefs("adNoRemindData", getTadayDateTime());
			}
			else if(Tool.HasPrefs("adNoRemindData")){
				Tool.DelPrefs("adNoRemindData");
			}
		}
		
		return;
	}
	
	public static void  setURL(JSONObject json)
	{
		img_url = CommonUtils.URLDecode(json.GetRecd<string>("img_url"));
		// down_url is the Base64-decoded dapp value; an empty one makes IsAct hide the link
		// button.
		down_url = json.GetRecdBase64Decode("dapp");
		img_v = json.GetRecd<int>("img_v");
		// Any isalert value other than "1" enables the ad.
		haveAd = json.GetRecd<string>("isalert") != "1";
		plat = json.GetRecd<int>("ad_plat");
		UnityEngine.Debug.Log("game ad :  haveAd=" + haveAd + "  img_url" + img_url + "   down_url=" + down_url + "  img_v=" + img_v);
		
		return;
	}
	
	public void  close()
	{
		// Clearing the singleton through GC lets OpenUI load the panel again later.
		GC();
		IsAct = false;
		
		return;
	}
	
	public static string  getTadayDateTime()
	{
		// Local dates compared as yyyy-MM-dd strings, so a stored choice matches until local
		// midnight.
		return CommonUtils.GetFormatDate(System.DateTime.Now, "yyyy-MM-dd");
	}
	
	public void  SetPhoto()
	{
		GameUtils.GetWWW(new ImgData(){HeadUrl = img_url, ImgVer = img_v}, new LoadCallback(GetResCallback), null);
		
		return;
	}
	
	public void  GetResCallback(UnityEngine.WWW www, object param)
	{
		// A failed download leaves this panel inactive.
		if(null == www || false == CommonUtils.IsEmpty(www.error) || www.texture == null){
			UnityEngine.Debug.LogWarning("down ad picture failure!!!!");
			return;
		}
		// Only plat 0 or 1 shows the ad; any other value also leaves the panel inactive.
		if(0 != plat && 1 != plat){
			return;
		}
		ad.texture = www.texture;
		IsAct = true;
		Tool.ActComp(noRemind, mark);
		// Showing the ad clears any stored date, so the mark starts unchecked, matching noRemind's
		// false start.
		if(Tool.HasPrefs("adNoRemindData")){
			Tool.DelPrefs("adNoRemindData");
		}
		
		return;
	}
	
	public static bool  noRemindToday()
	{
		return getTadayDateTime() == Tool.GetStrPrefs("adNoRemindData");
	}
}
