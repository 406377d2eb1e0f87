/*
 * Start builds a start button, a bone field that OnGUI draws, and a tap area that stays hidden
 * until a round starts. MouseUp checks the stake and starts a round, then counts taps on the tap
 * area. Update ends the round after PLAY_TIME seconds, and End sends the stake and taps.
 * DealGameMsg shows the result and brings the start button back. isStart, click, startTime and
 * boneStr are shared across these steps, and GC clears the game type and the static instance.
 */
using UnityEngine;

/// <summary>
/// Mini-game "big eater", scene "BigStomach" (Locale.Game): the player stakes bones, then taps
/// as fast as possible for a while to make the dog eat; the stake and the taps are sent with "lg"
/// 1 {game_type 4, bone, click}, and the reply tells the bones won.
/// </summary>
public class BigStomachDog : MouseUi
{
	public const string GAME_TYPE = "4";
	/// <summary>
	/// Round length in seconds, measured against startTime with Time.time.
	/// </summary>
	const float PLAY_TIME = 10f;

	public static BigStomachDog i;

	public Transform m_camera;

	private GUITexture guiStart;
	private GUITexture guiEat;
	private GUIText txtStart;
	private GUIText txtInfo;
	private Rect boneRect;
	private string boneStr = string.Empty;
	private bool isStart;
	private int click;
	private float startTime;

	void Awake()
	{
		i = this;
		transform.parent = Global.i.transform;
	}

	void Start()
	{
		Global.i.m_gameType = GameType.ENUM_BigStomach;
		Global.i.actCamera = m_camera;
		UserUi.i.OnLittleGame();
		guiStart = Tool.BldGuiTt(Tool.Bld1PxTt(255, 200, 97), 400, 120, 160, 50, this);
		guiStart.name = "stomachStart";
		txtStart = GameUtils.GetGUITextOrgMat(transform, "txtStomachStart", TextAnchor.MiddleCenter, 480, 145, LocalLang.Game_1_Const.START_BUTTON);
		guiEat = Tool.BldGuiTt(Tool.Bld1PxTt(252, 230, 128), 330, 200, 300, 200, this);
		guiEat.name = "stomachEat";
		txtInfo = GameUtils.GetGUITextOrgMat(transform, "txtStomachInfo", TextAnchor.MiddleCenter, 480, 450, LocalLang.Game_1_Const.GAME_2_INSTRUCTION);
		boneRect = Tool.PxRect(380, 250, 200, 48);
		Tool.DepthComp(2000f, guiStart, txtStart, guiEat, txtInfo);
		Tool.ActComp(false, guiEat);
	}

	void OnGUI()
	{
		// The bone field is drawn only before a round and while the start button is active, so the
		// stake cannot change during a round.
		if (isStart || !Tool.CompAct(guiStart)) return;
		Native.i.GuiTxSetting();
		boneStr = Native.i.NumField("Stomach.bone", boneRect, boneStr, false, 4);
	}

	public bool IsGameStart()
	{
		return isStart;
	}

	void Update()
	{
		// For example, a round started at Time.time 3.0 ends on the first frame after 13.0.
		if (isStart && Time.time - startTime > PLAY_TIME) End();
	}

	void End()
	{
		isStart = false;
		Tool.ActComp(false, guiEat);
		txtInfo.text = LocalLang.Game_1_Const.GAME_RESULT + click;
		// boneStr is parsed again here; it was checked to be positive at the start, and its field
		// was hidden during the round.
		GameUtils.SendMsg("lg", "1", "game_type", GAME_TYPE, "bone", CommonUtils.ParseInt(boneStr), "click", click);
	}

	public override void MouseUp(GUIElement guiE, Vector3 posi)
	{
		if (guiE == guiStart || guiE == txtStart) {
			if (isStart) return;
			int bone = CommonUtils.ParseInt(boneStr);
			if (bone <= 0) {
				NoticeUi.iNote(LocalLang.Game_1_Const.TISHI_2_NO_INPUT_BONE);
				return;
			}
			// A stake above the player's bones raises an alert instead of starting.
			if (bone > DataFactory.MyUserData.rmbMoney) {
				MsgConfirmUI.i.Alert("10042");
				return;
			}
			Native.i.UnactKb();
			isStart = true;
			click = 0;
			startTime = Time.time;
			txtInfo.text = LocalLang.Game_1_Const.TISHI_2_CLICK;
			Tool.ActComp(false, guiStart, txtStart);
			Tool.ActComp(true, guiEat);
		} else if (guiE == guiEat && isStart) {
			click++;
		}
	}

	/// <summary> The reply: the player's bones after the stake was won or lost. </summary>
	public void DealGameMsg(JSONObject json)
	{
		if (json.RecdHasKey("rmb")) DataFactory.MyUserData.rmbMoney = json.GetRecd<int>("rmb");
		txtInfo.text = json.GetRecd<string>("win") == "1" ? LocalLang.Game_1_Const.GAME_WIN : LocalLang.Game_1_Const.GAME_OVER;
		// The start button returns only when the reply arrives, so a new round cannot begin before
		// this result is shown.
		Tool.ActComp(true, guiStart, txtStart);
	}

	public void GC()
	{
		isStart = false;
		Global.i.m_gameType = GameType.ENUM_NONE;
		Tool.Destroy(gameObject);
		i = null;
	}
}
