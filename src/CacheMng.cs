/*
 * Keeps a per-user tree of nested Hashtables in a DES-encrypted JSON file and rewrites the whole
 * file on every change. There are three lazily created instances, i, t and m; only t initialises
 * itself, with the user id "t", so Init must run on the others before they read or write. Each
 * value is reached by a path of keys: every key except the last names a nested table, which writes
 * create on demand. All operations do nothing when Constants.userCache is off. SyncData sends
 * selected branches to the server, Update triggers that on a network change, and LogoutGC closes
 * the files and discards the instances.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class CacheMng
{
	/// <summary>
	/// cacheFile first holds the data directory and then the full file path.
	/// </summary>
	string cacheFile;
	Hashtable dataTable;
	StreamWriter sw;
	StreamReader sr;
	FileStream fs;
	/// <summary>
	/// Makes Init run once per instance; LogoutGC discards the instances, so the next login gets
	/// fresh ones that can initialise again.
	/// </summary>
	bool inited = false;

	static CacheMng _i;

	static CacheMng _t;

	static CacheMng _m;
	
	public CacheMng ()
	{}

	public static CacheMng i {
		get {
			if (_i == null) {
				_i = new CacheMng ();
			}
			return _i;
		}
	}

	public static CacheMng t {
		get {
			if (_t == null) {
				_t = new CacheMng ();
				_t.Init ("t");
			}
			return _t;
		}
	}

	public static CacheMng m {
		get {
			if (_m == null) {
				_m = new CacheMng ();
			}
			return _m;
		}
	}

	/// <summary>
	/// On every child play after login success. 
	/// Please init this.
	/// </summary>
	public void Init (string userId)
	{
		// The file name joins the user id with Constants.cacheVer, so a different cacheVer starts
		// a new, empty file.
		if (!Constants.userCache) {
			return;
		}
		if (CommonUtils.IsEmpty (userId))
			return;
		if (inited)
			return;
		inited = true;
		cacheFile = Native.i.rwPath + "data";
		if (!Directory.Exists (cacheFile)) {
			Directory.CreateDirectory (cacheFile);
		}
		cacheFile = cacheFile + "/cache_" + userId + "_" + Constants.cacheVer;
		Load ();
	}
	
	void Load ()
	{
		if (!Constants.userCache) {
			return;
		}
		// The stream stays open for the instance's lifetime, and the reader and writer share it;
		// OpenOrCreate gives an empty file on the first run.
		fs = new FileStream (cacheFile, FileMode.OpenOrCreate, FileAccess.ReadWrite);
		sr = new StreamReader (fs);
		sw = new StreamWriter (fs);
		string str = sr.ReadToEnd ();
		if (!CommonUtils.IsEmpty (str)) {
			str = CommonUtils.DecryptDES (str);
			Debug.Log ("[CacheMng.Load] data : " + str);

			dataTable = JSONObject.Parse (str).RecdData;
		}
		// An empty or unparsable file leaves dataTable null, so it is replaced with an empty table
		// that the path walks rely on.
		if (dataTable == null) {
			dataTable = new Hashtable ();
		}
	}

	/// <summary>
	/// Logout this instance.
	/// When logout, the static variable need to variable.
	/// So GC will be collection.
	/// </summary>
	public static void LogoutGC ()
	{
		if (_i != null) {
			_i.GC ();
			_i = null;
		}
		if (_t != null) {
			_t.GC ();
			_t = null;
		}
		if (_m != null) {
			_m.GC ();
			_m = null;
		}
	}

	public void GC ()
	{
		if (sw != null)
			sw.Close ();
		if (sr != null)
			sr.Close ();
		if (fs != null)
			fs.Close ();
	}
	
	/// <summary>
	/// SetLength(0) truncates the file, and the stream position moves back to 0, so the file holds
	/// only the new encrypted text. Flush pushes the text to disk immediately.
	/// </summary>
	void Save ()
	{
		string str = JSONObject.ToString (dataTable);
		if (CommonUtils.IsEmpty (str))
			return;
		Debug.Log ("[CacheMng.Save] data : " + str);
		str = CommonUtils.EncryptDES (str);		
		fs.SetLength (0);
		sw.Write (str);
		sw.Flush ();
	}
	
	/// <summary>
	/// Works like SaveVal but accepts only a Hashtable value.
	/// </summary>
	public void SaveVals (Hashtable saveTable, params System.Object[] keys)
	{
		if (!Constants.userCache) {
			return;
		}
		Hashtable tempTable = dataTable;
		string tempKey = null;
		for (int index=0; index<keys.Length-1; index++) {
			tempKey = keys [index].ToString ();
			// A missing or null step along the path is replaced with a new table. Keys are
			// converted with ToString, so dog id 3 and "3" address the same slot.
			if (!tempTable.ContainsKey (tempKey) || tempTable [tempKey] == null) {
				tempTable [tempKey] = new Hashtable ();
			}
			tempTable = (Hashtable)tempTable [tempKey];
		}
		tempKey = keys [keys.Length - 1].ToString ();
		tempTable [tempKey] = saveTable;
		Save ();
	}

	public void SaveVal (System.Object val, params System.Object[] keys)
	{
		if (!Constants.userCache) {
			return;
		}
		Hashtable tempTable = dataTable;
		for (int index=0; index<keys.Length-1; index++) {
			string tempKey = keys [index].ToString ();
			if (!tempTable.ContainsKey (tempKey) || tempTable [tempKey] == null) {
				tempTable [tempKey] = new Hashtable ();
			}
			tempTable = (Hashtable)tempTable [tempKey];
		}
		// For example, SaveVal(5, "md", "gm") sets dataTable["md"]["gm"] to 5 and then rewrites
		// the file.
		tempTable [keys [keys.Length - 1].ToString ()] = val;
		Save ();
	}
	
	/// <summary>
	/// Returns false only when a step along the path is missing; when caching is off it reports
	/// true.
	/// </summary>
	public bool DelVal (params System.Object[] keys)
	{
		if (!Constants.userCache) {
			return true;
		}
		Hashtable tempTable = dataTable;
		for (int index=0; index<keys.Length-1; index++) {
			string tempKey = keys [index].ToString ();
			if (!tempTable.ContainsKey (tempKey)) {
				return false;
			}
			tempTable = (Hashtable)tempTable [tempKey];
		}
		tempTable.Remove (keys [keys.Length - 1]);
		Save ();
		return true;
	}
	
	public int AddVal (int val, params System.Object[] keys)
	{
		int result = 0;
		if (!Constants.userCache) {
			return result;
		}
		Hashtable tempTable = dataTable;
		for (int index=0; index<keys.Length-1; index++) {
			string tempKey = keys [index].ToString ();
			if (!tempTable.ContainsKey (tempKey) || tempTable [tempKey] == null) {
				Debug.Log ("[CacheMng.SaveVal] has no data in cache, key : " + tempKey);
				tempTable [tempKey] = new Hashtable ();
			} else {
				Debug.Log ("[CacheMng.SaveVal] exists data in cache, key : " + tempKey);
			}
			tempTable = (Hashtable)tempTable [tempKey];
		}
		string key = keys [keys.Length - 1].ToString ();
		// For example, a stored "7" plus val 3 stores and returns 10, while a missing key stores
		// val itself.
		if (!tempTable.ContainsKey (key)) {
			result = val;
		} else {
			result = CommonUtils.ParseInt (tempTable [key].ToString ()) + val;
		}
		tempTable [key] = result;
		Save ();
		return result;
	}
	
	public T GetVal<T> (params System.Object [] keys)
	{
		T result = default(T);
		if (!Constants.userCache) {
			return result;
		}
		System.Object obj = dataTable;
		for (int index=0; index<keys.Length; index++) {
			Hashtable tempTable = (Hashtable)obj;
			string tempKey = keys [index].ToString ();
			if (!tempTable.ContainsKey (tempKey)) {
				return result;
			}
			obj = tempTable [tempKey];
			if (obj == null) {
				return result;
			}
		}
		// default(int) boxes to 0, so this test is true only when T is int. In that case the value
		// is parsed from its text, so a stored 12 or "12" both give 12. Any other T is cast
		// directly.
		if (result is int) {
			result = (T)(System.Object)CommonUtils.ParseInt (obj.ToString ());
		} else {
			result = (T)obj;
		}
		return result;
	}

	/// <summary>
	/// Returns true even when the final value is null, because only the presence of each key is
	/// checked.
	/// </summary>
	public bool HasKey(params System.Object [] keys){
		if (!Constants.userCache) {
			return false;
		}
		System.Object obj = dataTable;
		for (int index=0; index<keys.Length; index++) {
			Hashtable tempTable = (Hashtable)obj;
			string tempKey = keys [index].ToString ();
			if (!tempTable.ContainsKey (tempKey)) {
				return false;
			}
			obj = tempTable [tempKey];
		}
		return true;
	}

	#region game money

	public bool hasGameMoney {
		get {
			return HasKey ("md","gm");
		}
	}

	public int GetGameMoney ()
	{
		return GetVal<int> ("md", "gm");
	}
	
	public void SetGameMoney (int val)
	{
		SaveVal (val, "md", "gm");
	}
	#endregion
	
	public int GetDogData (int dogId, string type)
	{
		return GetVal<int> ("dd", dogId, type);
	}
	
	public void SetDogData (int dogId, int val, string type)
	{
		SaveVal (val, "dd", dogId, type);
	}
	
	public bool HasUserPropKey (string key)
	{
		return HasKey ("upda", key);
	}
	
	public int GetUserExp ()
	{
		return GetVal<int> ("upda", "exp");
	}
	
	public void SetUserExp (int val)
	{
		SaveVal (val, "upda", "exp");
	}


	public void SaveBagData (BagItem item)
	{
		// An item whose count has dropped to zero moves from "bd" to "bd_del" under its key, and
		// each step saves the file.
		if (item.num <= 0) {
			DelBagItem (item);
			Hashtable tempTable = item.cacheTable;
			SaveVal (tempTable, "bd_del", item.key);
		} else {
			Hashtable tempTable = item.cacheTable;
			SaveVal (tempTable, "bd", item.key);
		}
	}

	public void DelBagItem (BagItem item)
	{
		DelVal ("bd", item.key);
	}

	/// <summary>
	/// Expire the specified table.
	/// When CacheMng has not table that has key 'fresh_time',
	/// it will return true.
	/// If (current time - 'fresh_time') time is over 1 day,
	/// it will return true.
	/// Else it will return false.
	/// Maybe it is a simple and good rule of the cache.
	/// </summary>
	public bool ExpireData (Hashtable table)
	{
		return ExpireData (table, 24 * 60);
	}

	public bool ExpireData (Hashtable table, int expireMin)
	{
		if (table == null) {
			return true;
		}
		if (!table.ContainsKey ("fresh_time")) {
			return true;
		}
		string time = (string)table ["fresh_time"];
		DateTime t = CommonUtils.DateParse (time);
		// For example, a fresh_time 25 hours old is 1500 minutes, which is more than 1440, so the
		// table counts as expired.
		if (DateTime.Now.Subtract (t).TotalMinutes > expireMin) {
			return true;
		}
		return false;
	}

	public bool Expire (params System.Object [] keys)
	{
		Hashtable table = GetVal<Hashtable> (keys);
		return ExpireData (table);
	}

	public void Update ()
	{
		// A sync happens only in game, with caching on, after the network state has changed, and
		// when a network is present; it is a partial sync, not a full one.
		if (!Global.i.isEnterGame || !Constants.userCache) {
			return;
		}
		if (!Native.i.netChged || Native.i.NetSetting == NetSettings.NONE)
			return;
		Debug.LogWarning ("[CacheMng.Update] netSetting is change : " + Native.i.NetSetting);
		SyncData (false);
	}

	public string GetTaskDailyCom()
	{
		string strtask = null;
		// The date is always read from instance i. The daily string is returned only when the
		// stored date differs from today; otherwise the result is null.
		string compareTime = i.GetVal<string> ("td", "g_m");
		string changeData = CommonUtils.GetFormatDate (DateTime.Now, "yyyy-MM-dd");
		if (changeData != compareTime) {
			strtask = this.GetVal<string> ("td", "dc");
		}
		return strtask;
	}

	public void SyncData (bool all)
	{
		if (!Constants.userCache) {
			return;
		}
		if (dataTable.Count <= 0) {
			return;
		}
		Hashtable table = new Hashtable ();
		// The "upda", "md" and "dd" branches are sent only on a full sync, while "bd_del",
		// "bd_pos" and "td" go whenever they exist.
		if (all) {
			if (dataTable.ContainsKey ("upda")) {
				table ["upda"] = dataTable ["upda"];
			}
			if (dataTable.ContainsKey ("md")) {
				table ["md"] = dataTable ["md"];
			}
			if (dataTable.ContainsKey ("dd")) {
				table ["dd"] = dataTable ["dd"];
			}
		}
		if (dataTable.ContainsKey ("bd_del")) {
			table ["bd_del"] = dataTable ["bd_del"];
		}
		if (dataTable.ContainsKey ("bd_pos")) {
			table ["bd_pos"] = dataTable ["bd_pos"];
		}
		if (dataTable.ContainsKey ("td")) {
			table ["td"] = dataTable ["td"];
			// Syncing "td" also copies the cached completion strings back into TaskManager.
			TaskManager.cacheCom = this.GetVal<string> ("td", "c");
			TaskManager.strComDaily = GetTaskDailyCom ();
		}
		if (table.Count > 0) {
			string str = JSONObject.ToString (table);
			Debug.Log ("CacheMng.i.SyncData] SendMsg : " + str);
			// The JSON payload is Base64-encoded before it is sent.
			GameUtils.SendMsg ("cache", "1", "cached", CommonUtils.Base64Encode (str));
		}
	}
	
}
