/*
 * Holds each user's mail messages as received from the server and drives the new-mail indicators.
 * GetMsgList returns the held list and asks for a refresh, or asks for the first page when there
 * is no list yet. The server's reply comes back through MsgExec. ParseEmailData turns the entries
 * into MsgData objects and records each user's newest and oldest creation times, for paging. The
 * hasNewEmail and hasNewEmailData flags decide when House and UserUi show new-mail markers.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class EmailMng
{
	static EmailMng _i;
	public Dictionary<string, List<MsgData>> emailMsgList;
	bool isNeedFreshUI = true;
	bool hasNewEmail;
	bool hasNewEmailData;
	Dictionary<string, string> startTimeDict;
	Dictionary<string, string> oldTimeDict;
	public bool msgEnd;
	public int allCnt = 0;
	public DateTime preGetTime = new DateTime ();
	/// <summary>
	/// Holds the number of entries from the last "gt" "2" batch, which MsgExec passes to
	/// NewsUI.FreshNews; it is 0 after a "1" or "3" batch.
	/// </summary>
	int freshCnt;
	#region property
	public bool IsNeedFreshUI {
		get {
			return isNeedFreshUI;
		}
		set {
			isNeedFreshUI = value;
		}
	}
	public bool HasNewEmailData {
		get {
			return hasNewEmailData;
		}
		set {
			hasNewEmailData = value;
		}
	}
	#endregion
	EmailMng ()
	{
		emailMsgList = new Dictionary<string, List<MsgData>> ();
		startTimeDict = new Dictionary<string, string> ();
		oldTimeDict = new Dictionary<string, string> ();
		hasNewEmail = false;
		hasNewEmailData = false;
		IsNeedFreshUI = true;
	}
	
	public static EmailMng i {
		get {
			if (_i == null) {
				_i = new EmailMng ();
			}
			return _i;
		}
	}

	public void DelMsg (string userId, MsgData data)
	{
		if (!emailMsgList.ContainsKey (userId)) {
			return;
		}
		emailMsgList [userId].Remove (data);
	}
	
	public List<MsgData> GetMsgList (string userId)
	{
		if (emailMsgList.ContainsKey (userId)) {
			// A refresh of an existing list is requested at most once every 5 minutes. MsgExec
			// also resets the timer while NewsUI is active.
			if (DateTime.Now.Subtract (preGetTime).TotalMinutes > 5) {
				preGetTime = DateTime.Now;
				SendMsg ("1", "gt", "2", "tu", userId);
			}
			return emailMsgList [userId];
		} 
		preGetTime = DateTime.Now;
		i.SendMsg ("1", "gt", "1", "tu", userId);
		return null;
	}
	
	public string GetOldTime (string userId)
	{
		if (!oldTimeDict.ContainsKey (userId)) {
			return string.Empty;
		}
		return oldTimeDict [userId];
	}
	
	public string GetStartTime (string userId)
	{
		if (!startTimeDict.ContainsKey (userId)) {
			return string.Empty;
		}
		return startTimeDict [userId];
	}

	public void MsgExec (JSONObject json)
	{
		string cmd = json.GetSend<string> ("cmd");
		string userId = json.GetSend<string> ("tu");
		// The old total is kept so that an increase in "ac" can be detected below.
		int countAllCnt = allCnt;
		switch (cmd) {
		case "1":
			{
				string getType = json.GetSend<string> ("gt");
				ArrayList list = json.GetRecd<ArrayList> ("ed");
				ParseEmailData (userId, list, getType);
				allCnt = CommonUtils.ParseInt (json.GetRecd<string> ("ac"));
				if (json.RecdHasKey ("hne")) {
					hasNewEmail = json.GetRecd<string> ("hne") == "1";
				}
				if (hasNewEmail) {			
					OnRoom ();
				}	
				if(NewsUI.IsOpenType(4)){
					NewsUI.i.FreshNews(freshCnt);
				}	
				break;
			}
		case "2":
			{
				if (json.RecdHasKey ("ed")) {
					ArrayList list = json.GetRecd<ArrayList> ("ed");
					// Cmd "2" expects the user's list to exist already from an earlier load; null
					// or uuid-less entries are dropped before the new ones are inserted.
					emailMsgList [userId].RemoveAll (item => item == null || CommonUtils.IsEmpty (item.uuid));
					ParseEmailData (userId, list, "2");	
					NewsUI.FreshNewUI (4);
				}
				allCnt = CommonUtils.ParseInt (json.GetRecd<string> ("ac"));
				break;
			}
		} 
		// For example, if allCnt goes from 5 to 7 while NewsUI is active, hasNewEmailData becomes
		// true.
		if ((allCnt > countAllCnt) || hasNewEmail) {
			if (NewsUI.i != null && NewsUI.i.IsAct) {
				hasNewEmailData = true;
			}
		}
		if (House.i != null && hasNewEmailData && Global.i.IsMyRoom) {
			House.i.ShowNewEmail ();
		}
		if (NewsUI.i != null && NewsUI.i.IsAct) {
			preGetTime = DateTime.Now;
		}
	}
	
	public void AddNewMsg (string userId, MsgData msgData)
	{
		if (!emailMsgList.ContainsKey (userId)) {
			emailMsgList [userId] = new List<MsgData> ();
		}
		emailMsgList [userId].Insert (0, msgData);
		NewsUI.FreshNewUI (4);
	}
	
	void ParseEmailData (string userId, ArrayList list, string getType)
	{
		if (!emailMsgList.ContainsKey (userId)) {
			emailMsgList [userId] = new List<MsgData> ();
		}
		if (list == null) {
			return;
		}
		bool flag = false;
		// For "gt" "1" and "3", a batch of fewer than 10 entries marks the end of the messages,
		// and freshCnt is reset to 0. For "2", freshCnt keeps the batch size.
		freshCnt = list.Count;
		switch (getType) {
		case "1":
		case "3":
			if (freshCnt < 10) {
				msgEnd = true;
			}
			freshCnt = 0;
			break;
		}
		foreach (Hashtable data in list) {
			MsgData msgData = ParseGiftData (data);
			switch (getType) {
			case "1":
				{
					emailMsgList [userId].Add (msgData);
					if (!flag) {
						flag = true;
						// For "1", the first entry sets the start time and the last entry sets the
						// old time. For "2", each entry is inserted at the front, so the last
						// entry processed ends up first.
						startTimeDict [userId] = msgData.DateCreate;
					}
					oldTimeDict [userId] = msgData.DateCreate;
					break;	
				}
			case "2":
				{
					emailMsgList [userId].Insert (0, msgData);
					startTimeDict [userId] = msgData.DateCreate;
					break;
				}
			case "3":
				{
					emailMsgList [userId].Add (msgData);
					oldTimeDict [userId] = msgData.DateCreate;
					break;
				}
			}			
			// Each sender's base info is requested, and the callback loads that sender's head
			// image.
			ParkMgr.i.GetBaseInfo (msgData.fromId, msgData.fromName, GetBaseInfoCall);
		}
	}

	void GetBaseInfoCall(object param){
		UserData userData = (UserData)param;
		if(CommonUtils.IsEmpty(userData.ID)){
			return;
		}
		//基本信息里有头像 走头像缓存机制就可以了
		HeadImgManager.LoadHead(userData.ID,7);
	}
	
	public void OnRoom ()
	{		
		if (Global.i.isEnterGame && hasNewEmail) {
			UserUi.i.HasNewFeeds = hasNewEmail;
		}
	}
	
	private MsgData ParseGiftData (Hashtable data)
	{
		MsgData msgData = new MsgData ();
		msgData.uuid = (string)data ["uuid"];
		msgData.UserId = (string)data ["u"];
		msgData.fromId = (string)data ["tu"];
		msgData.fromName = CommonUtils.Base64Decode ((string)data ["tn"]);
		string tname = msgData.fromName;
		msgData.MsgId = "10091";
        // The content is template "10104", filled with the sender's name, followed by the
        // Base64-decoded "em" body.
        msgData.SetParamValues (MsgManager.GetMsgContent ("10104", tname) + CommonUtils.Base64Decode ((string)data["em"]));
		msgData.DateCreate = (string)data ["g_c"];
		return msgData;
	}
	
	public void SendMsg (string cmd, params System.Object[] paramVals)
	{
		GameUtils.SendMsg ("em", cmd, paramVals);
	}

	/// <summary>
	/// Drops the instance, so the next access builds empty lists and dictionaries.
	/// </summary>
	public static void LogoutGC () {
		_i = null;
	}
}
