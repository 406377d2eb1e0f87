/*
 * Queues outgoing JSON requests by request id and, on each Update, sends the lowest-id request, no
 * sooner than sleepTime after the last, to the message server or the main server. Replies arrive
 * through the AddRespose callback into a queue, and Update processes one of them per call. Failed
 * or unparsable replies go back through AddSend with attempt limits. Repeated timeouts and a
 * cookie mismatch lead to Logout, which stops sending. While a network check is pending, Update
 * only polls the network state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using UnityEngine;

public class HTTPClientManager
{
	private static HTTPClientManager instance;
	
	/// <summary>
	/// Ids start at 1000 and only grow, so the sorted request list sends the oldest request first.
	/// </summary>
	private long requestId = 1000;
	private float sleepTime = 0.05f;
	private float preSendTime;
	
	private bool logout = false;
	private SortedList<long, JSONObject> requestList;
	private Queue<ResponseData> responseList;
	
	private int timeoutCnt = 0;
	private bool checkNet = false;
	public string browserCookie = string.Empty;
	
	private DateTime clientLastConnectDate;
	
	private HTTPClientManager()
	{
		clientLastConnectDate = DateTime.Now;
		requestList = new SortedList<long, JSONObject>();
		responseList = new Queue<ResponseData>();
		checkNet = false;
		logout = false;
		timeoutCnt = 0;
		browserCookie = string.Empty;
	}

	public static HTTPClientManager i
	{
		get
		{
			if (instance == null)
				instance = new HTTPClientManager();
			return instance;
		}
	}
	
	public void SendMsg(JSONObject json)
	{
		// Each new message starts with trycnt 0; AddSend counts attempts from there.
		json.Add("req_id", requestId++);
		json.JustAdd("trycnt", 0);
		AddSend(json);
	}

	private void AddSend(JSONObject json)
	{
		Debug.Log("[HTTPClientManager.AddSend] AddSend Start !");
		if(!Native.i.NotReachable && Native.i.netState != NetState.ABLE)
		{
			Native.i.CheckNetAble();
			checkNet = true;
		}
		// At most 250 pending requests; beyond that a new request is dropped with a warning.
		if(requestList.Count < 250)
		{
			int tryCount = json.GetSend<int>("trycnt");
			int limitCount = 1;
			string m = json.GetSend<string>("m");
			switch(m)
			{
				case "c":
				case "e":
					limitCount = 2;
					break;
				default:
					break;
			}
			
			// Before entering the game, a request gets up to 21 attempts (trycnt 0 to 20); in
			// game, only one, or two for m "c" or "e". A "c" request sends at trycnt 1, retries at
			// 2, then is dropped.
			if(tryCount > 20 || (Global.i.isEnterGame && tryCount >= limitCount))
			{
				return;
			}
			
			json.JustAdd("trycnt", tryCount + 1);
			
			long reqId = json.GetSend<long>("req_id");
			
			// A retry reuses its req_id, so it keeps its original place in the send order.
			requestList[reqId] = json;
		}
		else
		{
			Debug.LogWarning("[HTTPClientManager.AddSend] Too many requests !");
		}
	}
	
	/// <summary>
	/// Drops any leftover pending entry for the same id so a reply and a queued retry do not both
	/// stand.
	/// </summary>
	private void AddRespose(ResponseData data)
	{
		long reqId = data.sendJson.GetSend<long>("req_id");
		if(requestList.ContainsKey(reqId))
			requestList.Remove(reqId);
		
		responseList.Enqueue(data);
	}
	
	public void Update()
	{
		if(checkNet)
		{
			CheckNet();
			return;
		}
		SendExecute();
		ResposeExecute();
	}
	
	/// <summary>
	/// A reply comes either as a WWW result or as an HTTP status; empty errors or status OK count
	/// as success and reset timeoutCnt.
	/// </summary>
	private void ResposeExecute()
	{
		if(responseList.Count <= 0)
			return;
		
		ResponseData data = responseList.Dequeue();
		
		if(data.www != null)
		{
			if(!CommonUtils.IsEmpty(data.respError) || !CommonUtils.IsEmpty(data.www.error))
			{
				Debug.Log("HTTPClientManager.ResposeExecute] respError : " + data.respError + ", data.www.error : " + data.www.error + ", send json : " + data.sendJson.ToString());
				timeoutCnt++;
				HttpTimeOut(data.sendJson);
			}
			else
			{
				timeoutCnt = 0;
				bool fromServer = ParseResp(data.wwwText, data.sendJson, true);
				
				// ParseResp returns false only when the reply body cannot be parsed; before
				// entering the game such a request is resent.
				if(!fromServer && !Global.i.isEnterGame)
					AddSend(data.sendJson);
				else
					data.GC();
			}
		}
		else
		{
			HttpStatusCode resp = data.status;
			switch(resp)
			{
				case HttpStatusCode.OK:
				{
					timeoutCnt = 0;
					bool fromServer = ParseResp(data.resp, data.sendJson, true);
					if(!fromServer && !Global.i.isEnterGame)
						AddSend(data.sendJson);
					else
						data.GC();
					break;
				}
				default:
					timeoutCnt++;
					HttpTimeOut(data.sendJson);
					break;
			}
		}
	}
	
	private void SendExecute()
	{
		// Nothing is sent after logout or while a network check runs.
		if(logout || requestList.Count <= 0 || checkNet)
			return;
		
		if(Time.time - preSendTime < sleepTime)
			return;
		
		preSendTime = Time.time;
		if(!CheckCookie())
		{
			Logout();
			return;
		}
		// Keys[0] is the smallest id in the sorted list.
		long reqId = requestList.Keys[0];
		JSONObject data = null;
		
		requestList.TryGetValue(reqId, out data);
		
		requestList.Remove(reqId);
		
		HTTPBase.TimeoutTime = 50000;
		
		// Requests carrying "msg_s", such as Poller's periodic polls, go to the message server.
		bool fromMsgServer = data.SendHasKey("msg_s");
		if(fromMsgServer)
			HTTPBase.PostDataThread(UrlMgr.msgServer, data, new ResponseExecute(AddRespose));
		else
			HTTPBase.PostDataThread(UrlMgr.server, data, new ResponseExecute(AddRespose));
	}
	
	/// <summary>
	/// While the state is NONE, checkNet stays set and Update keeps skipping sends; ABLE and ENABLE
	/// both resume sending.
	/// </summary>
	private bool CheckNet()
	{
		Debug.Log("[HTTPClientManager.CheckNet] netState ; " + Native.i.netState);
		switch(Native.i.netState)
		{
			case NetState.NONE:
				break;
			case NetState.ABLE:
				checkNet = false;
				NoticeUi.Unact();
				break;
			case NetState.ENABLE:
				checkNet = false;
				if(!Global.i.isEnterGame || !Constants.userCache)
					Native.i.AlertNetEnable(false);
				break;
		}
		return true;
	}
	
	
	/// <summary>
	/// Only two non-empty cookies that differ count as a mismatch; outside the game the check
	/// always passes.
	/// </summary>
	private bool CheckCookie()
	{
		if(!Global.i.isEnterGame)
			return true;
		
		if(!SwithPlat.IsWestern())
			Native.i.JSCall("GetUnityCookie");	
		
		if(!HTTPBase.HasWWWCookie())
			return true;
		string nowCookie = HTTPBase.GetCookie();
		
		if(CommonUtils.IsEmpty(browserCookie) || CommonUtils.IsEmpty(nowCookie) || nowCookie == browserCookie)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Per-method retry policy: "p", "s", "b" and "g" are not retried; "l" retries only while there
	/// is no user id and flags logout after twice checkNetCnt timeouts; "ud" always retries; the
	/// rest retry until checkNetCnt timeouts and then go to CSrvMng. Resetting trycnt keeps
	/// AddSend's attempt limit from dropping these retries.
	/// </summary>
	bool HttpTimeOut(JSONObject json)
	{
		bool isLogout = false;
		string m = json.GetSend<string>("m");
		switch(m)
		{
			case "p":
				if(json.SendHasKey("cmd"))
				{
					string cmd = json.GetSend<string>("cmd");
					switch(cmd)
					{
						case "gg":
						{
							Debug.Log("pay time out : " + json.ToString());
							break;
						}
						case "kr":
						{
							Debug.Log("pay time out : " + json.ToString());
							break;
						}
					}
				}
				break;
			
			case "s":
			case "b":
			case "g":
				break;
			
			case "l":
				if(CommonUtils.IsEmpty(DataFactory.MyUserId))
				{
					if(timeoutCnt >= Native.i.checkNetCnt * 2)
					{
						timeoutCnt = 0;
						isLogout = true;
					}
					
					json.JustAdd("trycnt", 0);
					AddSend(json);
				}
				break;
			
			case "ud":
				if(timeoutCnt >= Native.i.checkNetCnt)
				{
					timeoutCnt = 0;
					isLogout = true;
				}
				
				json.JustAdd("trycnt", 0);
				AddSend(json);
				break;
			
			default:
				if(timeoutCnt >= Native.i.checkNetCnt)
				{
					if(!CSrvMng.ParseResp(json, false, true))
					{
						timeoutCnt = 0;
						bool netNeed = CSrvMng.NeedNet(json);
						if(!Global.i.isEnterGame && netNeed)
						{
							AddSend(json);
						}
						else if(Constants.userCache && netNeed)
						{
							NoticeUi.iNote(MsgManager.GetMsgContent("10170"));
						}
						isLogout = true;
					}
				}
				else
				{
					AddSend(json);
				}
				break;
		}
		return isLogout;
	}
	
	public bool ParseResp(string respStr, JSONObject json, bool fromServer)
	{
		Debug.Log("[HTTPClientManager.ParseResp] request: " + JSONObject.ToString(json.SendData));
		Debug.Log("[HTTPClientManager.ParseResp] respStr: " + respStr);
		try
		{
			json = json.ParseRecdJosn(respStr);
			if(json == null)
				return false;
			
			string rm = json.GetRecd<string>("rm");
			switch(rm)
			{
				case "11003":
					MsgConfirmUI.i.Alert(false, Tool.Quit, null, "11003", CommonUtils.Base64Decode(json.GetRecd<string>("ssm")));
					return true;
				case "404":
					// drop
				case "99":
					// drop
					return true;

				// After re-queuing, execution falls through to the action dispatch below rather
				// than returning.
				case "502":
				case "504":
					// again send
					AddSend(json);
					break;
				
				case "98":
					Logout();
					return true;
				
				case "97":
					Native.i.JSCall("RetWelcome");
					return true;
			}
			
			string m = json.GetSend<string>("m");
			BaseAction act = BeanFactory.GetAction(m);
			if(act == null)
				return true;
			
			act.DoProcess(json);
			
			// Only replies from the server stamp clientLastConnectDate, which Logout reads to pick
			// its message.
			if(fromServer)
			{
				CSrvMng.RecData(json);
				clientLastConnectDate = DateTime.Now;
			}
		}
		catch(Exception e)
		{
			Debug.LogWarning("[HTTPClientManager.ParseResp] exception : " + e.Message + e.StackTrace);
		}
		
		return true;
	}
	
	private void Logout()
	{
		logout = true;
				
		// 11 * 60 + 30 is 690 minutes, 11.5 hours since the last server reply.
		if(DateTime.Now.Subtract(clientLastConnectDate).TotalMinutes > (11 * 60 + 30))
		{
			MsgConfirmUI.i.Alert(false, Native.i.Logout, false, Native.i.Logout, false, "10038");
		}
		else
		{
			Debug.LogWarning("Logout!!");
			MsgConfirmUI.i.Alert(false, Native.i.Logout, false, Native.i.Logout, false, "10033");
		}
	}
	
	#region Switch Account of LogOut
	/// <summary>
	/// Dropping the instance makes the next i access build a fresh manager with empty queues and
	/// cleared flags.
	/// </summary>
	public static void LogoutGC()
	{
		instance = null;
	}
	#endregion
}
