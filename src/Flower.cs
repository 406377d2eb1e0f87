/*
 * Handles taps on a land-cell object. A double tap toggles planting mode. A single tap asks an
 * ancestor to show icons, or, in planting mode on the player's own farm, opens a confirm dialog or
 * forwards the tap. Confirmed actions go up the hierarchy through SendMessageUpwards by message
 * name, so any ancestor that implements that method does the work and a missing receiver is
 * ignored.
 */
using UnityEngine;
using static LocalLang;

public class Flower : BaseBehaviour{

	public bool isInExtendState = false;
	// u土壤是否需要增加
	public bool isNeedAddPower = false;
	// u植物在xml数据中的编号
	public int plantIndex = -1;
	public override void FingerDoubleClick (FingerTouch evt)
	{
			if(!FarmManager.i.PlantMode) {
			FarmManager.i.EnterPlantMode();

			
		}else {
			//取消
			FarmManager.i.ExitPlantMode();
		
		}
	}
		/// <summary>
		/// The confirm dialog calls these when accepted; they ignore param and forward the named
		/// message upward.
		/// </summary>
		void SureToRemove(System.Object param) {
	
		SendMessageUpwards("OnClickFlower", SendMessageOptions.DontRequireReceiver);
		
	}
	void SureToExtend(System.Object param) {
		SendMessageUpwards("UnLockEarth", SendMessageOptions.DontRequireReceiver);
	}
	void SureToAddPower(System.Object param) {
		SendMessageUpwards("AddEarthPower", SendMessageOptions.DontRequireReceiver);
	}

	public override void FingerTouchEnd (FingerTouch evt) {

		// Sent before the guard below, so icons are requested outside planting mode even on
		// another user's farm.
		if(!FarmManager.i.PlantMode) {
			SendMessageUpwards("DoShowIcon", SendMessageOptions.DontRequireReceiver);
		}




		//可是操作状态中  才可以操作土地
		if(!FarmManager.IsMyRoom || plantIndex == -1 || !FarmManager.i.PlantMode)
			return;

		Debug.Log("plantIndex:::" + plantIndex);

		//扩建装状态   不是铲除花朵
		if(isInExtendState) {
			// 扩建土地
			//回调会委托再订制事件窗口
			if(FarmManager.BuyConditions[plantIndex].gold !=0)
				MsgConfirmUI.i.Alert(true,SureToExtend,null,"10285",new string[]{FarmManager.BuyConditions[plantIndex].gold.ToString(),CommConst.STR_MONEY});
			else
			if(FarmManager.BuyConditions[plantIndex].bone!=0)
				MsgConfirmUI.i.Alert(true,SureToExtend,null,"10285",new string[]{FarmManager.BuyConditions[plantIndex].bone.ToString(),CommConst.STR_BONE});
			return;
		}

		// 正在等待土壤增加状态
		if(isNeedAddPower &&FarmManager.IsMyRoom) {
			// Cells 0 and 1 show the gold price stored for cell 2 instead of their own.
			if(plantIndex ==0 || plantIndex == 1) {
				MsgConfirmUI.i.Alert(true,SureToAddPower,null,"10286",new string[]{FarmManager.BuyConditions[2].gold.ToString(),CommConst.STR_MONEY});
					
			}else {
				if(FarmManager.BuyConditions[plantIndex].gold !=0)
					MsgConfirmUI.i.Alert(true,SureToAddPower,null,"10286",new string[]{FarmManager.BuyConditions[plantIndex].gold.ToString(),CommConst.STR_MONEY});
				else 
				if(FarmManager.BuyConditions[plantIndex].bone!=0)
					MsgConfirmUI.i.Alert(true,SureToAddPower,null,"10286",new string[]{FarmManager.BuyConditions[plantIndex].bone.ToString(),CommConst.STR_BONE});
			}	
		}


		//只是在操作状态下
		if(FarmManager.i.FarmOptionState !=FarmOption.NONE) {
			if(FarmManager.i.FarmOptionState == FarmOption.RemoveFlower){
				// A dead plant gets a different confirmation text from a living one; both confirm
				// through SureToRemove.
				if(FarmManager.userGurdenData[plantIndex].plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_DIE)
					MsgConfirmUI.i.Alert(true,SureToRemove,null,"10288");
				else
					MsgConfirmUI.i.Alert(true,SureToRemove,null,"10284");

			}else {
				SendMessageUpwards("OnClickFlower", SendMessageOptions.DontRequireReceiver);
			}
		}

		if(FarmManager.i.PlantMode && !isNeedAddPower) {
			SendMessageUpwards("DoShow", SendMessageOptions.DontRequireReceiver);
		}

	}
}
