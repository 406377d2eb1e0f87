using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The achievements (xml/lang/achieve_prop: &lt;achieve id content&gt;&lt;item lvl val name/&gt;...&lt;/achieve&gt;) and the
/// counters of module "ach": ach/1 {u} asks a user's counters, answered by "ad" {achievement id: value}; ach/2
/// {t, v} stores a counter the client keeps (the best ball score).
/// </summary>
public class AchieveManager
{
	public static Dictionary<string, AchieveProp> propDict = new Dictionary<string, AchieveProp>();

	public static string xml
	{
		set
		{
			XmlNode root = XMLFactory.ParseXML(value);
			if (root == null)
			{
				return;
			}
			propDict.Clear();
			foreach (XmlNode node in root.ChildNodes)
			{
				if (node.NodeType != XmlNodeType.Element)
				{
					continue;
				}
				AchieveProp prop = new AchieveProp();
				prop.id = XMLFactory.GetAttributeValue(node, "id");
				prop.content = XMLFactory.GetAttributeValue(node, "content") ?? string.Empty;
				foreach (XmlNode itemNode in node.ChildNodes)
				{
					if (itemNode.NodeType != XmlNodeType.Element)
					{
						continue;
					}
					AchieveItem item = new AchieveItem();
					item.lvl = CommonUtils.ParseInt(XMLFactory.GetAttributeValue(itemNode, "lvl"));
					item.Val = CommonUtils.ParseInt(XMLFactory.GetAttributeValue(itemNode, "val"));
					item.Name = XMLFactory.GetAttributeValue(itemNode, "name") ?? string.Empty;
					prop.items.Add(item);
				}
				prop.items.Sort((a, b) => a.Val.CompareTo(b.Val));
				propDict[prop.id] = prop;
			}
		}
	}

	public static AchieveProp GetAchieveProp(string id)
	{
		AchieveProp prop;
		return id != null && propDict.TryGetValue(id, out prop) ? prop : null;
	}

	public static AchieveItem GetAchieveItem(string id, int val)
	{
		AchieveProp prop = GetAchieveProp(id);
		return prop == null ? null : prop.GetAchieveItem(val);
	}

	/// <summary>The level val reaches in that achievement; 0 below the first level.</summary>
	public static int GetAchieveLvl(string id, int val)
	{
		AchieveItem item = GetAchieveItem(id, val);
		return item == null ? 0 : item.lvl;
	}

	public static bool ChkAchieveLvlUp(string id, int preVal, int val)
	{
		return GetAchieveLvl(id, val) > GetAchieveLvl(id, preVal);
	}

	public static void SendGetMsg(string userId)
	{
		GameUtils.SendMsg("ach", "1", "u", userId);
	}

	public static void SendUpdMsg(string id, int val)
	{
		GameUtils.SendMsg("ach", "2", "t", id, "v", val);
	}

	/// <summary>Fills the asked user's AchieveData from "ad"; values loaded here announce no level-up.</summary>
	public static void DoProccess(JSONObject json)
	{
		if (json.GetSend<string>("cmd") != "1")
		{
			return;
		}
		string userId = json.GetSend<string>("u");
		Hashtable ad = json.GetRecd<Hashtable>("ad");
		if (CommonUtils.IsEmpty(userId) || ad == null)
		{
			return;
		}
		AchieveData data = DataFactory.GetData<AchieveData>(userId);
		data.UserId = userId;
		data.Inited = false;
		foreach (DictionaryEntry entry in ad)
		{
			int val = CommonUtils.ParseInt(entry.Value as string);
			switch (entry.Key as string)
			{
				case "1": data.Visit = val; break;
				case "2": data.Ball = val; break;
				case "3": data.Stroll = val; break;
				case "4": data.Chests = val; break;
				case "5": data.BuyClothes = val; break;
				case "6": data.BuyPaint = val; break;
				case "7": data.CollectCoin = val; break;
				case "8": data.CollectOtherCoin = val; break;
			}
		}
		data.Inited = true;
	}
}
