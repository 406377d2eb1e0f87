/*
 * Keeps the touch state of one character object and passes each touch event to an overridable
 * hook. It also answers animation notices. playOnceDict arms an animation name when its start
 * notice arrives, and the end or interrupt notice disarms it. When an armed animation ends, the
 * character's CmdData decides which animation plays next. The Animation found in Awake and its
 * name are the keys for CmdData and AnimationManager lookups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseBehaviour : AbstractBaseBehaviour
{
	protected FingerTouch beginEvt = null;

	protected FingerTouch moveEvt = null;

	protected FingerTouch endEvt = null;

	protected FingerTouch cancelEvt = null;

	protected FingerTouch dbClkEvt = null;

	protected float beginTime = 0f;

	protected float moveTime = 0f;

	protected float endTime = 0f;

	protected float cancelTime = 0f;

	protected bool begin = false;

	protected bool moved = false;

	protected bool ended = false;

	public Animation anim;

	public string nowCmdB = string.Empty;

	/// <summary>
	/// Keyed by ObjectAnimName. The value is true from the start notice until an end or interrupt
	/// notice consumes it, so each start leads to end handling at most once.
	/// </summary>
	private Dictionary<string, bool> playOnceDict = new Dictionary<string, bool>();

	protected string targetName;

	private string charaName = string.Empty;

	/// <summary>
	/// Returns an empty string when Awake found no Animation; CheckState returns early in that
	/// case.
	/// </summary>
	public string characterName
	{
		get
		{
			if (anim == null)
			{
				return string.Empty;
			}
			return anim.name;
		}
	}

	/// <summary>
	/// anim and targetName are set before AwakeFunc, so subclass overrides can use them.
	/// </summary>
	public void Awake()
	{
		anim = GameUtils.FindAnim(base.transform);
		targetName = base.transform.gameObject.name;
		AwakeFunc();
	}

	public virtual void AwakeFunc()
	{
	}

	public virtual void StartFunc()
	{
	}

	public void Start()
	{
		StartFunc();
	}

	public void CatchFrisbee()
	{
		anim.transform.GetComponent<AiAnim>().CatchFrisbee();
	}

	/// <summary>
	/// Records the event and time, clears moved and ended, and then calls the subclass hook.
	/// </summary>
	public void FingerBegin(FingerTouch evt)
	{
		Debug.Log("[BaseBehaviour.FingerBegin] [" + base.name + "] targetName = " + targetName);
		beginEvt = evt;
		beginTime = Time.time;
		ended = false;
		moved = false;
		begin = true;
		FingerTouchBegin(evt);
	}

	public void FingerMove(FingerTouch evt)
	{
		moveEvt = evt;
		moveTime = Time.time;
		moved = true;
		begin = true;
		ended = false;
		FingerTouchMove(evt);
	}

	/// <summary>
	/// End, cancel and double-click all write the same event and time into both the end and cancel
	/// fields.
	/// </summary>
	public void FingerEnd(FingerTouch evt)
	{
		endEvt = evt;
		cancelEvt = evt;
		endTime = Time.time;
		cancelTime = Time.time;
		begin = false;
		moved = false;
		ended = false;
		FingerTouchEnd(evt);
	}

	public void FingerCancel(FingerTouch evt)
	{
		cancelEvt = evt;
		endEvt = evt;
		endTime = Time.time;
		cancelTime = Time.time;
		begin = false;
		moved = false;
		ended = false;
		FingerTouchCancel(evt);
	}

	public void DoubleClick(FingerTouch evt)
	{
		dbClkEvt = evt;
		endEvt = evt;
		endTime = Time.time;
		cancelTime = Time.time;
		begin = false;
		moved = false;
		ended = false;
		FingerDoubleClick(evt);
	}

	public override void FingerTouchBegin(FingerTouch evt)
	{
	}

	public override void FingerTouchMove(FingerTouch evt)
	{
	}

	public override void FingerTouchEnd(FingerTouch evt)
	{
	}

	public override void FingerTouchCancel(FingerTouch evt)
	{
	}

	public override void FingerDoubleClick(FingerTouch evt)
	{
		Debug.Log("double click.");
	}

	/// <summary>
	/// A notice for an unarmed name is ignored. The flag is cleared first, so a repeated end notice
	/// does nothing.
	/// </summary>
	public override void PlayAnimNoticeEnd(AnimState param)
	{
		if (!playOnceDict.ContainsKey(param.ObjectAnimName) || !playOnceDict[param.ObjectAnimName])
		{
			return;
		}
		playOnceDict[param.ObjectAnimName] = false;
		CmdData data = DataFactory.GetData<CmdData>(param.ObjectName);
		if (data.NowState.Equals("conForFrisbee"))
		{
			return;
		}
		// The character has moved on to another state, so the notice is handled as an interrupt.
		if (!data.NowState.Equals(param.behaviourName))
		{
			PlayAnimNoticeInterrupt(param);
			return;
		}
		// IsDoing is cleared even when EndCondition later stops the chain.
		data.IsDoing = false;
		if (!data.Now.EndCondition())
		{
			return;
		}
		// Picks the next animation in priority order: the previous behaviour if GotoPre is set;
		// the behaviour's Next; the queued data.Next, which is cleared so it plays once; the
		// command's AutoNext; and finally the command's gotoPre.
		BehavBaseData behavBaseData = BehavBase.GetBehavBaseData(data.NowBehav);
		if (behavBaseData.GotoPre && !CommonUtils.IsEmpty(data.PreBehav))
		{
			AnimationManager.GetInstance(param.ObjectName).PlayTargetAnimation(anim, data.NowState, data.PreBehav);
		}
		else if (!CommonUtils.IsEmpty(behavBaseData.Next))
		{
			AnimationManager.GetInstance(param.ObjectName).PlayTargetAnimation(anim, data.NowState, behavBaseData.Next);
		}
		else if (data.Next != null)
		{
			AnimationManager.GetInstance(param.ObjectName).PlayTargetAnimation(anim, data.NextState);
			data.Next = null;
		}
		else if (!CommonUtils.IsEmpty(data.NowCmdBaseData.AutoNext))
		{
			AnimationManager.GetInstance(param.ObjectName).PlayTargetAnimation(anim, data.NowCmdBaseData.AutoNext);
		}
		else if (data.NowCmdBaseData.gotoPre)
		{
			AnimationManager.GetInstance(param.ObjectName).PlayPreAnim(anim);
		}
	
	// Runs after the chain even when no branch matched, but not after the early returns.
	EndFuncExecute(param);
	}

	public void ClearAll()
	{
		if (playOnceDict != null)
		{
			playOnceDict.Clear();
		}
	}

	/// <summary>
	/// Removing the entry makes a later end notice for this name a no-op until a new start arms it
	/// again.
	/// </summary>
	public void ForceEnd(AnimState param)
	{
		CheckState();
		if (!playOnceDict.ContainsKey(param.ObjectAnimName))
		{
			return;
		}
		playOnceDict.Remove(param.ObjectAnimName);
	}
	private void CheckState()
	{
		if (CommonUtils.IsEmpty(characterName))
		{
			return;
		}
		// When the other dog is in "t_sick_lick", its current command is advanced to the next
		// step.
		Transform anotherDog = DogMgr.i.GetAnotherDog(characterName);
		if (anotherDog == null)
		{
			return;
		}
		CmdData data = DataFactory.GetData<CmdData>(anotherDog.name);
		string nowState = data.NowState;
		switch (nowState)
		{
		case "t_sick_lick":
			data.Now.PlayNext();
			break;
		
		}

	}

	/// <summary>
	/// "fangxia" plays aiSit through the manager for characterName. "jie" plays goback through the
	/// manager for this object's name. Other behaviours do nothing.
	/// </summary>
	private void EndFuncExecute(AnimState param)
	{
		switch (param.behaviourName)
		{

		case "shit":
	
				break;
		case "fangxia":
				AnimationManager.GetInstance(characterName).PlayTargetAnimation(anim, "aiSit");
				break;
		case "jie":
				AnimationManager.GetInstance(base.name).PlayTargetAnimation(base.animation, "goback");
				break;

		}
	}

	/// <summary>
	/// Adds the key on first use. Starting the same animation again re-arms it.
	/// </summary>
	public override void PlayAnimNoticeStart(AnimState param)
	{
		if (playOnceDict.ContainsKey(param.ObjectAnimName))
		{
			playOnceDict[param.ObjectAnimName] = true;
		}
		else
		{
			playOnceDict.Add(param.ObjectAnimName, true);
		}
	}

	public override void PlayAnimNoticeInterrupt(AnimState param)
	{
		Debug.Log("[BaseBehaviour] PlayAnimOnceInterrupt " + param.ObjectAnimName);
		// Skipped if the name is not armed, or if the character is still in this behaviour's
		// state.
		if (!playOnceDict.ContainsKey(param.ObjectAnimName) || !playOnceDict[param.ObjectAnimName])
		{
			return;
		}
		CmdData data = DataFactory.GetData<CmdData>(characterName);
		if (data.NowState.Equals(param.behaviourName))
		{
			return;
		}
	
		playOnceDict[param.ObjectAnimName] = false;
		// A running character is stopped through AIFollow.
		if (DataFactory.GetData<CmdData>(characterName).NowAnim.Equals("run"))
		{
			GetComponent<AIFollow>().MoveStop(true);
		}
	}
}
