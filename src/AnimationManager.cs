/*
 * Drives one dog's command state machine and animation playback, with one manager cached per dog
 * name. ChangeState runs a chain of gates (interaction and task rules, sickness, the behaviour's
 * own Condition, break and pre lists) and only then swaps the CmdData Now, Pre and Next
 * behaviours. PlayTargetAnimation calls ChangeState, ends the previous behaviour, plays the new
 * one through PlayAnim, and starts the PlaySound coroutine, which times bark sounds as fractions
 * of the clip length. When a behaviour cannot start, playback chains into the command's AutoNext
 * through the same entry points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimationManager
{
	/// <summary>
	/// Cache for the main dog's manager; LogoutGC clears it so the next MyMgr read binds to the new
	/// user's main dog key.
	/// </summary>
	private static AnimationManager myMgr;
	/// <summary>
	/// One manager per dog name; entries are only ever added here, and LogoutGC does not clear
	/// them.
	/// </summary>
	private static Dictionary<string, AnimationManager> mngDict = new Dictionary<string, AnimationManager>();
	
	public static AnimationManager MyMgr
	{
		get
		{
			if(myMgr == null)
				myMgr = AnimationManager.GetInstance(DataFactory.MyUserData.mainDogData.key);
			return myMgr;
		}
	}
	
	private string name;
	
	private AnimationManager(string name)
	{
		this.name = name;
	}
	
	/// <summary>
	/// Lazily creates and registers a manager, so repeated calls with the same name return the same
	/// object.
	/// </summary>
	public static AnimationManager GetInstance(string name)
	{
		if(mngDict.ContainsKey(name))
		{
			return mngDict[name];
		}
		else
		{
			AnimationManager mng = new AnimationManager (name);
			mngDict[name] = mng;
			return mng;
		}
	}
	
	
	/// <summary>
	/// While dressing, only "stand" passes. While a type "7" command runs with InterMng's interFlag
	/// set, only the matching follow-up passes: from "cmd_ia_take_food_to", "forEat" returns true
	/// but "run" returns false; "park" and "cmd_ia_end" skip this block.
	/// </summary>
	private bool CheckCondition(string state)
	{
		CmdData cmdData = DataFactory.GetData<CmdData>(name);
		if("dress".Equals(cmdData.NowState) && state != "stand")
		{
			return false;
		}
		
		if((state != "park") && (cmdData.NowCmdBaseData.Type == "7") && InterMng.Instance.interFlag && state != "cmd_ia_end")
		{
			if(cmdData.NowState == "cmd_ia_take_food_to")
			{
				if(state == "forEat" || state == "eatRotate")
				{
					return true;
				}
			}
			if(cmdData.NowState == "cmd_ia_take_water_to")
			{
				if(state == "forDrink" || state == "drinkRotate")
				{
					return true;
				}
			}
			return false;
		}
		// Outside the interaction block, a type "7" command may only move to another type "7"
		// command, and from "cmd_ia_end_to_stand" only "stand" or a type "7" command is allowed.
		if(state != "park")
		{
			if(cmdData.NowCmdBaseData.Type == "7"
				&& (cmdData.NowState != "cmd_ia_end_to_stand")
				&& (CmdBase.GetCmdBaseDataByCmdName(name, state).Type != "7"))
			{
				return false;
			}
			else if(cmdData.NowState == "cmd_ia_end_to_stand" && state != "stand"
					&& (CmdBase.GetCmdBaseDataByCmdName(name, state).Type != "7"))
			{
				return false;
			}
		}
		
		// During tasks 10001, 10002, 10003 and 10009, "run" and "run_back" are refused.
		if(TaskManager.IsCurrentTask ("10001") || 
			TaskManager.IsCurrentTask ("10002") || 
			TaskManager.IsCurrentTask ("10003") || 
			TaskManager.IsCurrentTask ("10009"))
		{
			if(state == "run" || state == "run_back")
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns true only when Now has been replaced; every gate that fails returns false and leaves
	/// CmdData untouched.
	/// </summary>
	public bool ChangeState(string state)
	{
		if(CommonUtils.IsEmpty(state))
		{
			return false;
		}
		if(!CheckCondition(state))
		{
			return false;
		}
		
		CmdData nowCD = DataFactory.GetData<CmdData>(name);
		GameData gd = DataFactory.GetData<GameData>(name);
		
		// A sick dog refuses commands whose data is marked not sickCanDo and shows a notice; a
		// state with no command data passes this check.
		if(gd.IsSick)
		{
			CmdBaseData mCmdData = CmdBase.GetCmdBaseDataByCmdName(name, state);
			if(mCmdData!=null && !mCmdData.sickCanDo)
			{
				string msg = MsgManager.GetMsgContent("10016", new string[]{gd.Name});
				NoticeUi.iNote(msg);
				return false;
			}
		}
		
		// Requesting the state already active does nothing and returns false.
		if(state.Equals(nowCD.NowState))
			return false;
		
		
		CmdBaseData newCD = CmdBase.GetCmdBaseDataByCmdName(name, state);
		if(newCD == null)
			Debug.LogWarning("[AnimationManager.ChangeState] no this CmdBaseData : " + state);
		CmdBehavBase behavBase = CmdBehavClses.GetCmdBehavCls(name, state);
		// The target behaviour's own Condition can veto the change.
		if(!behavBase.Condition())
		{
			return false;
		}
		CmdBaseData oldCD = DataFactory.GetData<CmdData>(name).NowCmdBaseData;
		
		// The change is allowed when the old command lists the state in breakeds; when the new
		// command has no pre list, BreakOnly decides, but only if the old command has no breakeds;
		// otherwise a pre entry equal to the current state (ignoring case) allows it, and a pre
		// entry "all" defers to BreakOnly. Example: old breakeds ["sit"] lets "sit" through at
		// once, while "run" with no pre list is refused.
		bool breaked = false;
		bool hasBreakOnly = false;
		string[] breakeds = oldCD.breakeds;
		if(breakeds != null && breakeds.Length > 0)
		{
			hasBreakOnly = true;
			foreach(string breaked2 in breakeds)
			{
				if(breaked2.Equals(state))
				{
					breaked = true;
					break;
				}
			}
		}
		
		if(!breaked)
		{
			string[] pres = newCD.pre;
			if(pres == null || pres.Length <= 0)
			{
				if(!hasBreakOnly)
					breaked = BreakOnly(oldCD, newCD);
			}
			else
			{
				if(!breaked)
				{
					foreach(string pre in pres)
					{
						if(pre=="all")
						{
							breaked = BreakOnly(oldCD, newCD);
						}
						else
						{
							if(CommonUtils.EqualsIgnoreCase(nowCD.NowState, pre))
							{
								breaked = true;
								break;
							}
						}
					}
				}
			}
		}
		
		
		if(!breaked)
		{
			return false;
		}
		
		// The outgoing behaviour gets PreEnd before any CmdData fields change.
		nowCD.Now.PreEnd();
		
		if(nowCD.IsDoing)
			nowCD.IsDoing = false;
		
		nowCD.LookAt = newCD.lookAt;
		// The dog's script receives nowCD.NowState as read before Now is replaced below.
		if(DogMgr.i.GetDog(name)!=null)
			DogMgr.i.GetDog(name).GetComponent<BaseDogScript>().ChangeState(nowCD.NowState, state);
		
		// Pre keeps the outgoing behaviour so PlayAnim can End it and PlayPreAnim can swap back to
		// it.
		if(!state.Equals(nowCD.NowState))
			nowCD.Pre = nowCD.Now;
		
		
		// If the new command declares a lead-in from the current state, the lead-in becomes Now
		// and the requested behaviour waits in Next: going to B with lead-in X makes Now X and
		// Next B.
		string preCmd = newCD.GetPreCmd(nowCD.NowState);
		if(!CommonUtils.IsEmpty (preCmd))
		{
			// The outgoing behaviour is ended right away only when its EndCondition allows it.
			if(nowCD.Pre.EndCondition ())
				nowCD.Pre.End ();
			nowCD.Next = CmdBehavClses.GetCmdBehavCls(name, state);
			state = preCmd;
		}
		
		
		nowCD.Now = CmdBehavClses.GetCmdBehavCls(name, state);
		
		nowCD.Now.ReInit ();
		
		// Type "1" commands reset AITime to 0 and tell the dog's AiAnim the new state; other types
		// stamp AITime with the current time. With no dog transform, the method returns false
		// although Now and Pre are already updated.
		if(nowCD.Now.cmdBaseData.Type != "1")
		{
			nowCD.AITime = Time.time;
		}
		else
		{
			nowCD.AITime = 0F;
			Transform dog = DogMgr.i.GetDog(name);
			if(dog == null)
				return false;
			
			dog.GetComponent<AiAnim>().UpdateNowBehaviour(state);
		}
		return true;
	}
	
	/// <summary>
	/// An absent or empty breakedOnly list lets any command interrupt; otherwise only the names it
	/// lists do, so ["stand"] allows "stand" and refuses "run".
	/// </summary>
	private bool BreakOnly(CmdBaseData nowCmd, CmdBaseData nextCmd)
	{
		bool breaked = false;
		if(nowCmd.breakedOnly == null || nowCmd.breakedOnly.Length <= 0)
		{
			breaked = true;
		}
		else
		{
			foreach(string breakOnlyName in nowCmd.breakedOnly)
			{
				if(nextCmd.Name == breakOnlyName)
				{
					breaked = true;
					break;
				}
			}
		}
		return breaked;
	}
	
	/// <summary>
	/// Both static overloads resolve the manager from the transform's name; the string overload
	/// first looks the dog up in DogMgr.
	/// </summary>
	public static bool PlayTargetAnimation(Transform dog, string behav)
	{
		return GetInstance(dog.name).PlayTargetAnimation(dog.animation, behav);
	}
	public static bool PlayTargetAnimation(string name, string behav)
	{
		Transform dog = DogMgr.i.GetDog(name);
		return GetInstance(dog.name).PlayTargetAnimation(dog.animation, behav);
	}
	
	public bool PlayTargetAnimation(UnityEngine.Animation anim, string playCmd)
	{
		return PlayTargetAnimation(anim, playCmd, -1f);
	}
	
	/// <summary>
	/// Order matters: the state changes first, then the old behaviour's BehavEnd, then PlayAnim
	/// ends Pre and starts Now, and only then do BehavStart and the sound coroutine run.
	/// </summary>
	public bool PlayTargetAnimation(UnityEngine.Animation anim, string playCmd, float speed)
	{
		if(CommonUtils.IsEmpty(playCmd))
			return false;
		bool success = ChangeState(playCmd);
		
		if(success)
		{
			CmdData cd = DataFactory.GetData<CmdData>(name);
			
			cd.Pre.BehavEnd();
			
			PlayAnim(anim, cd, speed, cd.NowBehav);
			cd.Now.BehavStart();
			
			Global.i.StartCoroutine(PlaySound(anim, cd));
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Switches only the behaviour inside the current command, skipping every ChangeState gate, and
	/// always returns true.
	/// </summary>
	public bool PlayTargetAnimation(UnityEngine.Animation anim, string playCmd, string behav)
	{
		CmdData cd = DataFactory.GetData<CmdData>(name);
		
		cd.Now.BehavEnd();
		

		cd.NowBehav = behav;
		PlayNowBehav(anim, cd);
		Global.i.StartCoroutine(PlaySound(anim, cd));
		return true;
	}
	
	public void PlayAnim(UnityEngine.Animation anim, CmdData cmdData)
	{
		PlayAnim(anim, cmdData, -1f);
	}
	
	/// <summary>
	/// Ends Pre, prepares Now and stops if its Condition fails. When Start returns false, it plays
	/// a behaviour instead: the one supplied, or else the NowBehav of the command's AutoNext,
	/// through the string-behav overload.
	/// </summary>
	public void PlayAnim(UnityEngine.Animation anim, CmdData cmdData, float speed, string behav)
	{
		CmdBehavBase cb = cmdData.Pre;
		if(cb != null)
			cb.End();
		
		CmdBehavBase now = cmdData.Now;
		
		now.PreStart();
		if(!now.Condition ())
			return;
		
		if(now.Start ())
		{
			now.EndStart(speed);
		}
		else
		{
			if(CommonUtils.IsEmpty (behav))
			{
				string autoNext = now.cmdBaseData.AutoNext;
				behav = CmdBehavClses.GetCmdBehavCls (name, autoNext).NowBehav;
			}
			
			if(CommonUtils.IsEmpty (behav))
				return;
			
			AnimationManager.GetInstance (name).PlayTargetAnimation(DogMgr.i.GetDog(name).animation, cmdData.NowState, behav);
		}
	}
	
	public void PlayAnim(UnityEngine.Animation anim, CmdData cmdData, float speed)
	{
		PlayAnim(anim, cmdData, speed, null);
	}
	
	/// <summary>
	/// If the behaviour cannot start, control chains to the command's AutoNext through the full
	/// PlayTargetAnimation, which passes through ChangeState again.
	/// </summary>
	public void PlayNowBehav(UnityEngine.Animation anim, CmdData cmdData)
	{
		CmdBehavBase now = cmdData.Now;
		if(now.BehavStart())
		{
			now.EndBehavStart();
		}
		else
		{
			AnimationManager.GetInstance(name).PlayTargetAnimation(DogMgr.i.GetDog(name).animation, now.cmdBaseData.AutoNext);
		}
	}
	
	/// <summary>
	/// Swapping Now and Pre returns to the previous behaviour without any ChangeState checks, so
	/// lookAt and the AiAnim state are re-synced by hand below.
	/// </summary>
	public void PlayPreAnim(UnityEngine.Animation anim)
	{
		CmdData cd = DataFactory.GetData<CmdData>(name);
		
		CmdBehavBase temp = cd.Now;
		cd.Now = cd.Pre;
		cd.Pre = temp;
		
		cd.Pre.BehavEnd();
		PlayAnim(anim, cd);
		cd.Now.BehavStart();
		Global.i.StartCoroutine(PlaySound(anim, cd));
		
		cd.LookAt = cd.NowCmdBaseData.lookAt;
		
		DogMgr.i.GetDog(name).GetComponent<AiAnim>().UpdateNowBehaviour(cd.NowState);
	}
	
	/// <summary>
	/// Coroutine that resolves behaviour to anim entry to base clip and uses that clip's length to
	/// time its sounds. Example: sitBark on a 4.5 s clip waits 1.1 s, 1.5 s and 0.4 s between its
	/// three barks, 30/45 of the clip in all.
	/// </summary>
	public IEnumerator PlaySound(UnityEngine.Animation anim, CmdData cmdData)
	{
		BehavBaseData behavData = BehavBase.GetBehavBaseData(cmdData.NowBehav);
		AnimBaseData animData = AnimBase.GetAnimBaseData(behavData.Anim);
		float len = anim[animData.BehavBase].clip.length;
		float wait = 0f;
		
		// The audio argument is 2 for the dog held in DogMgr.i.iDog and 3 for any other dog, or
		// when iDog is null.
		int audio = 2;
		if (DogMgr.i.iDog == null || !name.Equals(DogMgr.i.iDog.name))
		{
			audio = 3;
		}
		GameData gameData = null;
		switch(animData.Name)
		{
			case "drinkLoop":
				SoundManager.Instance.PlaySound("drinking", true, audio);
				break;
			case "eatLoop":
				SoundManager.Instance.PlaySound("eating", true, audio);
				break;
			case "sitBark":
				gameData = DataFactory.GetData<GameData>(anim.name);
				// A Scale above 0.6 uses the full barks; smaller dogs use small_bark2 at the same
				// timings.
				if(gameData.Scale > 0.6F)
				{
					wait = len * 11F / 45F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("bark", false, audio);
					wait = len * 15F / 45F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("bark", false, audio);
					wait = len * 4F / 45F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("bark2", false, audio);
				}
				else
				{
					wait = len * 11F / 45F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("small_bark2", false, audio);
					wait = len * 15F / 45F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("small_bark2", false, audio);
					wait = len * 4F / 45F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("small_bark2", false, audio);
				}
				break;
			case "run":
				if(Global.i.loc == Locale.Room)
				{
					SoundManager.Instance.PlaySound("run_room", true, audio);
				}
				else if(Global.i.loc == Locale.Yard)
				{
					SoundManager.Instance.PlaySound("run_yard", true, audio);
				}
				break;
			case "helloLoopBark":
				gameData = DataFactory.GetData<GameData>(anim.name);
				if(gameData.Scale > 0.6F)
				{
					wait = len * 10F / 30F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("bark", false, audio);
				
					wait = len * 10F / 30F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("bark2", false, audio);
				}
				else
				{
					wait = len * 10F / 30F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("small_bark2", false, audio);
				
					wait = len * 10F / 30F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("small_bark2", false, audio);
				}
				break;
			case "standupLoopBark":
				gameData = DataFactory.GetData<GameData>(anim.name);
				if(gameData.Scale > 0.6F)
				{
					wait = len * 6F / 20F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("bark", false, audio);
				
					wait = len * 13F / 20F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("bark2", false, audio);
				}
				else
				{
					wait = len * 6F / 20F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("small_bark2", false, audio);
				
					wait = len * 13F / 20F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("small_bark2", false, audio);
				}
				break;
			case "bark":
				gameData = DataFactory.GetData<GameData>(anim.name);
				if(gameData.Scale > 0.6F)
				{
					wait = len * 10F/73F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("bark", false, audio);
				
					wait = len * 19F / 73F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("bark", false, audio);
				
					wait = len * 9F / 73F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("bark2", false, audio);
				}
				else
				{
					wait = len * 10F/73F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("small_bark2", false, audio);
				
					wait = len * 19F / 73F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("small_bark2", false, audio);
				
					wait = len * 9F / 73F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("small_bark2", false, audio);
				}
				break;
			case "backBD":
				gameData = DataFactory.GetData<GameData>(anim.name);
				if(gameData.Scale > 0.6F)
				{
					wait = len * 49F/90F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("bark", false, audio);
				
					wait = len * 10F / 90F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("bark2", false, audio);
				}
				else
				{
					wait = len * 49F/90F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("small_bark2", false, audio);
				
					wait = len * 10F / 90F;
					yield return new WaitForSeconds(wait);
					SoundManager.Instance.PlaySound("small_bark2", false, audio);
				}
				break;
			case "washEnd":
				SoundManager.Instance.PlaySound("washEnd", true, audio);
				// The looping washEnd sound plays for one full clip length before "clean".
				wait = len;
				yield return new WaitForSeconds(wait);
				SoundManager.Instance.PlaySound("clean", false, audio);
				break;
			case "howl":
				SoundManager.Instance.PlaySound("howl", false, audio);
				break;
			
			//sick
			case "sickLoop":
				SoundManager.Instance.PlaySound("sick_bark", false, audio);
				break;
			case "sickSleepLoop":
				SoundManager.Instance.PlaySound("sleep", false, audio);
				break;
			// Animations not listed play no sound.
			default:
				break;
		}
		
	}
	
	/// <summary>
	/// Replays the current behaviour's base clip looping at speed val. In parkWalk, val above 0.25
	/// switches to the "run" clip: 0.5 gives 1.3 + 1.3 * 0.25 = 1.625, while 0.1 stays on the walk
	/// clip at 1.6 + 0.8 = 2.4.
	/// </summary>
	public void ChgSpeed(UnityEngine.Animation anim, float val){
		CmdData cd = DataFactory.GetData<CmdData>(name);
		string nextAnim = AnimBase.GetAnimBase(BehavBase.GetBehavBaseData(cd.NowBehav).Anim);
		switch(cd.NowState){
		case "parkWalk":
			
			float limit = 0.25f;
			if(val > limit){
				val -= limit;
				nextAnim = "run";
				val = 1.3f + 1.3f * val;
			} else {
				val = 1.6f + 8 * val;
			}
			break;
		}
		GameUtils.PlayAnim(anim, nextAnim, val, WrapMode.Loop, cd.NowCmdBaseData.layer, PlayMode.StopSameLayer);
	}
	
	#region Switch Account of LogOut
	/// <summary>
	/// Clears only the main-dog cache; the per-name managers in mngDict stay.
	/// </summary>
	public static void LogoutGC()
	{
		myMgr = null;
	}
	#endregion
}
