/*
 * Draws the care robot window from GUITextures and GUITexts and sends the player's clicks as
 * "care" requests; DealGameRS and DealFailRS take the replies and redraw. Awake publishes the
 * instance in i, and Start builds the elements, fills in the values and shows the window only in
 * the player's own room. Refresh does nothing until Start has built the texts.
 */
using UnityEngine;

/// <summary>
/// The care robot's screen, scene "RobotUI" (loaded additively by House and UserUi): its energy,
/// the care time left, the auto-feed switch ("care" 1 {acdf}) under which the robot's energy keeps
/// the player's dogs fed, watered, washed and happy (BaseDogScript.IsAutoCare), and the energy
/// supply paid in bones ("care" 2 {n}).
/// </summary>
public class CareRobotMgr : MouseUi
{
	/// <summary> Bones one supply spends. </summary>
	public const int SUPPLY_BONE = 10;

	public static CareRobotMgr i;

	public Texture2D picBg;
	public Texture2D picOn;
	public Texture2D picOff;
	public Texture2D picBtn;
	public Texture2D picClose;

	private GUITexture guiBg;
	private GUITexture guiSwitch;
	private GUITexture guiSupply;
	private GUITexture guiClose;
	private GUIText txtTitle;
	private GUIText txtEnergy;
	private GUIText txtTime;
	private GUIText txtSwitch;
	private GUIText txtSupply;

	void Awake()
	{
		i = this;
		transform.parent = Global.i.transform;
	}

	void Start()
	{
		guiBg = Tool.BldGuiTt(picBg, 300, 160, 360, 280, this);
		guiClose = Tool.BldGuiTt(picClose, 612, 392, 48, 48, this);
		guiClose.name = "robotClose";
		guiSwitch = Tool.BldGuiTt(picOff, 320, 180, 150, 50, this);
		guiSwitch.name = "robotSwitch";
		guiSupply = Tool.BldGuiTt(picBtn, 490, 180, 150, 50, this);
		guiSupply.name = "robotSupply";
		txtTitle = GameUtils.GetGUITextOrgMat(transform, "txtRobotTitle", TextAnchor.MiddleCenter, 480, 410, LocalLang.ROBOT_TITLE);
		txtEnergy = GameUtils.GetGUITextOrgMat(transform, "txtRobotEnergy", TextAnchor.MiddleLeft, 330, 350);
		txtTime = GameUtils.GetGUITextOrgMat(transform, "txtRobotTime", TextAnchor.MiddleLeft, 330, 300);
		txtSwitch = GameUtils.GetGUITextOrgMat(transform, "txtRobotSwitch", TextAnchor.MiddleCenter, 395, 205, LocalLang.ROBOT_AUTO_Feed);
		txtSupply = GameUtils.GetGUITextOrgMat(transform, "txtRobotSupply", TextAnchor.MiddleCenter, 565, 205, LocalLang.ROBOT_SUPPLY);
		Tool.DepthComp(2500f, guiBg, guiClose, guiSwitch, guiSupply, txtTitle, txtEnergy, txtTime, txtSwitch, txtSupply);
		Refresh();
		SetAct(Global.i.IsMyRoom);
	}

	public void Refresh()
	{
		// Replies can arrive before Start; this check skips the redraw until the texts exist.
		if (txtEnergy == null) return;
		UserData ud = DataFactory.MyUserData;
		txtEnergy.text = LocalLang.ROBOT_ENERGY_VALUE + " " + ud.CareMachineEnergy + "/" + ud.prop.m_nTotalMachineEnergy;
		txtTime.text = ud.prop.m_fLeftTime.ToString();
		guiSwitch.texture = ud.prop.m_bAutoCare ? picOn : picOff;
	}

	public void SetAct(bool isAct)
	{
		Tool.ActComp(isAct, this);
	}

	public override void MouseUp(GUIElement guiE, Vector3 posi)
	{
		if (guiE == guiClose) {
			// Close only hides the window; the scene stays loaded.
			SetAct(false);
		} else if (guiE == guiSwitch || guiE == txtSwitch) {
			SoundManager.ClickBtn();
			// Sends the opposite of the current setting; for example, while on, it sends acdf 0.
			// The picture changes only when the reply is handled.
			GameUtils.SendMsg("care", "1", "acdf", DataFactory.MyUserData.prop.m_bAutoCare ? 0 : 1);
		} else if (guiE == guiSupply || guiE == txtSupply) {
			SoundManager.ClickBtn();
			// Checked against allRMB before sending; the reply then sets the money.
			if (DataFactory.MyUserData.allRMB < SUPPLY_BONE) {
				NoticeUi.iNote(LocalLang.ROBOT_BONE_LACK);
				return;
			}
			GameUtils.SendMsg("care", "2", "n", SUPPLY_BONE);
		}
	}

	public void DealGameRS(JSONObject json)
	{
		UserData ud = DataFactory.MyUserData;
		switch (json.GetSend<string>("cmd")) {
			case "1":
				// The new setting is read from the sent data, so the state applied is the one that
				// was requested.
				bool isOn = json.GetSend<int>("acdf") == 1;
				ud.m_bAutoCare = isOn;
				// Turning the switch off falls back to "at_4" while m_nCareDogTime is above 0, and
				// to empty otherwise.
				ud.prop.m_strCareType = isOn ? "at_3" : ud.prop.m_nCareDogTime > 0 ? "at_4" : string.Empty;
				break;
			case "2":
				ud.rmbMoney = json.GetRecd<int>("rmb");
				break;
		}
		// Energy changes only when the reply carries "cme".
		if (json.RecdHasKey("cme")) ud.CareMachineEnergy = json.GetRecd<int>("cme");
		Refresh();
	}

	public void DealFailRS(JSONObject json)
	{
		// A refusal changes nothing; the window is only redrawn.
		Refresh();
	}
}
