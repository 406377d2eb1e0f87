/*
 * Builds a lazily created singleton table of StdItem records keyed by string id. The coreXml
 * setter fills it: each child node's attributes become a new StdItem, and filtered, invalid or
 * out-of-season items are dropped. For the rest, type-specific fields are decoded from the
 * val1–val5 strings and the item is stored. The desXml setter must run afterwards, because it only
 * updates the name and description of items already in the table. LogoutGC drops the instance, so
 * the next access builds an empty table.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System;
using System.Globalization;
public class ItemMgr
{
	/// <summary>
	/// Keyed by sId; SetData overwrites, so a later node with the same item_id replaces the earlier
	/// item.
	/// </summary>
	private Dictionary<string, StdItem> items;
	
	private static ItemMgr _i;
	private ItemMgr()
	{
	}
	public static ItemMgr i
	{
		get
		{
			// On first access the instance is created and Init allocates the dictionary, so the
			// indexer and HasntData never see a null table.
			if (_i == null)
			{
				_i = new ItemMgr();
				_i.Init();
			}
			
			return _i;
		}
	}
	
	public static void LogoutGC()
	{
		// All loaded items are discarded; the next access to i returns an empty table until
		// coreXml is set again.
		_i = null;
	}
	
	public StdItem this[string id]
	{
		get
		{
			// Empty or unknown ids return null, and HasntData logs a warning for them.
			if (HasntData(id)) return null;
			return items[id];
		}
	}
	/// <summary>
	/// for std
	/// </summary>
	public string desXml
	{
		set
		{
			XmlNode nodeRoot = XMLFactory.ParseXML(value);
			foreach (XmlNode nodeItem in nodeRoot.ChildNodes)
			{
				// Reset for each node, so name and des are applied only if item_id appears earlier
				// in the same node's attribute order and names a loaded item.
				StdItem item = null;
				foreach (XmlAttribute xmlAttr in nodeItem.Attributes)
				{
					string xmlAttrVal = xmlAttr.Value;
					switch (xmlAttr.Name)
					{
					case "item_id":
						if (HasntData(xmlAttrVal)) break;
						item = this[xmlAttrVal];
						break;
					case "name":
						if (item == null) break;
						item.name = xmlAttrVal;
						break;
					case "des":
						if (item == null) break;
						switch (item.type)
						{
						case Const.type.ITEM_DRESS:
							// Dress descriptions get mlval appended through the format string;
							// mlval comes from val2 in ParseDress during coreXml.
							xmlAttrVal += string.Format(LocalLang.CommConst.ITEM_DES_ML_PREFIX, item.mlval);
							break;
						}
						item.des = Tool.BreakLine(xmlAttrVal, Native.i.desLen);
						break;
					}
				}
			}
		}
	}
	/// <summary>
	/// for world
	/// </summary>
	public string coreXml
	{
		set
		{
			XmlNode nodeRoot = XMLFactory.ParseXML(value);
			foreach (XmlNode nodeItem in nodeRoot.ChildNodes)
			{
				StdItem item = new StdItem();
				// The val fields mean different things per item type, so they are kept as strings
				// until every attribute is read and the item passes the filters.
				string val1 = string.Empty, val2 = string.Empty, val3 = string.Empty, val4 = string.Empty, val5 = string.Empty;
				foreach (XmlAttribute xmlAttr in nodeItem.Attributes)
				{
					string xmlAttrVal = xmlAttr.Value;
					switch (xmlAttr.Name)
					{
					case "item_id":
						item.sId = xmlAttrVal;
						break;
					case "name":
						item.name = xmlAttrVal;
						break;
					case "max_num":
						break;
					case "max_val":
						// int.Parse throws on a missing number, which aborts the loop and leaves
						// later nodes unloaded.
						item.maxVal = int.Parse(xmlAttrVal);
						break;
					case "lvl":
						item.lvl = int.Parse(xmlAttrVal);
						break;
					case "vip":
						item.vip = CommonUtils.ParseInt(xmlAttrVal);
						break;
					case "val1":
						val1 = xmlAttrVal;
						break;
					case "val2":
						val2 = xmlAttrVal;
						break;
					case "val3":
						val3 = xmlAttrVal;
						break;
					case "val4":
						val4 = xmlAttrVal;
						break;
					case "val5":
						val5 = xmlAttrVal;
						break;
					case "val6":
						item.isMarket = CommonUtils.ParseInt(xmlAttrVal);
						break;
					case "val7":
						item.valid = CommonUtils.ParseInt(xmlAttrVal);
						break;
					case "des":
						item.des = Tool.BreakLine(xmlAttrVal, Native.i.desLen);
						break;
					}
				}
				if (Native.i.IgnoreItem(item.sId)) continue;
				if (Native.i.IgnoreOnlineItem(item.sId)) continue;
				if (!item.isValid) continue;
				// The id's value from Tool.Parse16, masked with ID_HEAD, gives its type head used
				// by the seasonal filter below.
				int nIdType = Tool.Parse16(item.sId) & Const.type.ID_HEAD;
				// New-party and box items are kept only while server time lies inside the spring
				// activity window, bounds included.
				if ((nIdType == Const.type.ITEM_NEWPARTY || nIdType == Const.type.ITEM_BOX) &&
					(BaseData.nowServerDateTime < CommonUtils.DateParse(BaseData.actSpringStartTime) ||
					 BaseData.nowServerDateTime > CommonUtils.DateParse(BaseData.actSpringEndTime)))
				{
					 continue;
				}
				// The item refers to itself as std, so ParsePaint's edits through item.std change
				// this same pngIds array.
				item.std = item;
				Global.ImproveItem(item);
				// Runs before the type parsers, so ParsePaint can prefix the ids it sets and
				// ParseDress can replace pngId.
				ParseId(item, val5);
				switch (item.type)
				{
				case Const.type.ITEM_FEED:
					ParseFeed(item, val1, val2, val3);
					break;
				case Const.type.ITEM_PLAY:
					ParsePlay(item, val1, val2, val3);
					break;
				case Const.type.ITEM_DRESS:
					ParseDress(item, val1, val2, val3, val4, val5);
					break;
				case Const.type.ITEM_PAINT:
					ParsePaint(item, val1, val2, val3, val4);
					break;
				case Const.type.ITEM_HOUSE:
					ParseHouse(item, val1);
					break;
				case Const.type.ITEM_FARM_BONE:
					ParseBone(item, val1, val2, val3);
					break;
				default:
					break;
				}
				// For example, max_val 0 with a dress val3 of 7 gives maxDay 7, so isBar is true.
				item.isBar = item.maxVal > 0 || item.maxDay > 0;
				SetData(item);
			}
		}
	}
	/// <summary>
	/// All three ids default to sId. Then val5 is split on SPLIT._, and the fallthrough makes N
	/// parts set the first N fields. For example, "a_b_c" gives fbxId a, iconId b, pngId c and
	/// pngIds ["c"]. Five parts also scale iconScale, four scale fbxScale, and any other count sets
	/// only fbxId.
	/// </summary>
	private void ParseId(StdItem item, string v5)
	{
		item.fbxId = item.sId;
		item.iconId = item.sId;
		item.pngId = item.sId;
		
		if (v5 == string.Empty) return;
		string[] args = v5.Split(Const.SPLIT._);
		switch(args.Length)
		{
		case 5:
			// The invariant culture makes "1.5" parse the same on every device locale.
			item.iconScale *= float.Parse(args[4], CultureInfo.InvariantCulture);
			goto case 4;
		case 4:
			item.fbxScale *= float.Parse(args[3], CultureInfo.InvariantCulture);
			goto case 3;
		case 3:
			item.pngId = args[2];
			item.pngIds = args[2].Split(Const.SPLIT.COMMA);
			goto case 2;//must
		case 2:
			item.iconId = args[1];
			goto case 1;//must
		case 1:
		default:
			item.fbxId = args[0];
			break;
		}
	}
	private void ParseFeed(StdItem item, string v1, string v2, string v3)
	{
		// Empty strings are skipped, so those fields keep their defaults.
		if (v1 != string.Empty)
			item.addVal = int.Parse(v1);
		if (v2 != string.Empty)
			item.subVal = int.Parse(v2);
		if (v3 != string.Empty)
			item.addType = Tool.Parse16(v3);
	}
	private void ParsePlay(StdItem item, string v1, string v2, string v3)
	{
		ParseFeed(item, v1, v2, v3);
	}
	private void ParseDress(
		StdItem item, string v1, string v2, string v3, 
		string v4, string v5)
	{
		if (v1 != string.Empty)
			item.suitIds = v1.Split(Const.SPLIT.COMMA);
		if (v2 != string.Empty)
			item.mlval = int.Parse(v2);
		// maxDay for fashion week :)
		if (v3 != string.Empty)
			item.maxDay = int.Parse(v3);
		// This discards any pngId that ParseId took from val5, unless v4 is given. v5 is also the
		// string ParseId already split on SPLIT._.
		item.pngId = item.sId;
		if (!CommonUtils.IsEmpty(v4))
			item.pngId = v4;
		if (!CommonUtils.IsEmpty(v5))
			item.revIds = v5.Split(Const.SPLIT.COMMA);
	}
	private void ParsePaint(
		StdItem item, string v1, string v2, string v3, string v4)
	{
		bool bFarm = false;
		// Farm paint items read v2 and v3 with different meanings.
		if ((item.nId & Const.type.ID_HEAD) == Const.type.AD_FARM)
			bFarm = true;

		item.fbxId = Const.pfRes.RES_ITEM_PAINT + item.fbxId;
		item.pngId = Const.pfRes.RES_ITEM_PAINT_PNG + item.pngId;
		if ( item.std.pngIds != null && item.std.pngIds.Length > 0)
		{
			for (int i = 0; i < item.std.pngIds.Length; i++)
				item.pngIds[i] = Const.pfRes.RES_ITEM_PAINT_PNG + item.pngIds[i];
		}
		
		if (v1 != string.Empty)
		{
			// Five parts set hw, vw, h and v, and three set h and v. For example, "2_4_6" gives
			// inSpace 2, h 4, v 6, while any other count sets only inSpace.
			int[] hv = Tool.Split<int>(v1, Const.SIGN._);
			switch (hv.Length)
			{
			case 5:
				item.hw = hv[3];
				item.vw = hv[4];
				goto case 3;
			case 3:
				item.h = hv[1];
				item.v = hv[2];
				break;
			}
			item.inSpace = hv[0];
		}
		if (v2 != string.Empty)
		{
			if (bFarm)
				item.farmV2Arr = v2.Split(Const.SPLIT.COMMA);
			else
				item.settleTypes = v2.Split(Const.SPLIT.COMMA);
		}
		if (v3 != string.Empty)
		{
			if (bFarm)
			{
				#region aurora
				string[] a = Tool.Split<string>(v3, Const.SPLIT.COMMA);
				switch (a.Length)
				{
				case 2:
					// For example, "48,1_2" gives maxGrowDays 2 and maxDieDays [1, 2]; other part
					// counts are ignored.
					item.maxGrowDays = CommonUtils.ParseFloat(a[0]) / 24;
					item.maxDieDays = Tool.Split<float>(a[1], Const.SIGN._);
					break;
				}
				#endregion
			}
			else
			{
				int[] ivArr = Tool.Split<int>(v3, Const.SPLIT.COMMA);
				// Three parts set only bcSize. "7,300" gives maxDay 7 and maxMoney 300, and any
				// other count sets maxDay from the first part.
				switch (ivArr.Length)
				{
				case 3:
					//allocation hight size determination
					item.bcSize = new Vector3(ivArr[0], ivArr[1], ivArr[2]);
					break;
				case 2:
					item.maxMoney = ivArr[1];
					goto case 1;
				case 1: 
				default:
					item.maxDay = ivArr[0];
					break;
				}
			}
		}
		
		if (v4 != string.Empty)
		{
			int[] ivArr = Tool.Split<int>(v4, Const.SPLIT.COMMA);
			
			// Two parts give sitH from the second; every count sets shakeType from the first.
			switch (ivArr.Length)
			{
			case 2:
				item.sitH = ivArr[1];
				goto case 1;
			case 1:
			default:
				item.shakeType = ivArr[0];
				break;
			}
		}
	}
	private void ParseHouse(StdItem item, string v1)
	{
		if (v1 != string.Empty)
			item.houseId = int.Parse(v1);
	}
	private void ParseBone(StdItem item, string v1, string v2, string v3)
	{
		// Stored as raw strings, including empty ones.
		item.prodId = v1;
		item.prodPrice = v2;
		item.amount = v3;
	}
	private void Init()
	{
		items = new Dictionary<string, StdItem>();
	}
	public bool HasntData(string id)
	{
		// True for an empty id or a missing key, and each true result logs a warning.
		bool ret = !(!CommonUtils.IsEmpty(id) && items.ContainsKey(id));
		if (ret) Debug.LogWarning("[ItemMgr.HasntData] id: " + id);
		return ret;
	}
	private void SetData(StdItem item)
	{
		items[item.sId] = item;
	}
}
