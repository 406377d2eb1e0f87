/*
 * Runs a timed tap game. Tapping the start button resets the round and score and shows the frisbee
 * at a random point. Update hides it after SHOW_TIME. Once it has been hidden for WAIT_TIME,
 * Update calls NextRound, so each of ROUND_CNT rounds shows it once. A tap on the visible frisbee
 * scores, hides it and restarts the gap timer. End shows and sends the score; DealGameMsg handles
 * the reply and shows the start button again.
 */
using UnityEngine;

/// <summary>
/// Mini-game "catch the frisbee", scene "Fresbee" with its own camera (Locale.Game): frisbees show
/// one after another for a short while; each one tapped in time is caught. At the end the catches
/// are sent with "lg" 1 {game_type 3, score}; the reply gives the bones won.
/// </summary>
public class FresbeeMgr : MouseUi
{
	public const string GAME_TYPE = "3";
	const int ROUND_CNT = 10;
	const float SHOW_TIME = 1.2f;
	const float WAIT_TIME = 0.6f;

	public static FresbeeMgr i;

	public Transform m_camera;
	public Texture2D picFrisbee;

	private GUITexture guiStart;
	private GUITexture guiFrisbee;
	private GUIText txtStart;
	private GUIText txtInfo;
	private bool isStart;
	private int round;
	private int score;
	private float roundTime;

	void Awake()
	{
		i = this;
		transform.parent = Global.i.transform;
	}

	void Start()
	{
		Global.i.m_gameType = GameType.ENUM_CatchFresbee;
		Global.i.actCamera = m_camera;
		UserUi.i.OnLittleGame();
		guiStart = Tool.BldGuiTt(Tool.Bld1PxTt(255, 200, 97), 400, 120, 160, 50, this);
		guiStart.name = "fresbeeStart";
		txtStart = GameUtils.GetGUITextOrgMat(transform, "txtFresbeeStart", TextAnchor.MiddleCenter, 480, 145, LocalLang.Game_1_Const.START_BUTTON);
		txtInfo = GameUtils.GetGUITextOrgMat(transform, "txtFresbeeInfo", TextAnchor.MiddleCenter, 480, 400, LocalLang.Game_1_Const.GAME_1_INSTRUCTION);
		guiFrisbee = Tool.BldGuiTt(picFrisbee, 0, 0, 80, 80, this);
		guiFrisbee.name = "frisbee";
		Tool.DepthComp(2000f, guiStart, txtStart, txtInfo, guiFrisbee);
		Tool.ActComp(false, guiFrisbee);
	}

	public bool IsGameStart()
	{
		return isStart;
	}

	void Update()
	{
		if (!isStart) return;
		// Seconds since the frisbee last appeared or was hidden; one timer serves both phases
		// because every change of visibility resets roundTime.
		float t = Time.time - roundTime;
		if (Tool.CompAct(guiFrisbee) && t > SHOW_TIME) {
			Tool.ActComp(false, guiFrisbee);
			roundTime = Time.time;
		} else if (!Tool.CompAct(guiFrisbee) && t > WAIT_TIME) {
			NextRound();
		}
	}

	void NextRound()
	{
		// round is checked before it is incremented, so with ROUND_CNT 10 the frisbee shows ten
		// times and End runs on the eleventh call, after the last gap.
		if (round == ROUND_CNT) {
			End();
			return;
		}
		round++;
		roundTime = Time.time;
		Tool.GuiEHV(guiFrisbee, Tool.Rdm(100f, 780f), Tool.Rdm(120f, 480f));
		Tool.ActComp(true, guiFrisbee);
	}

	void End()
	{
		isStart = false;
		txtInfo.text = LocalLang.Game_1_Const.GAME_RESULT + score;
		GameUtils.SendMsg("lg", "1", "game_type", GAME_TYPE, "score", score);
	}

	public override void MouseUp(GUIElement guiE, Vector3 posi)
	{
		if (guiE == guiStart || guiE == txtStart) {
			// A second start tap during a game would otherwise reset round and score mid-game.
			if (isStart) return;
			isStart = true;
			round = 0;
			score = 0;
			Tool.ActComp(false, guiStart, txtStart);
			NextRound();
		} else if (guiE == guiFrisbee && isStart) {
			score++;
			Tool.ActComp(false, guiFrisbee);
			// The WAIT_TIME gap counts from the catch, so the next frisbee comes 0.6 s after the
			// tap.
			roundTime = Time.time;
			SoundManager.ClickBtn();
		}
	}

	/// <summary> The reply to the score: the bones won, or none. </summary>
	public void DealGameMsg(JSONObject json)
	{
		// The money value is replaced by "rmb" only when "rm" is "0" and "rmb" is present;
		// otherwise no bones are shown.
		if (json.GetRecd<string>("rm") == "0" && json.RecdHasKey("rmb")) {
			DataFactory.MyUserData.rmbMoney = json.GetRecd<int>("rmb");
			txtInfo.text = LocalLang.Game_1_Const.GET_BONE_FROM_GAME + json.GetRecd<string>("b");
		} else {
			txtInfo.text = LocalLang.Game_1_Const.CAN_NOT_GET_BONE;
		}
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
