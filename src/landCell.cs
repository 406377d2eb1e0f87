/*
 * Runs one farm plot as a Unity component: it holds the plot's LandCellAttr, keeps the earth,
 * flower, status-bubble and timer child objects in step with that data, and passes player actions
 * to FarmManager. Data arrives through SetCellAttr. After that, Update runs UpdateLogic about
 * every 0.2 s to advance the grow stage from stored times and flags, then UpdateRender to pick
 * textures and toggle visibility. Stage changes go through ChangeFlowerStage, which recomputes the
 * stage's bad, die and care-window times and writes attr back to FarmManager. Action methods check
 * cooldowns and local conditions (most also energy) before sending a FarmCmd through
 * UpdateServerData.
 */
using UnityEngine;

public class landCell : BaseBehaviour
{
	//--------------------------
	// 挂此脚本的transform下面有五个子结点，第一个为土地，第二个为花，第三个为状态头顶提示，第四个为计时,第五个为预告
	// 点击土地，切换农场模式
	//----------------------------
	public landCell():base(){
			// Every cooldown stamp starts at construction time, so each throttled action ignores
			// calls for the first 4 seconds after the component is created.
			lastWaterTime = System.DateTime.Now;
		    lastFertilizeTime=System.DateTime.Now;
		    lastInsectsTime = System.DateTime.Now;
		    lastRemoveTime = System.DateTime.Now;
		    lastClickFlowerTime = System.DateTime.Now;
		    lastCareTime = System.DateTime.Now;
		    lastAddPowerTM = System.DateTime.Now;
		    lastUnLockTm = System.DateTime.Now;
	}
	/// <summary>
	/// Double-tapping the plot toggles FarmManager's plant mode on and off.
	/// </summary>
	public override void FingerDoubleClick(FingerTouch evt)
	{
		if(true)
		{
			if (!FarmManager.i.PlantMode)
			{
                FarmManager.i.EnterPlantMode();
			}
			else
			{
                FarmManager.i.ExitPlantMode();
			}
		}
	}

	public override void FingerTouchEnd( FingerTouch evt )
	{
		// Outside plant mode, a finished touch calls a DoShowIcon handler on this object or its
		// parents; DontRequireReceiver keeps it silent when there is none.
		if( !FarmManager.i.PlantMode )
		{
			this.SendMessageUpwards("DoShowIcon", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Plot data for this cell; it stays null until SetCellAttr gets a non-null value, and the
	/// logic and render passes do nothing until then. Methods here change it in place and pass it
	/// by ref to FarmManager.UpdateGurdenDataById.
	/// </summary>
	LandCellAttr attr;
	
	//--------------------------
	// 土地对象
	//--------------------------
	public Transform earth;
	
	//--------------------------
	// 花对象
	//--------------------------
	public Transform flower;
	
	//--------------------------
	// 思考对象
	//--------------------------
	public Transform think;
	/// <summary>
	/// The icon child of think; its texture is swapped to show which care the plant needs.
	/// </summary>
	private Transform thinkIcon;
	//--------------------------
	//植物生长脚本
	//--------------------------
	private Flower flowerSrc;
	
	//--------------------------
	//泥土脚本
	//--------------------------
	private Earth earthSrc;
	
	//--------------------------
	//CarePlant
	//--------------------------
	private CarePlant thinkSrc;
	
	//--------------------------
	//虫子动画
	//--------------------------
	private GameObject anm_bug;
	
	//--------------------------
	//计时
	//--------------------------
	public Transform show;
	/// <summary>
	/// ShowTime on the show object; UpdateRender feeds it the plant name, quality, stage labels and
	/// countdown while its showProcess is set.
	/// </summary>
	private ShowTime sTime;
	private float countDownTime;
	
	//--------------------------
	// 中文名称列表
	//--------------------------
	private Vector3 flowerBoxSize = new Vector3();
	/// <summary>
	/// flowerBoxSize and thinkPosition hold the collider size and bubble position read in Start;
	/// ChangeColliderBoxByStage scales from them, and its mature case uses them unscaled.
	/// </summary>
	private Vector3 thinkPosition = new Vector3();
	/// <summary>
	/// Looked up by the numeric value of growStage (minus one, as is, or plus one in UpdateRender),
	/// so entry order must follow the GrowStage values; blank entries give no label.
	/// </summary>
	private string[] GROW_STAGE_NAME = 
	{ 
		"", 
		LocalLang.Farm.grow_stage1, 
		"", 
		LocalLang.Farm.grow_stage2,
		"", 
		LocalLang.Farm.grow_stage3, 
		LocalLang.Farm.grow_stage4, 
		"" 
	};
	
	/// <summary>
	/// Looked up with Quality - 1, so Quality must be 1 to 3; for example Quality 2 gives
	/// grow_state2.
	/// </summary>
	private string[] GROW_STATE_NAME = 
	{ 
		LocalLang.Farm.grow_state1, 
		LocalLang.Farm.grow_state2, 
		LocalLang.Farm.grow_state3 };
	
	/// <summary>
	/// Last accepted time of each action; each throttled method compares now with its own stamp and
	/// ignores calls less than 4 seconds later.
	/// </summary>
	private System.DateTime lastWaterTime ;
	private System.DateTime lastFertilizeTime ;
	private System.DateTime lastInsectsTime ;
	private System.DateTime lastRemoveTime ;
	private System.DateTime lastClickFlowerTime ;
	private System.DateTime lastCareTime ;
	private System.DateTime lastAddPowerTM ;
	private System.DateTime lastUnLockTm ;
	
	private void Start()
    {
     	Debug.Log("landcell start");
		sTime = show.gameObject.GetComponent<ShowTime>();
		sTime.Init();
		thinkIcon = think.FindChild("icon");
		// Gives the icon its own copy of the material, so the texture swaps for this cell's bubble
		// go to that copy.
		thinkIcon.gameObject.renderer.material = Object.Instantiate(thinkIcon.gameObject.renderer.material) as Material;
		flowerSrc = flower.GetComponent<Flower>();
		earthSrc = earth.GetComponent<Earth>();
		thinkSrc = think.GetComponent<CarePlant>();
		
		// Baselines for ChangeColliderBoxByStage, which sets size and position as fractions of
		// these values.
		flowerBoxSize = flower.GetComponent<BoxCollider>().size;
		thinkPosition = think.localPosition;
		// Redraws this plot whenever FarmManager raises EnterYardDlg; OnDestroy removes the
		// handler.
		FarmManager.i.EnterYardDlg += OnEnterYardUpdate;
	}
	
	private void OnEnterYardUpdate()
	{
		UpdateRender();
	}
	
	//--------------------------
	//  设置土地数据
	//--------------------------
	public void SetCellAttr(LandCellAttr _attr)
	{
		// Null input only logs; the previous attr is kept.
		if (_attr == null)
		{
			Debug.Log("attr is null!");
			return;
		}
		attr = _attr;
		// Start may not have run yet when data arrives, so the scripts are fetched here if still
		// missing; without all three the method stops after storing attr.
		if (flowerSrc == null)
		{
			flowerSrc = flower.GetComponent<Flower>();
		}
		if (earthSrc == null)
		{
			earthSrc = earth.GetComponent<Earth>();
		}
		if (thinkSrc == null)
		{
			thinkSrc = think.GetComponent<CarePlant>();
		}
		if (flowerSrc == null||
			earthSrc == null||
			thinkSrc == null)
		{
			Debug.Log("-------------------! flowerSrc ==null || earthSrc == null || thinkSrc ==nul");
			return;
		}
		
		// Tells the flower, earth and bubble scripts which plot they belong to.
		flowerSrc.plantIndex = attr.cellID;
		earthSrc.cellIndex = attr.cellID;
		thinkSrc.plantIndex = attr.cellID;
		
		// Locked plots hide earth and flower; UpdateRender later decides whether to show the
		// extend marker.
		if (!attr.isUnLocked)
		{
			earth.gameObject.SetActiveRecursively(false);
			flower.gameObject.SetActiveRecursively(false);
		}
		else
		{
			// attr.badTime is the plot's soil time: once it has passed, an empty plot is flagged
			// as needing power and gets the poor-earth texture. A planted plot in that case keeps
			// its current visibility and only has its flower texture set below.
			if (attr.badTime <= System.DateTime.Now)
			{
				if(attr.plantInfo.plantSid == string.Empty)
				{
					earthSrc.isNeedAddPower = true;
					flowerSrc.isNeedAddPower = true;
					if (earth.gameObject.renderer.material.mainTexture.name != "PoorPowerEarth")
					{
				    	earth.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/Farm/Textures/PoorPowerEarth");
					}
				}
			}
			else
			{
				earthSrc.isNeedAddPower = false;
				flowerSrc.isNeedAddPower = false;
				if (earth.gameObject.renderer.material.mainTexture.name != "Normalearth")
				{
				    earth.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/Farm/Textures/Normalearth");
				}
				// With good soil, an empty plot shows bare earth and returns before the stage
				// texture switch.
				if (attr.plantInfo.plantSid == string.Empty)
				{
					earth.gameObject.SetActiveRecursively(true);
					flower.gameObject.SetActiveRecursively(false);
					return;
				}
				else if (attr.plantInfo.plantSid != string.Empty)
				{
					earth.gameObject.SetActiveRecursively(true);
					flower.gameObject.SetActiveRecursively(true);
				}
			}
			
			// Texture per stage: both seed stages share one texture, half-mature and its
			// transition use sid_3, mature uses sid_5; e.g. sid abc when mature loads
			// other/Farm/Textures/abc_5.
			switch (attr.plantInfo.growStage)
			{
			case GrowStage.PLANT_GROW_STAGE_SEEDING: //种子状态
			case GrowStage.PLANT_GROW_STAGE_TO_HALF_MATURE: //从种子到半成熟
				flower.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/Farm/Textures/4f000001");
				break;
			case GrowStage.PLANT_GROW_STAGE_HALF_MATURE: //半成熟
			case GrowStage.PLANT_GROW_STAGE_TO_MATURE://从半成熟到成熟
				string tmpStr = "other/Farm/Textures/";
				tmpStr += attr.plantInfo.plantSid + "_" + 3.ToString();
				flower.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>(tmpStr);
				break;
			case GrowStage.PLANT_GROW_STAGE_MATURE: //成熟
				string tmp = "other/Farm/Textures/";
				tmp += attr.plantInfo.plantSid + "_" + 5.ToString();
				flower.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>(tmp);
				break;
			case GrowStage.PLANT_GROW_STAGE_DIE: //已死亡
				flower.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/Farm/Textures/4f000002");
				break;
			}
		}
	}
	
	private void Update()
	{
		// Adds frame time and runs logic then render once the sum passes 0.2 s; resetting to 0
		// drops the overshoot, so with 0.15 s frames the pass runs every second frame, every 0.3
		// s.
		UpdTm += Time.deltaTime;
		if (UpdTm > 0.2f)
		{
			// Logic runs first so the render pass shows the stage and flags it has just set.
			UpdateLogic();
			UpdateRender();
			UpdTm = 0;
		}
	}
	
	float UpdTm = 0;
	private void UpdateRender()
	{
		if(attr == null)
		{
			return;
		}
		if(sTime == null)
		{
			return;
		}
		
		// Timer panel text is only refreshed while showProcess is set, which DoShow does.
		if (sTime.showProcess)
		{
			// Stage value 0 shows only the plant name.
			if(attr.plantInfo.growStage == 0)
			{
				sTime.ShowProcessTime(attr.plantInfo.plantName, "","","",0);
			}
			else if (attr.plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_TO_HALF_MATURE
				||attr.plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_TO_MATURE)
			{
				// Transition stages count down to plantInfo.badTime: -(now - badTime) is the
				// seconds left, e.g. badTime 90 s ahead gives 90, and the value turns negative
				// once it has passed. The labels are the stages before and after, at growStage-1
				// and growStage+1.
				sTime.ShowCountDown(true);
				sTime.ResetStageText();
				sTime.ShowProcessTime(attr.plantInfo.plantName,
				                      GROW_STATE_NAME[(int)attr.plantInfo.Quality - 1],
						              GROW_STAGE_NAME[(int)attr.plantInfo.growStage - 1],
						              GROW_STAGE_NAME[(int)attr.plantInfo.growStage + 1],
						              -(float)(System.DateTime.Now.Subtract(attr.plantInfo.badTime).TotalSeconds));
			}
			else 
			{
				// Other stages hide the countdown, label only the current stage and pass -1 as the
				// time.
				sTime.ShowCountDown(false);
				sTime.MoveStageText();
				sTime.ShowProcessTime(attr.plantInfo.plantName,
				                      GROW_STATE_NAME[(int)attr.plantInfo.Quality - 1],
						              GROW_STAGE_NAME[(int) attr.plantInfo.growStage], "" , -1);
			}
		}
			
		// Case one: an unlocked, empty plot with soil time not yet passed (the test is >=, so
		// equal times land here) shows bare earth and hides flower, bubble and timer.
		if (attr.isUnLocked && attr.plantInfo.plantSid == "" && attr.badTime >= System.DateTime.Now)
		{
			if (!Tool.IsObjActive(earth.gameObject))
			{
				Tool.SetObjActive(earth.gameObject, true);
			}
			
			// Exactly at badTime the earth texture is left unchanged.
			if (attr.badTime > System.DateTime.Now && earth.gameObject.renderer.material.mainTexture.name != "Normalearth")
			{
				earth.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/Farm/Textures/Normalearth");
			}
			
			if(Tool.IsObjActive(flower.gameObject))
			{
				flower.gameObject.SetActiveRecursively(false);
			}
			if(Tool.IsObjActive(think.gameObject))
			{
				think.gameObject.SetActiveRecursively(false);
			}
			if(Tool.IsObjActive(show.gameObject))
			{
				show.gameObject.SetActiveRecursively(false);
			}
		}
		else if (!attr.isUnLocked)
		{
			//for计时
			if(FarmManager.IsMyRoom)
			{
				// Without user data the level cannot be compared, so nothing changes this tick.
				if(DataFactory.MyUserData == null) return;
				// Case two, locked, in the player's own room: once the user's level reaches
				// buyCondtion.level, the earth is hidden and the flower object shows the extend
				// texture with isInExtendState set. Below that level both objects are hidden.
				if(attr.buyCondtion.level  <= DataFactory.MyUserData.level)
				{
					if(Tool.IsObjActive(earth.gameObject))
					{
				    	Tool.SetObjActive(earth.gameObject, false);
					}
					if (earth.gameObject.renderer.material.mainTexture.name != "Normalearth")
					{
					    earth.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/Farm/Textures/Normalearth");
					}
					
					if (!Tool.IsObjActive(flower.gameObject))
					{
						Tool.SetActiveSelf(flower.gameObject, true);
					}
					if (flower.gameObject.renderer.material.mainTexture.name != "extend")
					{
						flower.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/Farm/Textures/extend");
					}
					if(Tool.IsObjActive(think.gameObject))
					{
				    	Tool.SetObjActive(think.gameObject, false);
					}
					if(Tool.IsObjActive(show.gameObject))
					{
				    	Tool.SetObjActive(show.gameObject, false);
					}
					flowerSrc.isInExtendState = true;
				}
				else
				{
					if(Tool.IsObjActive(flower.gameObject))
					{
						Tool.SetObjActive(flower.gameObject, false);
					}
					if(Tool.IsObjActive(earth.gameObject))
					{
						Tool.SetObjActive(earth.gameObject, false);
					}
					flowerSrc.isInExtendState = false;
				}
			}
			else 
			{
				// In another player's room a locked plot stays hidden and is never in extend
				// state.
				if(Tool.IsObjActive(flower.gameObject))
				{
					Tool.SetObjActive(flower.gameObject, false);
				}
				if(Tool.IsObjActive(earth.gameObject))
				{
					earth.gameObject.SetActiveRecursively(false);
				}
				flowerSrc.isInExtendState = false;
			}
			
		}
		else
		{
			// Case three: an unlocked plot that has a plant, or an empty one whose soil time has
			// passed.
			flowerSrc.isInExtendState = false;
			if(attr.plantInfo.plantSid == string.Empty && Tool.IsObjActive(flower.gameObject))
			{
				Tool.SetObjActive(flower.gameObject, false);
			}
			// Good soil clears both add-power flags and shows normal earth; an empty plot returns
			// here with the flower hidden.
			if(attr.badTime > System.DateTime.Now)
			{
				//地图干净，显示地
				earthSrc.isNeedAddPower = false;
				flowerSrc.isNeedAddPower = false;
				if(!Tool.IsObjActive(earth.gameObject))
				{
					Tool.SetObjActive(earth.gameObject, true);
				}
				if (earth.gameObject.renderer.material.mainTexture.name != "Normalearth")
				{
				    earth.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/Farm/Textures/Normalearth");
				}
				if(attr.plantInfo.plantSid == string.Empty)
				{
					if(Tool.IsObjActive(flower.gameObject))
				{
					Tool.SetObjActive(flower.gameObject, false);
				}
					return;
				}
				else
				{
					if(!Tool.IsObjActive(flower.gameObject))
					{
						Tool.SetObjActive(flower.gameObject, true);
					}
					
					// A flower still showing add_power was in the depleted state, so it gets its
					// stage texture back, using the same mapping as SetCellAttr.
					if (flower.gameObject.renderer.material.mainTexture.name == "add_power")
					{
						//从地里移出来的，需要加载植物贴图
						if (attr.plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_SEEDING ||
							attr.plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_TO_HALF_MATURE)
						{
							flower.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/Farm/Textures/4f000001");
						}
						else if (attr.plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_HALF_MATURE ||
							attr.plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_TO_MATURE)
						{
							string tmpStr = "other/Farm/Textures/";
							tmpStr += attr.plantInfo.plantSid + "_" + 3.ToString();
							flower.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>(tmpStr);
						}
						else if (attr.plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_MATURE)
						{
							string tmp = "other/Farm/Textures/";
							tmp += attr.plantInfo.plantSid + "_" + 5.ToString();
							flower.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>(tmp);
						}
						else if(attr.plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_DIE)
						{
							flower.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/Farm/Textures/4f000002");
						}
					}
				}
			}
			else
			{
				// Soil past badTime flags both scripts for add power, shows poor earth and the
				// add_power flower with a mature-size collider, hides the bubble and skips the
				// status icons.
				earthSrc.isNeedAddPower = true;
				flowerSrc.isNeedAddPower = true;
				//植物死掉了，显示addpower的效果
				if (earth.gameObject.renderer.material.mainTexture.name != "PoorPowerEarth")
				{
				    earth.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/Farm/Textures/PoorPowerEarth");
				}
				if (flower.gameObject.renderer.material.mainTexture.name != "add_power")
				{
					flower.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/Farm/Textures/add_power");
					// The collider is resized whenever the texture switches or the flower object
					// is turned back on.
					ChangeColliderBoxByStage(GrowStage.PLANT_GROW_STAGE_MATURE);
				}
				if(!Tool.IsObjActive(flower.gameObject))
				{
					Tool.SetObjActive(flower.gameObject, true);
					ChangeColliderBoxByStage(GrowStage.PLANT_GROW_STAGE_MATURE);
				}
				
				if(Tool.IsObjActive(think.gameObject))
				{
					Tool.SetObjActive(think.gameObject, false);
				}
				return;
			}
			//显示头顶状态
			if (attr.plantInfo.isNeedFertilize)
			{
				// Bubble icons go by priority: fertilize, then insects, then water, then harvest,
				// else none; every branch except insects hides the bug animation first.
				if(anm_bug != null)
				{
					if(Tool.IsObjActive(anm_bug.transform.gameObject))
					{
						Tool.SetActiveSelf(anm_bug.transform.gameObject, false);
					}
				}
				if(!Tool.IsObjActive(think.gameObject))
				{
					Tool.SetObjActive(think.gameObject, true);
				}
				if(thinkIcon.gameObject.renderer.material.mainTexture.name != "needFertilize")
				{
					thinkIcon.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/Farm/Textures/needFertilize");
				}
			}
			else if(attr.plantInfo.isNeedInsects)
			{
				// The bug animation is created once, as a child of flower on its layer at a fixed
				// offset, and is created or shown only on a tick where the bubble was still
				// hidden; the icon texture changes either way.
				if(!Tool.IsObjActive(think.gameObject))
				{
					if(anm_bug == null)
					{
						anm_bug = Object.Instantiate(Resources.Load("other/Farm/AnmPrefab/anm_bug")) as GameObject;
						anm_bug.layer = flower.gameObject.layer;
						anm_bug.transform.parent = flower;					
						anm_bug.transform.localPosition = new Vector3(3f, 6.5f, -14f);
					}
					if(!Tool.IsObjActive(think.gameObject))
				{
					Tool.SetObjActive(think.gameObject, true);
				}
					if(!Tool.IsObjActive(anm_bug.gameObject))
					{
                		Tool.SetActiveSelf(anm_bug.transform.gameObject, true);
					}			
				}
				if(thinkIcon.gameObject.renderer.material.mainTexture.name != "needInsects")
				{
					thinkIcon.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/Farm/Textures/needInsects");
				}
			}
			else if(attr.plantInfo.isNeedWatered)
			{
				if(anm_bug != null)
				{
					if(Tool.IsObjActive(anm_bug.transform.gameObject))
					{
						Tool.SetActiveSelf(anm_bug.transform.gameObject, false);
					}
				}
				// The water icon appears only when a plant is present.
				if(attr.plantInfo.plantSid != string.Empty)
				{
					if(!Tool.IsObjActive(think.gameObject))
					{
						Tool.SetObjActive(think.gameObject, true);
					}
					if(thinkIcon.gameObject.renderer.material.mainTexture.name != "needWater")
					{
						thinkIcon.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/Farm/Textures/needWater");
					}
				}
			}
			else if(attr.plantInfo.CanHarvest)
			{
				if(anm_bug != null)
				{
					if(Tool.IsObjActive(anm_bug.transform.gameObject))
					{
						Tool.SetActiveSelf(anm_bug.transform.gameObject, false);
					}
				}
				if(!Tool.IsObjActive(think.gameObject))
				{
					Tool.SetObjActive(think.gameObject, true);
				}
				if(thinkIcon.gameObject.renderer.material.mainTexture.name != "canHarvest")
				{
					thinkIcon.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/Farm/Textures/canHarvest");
				}
			}
			else
			{   
				if(anm_bug != null)
				{
					if(Tool.IsObjActive(anm_bug.gameObject))
					{
						Tool.SetActiveSelf(anm_bug.gameObject , false);
					}
				}
				if(Tool.IsObjActive(think.gameObject))
				{
					Tool.SetObjActive(think.gameObject, false);
				}
			}
		}
	}
	
	
	//--------------------------
	//  客户端逻辑（定时执行）
	//	-	1、判断肥料成熟时间
	//	-   2、判断肥料死亡时间
	//	-	3、判断肥料是否需要浇水（状态）
	//	-	4、判断肥料是否需要施肥（状态）
	//	-	5、判断肥料是否需要打虫（状态）
	//--------------------------
	private void UpdateLogic()
	{
		//不论是否被踩踏，死亡时间到自动死亡
		//active false时 update仍执行

		
		if (!FarmManager.isInited && !Global.i.isEnterGame || attr == null)
		{
			// && binds tighter than ||, so the pass is skipped when attr is null, or when
			// FarmManager is not inited and the game has not been entered either.
			return;
		}
		// The death check runs before the stage switch, so a half-mature or mature plant past
		// dieTM dies even if watered, and its bubble is hidden.
		if(attr.plantInfo.dieTM <= System.DateTime.Now)
		{
			if((attr.plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_HALF_MATURE
				||attr.plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_MATURE))
			{
				ChangeFlowerStage(GrowStage.PLANT_GROW_STAGE_DIE);
				think.gameObject.SetActiveRecursively(false);
			}
		}
		
		//需要施肥状态
		if (!attr.plantInfo.isFertilized)
		{
			// isNeedFertilize is true only while the plant is unfertilized and inside the
			// fertilize window; the insects flag below follows the same rule.
			if (attr.plantInfo.inFertilizeDuration)
			{
				attr.plantInfo.isNeedFertilize = true;
			}
			else
			{
				attr.plantInfo.isNeedFertilize = false;
			}
		}
		else
		{
			attr.plantInfo.isNeedFertilize = false;
		}
		
		//需要打虫状态
		if (!attr.plantInfo.isInsects)
		{
			if (attr.plantInfo.inInsectsDuration)
			{
				attr.plantInfo.isNeedInsects = true;
			}
			else
			{
				attr.plantInfo.isNeedInsects = false;
			}
		}
		else
		{
			attr.plantInfo.isNeedInsects = false;
		}
		
		// With no need and nothing to harvest, the bubble is hidden here as well as in
		// UpdateRender.
		if(!attr.plantInfo.isNeedWatered
				&& !attr.plantInfo.isNeedInsects
				&& !attr.plantInfo.isNeedFertilize
				&& !attr.plantInfo.CanHarvest)
		{
			{
				if(Tool.IsObjActive(think.gameObject))
				{
					Tool.SetObjActive(think.gameObject, false);
				}
			}
		}
		
		//阶段变化
		switch (attr.plantInfo.growStage)
		{
		case GrowStage.PLANT_GROW_STAGE_SEEDING: //种子状态
		  // The seed stage waits for watering, then moves to nextStage; until then isNeedWatered
		  // stays set.
		  if (attr.plantInfo.isWatered)
		  {
			attr.plantInfo.isNeedWatered = false;
			ChangeFlowerStage(attr.plantInfo.nextStage);
		  }
		  else
		  {
			attr.plantInfo.isNeedWatered = true;
		  }
		  break;
		case GrowStage.PLANT_GROW_STAGE_TO_HALF_MATURE: //从种子到半成熟
		case GrowStage.PLANT_GROW_STAGE_TO_MATURE://从半成熟到成熟
		  // Transition stages end when plantInfo.badTime, set by CalcBadTime on entry, has passed.
		  if (attr.plantInfo.badTime <= System.DateTime.Now)
		  {
			ChangeFlowerStage(attr.plantInfo.nextStage);
		  }
		  break;
		case GrowStage.PLANT_GROW_STAGE_HALF_MATURE: //半成熟
		  // Half-mature: an unwatered plant past dieTM dies and a watered one advances; the two
		  // tests cannot both pass.
		  if (attr.plantInfo.dieTM <= System.DateTime.Now && !attr.plantInfo.isWatered)
		  {
			ChangeFlowerStage(GrowStage.PLANT_GROW_STAGE_DIE);
		  }
		  if (attr.plantInfo.isWatered)
		  {
			ChangeFlowerStage(attr.plantInfo.nextStage);
		  }
		  break;
		case GrowStage.PLANT_GROW_STAGE_MATURE: //成熟
		  if (attr.plantInfo.dieTM <= System.DateTime.Now)
		  {
			    ChangeFlowerStage(GrowStage.PLANT_GROW_STAGE_DIE);
		  }
		  break;
		case GrowStage.PLANT_GROW_STAGE_DIE: //已死亡
		  break;
		case GrowStage.PLANT_GROW_STAGE_NONE:
		  break;
		}
	}
	
	//--------------------------
	//  计算各个节点的时间
	//--------------------------
	//计时后若花为成熟阶段则计算所有
	//算恶化时间
	private void CalcBadTime()
	{   
		// Only transition stages get a bad time: now plus half of maxGrowDays, e.g. maxGrowDays 4
		// gives 2 days from now. The new value is written back to FarmManager.
		if(attr.plantInfo.growStage != GrowStage.PLANT_GROW_STAGE_TO_HALF_MATURE && attr.plantInfo.growStage != GrowStage.PLANT_GROW_STAGE_TO_MATURE)
		{
			return;
		}
		System.DateTime tm = System.DateTime.Now.AddDays(ItemMgr.i[attr.plantInfo.plantSid].maxGrowDays * 0.5);
		attr.plantInfo.badTime = tm;
		
		FarmManager.i.UpdateGurdenDataById(attr.cellID, ref attr);
	
	}
	
	//计算打虫补水施肥时间
	private void CalcOptionsTimes()
	{
		if(attr.plantInfo.growStage != GrowStage.PLANT_GROW_STAGE_TO_HALF_MATURE && attr.plantInfo.growStage != GrowStage.PLANT_GROW_STAGE_TO_MATURE)
		{
			return;
		}
		//和服务器保证一致
		System.DateTime tmInsectsBegin = attr.plantInfo.badTime.AddDays(ItemMgr.i[attr.plantInfo.plantSid].maxGrowDays * -0.1f);
		System.DateTime tmInsectsEnd = attr.plantInfo.badTime;
		attr.plantInfo.insectsTMBegin = tmInsectsBegin;
		attr.plantInfo.insectsTMEnd = tmInsectsEnd;
		
		System.DateTime tmFertilizeBegin = attr.plantInfo.badTime.AddDays(ItemMgr.i[attr.plantInfo.plantSid].maxGrowDays * -0.4f);
		System.DateTime tmFertilizeEnd = attr.plantInfo.badTime.AddDays(ItemMgr.i[attr.plantInfo.plantSid].maxGrowDays * -0.2f);
		attr.plantInfo.fertilizeTMBegin = tmFertilizeBegin;
		attr.plantInfo.fertilizeTMEnd = tmFertilizeEnd;
		
		FarmManager.i.UpdateGurdenDataById(attr.cellID, ref attr);
	}
	 
	//计算死亡时间
	private void CalcDieTime()
	{
		// Die time counts from now: a settled stage adds maxDieDays[0] (half-mature) or
		// maxDieDays[1] (mature). A transition stage first adds its half-of-maxGrowDays length,
		// e.g. maxGrowDays 4 and maxDieDays[0] 1 give 3 days. Other stages keep dieTM, but attr is
		// still written back.
		switch(attr.plantInfo.growStage)
		{
			case (GrowStage.PLANT_GROW_STAGE_HALF_MATURE):
				attr.plantInfo.dieTM = System.DateTime.Now.AddDays(ItemMgr.i[attr.plantInfo.plantSid].maxDieDays[0]);
				break;
			case (GrowStage.PLANT_GROW_STAGE_MATURE):
				attr.plantInfo.dieTM = System.DateTime.Now.AddDays(ItemMgr.i[attr.plantInfo.plantSid].maxDieDays[1]);
				break;
			case (GrowStage.PLANT_GROW_STAGE_TO_HALF_MATURE):
				attr.plantInfo.dieTM = System.DateTime.Now.AddDays(
					ItemMgr.i[attr.plantInfo.plantSid].maxGrowDays * 0.5f + ItemMgr.i[attr.plantInfo.plantSid].maxDieDays[0]);
				break;
			case (GrowStage.PLANT_GROW_STAGE_TO_MATURE):
				attr.plantInfo.dieTM = System.DateTime.Now.AddDays(
					ItemMgr.i[attr.plantInfo.plantSid].maxGrowDays * 0.5f + ItemMgr.i[attr.plantInfo.plantSid].maxDieDays[1]);
				break;
		}
		FarmManager.i.UpdateGurdenDataById(attr.cellID, ref attr);
	}
	
	//--------------------------
	// 变更花的状态 
	//	- 变更到当前阶段的时间必须在调用此函数之前赋值或计算
	//	如： attr.growStage = PLANT_GROW_STAGE.PLANT_GROW_STAGE_MATURE;
	//		attr.badTIme = DateTime.Now.AddDays(2);
	//		ChangeFlowerStage(PLANT_GROW_STAGE.PLANT_GROW_STAGE_MATURE)
	//--------------------------
	//改碰撞
	public void ChangeColliderBoxByStage(GrowStage newStage)
	{
		// Collider height is 40% of the baseline for seed stages, 60% for half-mature and its
		// transition, and full for mature and dead. The center sits at half the height so the
		// bottom stays at local y 0, e.g. baseline 10 gives size 4 and center 2 for a seed. The
		// bubble moves to 62%, 80% or 100% of its baseline height; other stages change nothing.
		switch (newStage)
		{
		    case GrowStage.PLANT_GROW_STAGE_SEEDING: 
			flower.GetComponent<BoxCollider>().size = new Vector3(flowerBoxSize.x,
			                                                      0.4f*flowerBoxSize.y,flowerBoxSize.z);
			flower.GetComponent<BoxCollider>().center = new Vector3(0,0.4f*flowerBoxSize.y/2,0);
    		think.localPosition = new Vector3(think.localPosition.x,0.62f * thinkPosition.y,think.localPosition.z);
			break;
		    case GrowStage.PLANT_GROW_STAGE_TO_HALF_MATURE: 
			flower.GetComponent<BoxCollider>().size = new Vector3(flowerBoxSize.x,
			                                                      0.4f*flowerBoxSize.y,flowerBoxSize.z);
			flower.GetComponent<BoxCollider>().center = new Vector3(0,0.4f* flowerBoxSize.y/2,0);
    		think.localPosition = new Vector3(think.localPosition.x, 0.62f * thinkPosition.y,think.localPosition.z);
			break;
		case GrowStage.PLANT_GROW_STAGE_HALF_MATURE: 
		case GrowStage.PLANT_GROW_STAGE_TO_MATURE: 
			flower.GetComponent<BoxCollider>().size = new Vector3(flowerBoxSize.x,
			                                                      0.6f*flowerBoxSize.y,flowerBoxSize.z);
			flower.GetComponent<BoxCollider>().center = new Vector3(0, 0.6f*flowerBoxSize.y/2,0);
    		think.localPosition = new Vector3(think.localPosition.x, 0.8f * thinkPosition.y,think.localPosition.z);
			break;
		case GrowStage.PLANT_GROW_STAGE_MATURE: //成熟
		case GrowStage.PLANT_GROW_STAGE_DIE: //已死亡
			flower.GetComponent<BoxCollider>().size = new Vector3(flowerBoxSize.x,
			                                                      flowerBoxSize.y,flowerBoxSize.z);
			flower.GetComponent<BoxCollider>().center = new Vector3(0, flowerBoxSize.y/2,0);
    		think.localPosition = new Vector3(think.localPosition.x, thinkPosition.y,think.localPosition.z);
			break;
			
			}
	}
	
	//花变状态
	public GrowStage ChangeFlowerStage(GrowStage newStage)
	{
		
		// Each case sets growStage and texture, then resets the care flags for that stage.
		// FarmManager gets the updated attr afterwards in every case, and the argument is returned
		// unchanged.
		switch (newStage)
		{
		case GrowStage.PLANT_GROW_STAGE_SEEDING: //种子状态
			attr.plantInfo.growStage = GrowStage.PLANT_GROW_STAGE_SEEDING;
			flower.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/Farm/Textures/4f000001");
			Tool.SetActiveSelf(flower.gameObject, true);
			
			attr.plantInfo.isFertilized = false;
			attr.plantInfo.isInsects = false;
			attr.plantInfo.isWatered = false;
			attr.plantInfo.isNeedWatered = true;
			ChangeColliderBoxByStage(newStage);
			break;
		case GrowStage.PLANT_GROW_STAGE_TO_HALF_MATURE: //从种子到半成熟
			attr.plantInfo.growStage = GrowStage.PLANT_GROW_STAGE_TO_HALF_MATURE;
			flower.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/Farm/Textures/4f000001");
			//浇水即阶段结束
			attr.plantInfo.isWatered = true;
			attr.plantInfo.isNeedWatered = false;
			attr.plantInfo.isInsects = false;
			attr.plantInfo.isFertilized = false;
			// Entering a transition computes the bad time first, then the die and care-window
			// times that depend on it.
			CalcBadTime();
			CalcDieTime();
			CalcOptionsTimes();
			ChangeColliderBoxByStage(newStage);
			break;
		case GrowStage.PLANT_GROW_STAGE_HALF_MATURE: //半成熟
			attr.plantInfo.growStage = GrowStage.PLANT_GROW_STAGE_HALF_MATURE;
			string tmpStr = "other/Farm/Textures/";
			tmpStr += attr.plantInfo.plantSid + "_" + 3.ToString();
			flower.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>(tmpStr);
			
			CalcDieTime();
			// Half-mature marks insects and fertilize as done so UpdateLogic keeps their need
			// flags off; only watering is asked for.
			attr.plantInfo.isWatered = false;
			attr.plantInfo.isNeedWatered = true;
			attr.plantInfo.isInsects = true;
			attr.plantInfo.isFertilized = true;
			attr.plantInfo.isNeedInsects = false;
			attr.plantInfo.isNeedFertilize = false;
			ChangeColliderBoxByStage(newStage);
			break;
		case GrowStage.PLANT_GROW_STAGE_TO_MATURE: //从半成熟到成熟
			attr.plantInfo.growStage = GrowStage.PLANT_GROW_STAGE_TO_MATURE;
			string tmpStr1 = "other/Farm/Textures/";
			tmpStr1 += attr.plantInfo.plantSid + "_" + 3.ToString();
			flower.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>(tmpStr1);

			CalcBadTime();
			CalcDieTime();
			CalcOptionsTimes();
			// To-mature clears isInsects and isFertilized so the new care windows can raise needs
			// again.
			attr.plantInfo.isWatered = true;
			attr.plantInfo.isNeedWatered = false;
			attr.plantInfo.isInsects = false;
			attr.plantInfo.isFertilized = false;
			attr.plantInfo.isNeedInsects = false;
			attr.plantInfo.isNeedFertilize = false;
			ChangeColliderBoxByStage(newStage);
			break;
		case GrowStage.PLANT_GROW_STAGE_MATURE: //成熟
			attr.plantInfo.growStage = GrowStage.PLANT_GROW_STAGE_MATURE;
			string tmpStr2 = "other/Farm/Textures/";
			tmpStr2 += attr.plantInfo.plantSid + "_" + 5.ToString();
			flower.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>(tmpStr2);
			CalcDieTime();
			attr.plantInfo.isWatered = true;
			attr.plantInfo.isNeedWatered = false;
			attr.plantInfo.isInsects = true;
			attr.plantInfo.isFertilized = true;
			attr.plantInfo.isNeedInsects = false;
			attr.plantInfo.isNeedFertilize = false;
			ChangeColliderBoxByStage(newStage);
			break;
		case GrowStage.PLANT_GROW_STAGE_DIE: //已死亡
			
			// Death only swaps the texture and clears needs; the collider keeps its previous size.
			attr.plantInfo.growStage = GrowStage.PLANT_GROW_STAGE_DIE;
			flower.gameObject.renderer.material.mainTexture = Store.i.GetRes<Texture>("other/Farm/Textures/4f000002");
			attr.plantInfo.isNeedFertilize = false;
			attr.plantInfo.isNeedInsects = false;
			attr.plantInfo.isNeedWatered = false;
			break;
		default:
			break;
		}
		FarmManager.i.UpdateGurdenDataById(attr.cellID, ref attr);
		return newStage;
	}
	
	
	private void PlayTargetCmdAnimation(FarmCmd cmd)
	{
		// The prefab name comes from the enum name, e.g. FarmCmd.Water loads
		// other/Farm/AnmPrefab/anm_Water.
		GameObject go = Object.Instantiate(Resources.Load("other/Farm/AnmPrefab/anm_" + cmd.ToString())) as GameObject;
		go.gameObject.layer = transform.gameObject.layer;
		go.transform.parent = flower;
		// 根据不同的操作设置位置和角度
		
		Vector3 oldScale = go.transform.localScale;
		// Half scale, then a pose per command; commands not listed keep whatever pose parenting
		// gave them.
		go.transform.localScale = 0.5f * oldScale;
		switch(cmd)
		{
			case FarmCmd.Water:
				go.transform.localPosition = new Vector3(-37.5f,50,-6);
				go.transform.localEulerAngles = new Vector3(45,180,0);
				break;
			case FarmCmd.Harvest:
				go.transform.localPosition = new Vector3(4.5f,50,-38);
				go.transform.localEulerAngles = new Vector3(45,180,0);
				break;
			case FarmCmd.Fertilize:
				go.transform.localPosition = new Vector3(-38.5f,39.5f,6);
				go.transform.localEulerAngles = new Vector3(0,180,0);
				break;
			case FarmCmd.Insects:
				go.transform.localPosition = new Vector3(-41.5f,50,-15);
				go.transform.localEulerAngles = new Vector3(45,180,45);
				break;
			case FarmCmd.RemoveFlower:
				go.transform.localPosition = new Vector3(-15,30.5f,-20);
				go.transform.localEulerAngles = new Vector3(45,180,0);
				break;
		}
		Tool.SetActiveSelf(go.transform.gameObject, true);
	}
	
	//种植花种子
	//同一个idx不能进行两次同样操作，服务器只能检测一次
	//不同idx可进行多次,get比较时再确定下一次对当前花的操作的idx
	//用被操作的花id，避免用两次一样操作时不知道对哪朵花进行
	private void PlantFlower(string flowerId , string bagIdx)
	{
		//当前土地如果是解锁状态
		if(attr.CanUse)
		{
			// This cooldown uses attr.lastClickTime, stored on the plot data rather than on this
			// component.
			if((System.DateTime.Now - attr.lastClickTime).TotalSeconds < 4)
			{
				return;
			}
			attr.lastClickTime = System.DateTime.Now;
			// The seed leaves the bag before the plant request is sent.
			BagMgr.i.doDeleteSeed();
			
			// The request carries a fresh attr with only the cell id, seed stage and plant ids,
			// plus the bag slot index.
			landCellAttrEx tmpAttr = new landCellAttrEx();
			tmpAttr.attr = new LandCellAttr();
			tmpAttr.attr.cellID = attr.cellID;
			tmpAttr.attr.plantInfo.growStage = GrowStage.PLANT_GROW_STAGE_SEEDING;
			tmpAttr.attr.plantInfo.plantNid = CommonUtils.ParseInt16(flowerId);
			tmpAttr.attr.plantInfo.plantSid = flowerId;
			tmpAttr.index = bagIdx;
			
			FarmManager.i.UpdateServerData(FarmCmd.Plant, tmpAttr);
		}
	}
	
	//浇水
	private void WaterFlower()
	{
		// The stamp is taken before the energy and need checks, so a rejected tap still starts a
		// new 4 second wait; fertilize, insects and remove follow the same order.
		if((System.DateTime.Now - lastWaterTime).TotalSeconds < 4)
		{
			return;
		}
		lastWaterTime = System.DateTime.Now;
		// Energy below 2 blocks care actions.
		if(DataFactory.MyUserData.power < 2)
		{
			NoticeUi.iNote(LocalLang.Farm.lackof_energy);
			return;
		}
		if (!attr.plantInfo.isNeedWatered)
		{
			NoticeUi.iNote(LocalLang.Farm.noneed_water);
			return;
		}
		PlayTargetCmdAnimation(FarmCmd.Water);
		
		// Local data is written back before the server request.
		FarmManager.i.UpdateGurdenDataById(attr.cellID, ref attr);
		FarmManager.i.UpdateServerData(FarmCmd.Water , attr);
	}
	
	//施肥
	private void FertilizeFlower()
	{

		if((System.DateTime.Now - lastFertilizeTime).TotalSeconds < 4)
		{
			return;
		}
		lastFertilizeTime = System.DateTime.Now;
		if(DataFactory.MyUserData.power < 2)
		{
			NoticeUi.iNote(LocalLang.Farm.lackof_energy);
			return;
		}
		if (!attr.plantInfo.isNeedFertilize)
		{
			NoticeUi.iNote(LocalLang.Farm.noneed_fert);
			return;
		}
		PlayTargetCmdAnimation(FarmCmd.Fertilize);
		FarmManager.i.UpdateGurdenDataById(attr.cellID, ref attr);
		FarmManager.i.UpdateServerData(FarmCmd.Fertilize, attr);
	}
	
	//打虫
	private void InsectsFlower()
	{
		if((System.DateTime.Now - lastInsectsTime).TotalSeconds < 4)
		{
			return;
		}
		lastInsectsTime = System.DateTime.Now;
		if(DataFactory.MyUserData.power < 2)
		{
			NoticeUi.iNote(LocalLang.Farm.lackof_energy);
			return;
		}
		if (!attr.plantInfo.isNeedInsects)
		{
			NoticeUi.iNote(LocalLang.Farm.noneed_bug);
			return;
		}
		PlayTargetCmdAnimation(FarmCmd.Insects);
		FarmManager.i.UpdateGurdenDataById(attr.cellID, ref attr);
		FarmManager.i.UpdateServerData(FarmCmd.Insects , attr);
	}
	
	//收获
	private void HarvestFlower()
	{
		// No 4 second cooldown here. Checks run in order: energy, stage, death, already harvested,
		// then a 30 second gap since the last accepted request, whose stamp is set only when all
		// checks pass.
		if(DataFactory.MyUserData.power < 2)
		{
			NoticeUi.iNote(LocalLang.Farm.lackof_energy);
			return;
		}
		if(attr.plantInfo.growStage != GrowStage.PLANT_GROW_STAGE_MATURE &&
			attr.plantInfo.growStage != GrowStage.PLANT_GROW_STAGE_DIE)
		{
			NoticeUi.iNote(LocalLang.Farm.cannot_harvest);
			return;
		}
		if(attr.plantInfo.growStage == GrowStage.PLANT_GROW_STAGE_DIE)
		{
			NoticeUi.iNote(LocalLang.Farm.cannot_harvest_die);
			return;
		}
		if(attr.plantInfo.isHarvested)
		{
			NoticeUi.iNote(LocalLang.Farm.already_harvest);
			return;
		}
		if((float)System.DateTime.Now.Subtract(attr.plantInfo.lastQeqHarvestTM).TotalSeconds < 30)
		{
			NoticeUi.iNote(LocalLang.Farm.wait_harvest);
			return;
		}
		attr.plantInfo.lastQeqHarvestTM = System.DateTime.Now;
		PlayTargetCmdAnimation(FarmCmd.Harvest);
        FarmManager.i.UpdateServerData(FarmCmd.Harvest , attr);
	}
	
	//移除
	private void RemoveFlower()
	{
		if((System.DateTime.Now - lastRemoveTime).TotalSeconds < 4)
		{
			return;
		}
		lastRemoveTime = System.DateTime.Now;
		if(DataFactory.MyUserData.power < 2)
		{
			NoticeUi.iNote(LocalLang.Farm.lackof_energy);
			return;
		}
		// No need check: the remove request is sent whatever state the plant is in.
		PlayTargetCmdAnimation(FarmCmd.RemoveFlower);
		FarmManager.i.UpdateServerData(FarmCmd.RemoveFlower , attr);

	}
	
	//单击点击花
	private void OnClickFlower()
	{
		if((System.DateTime.Now - lastClickFlowerTime).TotalSeconds < 4)
		{
			return;
		}
		lastClickFlowerTime = System.DateTime.Now;
		// This click cooldown comes on top of each action's own, so one tap must pass both;
		// options not listed do nothing.
		switch (FarmManager.i.FarmOptionState)
		{
		case FarmOption.RemoveFlower :
			RemoveFlower();
			break;
		case FarmOption.Water :
			WaterFlower();
			break;
		case FarmOption.Insects :
			InsectsFlower();
			break;
		case FarmOption.Fertilize :
			FertilizeFlower();
			break;
		case FarmOption.Harvest :
			HarvestFlower();
			break;
		}
	}
	
	//双击点击花
	private void CareFlower()
	{
		if((System.DateTime.Now - lastCareTime).TotalSeconds < 4)
		{
			return;
		}
		lastCareTime = System.DateTime.Now;
		// Care priority is water, fertilize, insects, harvest, unlike the bubble in UpdateRender,
		// where fertilize and insects come before water.
		if(attr.plantInfo.isNeedWatered)
		{
			WaterFlower();
		}
		else if(attr.plantInfo.isNeedFertilize)
		{
			FertilizeFlower();
		}
		else if(attr.plantInfo.isNeedInsects)
		{
			InsectsFlower();
		}
		else if(attr.plantInfo.CanHarvest)
		{
			HarvestFlower();
		}
		else
		{
			return;
		}
	}
	
	//双击点击 增加能量
	private void AddEarthPower()
	{
		if((System.DateTime.Now - lastAddPowerTM).TotalSeconds < 4)
		{
			return;
		}
		lastAddPowerTM = System.DateTime.Now;
		//花babtime<当前时间 已死亡,addpower有效
		//earth的bad时间<=当前时间，在工作时间内，addpower有效
		if(attr.isUnLocked && attr.badTime <= System.DateTime.Now)
		{
			// Only unlocked plots whose soil time has passed are sent; there is no energy check.
			FarmManager.i.UpdateServerData(FarmCmd.AddEarthPower , attr);
		}
	}
	
	//单击解锁土地
	private void UnLockEarth()
	{
		if((System.DateTime.Now - lastUnLockTm).TotalSeconds < 4)
		{
			return;
		}
		lastUnLockTm = System.DateTime.Now;
		
		// A zero gold or bone price skips that check, the level is always checked, and the unlock
		// request goes out only after all of them pass.
		if (!attr.isUnLocked)
		{
			//尚未解锁
			if(attr.buyCondtion.gold != 0 && DataFactory.MyUserData.gameMoney < attr.buyCondtion.gold)
			{
				NoticeUi.iNote(LocalLang.Farm.lackof_money);
				return;
			}
			if (attr.buyCondtion.bone != 0 && DataFactory.MyUserData.allRMB < attr.buyCondtion.bone)
			{
				NoticeUi.iNote(LocalLang.Farm.lackof_bone);
				return;
			}
			if (DataFactory.MyUserData.level < attr.buyCondtion.level)
			{
				NoticeUi.iNote(LocalLang.Farm.lackof_lvl);
				return;
			}
			FarmManager.i.UpdateServerData(FarmCmd.UnLockEarth , attr);
		}
		else  //已经解锁
		{
			// An unlocked plot past badTime only gets a notice.
			if(System.DateTime.Now >= attr.badTime)
			{
				//恶化的土地
				NoticeUi.iNote(LocalLang.Farm.lackof_fert);
			}
		}
	}
	
	//发种子
	private void DoPlant()
	{
		// Plants the seed last chosen in BagMgr.
		PlantFlower(BagMgr.i.prevChooseSeed.sId , BagMgr.i.prevChooseSeed.idx);
	}
	
	//计时器显示
	private void DoShow()
	{
		// Turns on the timer panel at full alpha and stamps tagTime with the current Time.time.
		sTime.showProcess = true;
		Tool.SetObjActive(show.gameObject, true);
		sTime.myAlpha = 1;
		sTime.tagTime = Time.time;
		Debug.Log("show");
	}
	
	/*用于客户端大厅界面无限刷新，手动释放 所有相关联的引用
	*/
	void OnDestroy(){
		// Removing the handler stops FarmManager from calling UpdateRender on a destroyed cell.
		FarmManager.i.EnterYardDlg -= OnEnterYardUpdate;
		attr = null;
		earth = null;
		flower = null;
		think = null;
	}
}
