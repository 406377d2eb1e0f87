/*
 * Decides which client requests must reach the server and serves some of them from the local cache
 * instead. NeedNet classifies a request by its "m" and "cmd" send fields. PostData sends the
 * request, except for "u" requests with cmd "2" or "12", which first go through ParseResp.
 * ParseResp applies offline side effects to the cache and may answer a request with cached park
 * data. RecData stores park data from a server reply in CacheMng.t, stamped with "fresh_time",
 * which ParseResp later reads back and checks for expiry.
 */
using System;
using UnityEngine;
using System.Collections;

public class CSrvMng
{
	/// <summary>
	/// Starts true and becomes false once park data has been read from cache, received from the
	/// server, or the need-net alert has been shown, so that alert appears at most once while the
	/// flag stays false.
	/// </summary>
	public static bool noParkData = true;

	/// <summary>
	/// 判断是否需要走网络
	/// </summary>
	public static bool NeedNet (JSONObject json)
	{
		// Each case below returns false for a request that can run without the network; any method
		// or cmd not matched falls through to the final return true.
		string method = json.GetSend<string> ("m");

		switch (method) {
		case "c":
			return false;
		case "e":
			{
				string cmdStr = json.GetSend<string> ("cmd");
				switch (cmdStr) {
				case "2":
				case "3":
					return false;
				}
				// Any other cmd of "e" breaks out of the switch and so needs the network.
				break;
			}
		case "d":
			{
				string cmdStr = json.GetSend<string> ("cmd");
				switch (cmdStr) {
				case "3":
					return false;
				}
				break;
			}
		// This case is inverted: only cmd "2" needs the network and every other cmd returns false.
		case "g":
			{
				string cmdStr = json.GetSend<string> ("cmd");
				switch (cmdStr) {
				case "2":
					return true;
				}
				return false;
			}
		case "u":
			{
				string cmdStr = json.GetSend<string> ("cmd");
				switch (cmdStr) {
				case "2":
				case "4":
				case "12":
					return false;
				}
				break;
			}
		case "m":
		case "pr":
		case "h":
		case "a":
		case "up":
		case "at":
			return false;
		}
		return true;
	}

	public static void PostData (string url, JSONObject json, ResponseExecute responseExecute)
	{
		string method = json.GetSend<string> ("m");
		Debug.Log ("[CSrvMng.PostData] json : " + json);
		
		// Only "u" with cmd "12" or "2" tries the cache; every other request is posted directly.
		switch (method) {
		case "u":
		{
			string cmdStr = json.GetSend<string> ("cmd");
			switch (cmdStr) {
			case "12":
			{
				// Offline, ParseResp handles the request with noNet true and nothing is posted.
				// Online, the post happens only when ParseResp returns false, meaning no fresh
				// cached answer was used.
				if (Native.i.NotReachable) {
					ParseResp (json, true, true);
				} else {
					if (!ParseResp (json, true, false)) {
						HTTPBase.PostDataNoCache (url, json, responseExecute);
					}
				}
				break;
			}
			case "2":
			{
				if (Native.i.NotReachable) {
					ParseResp (json, true, true);
				} else {
					if (!ParseResp (json, true, false)) {
						HTTPBase.PostDataNoCache (url, json, responseExecute);
					}
				}
				break;
			}
			default:
				HTTPBase.PostDataNoCache (url, json, responseExecute);
				break;
			}
			break;
		}
		default:
			HTTPBase.PostDataNoCache (url, json, responseExecute);
			break;
		}
	}

	/// <summary>
	/// Returns true only when the "u"/"12" branch answers from cache. Every other branch performs
	/// its offline cache updates and returns false.
	/// </summary>
	public static bool ParseResp (JSONObject json, bool alert, bool noNet)
	{
		string method = json.GetSend<string> ("m");
		Debug.Log ("[CSrvMng.ParseResp] json : " + json);
		string cmd;
		bool llReadCache = false;
		switch (method) {
		case "s":
		case "sp":
		{
			if (noNet) {
				DarkUi.i.isAct = false;
				if (Constants.userCache)
					MsgConfirmUI.i.Alert ("10170");
			}
			break;
		}
		case "b":
		{
			cmd = json.GetSend<string> ("cmd");
			switch (cmd) {
			case "3":
			{
				if (noNet) {
					// When offline, the positions in the "ip" send field are merged into the
					// "bd_pos" entry, and incoming keys overwrite cached ones; for example, cached
					// {a:1} plus incoming {a:2,b:3} gives {a:2,b:3}.
					Hashtable allData = CacheMng.i.GetVal<Hashtable> ("bd_pos");
					Hashtable tempData = JSONObject.Parse (json.GetSend<string> ("ip")).RecdData;
					if (allData == null) {
						allData = tempData;
					} else {
						foreach (var item in tempData.Keys) {
							allData [item] = tempData [item];
						}
					}
					// allData is still null here only when neither the cache nor the request held
					// any positions.
					if (allData != null) {
						CacheMng.i.SaveVal (allData, "bd_pos");
					}
				}
				break;
			}
			}
			   break;
		}
		case "at":
		{
			cmd = json.GetSend<string> ("cmd");
			switch (cmd) {
			case "3":
			{
				if (noNet) {
					string id = json.GetSend<string> ("i");
					ArrayList gridState = new ArrayList ();
					// AddTaskPrice fills gridState. Only on success are the completion strings
					// cached under "td", with today's date under "td"/"g_m", which GetTaskDailyCom
					// compares against.
					if (TaskManager.AddTaskPrice (id, false, gridState)) {
						string cnetString = TaskManager.complete;
						string strDaily = TaskManager.dailyComStr;
						if (!CommonUtils.IsEmpty (cnetString)) {
							CacheMng.i.SaveVal (cnetString, "td", "c");
						}
						if (!CommonUtils.IsEmpty (strDaily)) {
							string change_date = CommonUtils.GetFormatDate (DateTime.Now, "yyyy-MM-dd");
							CacheMng.i.SaveVal (strDaily,"td","dc");
							CacheMng.i.SaveVal (change_date, "td", "g_m");
						}
						Hashtable tpdata = CacheMng.i.GetVal<Hashtable> ("td", "t_p_i");
						if (tpdata == null) {
							tpdata = new Hashtable ();
							tpdata [id] = gridState;
						} else {
							// The new ids are appended to the list already stored for this id;
							// otherwise gridState becomes the entry.
							if (tpdata.ContainsKey (id)) {
								ArrayList tempPriceId = tpdata [id] as ArrayList;
								foreach (String state_id in gridState) {
									tempPriceId.Add (state_id);
								}
								tpdata [id] = tempPriceId;
							} else {
								tpdata [id] = gridState;
							}
						}
						CacheMng.i.SaveVal (tpdata, "td", "t_p_i");
					}
				}
				break;
			}
			}
			   break;
		}
		case "u":
		{
			cmd = json.GetSend<string> ("cmd");
			switch (cmd) {
			case "1":
			{
				if (noNet) {
					DarkUi.i.isAct = false;
					ParkMgr.i.UnlockOnReNet ();
					bool vipRefrsh = json.GetSend<bool> ("vr");
					if (vipRefrsh && Constants.userCache) {
						MsgConfirmUI.i.Alert ("10170");
					}
				}
				break;
			}
			case "12":
			{
				int parkId = json.GetSend<int> ("i");
				// Park data lives in the "t" cache under "d" and parkId, which is the entry
				// RecData writes.
				Hashtable allData = CacheMng.t.GetVal<Hashtable> ("d", parkId);
				// Offline, any cached data is used regardless of its age. Online, it is used only
				// while ExpireData says it is not expired, that is, while its fresh_time is within
				// 24*60 minutes.
				if (noNet) {
					DarkUi.i.isAct = false;
					ParkMgr.i.UnlockOnReNet ();
					if (allData == null) {
						if (alert && noParkData) {
							Debug.Log ("[CSrvMng.ParseResp] alert need net json : " + json);
							if (Constants.userCache) {
								MsgConfirmUI.i.Alert ("10170");
							}
							noParkData = false;
						}
					} else {
						noParkData = false;
						llReadCache = true;
					}
				} else {
					llReadCache = !CacheMng.t.ExpireData (allData);
				}
				if (llReadCache) {
					// On a cache hit, the cached table is serialized and handed to
					// HTTPClientManager as if the server had replied.
					string resp = JSONObject.ToString (allData);
					HTTPClientManager.i.ParseResp (resp, json, false);
				} else {
					// This catches the offline, no-data case when alert was false, because the
					// earlier branch already cleared noParkData when alert was true.
					if (noNet && noParkData) {
						DarkUi.i.isAct = false;
						ParkMgr.i.UnlockOnReNet ();
						if (Constants.userCache) {
							MsgConfirmUI.i.Alert ("10170");
						}
						noParkData = false;
					}
				}
				break;
			}
			}
			break;
		}
		}
		return llReadCache;
	}
	
	/// <summary>
	/// Stamps the "u"/"12" reply with the current time in "yyyy-MM-dd HH:mm:ss" format before
	/// caching it, so ExpireData can age it later.
	/// </summary>
	public static void RecData (JSONObject json)
	{
		string method = json.GetSend<string> ("m");
		switch (method) {
		case "u":
		{
			string cmdStr = json.GetSend<string> ("cmd");
			switch (cmdStr) {
			case "12":
			{
				int parkId = json.GetSend<int> ("i");
				Hashtable allData = json.RecdData;
				if (allData != null) {
					allData ["fresh_time"] = CommonUtils.GetFormatDate (DateTime.Now, "yyyy-MM-dd HH:mm:ss");
					CacheMng.t.SaveVal (allData, "d", parkId);
				}
				DarkUi.i.isAct = false;
				noParkData = false;
				break;
			}
			}
			break;
		}
		}
	}
}
