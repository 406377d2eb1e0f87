/*
 * Singleton tick driver whose Update is meant to run every frame. ItemManager updates always;
 * everything else waits until the game is entered, then runs per frame, once per second of
 * Time.time, and once per wall-clock minute. The 5- and 10-minute tasks only run when the minute
 * tick calls them, so their timing is at minute granularity.
 */
using UnityEngine;
using System;

public class Poller
{
	DateTime preOnline5 = DateTime.Now;
	DateTime preOnline10 = DateTime.Now;
	DateTime prevMinTime;
	float preSecTime;
	
	Poller ()
	{
	}
	
	static private Poller _i;

	static public Poller i {
		get {
			if(_i == null)
			{
				_i = new Poller ();
				_i.Init ();
			}
			return _i;
		}
	}

	void Init()
	{
		prevMinTime = DateTime.Now;
	}
	
	void UpdatePerSecond()
	{
		// Time.time gates the one-second tick, so it follows game time rather than the clock.
		if(Time.time - preSecTime < 1)
			return;
		
		preSecTime = Time.time;
		MoneyManager.Instance.UpdateSecond();
		PayFileOpt.i.Update();
	}
	
	void UpdatePerMin()
	{
		if(!Global.i.isEnterGame)
		{
			prevMinTime = DateTime.Now;
			return;
		}
		
		if((DateTime.Now - prevMinTime).TotalSeconds < 60)
			return;
		prevMinTime = DateTime.Now;
		
		
		UpdDogAttr();
		MsgManager.Instance.UpdatePerMin();
		GetMsgPer5Min();
		GetMsgPer10Min();
		
		MoneyManager.Instance.UpdatePerMin();
		DataFactory.MyUserData.FreshCareDog();
	
		// Family members whose family_post is 106 also send a refresh each minute.
		if(DataFactory.MyUserData.prop.family_id > 0 && DataFactory.MyUserData.prop.family_post == 106)
		{
			GameUtils.SendMsg("up", "8", "fresh_type", "1", "u",DataFactory.MyUserId);
		}
	}
	
	void GetMsgPer5Min()
	{
		JSONObject msgJson = GameUtils.GetJSONObject("pr", "1");
		msgJson.JustAdd("msg_s", true);
		// lft is 1 at most once per five minutes: ticks at minutes 1 to 4 after construction send
		// 0, and the first tick at 5 or later sends 1 and restarts the window.
		if((DateTime.Now - preOnline5).TotalMinutes < 5)
		{
			msgJson.Add("lft", 0);
		}
		else
		{
			msgJson.Add("lft", 1);
			preOnline5 = DateTime.Now;
		}
		
		GameUtils.SendMsg(msgJson);

		if(BaseData.showWorldMsg)
			GameUtils.SendMsg("world_msg", "1", "id", WorldMsgMng.i.maxId);
	}

	void GetMsgPer10Min()
	{
		if((DateTime.Now - preOnline10).TotalMinutes < 10)
			return;
		
		
		ParkMgr.i.ChkFrdLive();
		preOnline10 = DateTime.Now;
	}
	
	public void UpdatePerFrame()
	{
		MoneyManager.Instance.Update();
		MsgManager.Instance.Update();
		DogMgr.i.Update();
		TaskManager.Update();
		IconManager.Update();
		GiftManager.i.Update();
		InterMng.Instance.Update();
		CacheMng.i.Update();
	}

	public void Update ()
	{
		ItemManager.Update();
		// ItemManager runs even before the game is entered; the remaining updates wait for
		// isEnterGame.
		if(Global.i == null || !Global.i.isEnterGame) return;
		
		UpdatePerFrame();
		UpdatePerSecond();
		UpdatePerMin();
	}
	
	public void UpdDogAttr()
	{
	}
}
