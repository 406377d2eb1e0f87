/*
 * Keeps a static table of SettlePrototype records keyed by id, filled by the xml setter and read
 * by the int or string lookups. Because the table is static and nothing here clears it, repeated
 * loads add or overwrite entries. Numeric getters return 0 for unknown keys, and ReqSettleTime
 * only builds and sends a request message.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// @description 茶话会话题
/// </summary>
public class SettleMgr
{	
	private static Dictionary<string, SettlePrototype> settleDict = new Dictionary<string, SettlePrototype>();
	
	#region set
	/// <summary> 茶话会 </summary>
	public static string xml
	{
		set
		{
			XmlNode nodeRoot = XMLFactory.ParseXML(value);
			foreach (XmlNode nodeItem in nodeRoot.ChildNodes)
			{
				SettlePrototype settle = new SettlePrototype();
				foreach (XmlAttribute xmlAttr in nodeItem.Attributes)
				{
					switch (xmlAttr.Name) 
					{
					case "id":
						settle.id = xmlAttr.Value;
						break;
					case "name":
						settle.name = xmlAttr.Value;
						break;
					case "time":
						// int.Parse throws on a non-numeric value, which stops loading the
						// remaining nodes.
						settle.time = int.Parse(xmlAttr.Value);
						break;
					case "val":
						settle.val = int.Parse(xmlAttr.Value);
						break;
					case "cost":
						settle.cost = int.Parse(xmlAttr.Value);
						break;
					case "level":
						settle.level = int.Parse(xmlAttr.Value);
						break;
					case "timeout":
						settle.timeout = int.Parse(xmlAttr.Value);
						break;
					case "lvl_text":
						settle.lvlText = xmlAttr.Value;
						break;
					}
				}
				// A later node with the same id replaces the earlier one; a node without an id
				// leaves the key null, which Dictionary rejects.
				settleDict[settle.id] = settle;
			}
		}
	}
	#endregion
	
	#region get
	/// <summary> 获取话题原型 </summary>
	public static SettlePrototype GetSettlePrototype(int key) 
	{
		// The key matches only ids stored as plain decimal text: 12 finds "12" but not "012".
		string thekey = key.ToString();
		return GetSettlePrototype(thekey);
	}
	
	/// <summary> 获取经验 </summary>
	public static int GetVal(int key)
	{
		int exp = 0;
		SettlePrototype sp = GetSettlePrototype(key);
		if (sp != null) 
		{
			exp = sp.val;
		}
		
		return exp;
	}
	
	/// <summary> 获取时限 </summary>
	public static int GetTime(int key)
	{
		int time = 0;
		SettlePrototype sp = GetSettlePrototype(key);
		if (sp != null) 
		{
			time = sp.time;
		}
		
		// Minutes are converted to seconds: time 5 gives 300, and an unknown key gives 0.
		return time * 60;
	}
	
	/// <summary> 获取话题原型 </summary>
	public static SettlePrototype GetSettlePrototype(string key) 
	{
		if (settleDict.ContainsKey(key)) 
		{
			return settleDict[key];
		}
		return null;
	}
	#endregion
	
	#region time
	/// <summary> 消息-获取预置时间列表 </summary>
	public static void ReqSettleTime(string uId)
	{
		// The request carries m "st", cmd "4" and the user id under u.
		JSONObject data = new JSONObject();
		data.Add("m", "st");
		data.Add("cmd", "4");
		data.Add("u", uId);
		
		GameUtils.SendMsg(data);
	}
	#endregion
}

/// <summary> 茶话会参数原型 </summary>
public class SettlePrototype
{
	public string id;
	public string name;
	public int time;
	public int val;
	public int cost;
	public int level;
	public int timeout;
	public string lvlText;
}
