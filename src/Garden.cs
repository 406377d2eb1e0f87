/*
 * Draws the twelve land cells from FarmManager data. Start gives each cell child its own material
 * copy, shows the defaults, requests the player's garden, and retries until it arrives. Start also
 * subscribes to house entry and exit and then publishes itself as Garden.i. On entering a house,
 * cells come from the player's data, from a fresh visitor cache, or from a new server request.
 * Taps toggle planting mode or open the entry icon.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class Garden : BaseBehaviour
{
	public Transform[] landCells;
	EnterPlant ePlant;
	public Transform enterFarm;

	private static Garden _i;
	public static Garden i {
		get {return _i;}
	}

	/// <summary>
	/// The first pass sends nothing because almost no time has passed since tm was set. After each
	/// 60-second wait, a new request goes out only when the measured gap exceeds 60 seconds, and
	/// polling stops once FarmManager.isGetData is true.
	/// </summary>
	public IEnumerator GetData(){
		System.DateTime tm=System.DateTime.Now;
		while(!FarmManager.isGetData)
		{
			Debug.Log("try get data");
			if(System.DateTime.Now.Subtract(tm).TotalSeconds>60) {
				tm=System.DateTime.Now;
				FarmManager.i.GetGardenDataFromServer(DataFactory.MyUserId);
			}
			yield return new WaitForSeconds(60);
		}
	}
	
	
	public void Start()
	{
		
		Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~:"+DataFactory.MyUserId);

		// Instantiating the material gives each child its own copy, so a change to one cell does
		// not alter the shared asset.
		foreach(Transform trans in landCells) {
			int count =trans.GetChildCount();
			for(int i=0;i<count;i++) {
				Transform transChildren = trans.GetChild(i);
				if(transChildren.renderer != null)
					transChildren.renderer.material = (UnityEngine.Object.Instantiate(transChildren.renderer.material) as Material); 	
			}
		}

		ResetGardenInfo();

		 FarmManager.i.GetGardenDataFromServer(DataFactory.MyUserId);
		StartCoroutine(GetData());
		FarmManager.i.EnterHouseDlg += OnEnterHouse;
		FarmManager.i.LeaveHouseDlg += OnLevelHouse;
		ePlant = enterFarm.gameObject.GetComponent<EnterPlant>();
		// Assigned last, so FarmManager's cell update calls do nothing until this Start has
		// finished.
		_i = this;
	}

	// 通知icon进入家园状态
	public void OnEnterHouse(string userID) {

		// Cells are reset first so the previous garden is not shown while waiting for data.
		ResetGardenInfo();
		if(userID == DataFactory.MyUserId) {
			//自己的花园
			Debug.Log("enter my house");
			FarmManager.i.UpdateAllCellInfo(false,userID);
		}
		else {
			//好友花园
			Debug.Log("enter  "+userID + " house!");

			if(FarmManager.vistUserGurdenDatas.ContainsKey(userID)) {

				Debug.Log("chche datas has ["+userID+"] data:___________");
				//缓存有数据  判断时间是否有效
				if((float)DateTime.Now.Subtract(FarmManager.vistUserGurdenTime[userID]).TotalSeconds >FarmManager.MAX_VALID_CACHE_SECONDS) {
					//清除缓存数据
					Debug.Log("cache data is invalid! get new data from server!");
					FarmManager.i.GetGardenDataFromServer(userID);
					return;
				}
				Debug.Log("cache data is valid,use cache data!");
				FarmManager.i.UpdateAllCellInfo(false,userID);
				return;
			}
			//如果缓存中没有用户信息 从服务器读取数据

			Debug.Log("chche datas doesn't has ["+userID+"] data,get data from server");
			FarmManager.i.GetGardenDataFromServer(userID );
		}
	}

	// 通知所有icon离开家园状态
	public void OnLevelHouse() {
	}

	//测试用离开地图
	void OnDestroy() {
		FarmManager.i.EnterHouseDlg -= OnEnterHouse;
		FarmManager.i.LeaveHouseDlg -= OnLevelHouse;
		landCells = null;
		enterFarm =null;
	}

	// 设置花园中土地的状态
	public void ResetGardenInfo () {
		Debug.Log(" ResetGardenInfo  ");
		for(int i =0 ;  i< FarmManager.MAX_LAND_CELL_NUM ; i++) {
			//chiild 的attr
			LandCellAttr attr = new LandCellAttr(i);
			if( i < 2) {
				attr.isUnLocked = true;
				attr.badTime = DateTime.Now.AddDays(30);
			}else {
				attr.isUnLocked = false;
			}
			attr.plantInfo.ResetInfo();

			// 通知所有icon土地状态发生改变
			landCell lc = landCells[i].GetComponent<landCell>();
			if(lc!=null){
				lc.SetCellAttr(attr);
				
			}
			
		}
	}

	/// <summary>
	/// The seeding stage gets an explicit ChangeFlowerStage call, while the collider is adjusted
	/// for every stage. Indexes missing from the data keep their current look, and missing visitor
	/// data ends the whole loop.
	/// </summary>
	public void SetGardenCellsAttr(string userID) {
		Debug.Log("SetGardenCellsAttr    :"+userID);
		for(int index =0 ;index < FarmManager.MAX_LAND_CELL_NUM ; index ++) {
			//设置地块信息及外观e
			if(userID == DataFactory.MyUserId) {
				if(FarmManager.userGurdenData.ContainsKey(index)) {
					Debug.Log(FarmManager.userGurdenData[index].cellID + "   : "+FarmManager.userGurdenData[index].plantInfo.plantName + "  : "+FarmManager.userGurdenData[index].plantInfo.growStage);
					landCells[index].GetComponent<landCell>().SetCellAttr(FarmManager.userGurdenData[index]);
					if(FarmManager.userGurdenData[index].plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_SEEDING)
					{landCells[index].GetComponent<landCell>().ChangeFlowerStage(GrowStage.PLANT_GROW_STAGE_SEEDING);
					}
					landCells[index].GetComponent<landCell>().ChangeColliderBoxByStage(FarmManager.userGurdenData[index].plantInfo.growStage);
				}
			}
			else {
				if(FarmManager.vistUserGurdenDatas.ContainsKey(userID)) {
					Dictionary<int,LandCellAttr> userGData =  FarmManager.i.GetVisitUserData(userID);
					if(userGData == null) return;

					if(userGData.ContainsKey(index)) {
						landCells[index].GetComponent<landCell>().SetCellAttr(userGData[index]);
						if(userGData[index].plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_SEEDING)
						{landCells[index].GetComponent<landCell>().ChangeFlowerStage(GrowStage.PLANT_GROW_STAGE_SEEDING);
						}
						landCells[index].GetComponent<landCell>().ChangeColliderBoxByStage(userGData[index].plantInfo.growStage);
						
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Single-cell form of the method above, used by FarmManager.UpdateOneCellInfo.
	/// </summary>
	public void SetGardenCellsAttr(int index , string userID) {
		//设置地块信息及外观e
		if(userID == DataFactory.MyUserId) {
			if(FarmManager.userGurdenData.ContainsKey(index)) {
			
				landCells[index].GetComponent<landCell>().SetCellAttr(FarmManager.userGurdenData[index]);
				if(FarmManager.userGurdenData[index].plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_SEEDING)
				{landCells[index].GetComponent<landCell>().ChangeFlowerStage(GrowStage.PLANT_GROW_STAGE_SEEDING);
				}
				landCells[index].GetComponent<landCell>().ChangeColliderBoxByStage(FarmManager.userGurdenData[index].plantInfo.growStage);
			}
		}
		else {
			if(FarmManager.vistUserGurdenDatas.ContainsKey(userID)) {

				Dictionary<int,LandCellAttr> userGData =  FarmManager.i.GetVisitUserData(userID);
				if(userGData == null) return;
								if(userGData.ContainsKey(index)) {
									landCells[index].GetComponent<landCell>().SetCellAttr(userGData[index]);
									if(userGData[index].plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_SEEDING)
									{landCells[index].GetComponent<landCell>().ChangeFlowerStage(GrowStage.PLANT_GROW_STAGE_SEEDING);
									}
									landCells[index].GetComponent<landCell>().ChangeColliderBoxByStage(userGData[index].plantInfo.growStage);
				
								}
			}
		}


	}



	//在这里进行相应操作
	public override void FingerDoubleClick (FingerTouch evt)
	{
		// Outside the yard, a double tap always calls ExitPlantMode, even when planting mode is
		// already off.
		if(!FarmManager.i.PlantMode && Global.i.loc==Locale.Yard)
		{
			FarmManager.i.EnterPlantMode();
		}else {
			FarmManager.i.ExitPlantMode();
		}
	}

	public override void FingerTouchEnd (FingerTouch evt) {
		//单击的事件
		if(!FarmManager.i.PlantMode) {
			DoShowIcon();
		}
	}


	// 开启ui界面
	void DoShowIcon(){
		// This consumes the one-time block set by ExitPlantMode; it also returns early if the
		// entry icon is already showing.
		if(!FarmManager.i.canShowIcon) {
			FarmManager.i.canShowIcon = true;
			return;
		}
		
		if(ePlant.showIcon) return;
		ePlant.Open();
		Debug.Log("33333");
	}
}
