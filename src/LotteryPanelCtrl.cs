/*
 * Runs the lottery wheel. The xml setter fills the reward table and the first nine slots. A coin
 * or bone click sends a lottery request and starts a spin whose speed decays each frame. The
 * static SetFinalIndex records the winning slot and starts a five-second timer. After that, Update
 * turns for one second at a speed that covers the angle to that slot, snaps the light into the
 * slot's 40-degree sector and shows the prize a second later. The flags are static so that static
 * callers can steer the instance.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;

public class LotteryPanelCtrl : MonoBehaviour
{
	public LotteryItem[] m_lotteryItem;
	
	/// <summary>
	/// Degrees per second, because RotateAround turns by this value times deltaTime.
	/// </summary>
	private int m_nCurSpeed = 2700;
	public Transform m_lightRotate;
	public Transform m_bg;
	public LotteryTipUI m_tipUI;
	public Texture m_coinTexture;
	public Texture m_boneTexture;
	public Texture m_expTexture;

	private static LotteryTipUI _tipUI;
	private static LotteryPanelCtrl _i;
	private static bool m_bStart = false;
	
	public const int LOTTERY_BY_COIN_TIMES = 3;
	private const int ROTATE_SPEED_NORMAL = 2700;
	private const int ITEM_COUNT = 9;
	private const int COIN_TIMES = 3;
	private const int BONE_TIMES = 3;

	/// <summary>
	/// The winning slot, numbered 1 to 9; m_lotteryItem is indexed with this value minus one.
	/// </summary>
	public static int m_fialIndex = 0;

	private const float TIMECOUNT = 5;
	/// <summary>
	/// Zero means no countdown has started, so after a click the fast spin continues until
	/// SetFinalIndex sets a time.
	/// </summary>
	private static float m_StartTime = 0;

	float m_fslowTime = 0;

	 /// <summary>
	 /// Holds the angle from GetAngle; turning at that many degrees per second for one second
	 /// covers it.
	 /// </summary>
	 float m_nslowspeed = 0;
	static private Dictionary<int, RwdXMLData> rwdXMLDict = new Dictionary<int, RwdXMLData>();//抽奖配置
	static private bool m_bslowStart = false;
	static private bool m_bIsPlaying = false;
	static private Dictionary<string, int> hk = null;
	
	public static LotteryPanelCtrl i{
		get { return _i; }
		set {
			if( value == _i ) {
				return;
			}
			_i = value;
		}
	}

	/// <summary>
	/// 返回其中的一条数组
	/// </summary>
	/// <param name="id"></param>
	/// <returns></returns>
	public RwdXMLData GetData ( int id ){
		if ( rwdXMLDict.ContainsKey( id ) ){
			return rwdXMLDict[ id ];
		} else {
			return null;
		}
	}

	/// <summary>
	/// 随机方法 返回id
	/// </summary>
	public static int RandID{
		get {
			return(CommonUtils.GetRandomInt(0,rwdXMLDict.Count) + 1);
		}
	}
	
	public string xml{
		set {
		    int index = 0;
			// Each child node becomes an RwdXMLData keyed by its id, so a repeated id replaces the
			// earlier entry, and unknown attributes are ignored. index counts nodes, not ids, so
			// only the first nine nodes in file order fill slots, and a node of unknown type still
			// uses up a slot.
			XmlNode root = XMLFactory.ParseXML(value);
			foreach(XmlNode node in root.ChildNodes)
			{
				RwdXMLData data = new RwdXMLData();
				foreach(XmlAttribute attr in node.Attributes)
				{
					switch(attr.Name)
					{
					case "id":
						data.id = CommonUtils.ParseInt(attr.Value);
						break;
					case "type":
						data.type = CommonUtils.ParseInt(attr.Value);
						break;
					case "val":
						data.val = attr.Value;
						break;
					case "rate":
						data.rate = CommonUtils.ParseInt(attr.Value);
						break;
					}
				}
				rwdXMLDict[data.id] = data;

				if (index < ITEM_COUNT)
				{
					if (data.type == 1)
					{
						// For example, type 1 with val "100" gives the name "100" plus the money
						// label and a count of 100.
						m_lotteryItem[index].SetItemInfo(data.val + LocalLang.CommConst.STR_MONEY, m_coinTexture);
						m_lotteryItem[index].SetItemCount(CommonUtils.ParseInt(data.val));
					}
					else if (data.type == 2)
					{
						m_lotteryItem[index].SetItemInfo(data.val + LocalLang.CommConst.STR_BONE, m_boneTexture);
						m_lotteryItem[index].SetItemCount(CommonUtils.ParseInt(data.val));
					}
					else if (data.type == 3)
					{
						//经验
						m_lotteryItem[index].SetItemInfo(LocalLang.CommConst.STR_EXP, m_expTexture);
						m_lotteryItem[index].SetItemCount(CommonUtils.ParseInt(data.val));
					}
					else if (data.type == 4)
					{
						string name = ItemMgr.i[data.val].name;
						Texture tt = Store.i.GetIconTt(data.val);
						m_lotteryItem[index].SetItemInfo(name, tt);
					}						
					index++;
				}
			}
		}
	}

	public static void SetFinalIndex (int index)
	{
		m_bStart = true;
		m_fialIndex = index;
		m_StartTime = Time.time;
	}	
	
	public int GetAngle(int curIndex)
	{
		// Slots are 40 degrees apart, and a result of zero or less is raised into 1 to 360 so the
		// light turns forward. For example, final 3 and current 7 give -160, which becomes 200;
		// equal slots give 0, which becomes a full 360 turn.
		int slowval = (m_fialIndex - curIndex) * 40;
		if (slowval <= 0)
		{
			int sysnum = slowval/(-360);
			slowval = slowval + 360 * (sysnum+1);
		}
		return slowval;
	}

	public int GetCurIndex()
	{
		Vector3 lightAngle = m_lightRotate.localEulerAngles;
		// Euler z lies from 0 to under 360, so this yields 1 to 9; for example, z 85 gives 2 + 1 =
		// 3.
		int curIndex = (int)(lightAngle.z/40)+1;
		return curIndex;
	}

	public static void SetTip()
	{		 
		// Because this method is static, it uses the _tipUI copy made in Awake; clearing all flags
		// and the timer stops the wheel wherever it is.
		_tipUI.SetTitle(LocalLang.CommConst.STR_PROMPT);
		_tipUI.SetTipText(LocalLang.LotteryConst.LOTTERY_FAIL_COIN);
		_tipUI.SetShow(true);
		m_bStart = false;
		m_bIsPlaying = false;
		m_bslowStart = false;
		m_StartTime = 0;
	}

	//设置钱
	public void SetMoney(Hashtable money)
	{
		int gamemoney = CommonUtils.GetVal<int>(money, "gm");
		// Negative values leave the stored amount unchanged.
		if (gamemoney >= 0)
		{
			DataFactory.MyUserData.gameMoney = gamemoney;
		}
		
		int rmb = CommonUtils.GetVal<int>(money, "rmb");
		if (rmb >= 0)
		{
			DataFactory.MyUserData.rmbMoney = rmb;
		}		
	}
	
	// Use this for initialization
	void Awake()
	{
		 _i = this;
		_tipUI = m_tipUI;
		transform.parent = Global.i.transform;
	}
	void Start()
	{
		NGUITools.SetActive (m_tipUI.gameObject,false);
		InitData();		
	}

	void InitData()
	{
		xml = Store.i.GetRes<string>("xml/lottery");
	}
	// Update is called once per frame
	void Update()
	{
		if (m_bStart)
		{
			// The fast phase ends five seconds after SetFinalIndex; the slow phase starts from the
			// current slot, and the speed is reset for the next spin.
			if (Time.time - m_StartTime >= TIMECOUNT && m_StartTime != 0)
			{
				m_bStart = false;
				m_StartTime = 0;

				m_nCurSpeed = ROTATE_SPEED_NORMAL;
				m_bslowStart = true;
				m_fslowTime = Time.time;
				m_nslowspeed = GetAngle(GetCurIndex());
			}
			else
			{
				if (m_nCurSpeed <= 720)
				{
					m_nCurSpeed = 720;
				}
				else
				{
					// At 7 less per frame, 2700 reaches the 720 floor after about 283 frames.
					m_nCurSpeed -= 7;
				}
				m_lightRotate.RotateAround(m_bg.position,new Vector3(0,0,1),m_nCurSpeed*Time.deltaTime);
			}
		}

		if (m_bslowStart)
		{
			// After one second of slow turning, the light is snapped into the winning slot.
			if (Time.time - m_fslowTime >= 1 && m_fslowTime != 0)
			{
				m_bslowStart = false;
				m_nslowspeed = 0;
				m_fslowTime = 0;
				SelectItem(m_fialIndex);
			}
			else
			{
				m_lightRotate.RotateAround(m_bg.position,new Vector3(0,0,1),m_nslowspeed*Time.deltaTime);
			}
		}
	}

	void SlowRotate()
	{
	}
	void SelectItem(int index)
	{
		if (index <= 0 || index > 9)
		{
			Debug.LogError("index is wrong"+index);
			return;
		}
		Vector3 v3 = m_lightRotate.localEulerAngles;
		// Slot n's sector runs from 40n-50 to 40n-10, and a light outside it is set to 40n-15. For
		// example, slot 3 accepts 70 to 110 and otherwise goes to 105, which GetCurIndex maps back
		// to 3.
		if (v3.z < -10 + (index -1) * 40 ||  v3.z > -10 + 40 * index)
		{
			v3.z = 40 * index - 15;
		}
		m_lightRotate.localEulerAngles = v3;

		// showTip is invoked by name, so renaming it breaks the delayed tip.
		Invoke("showTip",1);
	}

	void showTip()
	{
		SoundManager.Instance.PlaySound("get_exp",false);
		Vector3 v3 = m_lightRotate.localEulerAngles;
		if (v3.z < -10 + (m_fialIndex -1) * 40 ||  v3.z > -10 + 40 * m_fialIndex)
		{
			v3.z = 40 * m_fialIndex - 15;
		}
		m_lightRotate.localEulerAngles = v3;
		
		m_tipUI.SetLotteryInfo(string.Format(LocalLang.LotteryConst.LOTTERY_GET_TIP, m_lotteryItem[m_fialIndex - 1].m_strName), m_lotteryItem[m_fialIndex - 1].m_itemPic.mainTexture);
		m_tipUI.SetShow(true);
		m_bIsPlaying = false;
	}

	void OnClickCoinBtn()
	{
		if (m_bIsPlaying)
		{
			return;
		}
		
		if (m_bStart || m_bslowStart)
		{
			return;
		}

		// A coin spin needs 500 game money and fewer than COIN_TIMES spins so far; the count is
		// raised locally before the request is sent.
		if (DataFactory.MyUserData.gameMoney < 500)
		{
			m_tipUI.SetTitle(LocalLang.CommConst.STR_PROMPT);
			m_tipUI.SetTipText(LocalLang.LotteryConst.L_COIN_NOT_ENOUGH);
			m_tipUI.SetShow(true);
			return;		
		}

		if (DataFactory.MyUserData.lotteryCnt < COIN_TIMES)
		{
			DataFactory.MyUserData.lotteryCnt++;
		}
		else
		{	
			m_tipUI.SetTitle(LocalLang.CommConst.STR_PROMPT);
			m_tipUI.SetTipText(LocalLang.LotteryConst.LOTTERY_FAIL_COIN);
			m_tipUI.SetShow(true);
			m_bStart = false;
			return;
		}

		// m_StartTime is still 0 here, so Update keeps spinning until SetFinalIndex runs.
		m_bStart = true;
		m_bIsPlaying = true;
		SoundManager.Instance.PlaySound("click_btn",false);

		SendLotteryRQ("1");
	}

	void OnClickBoneBtn()
	{

		if (m_bIsPlaying)
		{
			return;
		}
		
		if (m_bStart || m_bslowStart)
		{
			return;
		}

		// A bone spin needs allRMB of at least 5 and has no count limit.
		if (DataFactory.MyUserData.allRMB < 5)
		{
			m_tipUI.SetTitle(LocalLang.CommConst.STR_PROMPT);
			m_tipUI.SetTipText(LocalLang.TreeConst.BONE_NOT_ENOUGH);
			m_tipUI.SetShow(true);
			return;
		}
		m_bStart = true;
		m_bIsPlaying = true;
		SoundManager.Instance.PlaySound("click_btn",false);

		SendLotteryRQ("2");
	}

	void OnClickCloseBtn()
	{
		// Closing is ignored mid-spin; the panel is destroyed, not just hidden.
		if (m_bIsPlaying)
		{
			return;
		}

		if (m_bStart || m_bslowStart)
		{
			return;
		}
		NGUITools.SetActive(this.gameObject, false);

		Destroy(this.gameObject);
	}
	
	void SendLotteryRQ(string strType)
	{
		GameUtils.SendMsg("loty","1",new object[]{"lt",strType});
	}
}
