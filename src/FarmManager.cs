/*
 * Holds the farm's shared state in statics behind a lazily created singleton. That state is the
 * land purchase conditions parsed from a local XML resource, the player's own plot attributes, and
 * per-user caches of visited gardens with their fetch times. It moves the yard camera and UI into
 * and out of planting mode and records whether the player is in their own room or visiting someone
 * else's. It also raises delegates so the Garden component redraws its cells. Farm actions go to
 * the server through UpdateServerData as "farmmsg" messages with a numbered subcommand.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;

public class FarmManager {
	public const int farmLayer = 20;
	// 默认花园土地数目
	public const int MAX_LAND_CELL_NUM = 12;
	// u植物最低操作次数
	public const int MIN_OPT_POWER_NUM = 2;
	// u铲除时间限制
	public const int MIN_REACTION_TIME = 4;
	// u收获时间限制
	public const int MIN_HARVEST_INTERVAL = 30;
	// 缓存数据最大有效时间
	public const int MAX_VALID_CACHE_SECONDS = 600;
	// 空白植物名称
	public const string NONE_PLANT = "";
	// 花园风格 生长阶段 动画类型
	public const string FARM_RES_TEX_PATH = "other/Farm/Textures/";
	public const string FARM_RES_ANM_PATH = "other/Farm/AnmPrefab/";
	public const string FARM_RES_ANM_PATH_BUG = "other/Farm/AnmPrefab/anm_bug";
	// 种子生长阶段
	public const string FARM_RES_TEX_FLOWER_SEEDING = "4f000001";
	// 种子死亡阶段
	public const string FARM_RES_TEX_FLOWER_DIE = "4f000002";
	// 土地是否可扩建
	public const string FARM_RES_TEX_FLOWER_EXTEND = "extend";
	// 植物等待增加土壤的动画
	public const string FARM_RES_TEX_FLOWER_ADD_POWER = "add_power";
	// 土壤贫瘠阶段
	public const string FARM_RES_TEX_EARTH_POOR_POWER = "PoorPowerEarth";
	// 土壤普通阶段
	public const string FARM_RES_TEX_EARTH_NORMAL_POWER = "Normalearth";
	// 植物需要除虫阶段
	public const string FARM_RES_TEX_NEED_INSECTS = "needInsects";
	// 植物需要施肥阶段
	public const string FARM_RES_TEX_NEED_FERTILIZE = "needFertilize";
	// 植物需要浇水
	public const string FARM_RES_TEX_NEED_WATER = "needWater";
	// 植物需要收获
	public const string FARM_RES_TEX_NEED_HARVEST = "canHarvest";

	// 切换用户家园 切入土地状态 土地数据
	public DataOptionDelegate EnterHouseDlg;
	// 离开家园
	public FarmOptionDelegate LeaveHouseDlg;
	// 进入花园
	public FarmOptionDelegate EnterYardDlg;

	/// <summary>
	/// Both flags are plain statics: Init sets isInited, LogoutGC clears both, and Garden.GetData
	/// polls isGetData.
	/// </summary>
	public static bool isInited = false;
	public static bool isGetData = false;
	public static Dictionary<int,BuyCondition> BuyConditions;
	public static Dictionary<int,LandCellAttr> userGurdenData;
	/// <summary>
	/// Keyed by visited user id; vistUserGurdenTime holds the fetch time for the same keys, and
	/// Garden compares it with MAX_VALID_CACHE_SECONDS.
	/// </summary>
	public static Dictionary<string,Dictionary<int,LandCellAttr>> vistUserGurdenDatas;
	public static Dictionary<string,DateTime> vistUserGurdenTime;

	private static FarmManager _i;
	public bool canShowIcon = true;
	/// <summary>
	/// An empty visitUserId means the player's own garden; UpdateGurdenDataById uses it to choose
	/// which store to write.
	/// </summary>
	public static string visitUserId = string.Empty;
	public static bool IsMyRoom = true;

	/// <summary>
	/// _i is assigned before Init runs, so the i access inside Init returns this same instance
	/// instead of creating another. The first touch of FarmManager.i also allocates the static
	/// dictionaries; reading them directly before that gives null.
	/// </summary>
	public static FarmManager i {
		get {
			if(_i==null) {
				_i = new FarmManager();
				_i.Init(); 
			}
			return _i;
		}
	}


	/// <summary>
	/// Static, so LogoutGC can clear it without an instance.
	/// </summary>
	private static bool bIsPlantMode = false;
	public bool PlantMode {
		get {
			return bIsPlantMode;
		}
	}

	FarmOption farmOptionState = FarmOption.NONE;
	public FarmOption FarmOptionState {
		get {
			return farmOptionState;
		}
		set {
			farmOptionState = value;
		}
	}
	private Vector3 orgYardCamPos;
	private Quaternion orgYardCamQuat;
	// 判断字符串是否已设置
	public bool HasntData(string id) {
		bool result = CommonUtils.IsEmpty(id);
		if(result) {
			Debug.LogWarning("[BuyCondition] id: "+id);
		}
		return result;
	}
	
	// put all local lands attribute into the dictionary
	string LandCellXml {
		set {
			XmlElement root = XMLFactory.ParseXML(value);
			foreach(XmlNode node in root.ChildNodes) {
				BuyCondition buyCondition = new BuyCondition();
				// With no type attribute the price stays in gold.
				int landType = 0;//0:votes 1:coins
				// read the landCell information
				foreach(XmlAttribute att in node.Attributes) {
					string attValue = att.Value;
					switch(att.Name) {
					case "cell_id":
						if(HasntData(attValue)) continue;
						buyCondition.cellID = CommonUtils.ParseInt(attValue);
						break;
					case "lvl":
						if(buyCondition==null) continue;
						buyCondition.level = CommonUtils.ParseInt(attValue);						
						break;
					case "price":			
						if(buyCondition==null) continue;
						buyCondition.gold = CommonUtils.ParseInt(attValue);
						break;
					case "type":
						if(buyCondition==null) continue;
						landType = CommonUtils.ParseInt(attValue);
						break;
					}
				}
				
				if(buyCondition!=null){
					
					// Type 1 moves the price into bone. For example, price="500" type="1" gives
					// bone 500 and gold 0, and any other type gives gold 500 and bone 0.
					if(landType==1) {
						buyCondition.bone = buyCondition.gold;
						buyCondition.gold = 0;

					}else {
						buyCondition.bone = 0;
					}


					// A repeated cell_id replaces the earlier entry, so the last node in the XML
					// wins.
					if(!BuyConditions.ContainsKey(buyCondition.cellID)){
						BuyConditions.Add(buyCondition.cellID,buyCondition);
						Debug.Log(BuyConditions[buyCondition.cellID].ToString()+"____________"+BuyConditions[buyCondition.cellID].bone+"___________"+BuyConditions[buyCondition.cellID].gold);
					}else {
						BuyConditions[buyCondition.cellID] = buyCondition;
					}
				}
			}
			Debug.Log("complete parse farm.xml");
		}
	}

	/// <summary>
	/// Runs only in the yard. It saves the camera's local pose so that ExitPlantMode can put it
	/// back, then switches to the fixed planting view.
	/// </summary>
	public void EnterPlantMode()
	{
		if(Global.i.loc != Locale.Yard) return;
		bIsPlantMode = true;

		orgYardCamPos = House.i.yardCam.localPosition;
		orgYardCamQuat = House.i.yardCam.localRotation;
		House.i.yardCam.localEulerAngles = new Vector3(45,180,0);
		House.i.yardCam.localPosition = new Vector3(-189.33f,250,-1055.7f);

		IconViewMng.i.OnFarm();
		FixUi.i.OnEnterPlant();
		UserUi.i.OnEnterPlant();
	}

	/// <summary>
	/// Clearing canShowIcon swallows the next icon request: Garden.DoShowIcon sets it back to true
	/// and returns without opening anything.
	/// </summary>
	public void ExitPlantMode()
	{
		//禁止getdata后出现icon
		canShowIcon = false;
		
		bIsPlantMode = false;
		House.i.yardCam.localRotation = orgYardCamQuat;
		House.i.yardCam.localPosition = orgYardCamPos;



		FarmOptionState = FarmOption.NONE;
		IconViewMng.i.OnYard();
		FixUi.i.OnExitPlant();
		UserUi.i.OnExitPlant();
	}

	// 进入我的家园
	public void EnterHouse(string userID) {
		if(userID!=DataFactory.MyUserId) {
			visitUserId = userID;
			IsMyRoom = false;
		}else {
			//切回我的农场
			visitUserId = string.Empty;
			IsMyRoom = true;
		}


		// ExitPlantMode clears canShowIcon, so it is turned back on here to keep icons available
		// in the house being entered.
		if(PlantMode) {
			ExitPlantMode();
			canShowIcon = true;
		}
		
		// Garden.Start adds the subscriber; before the garden has started nobody listens yet.
		if (EnterHouseDlg != null)
			EnterHouseDlg(userID);
	}
	
	// 离开家园
	public void LevelHouse()
	{
		// Clears both the own-room flag and the visit target before notifying the subscribers of
		// LeaveHouseDlg.
		IsMyRoom = false;
		visitUserId = string.Empty;
		LeaveHouseDlg();
	}
	/// <summary>
	/// Parses the "xml/farm" resource into BuyConditions, then creates default attributes for cells
	/// 0 to 11 under keys equal to their index.
	/// </summary>
	private void Init() {
		userGurdenData = new Dictionary<int, LandCellAttr>();
		vistUserGurdenDatas = new Dictionary<string, Dictionary<int, LandCellAttr>>();
		vistUserGurdenTime = new Dictionary<string,DateTime>();
		BuyConditions = new Dictionary<int, BuyCondition>();
		// parese land attribute from local xml
		i.LandCellXml = Store.i.GetRes<string>("xml/farm");
		for (int i=0; i < MAX_LAND_CELL_NUM; i ++) {
			LandCellAttr attr = new LandCellAttr(i);
			userGurdenData.Add(i,attr);
		}
		isInited = true;
		
		Debug.Log(" farmmanager  Init complete");
	}


	//测试登出gc
	public static void LogoutGC() {
		// Returns the statics to their logged-out values. Cells 0 and 1 become unlocked with a
		// badTime 30 days ahead, the rest become locked, and every plant is reset, matching
		// Garden.ResetGardenInfo. _i is kept, so the accessor does not call Init again.
		isInited = false;
		isGetData = false;
		visitUserId = string.Empty;
		if(vistUserGurdenDatas!=null)
			vistUserGurdenDatas.Clear();
		if(vistUserGurdenTime!=null)
			vistUserGurdenTime.Clear();
		if(userGurdenData !=null){
			for(int i=0;i<MAX_LAND_CELL_NUM;i++){
				if(i<2){
					userGurdenData[i].isUnLocked = true;
					userGurdenData[i].badTime = DateTime.Now.AddDays(30);
				}else {
					userGurdenData[i].isUnLocked = false;
				}
				userGurdenData[i].plantInfo.ResetInfo();
			}
		}
		bIsPlantMode = false;
		IsMyRoom = true;
	}


	// 更新服务器数据
	public bool UpdateGurdenDataById(int index , ref LandCellAttr val) {
		if(visitUserId == string.Empty) {
			if(userGurdenData.ContainsKey(index)) {
				userGurdenData[index] = val;
				return true;
			}
		}else {
			if(vistUserGurdenDatas.ContainsKey(visitUserId)) {
				if(vistUserGurdenDatas[visitUserId].ContainsKey(index))
					vistUserGurdenDatas[visitUserId][index] = val;
				return true;
			}
		}
		return false;
	}

	// 从聊天窗口进入花园
	public void GetGardenDataFromServer(string userID) {
		UpdateServerData(FarmCmd.GetGardenData,userID);
	}
	/// <summary>
	/// Returns null when the user has no cached garden.
	/// </summary>
	public Dictionary<int,LandCellAttr> GetVisitUserData(string userId) {
		if(vistUserGurdenDatas.ContainsKey(userId)) {
			return vistUserGurdenDatas[userId];
		}
		return null;
	}



	/// <summary>
	/// Garden.i is set only at the end of Garden.Start, so before then this does nothing.
	/// </summary>
	public void UpdateOneCellInfo(int index ,string userID) {
		if(Garden.i)
			Garden.i.SetGardenCellsAttr(index,userID); 
	}

	/// <summary>
	/// With setDefault the cells show the default layout; otherwise they are drawn from the stored
	/// data for userID.
	/// </summary>
	public void UpdateAllCellInfo(bool setDefault ,string userID) {
		Debug.Log("UpdateAllCellInfo            "+userID);
		if(Garden.i == null) return;
		if(setDefault) {
			Garden.i.ResetGardenInfo();
		}
		else
			Garden.i.SetGardenCellsAttr(userID);
	}

	/// <summary>
	/// The type of val depends on cmdType: a user id string for GetGardenData, landCellAttrEx for
	/// Plant, and LandCellAttr for every other command. Any other type fails the cast. Arguments
	/// are alternating key and value pairs, and unlisted commands send nothing.
	/// </summary>
	public void UpdateServerData(FarmCmd cmdType , object val) {
		Debug.Log("cmdType::____________:"+cmdType.ToString());
		switch (cmdType) {
		case FarmCmd.GetGardenData:
			//获取花园数据
			Debug.Log("FarmMsgAction:______________get data");
			// Unlike the other commands, the user field here is val, so it can request another
			// user's garden.
			GameUtils.SendMsg("farmmsg", "1", new object[] { "faru", val});
			break;
		case FarmCmd.UnLockEarth:
			//请求解锁土地
			GameUtils.SendMsg("farmmsg", "2", new object[] { "faru",DataFactory.MyUserId, "fari",((LandCellAttr)val).cellID});
			break;
		case FarmCmd.Plant:
		{
			Debug.Log("plant flower: BagData.IDX :"+((landCellAttrEx)val).index+"   CELL_IDX:"+((landCellAttrEx)val).attr.cellID+"  PLANT_ID:"+((landCellAttrEx)val).attr.plantInfo.plantSid); 
			// Alongside the cell and plant ids, this also sends landCellAttrEx.index.
			GameUtils.SendMsg("farmmsg", "3", new object[] { "faru", DataFactory.MyUserId, "fari", ((landCellAttrEx)val).attr.cellID,"farit",((landCellAttrEx)val).attr.plantInfo.plantSid,"idx",((landCellAttrEx)val).index});
			break;
		} 
		case FarmCmd.Water:
			GameUtils.SendMsg("farmmsg", "4", new object[] { "faru", DataFactory.MyUserId, "fari", ((LandCellAttr)val).cellID, "farit",((LandCellAttr)val).plantInfo.plantSid, "sjpower",MIN_OPT_POWER_NUM}); 
			break;
			//施肥
		case FarmCmd.Fertilize:
			GameUtils.SendMsg("farmmsg", "5", new object[] { "faru", DataFactory.MyUserId, "fari", ((LandCellAttr)val).cellID,"sjpower",MIN_OPT_POWER_NUM}); 
			break;
			//除虫
		case FarmCmd.Insects:
			GameUtils.SendMsg("farmmsg", "6", new object[] { "faru",DataFactory.MyUserId, "fari", ((LandCellAttr)val).cellID,"sjpower",MIN_OPT_POWER_NUM}); 
			break;
			//铲除花朵         
		case FarmCmd.RemoveFlower:
			GameUtils.SendMsg("farmmsg", "7", new object[] { "faru", DataFactory.MyUserId, "fari", ((LandCellAttr)val).cellID ,"farit",((LandCellAttr)val).plantInfo.plantSid,"sjpower",MIN_OPT_POWER_NUM});
			break;
			//收获
		case FarmCmd.Harvest:
			GameUtils.SendMsg("farmmsg", "8", new object[] { "faru", DataFactory.MyUserId, "fari", ((LandCellAttr)val).cellID, "sjpower",MIN_OPT_POWER_NUM});
			break;
			//用户自己增加土地功能
		case FarmCmd.AddEarthPower:
			GameUtils.SendMsg("farmmsg", "10", new object[] { "faru", DataFactory.MyUserId, "fari", ((LandCellAttr)val).cellID});
			break;
		default:
			break;
		}       
	}

	/// <summary>
	/// Signatures for EnterHouseDlg and for LeaveHouseDlg and EnterYardDlg.
	/// </summary>
	public delegate void DataOptionDelegate(string userID);
	public delegate void FarmOptionDelegate();

}
