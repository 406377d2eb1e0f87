/*
 * Keeps the local player's bag and the bags of visited users, builds them from server records, and
 * drives how bag items are shown, used, placed, sold and renewed. ParseData reads waitData once
 * per batch. The local player's items go into per-type dictionaries and lists plus a flat key map,
 * while another user's items go into one dictionary per user. Scene methods such as OnHouse,
 * OnYard and DressIDog then read these stores to build paintings, toys and clothing. Placement and
 * sale changes are buffered in hashtables and sent in one request by CommitPlace or CommitSale,
 * and DoSuccess routes server replies by command string to handlers that update the stores and the
 * UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Lazily created singleton that is reached only through i, because the constructor is private.
/// </summary>
public class BagMgr : AbstractBaseAction {
	
	/// <summary>
	/// Singleton backing field; LogoutGC nulls it, so the next access to i builds empty stores
	/// again through Init.
	/// </summary>
	private static BagMgr _i;

	/// <summary>
	/// Holds only items whose typeIdx is 6. They are kept out of itemsss, _itemsss and allItems, so
	/// this[key], DelData and ChgDay never see them, and CheckChest shows only the first one.
	/// </summary>
	public List<BagItem> itemList = new List<BagItem>();

	/// <summary>
	/// ArrayList of Hashtable records that is set from outside before ParseData runs; ParseData
	/// does nothing while it is null and nulls it when done.
	/// </summary>
	public ArrayList waitData;

	/// <summary>
	/// Init must run before any store is touched, because the constructor leaves every collection
	/// null.
	/// </summary>
	public static BagMgr i {
		get {
			if (_i == null) {
				_i = new BagMgr();
				_i.Init();
			}
			return _i;
		}
	}

	/// <summary>
	/// Dropping the instance discards every store and pending buffer, and nothing is sent first.
	/// </summary>
	public static void LogoutGC(){
		_i = null;
	}

	/// <summary>
	/// Number of type slots, set to 5 in Init; HasDataById treats a type at or above this count as
	/// absent.
	/// </summary>
	private int typeCnt;

	/// <summary>
	/// Local player's items as itemsss[0][slot][key]. The outer dimension has a single row, so
	/// every access uses index 0.
	/// </summary>
	private Dictionary<string, BagItem>[][] itemsss;

	/// <summary>
	/// Insertion-ordered lists kept in step with itemsss by SetIData and DelData; the lookups by
	/// id, sub and item id scan these lists.
	/// </summary>
	private List<BagItem>[][] _itemsss;

	/// <summary>
	/// Flat key map over every typed slot of the local player; it backs this[key] and the duplicate
	/// check in AddItem.
	/// </summary>
	private Dictionary<string, BagItem> allItems;

	/// <summary>
	/// Visited users' items, keyed by user id and then item key. All types are mixed in one
	/// dictionary, so readers filter on typeIdx.
	/// </summary>
	private Dictionary<string, Dictionary<string, BagItem>> oItemss;

	/// <summary>
	/// Pending position strings keyed by item key; CommitPlace flushes them.
	/// </summary>
	private Hashtable placeData;

	/// <summary>
	/// Floor at the time each position was recorded, under the same keys as placeData.
	/// </summary>
	private Hashtable floorData;

	/// <summary>
	/// Pending sold keys; the stored value is always 0 and only the keys carry meaning.
	/// </summary>
	private Hashtable saleData;

	/// <summary>
	/// Set when SwitchItem chooses an item whose sub is AD_FARM; resetChoose and doDeleteSeed clear
	/// it.
	/// </summary>
	private bool _hasChoosed;

	private BagItem _prevChooseSeed;

	private BagMgr() {
	}

	private static Dictionary<string, int> ia;
	
	/// <summary>
	/// Allocates one row of typeCnt slots for the dictionary store and for the list store, then
	/// hands each jagged array to Tool.InitArrss; the rest of the class indexes these slots
	/// directly.
	/// </summary>
	private void Init() {
		typeCnt = 5;
		itemsss = new Dictionary<string, BagItem>[1][];
		itemsss[0] = new Dictionary<string, BagItem>[typeCnt];
		Tool.InitArrss(itemsss);
		_itemsss = new List<BagItem>[1][];
		_itemsss[0] = new List<BagItem>[typeCnt];
		Tool.InitArrss(_itemsss);
		allItems = new Dictionary<string, BagItem>();
		oItemss = new Dictionary<string, Dictionary<string, BagItem>>();
		placeData = new Hashtable();
		floorData = new Hashtable();
		saleData = new Hashtable();
	}
	
	/// <summary>
	/// Type 5 and type 4 both return slot 4. Any other type indexes the slot directly, so a value
	/// outside 0 to 4 throws, because the arrays hold five slots.
	/// </summary>
	private List<BagItem> this[int type] {
		get {
			//此处的5是衣柜和普通背包的bivIndex都为4
			if (5 == type)
				return _itemsss[0][4];
			else
			return _itemsss[0][type];
		}
	}
	/// <summary>
	/// Same slot mapping as the list indexer; a key missing from the dictionary throws
	/// KeyNotFoundException instead of returning null.
	/// </summary>
	public BagItem this[int type, string key] {
		get{
			if (5 == type)
				return itemsss[0][4][key];
			else
				return itemsss[0][type][key];
		}
	}
	/// <summary>
	/// Returns null for an unknown key, and covers only the local player's items held in allItems.
	/// </summary>
	public BagItem this[string key] {
		get{
			if(!HasDataByKey(key))return null;
			return allItems[key];
		}
	}
	
	/*=============解析=============*/
	public void ParseData(string uId) {
		// Turns each waiting record into a BagItem, works out days left, builds the key, then
		// stores the item as the local player's or as uId's and parses its position. Records with
		// an empty position keep their defaults.
		if(waitData == null) return;
		bool isMy = uId == DataFactory.MyUserId;
		System.DateTime lgTime = DataFactory.MyUserData.LoginTime;
		if(!isMy) {
			// Replaces any earlier dictionary for this user, so a repeat visit starts from the new
			// records only.
			oItemss[uId] = new Dictionary<string, BagItem>();
		}
		foreach(Hashtable table in waitData) {
			BagItem item = new BagItem();
			item.sId = CommonUtils.GetVal<string>(table, "i");
			// A record whose id is missing from the item table is skipped before it reaches any
			// store.
			if(ItemMgr.i.HasntData (item.sId)) {
				continue;
			}
			item.idx = CommonUtils.GetVal<string>(table, "idx");
			item.num = CommonUtils.GetVal<int>(table, "n");
			item.money = CommonUtils.GetVal<int>(table, "cm");
			item.ttlMoney = CommonUtils.GetVal<int>(table, "ttlm");
			if(table.Contains("et")) {
				System.DateTime dt = CommonUtils.GetVal<System.DateTime>(table, "et");
				// Days left are counted from server time and rounded up, so 2.3 days becomes 3.
				float days = (float) dt.Subtract(BaseData.nowServerDateTime).TotalDays;
				item.day = Mathf.Ceil(days);
				//7天道具,时间超过90天
				if(item.sId == "40430002" || item.sId == "40430003" || item.sId == "40430004") {
					if(days > 90f) {
						//把过期时间改为2015 - 04 - 01
						dt = CommonUtils.DateParse("2015-04-01");
						days = (float) dt.Subtract(BaseData.nowServerDateTime).TotalDays;
						item.day = Mathf.Ceil(days);
					}
				}
			} else if(item.sId == "40430002" || item.sId == "40430003" || item.sId == "40430004") {
				System.DateTime dt = CommonUtils.DateParse("2015-04-01");
				float days = (float) dt.Subtract(lgTime).TotalDays;
				item.day = Mathf.Ceil(days);
			}
			
			// Key is "sId_idx", the same format AddItem builds, so an item from a record and a
			// later add with equal id and idx share one entry.
			item.key = item.sId + "_" + item.idx;
			item.isMy = isMy;
			// Runs before any read of item.std, typeIdx or sub below.
			Global.ImproveItem(item);
			// UpdData sets per and may flag expiry here, before the isExpire check for other
			// users.
			if(item.std.isBar) UpdData(item);
			
			// For the local player the cached count may replace "n". Items left with a count of 0
			// are not stored, but their position is still parsed.
			if(isMy) {
				ParseCache(item);
				//application 消息中食物为0
				if(item.num > 0) {
					SetIData(item);
				}
			} else {
				// Another user's expired items are dropped entirely: not stored and not
				// positioned.
				if(item.isExpire) continue;
				SetOData(item, uId);
			}
			string pst = CommonUtils.GetVal<string>(table, "p");
			if(table.ContainsKey("fi"))
			{
				item.m_nFloor = CommonUtils.GetVal<int>(table, "fi");
			}

			// A position found in the cache under "ip" overrides the record's "p"; an empty result
			// means the item is not placed.
			string npst = ParsePos(item);
			if(npst != null) pst = npst;
			if(CommonUtils.IsEmpty(pst)) continue;
			
			// Slots 0 and 1 only get isInScene set. Slot 2 parses a dog key, and slot 3 parses a
			// painting unless its sub is AD_FARM. Slot 5 and any other slot parse nothing.
			switch(item.typeIdx) {
			case 0: case 1:
				//食物、玩具不用解析位置
				item.isInScene = true;
				break;
			case 2:
				ParseDress(item, pst);
				break;
			case 3:
				if(item.sub == Const.type.AD_FARM){
					item.isInScene = true;
					Debug.Log("######################");
				}else{
						ParsePaint(item, pst, table);
				}
				
				break;
			case 5:
				Debug.Log("######################");
				break;
			}			
		}
		// Cleared so a second call without new data returns at once.
		waitData = null;
	}
	/// <summary>
	/// Walks cache "bd", then "ip", then the item key, and returns null as soon as any level is
	/// missing.
	/// </summary>
	private string ParsePos(BagItem item) {
		Hashtable nData = CacheMng.i.GetVal<Hashtable>("bd");
		if(nData == null) return null;
		if(!nData.ContainsKey("ip")) return null;
		Hashtable ip = CommonUtils.GetVal<Hashtable>(nData, "ip");
		if(ip == null) return null;
		if(!ip.ContainsKey(item.key)) return null;
		return CommonUtils.GetVal<string>(ip, item.key);
	}
	
	/// <summary>
	/// Overrides the record count with "n" from the cache entry under the item key, when that entry
	/// exists.
	/// </summary>
	private void ParseCache(BagItem item) {
		Hashtable nData = CacheMng.i.GetVal<Hashtable>("bd");
		if(nData == null) return;
		if(!nData.ContainsKey(item.key)) return;
		nData = CommonUtils.GetVal<Hashtable>(nData, item.key);
		item.num = CommonUtils.GetVal<int>(nData, "n");
	}
	
	/// <summary>
	/// Expired clothing is never worn. The position is a game data key, and a key with no game data
	/// leaves the item unworn.
	/// </summary>
	private void ParseDress(BagItem item, string posi) {
		if(item.isExpire) return;
		//换装的地方狗狗缺省
		if(!DataFactory.HasGameData(posi)) return;
		item.isUse = true;
		item.dKey = posi;
	}
	
	/// <summary>
	/// Settle data is read first. Items whose std.h is negative are marked used with no
	/// coordinates. Otherwise the position is split on '_' into ints, and only two or three parts
	/// are accepted.
	/// </summary>
	private void ParsePaint(BagItem item, string posi, Hashtable data) {
		ParseSettle(item, data);
		//贴墙
		if(item.std.h < 0) {
			item.isUse = true;
			return;
		}
		int[] hvnst = Tool.Split<int>(posi, '_');
		switch(hvnst.Length) {
		case 3: case 2:
			// The third part means ver for sub 1087373312, and the image path is built only when
			// ver is positive; for other subs it means inSpace.
			if(3 == hvnst.Length) {
				if(item.sub == 1087373312) {
					item.ver = hvnst[2];
					item.path = item.ver > 0 ? ConcatPath(item) : null;
				} else {
					item.inSpace = hvnst[2];
				}
			}
			// For the two listed subs the second part is inSpace and h and v stay untouched.
			// Otherwise h and v are clamped at 0, so "12_-3_1" gives h 12, v 0 and inSpace 1.
			// Floor 1 sets m_posY to 0, floor 2 sets it to 180, and other floors leave it
			// unchanged.
			switch(item.sub) {
			case 1085276160: case 1089470464:
				item.inSpace = hvnst[1];
				break;
			default:
				item.h = hvnst[0];
				if(item.h < 0)
				{
					item.h = 0;
				}
				item.v = hvnst[1];
				if(item.v < 0)
				{
					item.v = 0;
				}

				if(1 == item.m_nFloor)
				{
					item.m_posY = 0;
				}
				else if(2 == item.m_nFloor)
				{
					item.m_posY = 180;
				}
				break;
			}
			break;
		default:
			// Any other part count records an empty position, which the next CommitPlace sends,
			// and isUse stays false. Only local items are recorded.
			RecPlaceItem(item, string.Empty);
			return;
		}
		item.isUse = true;
	}
	
	/// <summary>
	/// A settleType of 0 means no settle timer. Time left is the total from SettleMgr minus time
	/// passed, so a total of 60 with 20 passed leaves 40, or 55 for another user's item.
	/// </summary>
	private void ParseSettle(BagItem item, Hashtable data) {
		if(data == null || !data.Contains("st")) return;
		item.settleType = CommonUtils.GetVal<int>(data, "st");
		if(item.settleType == 0) return;
		item.settlePass = CommonUtils.GetVal<float>(data, "sp");
		item.settleLeft = SettleMgr.GetTime(item.settleType) - item.settlePass;
		// Uses the local clock rather than server time.
		item.settleNow = System.DateTime.Now;
		if(!item.isMy) item.settleLeft += 15f;
	}
	
	/*=============数据=============*/
	private void SetIData(BagItem item) {
		// Items with AD_FARM sub go to slot 4 whatever their typeIdx. A repeated key overwrites
		// the dictionary entry but appends a second list entry.
		if(item.typeIdx == 6) {
			itemList.Add(item);
		} else {
			if(item.sub == Const.type.AD_FARM){
				itemsss[0][4][item.key] = item;
				_itemsss[0][4].Add(item);
			}else{
				itemsss[0][item.typeIdx][item.key] = item;
				_itemsss[0][item.typeIdx].Add(item);
			}
			allItems[item.key] = item;
		}
	}
	
	/// <summary>
	/// Needs oItemss[uId] to exist, which ParseData creates first.
	/// </summary>
	private void SetOData(BagItem item, string uId) {
		item.uId = uId;
		oItemss[uId][item.key] = item;
	}
	
	/// <summary>
	/// Records the floor the house shows now, not the item's own m_nFloor.
	/// </summary>
	private void SetPData(string key, string posi) {
		placeData[key] = posi;
		floorData [key] = House.i.m_nCurFloor;
	}
	
	private void SetSData(string key) {
		saleData[key] = 0;
	}
	
	/// <summary>
	/// Uses the same slot routing as SetIData, so an AD_FARM item is removed from slot 4.
	/// List.Remove drops the first reference that matches.
	/// </summary>
	private void DelData(BagItem item) {
		if(item.sub == Const.type.AD_FARM){
			itemsss[0][4].Remove(item.key);
			_itemsss[0][4].Remove(item);
		}else{
			itemsss[0][item.typeIdx].Remove(item.key);
			_itemsss[0][item.typeIdx].Remove(item);
		}
		allItems.Remove(item.key);
	}
	
	private bool HasDataByKey(string key) {
		return allItems.ContainsKey(key);
	}
	
	private bool HasDataByKey(int type, string key) {
		return itemsss[0][type].ContainsKey(key);
	}
	
	/// <summary>
	/// Goes from the string id through Tool.Parse16 and ItemId2TypeIdx, then scans that type's list
	/// for a matching nId.
	/// </summary>
	public bool HasDataById(string id) {
		return HasDataById(Tool.Parse16(id));
	}
	
	private bool HasDataById(int id) {
		int type = Global.i.ItemId2TypeIdx(id);
		return HasDataById(type, id);
	}
	
	private bool HasDataById(int type, string id) {
		return HasDataById(type, Tool.Parse16(id));
	}
	
	private bool HasDataById(int type, int id) {
		// The type check comes first, so type 5 and larger return false without reaching the
		// indexer.
		return type < typeCnt && GetDataById(type, id) != null;
	}
	
	/// <summary>
	/// Returns the first item with this sub that Filter rejects. A Filter result of true means
	/// skip.
	/// </summary>
	public BagItem GetDataBySub(int sub, FilterItem Filter) {
		int type = Global.i.ItemId2TypeIdx(sub);
		return GetDataBySub(type, sub, Filter);
	}
	
	/// <summary>
	/// Gathers every item sharing the sub of the given id's std from the list for that sub's type.
	/// </summary>
	private List<BagItem> GetDataListByItemId(string itemId) {
			StdItem std = ItemMgr.i[itemId];
			int type = Global.i.ItemId2TypeIdx(std.sub);  
			List<BagItem> fitems = new List<BagItem> ();
			foreach (BagItem item in this[type]) {
					if (item.sub != std.sub) {
					continue;
					}
					fitems.Add (item);
			}
			return fitems;
	}

	/// <summary>
	/// Returns the first item with exactly this sId, searched in the list for the type of its
	/// std.sub.
	/// </summary>
	public BagItem GetDataByItemId(string itemId) {
			StdItem std = ItemMgr.i[itemId];
			int type = Global.i.ItemId2TypeIdx(std.sub);
			foreach(BagItem item in this[type]) {
					if(item.sId != itemId) {
							continue;
					}
					return item;
			}
			return null;
	}
	
	/// <summary>
	/// Returns the largest numeric idx among items with this sId, plus 2. Idx values "1" and "4"
	/// give 6, and no items gives 2.
	/// </summary>
	public int GetNextMaxIdx(string itemId){
      StdItem std = ItemMgr.i[itemId];
			int type = Global.i.ItemId2TypeIdx(std.sub);
			int maxIdx = 0;
			foreach(BagItem item in this[type]) {
					if(item.sId != itemId) {
							continue;
					}

					int iVal = CommonUtils.ParseInt(item.idx);
	        if(iVal > maxIdx){
	          maxIdx = iVal;
	        }
			}
			return maxIdx + 2;
	}
	
	/// <summary>
	/// Linear scan in insertion order.
	/// </summary>
	private BagItem GetDataBySub(int typeIdx, int sub, FilterItem Filter) {
		foreach(BagItem item in this[typeIdx]) {
			if(item.sub != sub || Filter(item)) continue;
			return item;
		}
		return null;
	}
	
	public BagItem GetDataById(int id) {
		int type = Global.i.ItemId2TypeIdx(id);
		return GetDataById(type, id);
	}
	
	/// <summary>
	/// Linear scan by numeric id; returns null when nothing matches.
	/// </summary>
	private BagItem GetDataById(int type, int id) {
		foreach(BagItem item in this[type]) {
			if(item.nId == id) {
				return item;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Type 4 goes to GiftManager, so the local slot 4 is reached only through type 5, which the
	/// indexer maps to slot 4.
	/// </summary>
	public List<BagItem> GetData(int type) {
		switch(type) {
		//礼物取none
		case 4:
			return GiftManager.i.GetData();
		default:
			return this[type];
		}
	}
	
	/// <summary>
	/// Same gift routing as the list overload; other types use the throwing key indexer.
	/// </summary>
	public BagItem GetData(int type, string key) {
		switch(type) {
		//礼物取none
		case 4:
			return GiftManager.i.GetData(key);
		default:
			return this[type, key];
		}
	}
	

	/*==============各种渲染==============*/
	/*换装*/
	public void DressIDog(Transform dog) {
		// PrepDress runs before the clothes are applied again. Only items in use whose dKey equals
		// the dog's name are put on.
		Character.i.PrepDress(dog.name);
		foreach(BagItem item in itemsss[0][BagItemTypeIdx.CLOTH].Values) {
			if(!item.isUse || item.dKey != dog.name) continue;
			Character.i.InitDress(dog, item);
		}
	}
	
	/// <summary>
	/// Throws KeyNotFoundException when uId's items were never parsed.
	/// </summary>
	public void DressODog(Transform dog, string uId) {
		Character.i.PrepDress(dog.name);
		Dictionary<string, BagItem> items = oItemss[uId];
		foreach(BagItem item in items.Values) {
			if(!item.isUse || item.typeIdx != BagItemTypeIdx.CLOTH || item.dKey != dog.name) continue;
			Character.i.InitDress(dog, item);
		}
	}
	
	/// <summary>
	/// Sums std.mlval over worn clothing whose dKey matches this game data's key.
	/// </summary>
	private int GetIMVal(GameData gameData) {
		int mVal = 0;
		foreach(BagItem item in itemsss[0][BagItemTypeIdx.CLOTH].Values) {
			if(!item.isUse || item.dKey != gameData.key) continue;
			mVal += item.std.mlval;
		}
		return mVal;
	}
	
	public int GetMVal(GameData gameData) {
		if(gameData.UserId == DataFactory.MyUserId) return GetIMVal(gameData);
		return GetOMVal(gameData);
	}
	
	private int GetOMVal(GameData gameData) {
		int mVal = 0;
		// When isCared is set, the values come from the comma-separated clothes ids on the game
		// data. Otherwise they come from the visited user's parsed clothing.
		if(gameData.isCared) {
			if(!CommonUtils.IsEmpty(gameData.clothes)) {
				string[] arrClothes = gameData.clothes.Split(new char[] {','});
				foreach(string cl in arrClothes) {
					StdItem item = ItemMgr.i[cl];
					mVal += item.mlval;
				}
			}			
		} else {
			Dictionary<string, BagItem> items = oItemss[gameData.UserId];
			foreach(BagItem item in items.Values) {
				if(!item.isUse || item.typeIdx != BagItemTypeIdx.CLOTH || item.dKey != gameData.key) continue;
				mVal += item.std.mlval;
			}			
		}
		return mVal;
	}
	
	/*装饰*/
	public void OnYard() {
		if(Global.i.IsMyRoom) {
			UpdIYardPaint();
		} else {
			UpdOYardPaint();
		}
	}
	
	/// <summary>
	/// Restores the default fence textures, the base path and the "_1" variant, before yard
	/// paintings are built over them.
	/// </summary>
	private void ResetFence() {
		string iId = "40f10001";
		string path = GameUtils.GetResPathById(iId);
		House.i.fenceTt = Store.i.GetRes<Texture2D>(path);
		House.i.fenceTtN = Store.i.GetRes<Texture2D>(path + "_1");
		House.i.FreshPaint();
	}
	
	private void UpdOYardPaint() {
		//恢复木栅栏
		ResetFence();
		
		Dictionary<string, BagItem> items = oItemss[DataFactory.VisitUserId];
		foreach(BagItem item in items.Values) {
			// Bit value 2 of std.inSpace selects the yard items; the house paths test bit value 1.
			if(!item.isUse || (item.std.inSpace & 2) != 2) continue;
			UpdPaint(item);
		}
	}
	
	/// <summary>
	/// Order: PrepHouse, then paintings, then the toy coroutine, then the yard, then the first
	/// chest item.
	/// </summary>
	public void OnHouse() {
		//恢复收藏品
		PaintMgr.i.PrepHouse();
		
		if(Global.i.IsMyRoom) {
			UpdIPaint();
			Global.i.StartCoroutine(UpdIToy());
		} else {
			UpdOPaint();
			Global.i.StartCoroutine(UpdOToy());
		}
		OnYard();
		
		CheckChest();
	}
	
	public void CheckChest(){
			// Only the first entry of itemList is placed, and only in the player's own room.
			if(Global.i.IsMyRoom && itemList.Count > 0){
					BagItem bItem = itemList[0];
					GameUtils.AddItemToSence(bItem);
			}		
	}
	
	private void PrepPaint() {
		
	}
	
	private void UpdIYardPaint() {
		//恢复木栅栏
		ResetFence();
		
		Dictionary<string, BagItem> items = itemsss[0][BagItemTypeIdx.PAINT];
		foreach(BagItem item in items.Values) {
			if(!item.isUse || (item.std.inSpace & 2) != 2) continue;
			Transform target = UpdPaint(item);
		}
	}
	
	private void UpdIPaint() {
		Dictionary<string, BagItem> items = itemsss[0][BagItemTypeIdx.PAINT];
		foreach(BagItem item in items.Values) {
			if(!item.isUse || (item.std.inSpace & 1) != 1) continue;
			Transform target = UpdPaint(item);
		}
	}
	
	private void UpdOPaint() {
		Dictionary<string, BagItem> items = oItemss[DataFactory.VisitUserId];
		foreach(BagItem item in items.Values) {
			if(!item.isUse || item.typeIdx != BagItemTypeIdx.PAINT) continue;
			if((item.std.inSpace & 1) != 1) continue;
			UpdPaint(item);
		}
	}
	
	private Transform UpdPaint(BagItem item) {
		// Items on another floor are skipped, except sub 1085276160. Items whose std.h is negative
		// go through BldOther and return null.
		if (item.sub != 1085276160 && item.m_nFloor != House.i.m_nCurFloor) {
			return null;
		}

		if(item.std.h < 0) {
			PaintMgr.i.BldOther(item);
			return null;
		} else {
			return PaintMgr.i.BldItem(item);
		}
	}
	
	/// <summary>
	/// Adds one registered toy per second and stops when the player leaves the room or it is no
	/// longer their own room.
	/// </summary>
	private IEnumerator UpdIToy() {
		int cnt = 0;
		foreach(BagItem item in itemsss[0][BagItemTypeIdx.TOY].Values) {
			//只装饰注册的玩具
			if(!item.isInScene) continue;
			yield return new WaitForSeconds(1f);
			if(!Global.i.IsMyRoom || Global.i.loc != Locale.Room) {
				break;
			}
			ItemBase toy = GameUtils.AddItemToScene(item);
			cnt = chkToyCnt(cnt, toy);
		}
	}
	
	private IEnumerator UpdOToy() {
		// The visited user id is captured, so switching to another visit stops the loop.
		string tar = DataFactory.VisitUserId;
		int cnt = 0;
		foreach(BagItem item in oItemss[DataFactory.VisitUserId].Values) {
			//只装饰注册的玩具
			if(!item.isInScene || item.typeIdx != BagItemTypeIdx.TOY) continue;
			yield return new WaitForSeconds(1f);
			if(Global.i.IsMyRoom || Global.i.loc != Locale.Room || tar != DataFactory.VisitUserId) {
				break;
			}
			ItemBase toy = GameUtils.AddItemToScene(item);
			cnt = chkToyCnt(cnt, toy);
		}
	}
	
	/// <summary>
	/// From the 51st toy on, any Animation on the new toy is stopped.
	/// </summary>
	private int chkToyCnt(int cnt,ItemBase toy) {
		int cnt2 = cnt + 1;
		if(cnt2 > 50 && toy != null && toy.GetComponent<Animation> () != null) {
			toy.GetComponent<Animation>().Stop();
		}
		return	cnt2;		
	}
	
	public bool hasChoosed{
		get{return _hasChoosed;}
	}
	public	void resetChoose(){
		_hasChoosed = false;
		Debug.Log ("_________________________ok!");
	}
	
	public BagItem prevChooseSeed{
		get{return _prevChooseSeed;}
	}
	
	/// <summary>
	/// Deletes the item chosen earlier and refreshes the shop, and the choice is cleared even when
	/// nothing was chosen.
	/// </summary>
	public	void doDeleteSeed(){
		if(_hasChoosed){
			DelItem(prevChooseSeed);
			NShopUI.i.FreshUI ();
		}
		_hasChoosed = false;
		Debug.Log ("_________Delete!");
	}
	
	/*========================常用业务========================*/
	public void SwitchItem(BagItem item, Vector3 posi) {
		// Gifts and expired items return before the click sound. A paint item whose sub is AD_FARM
		// is only remembered for doDeleteSeed.
		if (item.isGift) {
			GiftManager.i.Choose(item);
			return;
		}
		if (item.isExpire) {
			GameUtils.AlertExpire(item);
			return;
		}
		switch (item.typeIdx) {
		//食物、玩具使用
		case BagItemTypeIdx.FOOD: case BagItemTypeIdx.TOY:
			GameUtils.UseBagItem(item, posi);
			break;
		//塡装替换真正使用
		case BagItemTypeIdx.CLOTH:
			Character.i.UpdDress(false, false, DogMgr.i.dressDog, item);
			break;
			
		//摆放
		case BagItemTypeIdx.PAINT:
			if(item.sub == Const.type.AD_FARM){
				Debug.Log (",,,,,,,,,,,,,,,,,,,,,,,");
				_prevChooseSeed = item;
				_hasChoosed = true;
				Debug.Log (".......................");
			}else{
				DogMgr.i.OnPaint();
				PaintMgr.i.LayoutItem(item);
			}
			break;
		}
		SoundManager.ClickBtn();
	}

	
	/// <summary>
	/// Same as SwitchItem without the gift check; the second UpdDress flag is true here.
	/// </summary>
	public void SwitchHlItem(BagItem item, Vector3 posi) {
		if (item.isExpire) {
			GameUtils.AlertExpire(item);
			return;
		}
		switch(item.typeIdx) {
		//塡装高亮、问号
		case BagItemTypeIdx.CLOTH:
			Character.i.UpdDress(false, true, DogMgr.i.dressDog, item);
			break;
		//	摆放
		case BagItemTypeIdx.PAINT:
			DogMgr.i.OnPaint();
			PaintMgr.i.LayoutItem(item);
			break;
		}
		SoundManager.ClickBtn();
	}
	
	/// <summary>
	/// Non-paint items can be used in any room or yard. Paint needs the player's own space and the
	/// matching inSpace bit, so inSpace 3 works in both the own room and yard and never while
	/// visiting.
	/// </summary>
	public bool CanUse(BagItem item) {
		return (Global.i.loc == Locale.Room && (item.typeIdx != BagItemTypeIdx.PAINT ||
		Global.i.IsMyRoom && (item.std.inSpace & 1) == 1)) ||
		(Global.i.loc == Locale.Yard && (item.typeIdx != BagItemTypeIdx.PAINT ||
		Global.i.IsMyRoom && (item.std.inSpace & 2) == 2));
	}
	/*增减物品*/
	public BagItem AddItem(string id, string idx) {
		// An existing key adds one to the count and returns the stored item, while an unknown id
		// returns null. A new item is raised to std.maxVal and to std.maxDay + 1 days. The check
		// reads allItems only, so typeIdx 6 items are never piled.
		string key = id + "_" + idx;
		BagItem item;
		if(HasDataByKey(key)) {
			item = this[key];
			PileItem(item);		
			return item;
		}
		item = new BagItem();
		item.sId = id;
		item.idx = idx;	
		item.key = key;
		if(ItemMgr.i.HasntData(item.sId)) {
			return null;
		}
		Global.ImproveItem(item);
		if (item.std.maxVal > item.num) {
			item.num = (int) item.std.maxVal;
		}
		if(item.std.maxDay > item.day) {
			item.day = (int) item.std.maxDay + 1;
		}
		UpdData(item);
		AddItem(item);
		return item;
	}
	
	/// <summary>
	/// The list count before insertion is the UI row index. The two listed subs get no row, and
	/// rows on an inactive tab are deactivated.
	/// </summary>
	public void AddItem(BagItem item) {
		if(item.sub != 1346371584 && item.sub != Const.type.AD_FARM) {
			List<GUIElement> items = BagUi.i.AddItem(item, item.typeIdx, this[item.typeIdx].Count);
			if(!BagUi.i.IsTypeAct(item.typeIdx)) {
				Tool.ActComp(false, items);
			}
		}
		SetIData(item);
	}
	private void PileItem(BagItem item) {
		item.num ++;
		UpdItem(item);
	}
	
	/// <summary>
	/// Removes std.subVal from the count and returns the amount actually used. From 5 with subVal 2
	/// the count becomes 3 and 2 is returned; from 1 the item is deleted and 1 is returned.
	/// </summary>
	public int UseItem(BagItem item) {
		int subVal = item.std.subVal;
		if(item.num > subVal) {
			item.num -= subVal;
			UpdItem(item);
		} else {
			subVal = item.num;
			item.num = 0;
			DelItem(item);
		}
		return subVal;
	}
	
	/// <summary>
	/// Removes the item from the stores, then from the bag UI, paint, scene and character managers.
	/// </summary>
	public void DelItem(BagItem item) {
		DelData(item);
		BagUi.i.DelItem(item);
		PaintMgr.i.DelItem(item);
		ItemManager.DelItem(item.key);
		Character.i.DelItem(item);
	}
	
	public void DelAddItem(BagItem item) {
		DelItem(item);
	}
	
	/// <summary>
	/// The position is empty unless the item is in use or in the scene. It is sent at once only
	/// while the bag UI is inactive; otherwise it waits for CommitPlace.
	/// </summary>
	public void PlaceItem(BagItem item) {
		string posi = item.isUse || item.isInScene ? ConcatPosi(item) : string.Empty;
		RecPlaceItem(item, posi);
		if(!BagUi.i.isAct) CommitPlace();
	}
	
	public void RecPlaceItem(BagItem item, string posi) {
		if(!item.isMy) return;
		SetPData(item.key, posi);
	}
	
	/// <summary>
	/// Sends every pending position with its floor in one request, clears both buffers, and counts
	/// one task step per commit.
	/// </summary>
	public void CommitPlace() {
		if(placeData.Count == 0) return;
		string placeDataStr = MiniJSON.JsonEncode(placeData);
		string floorDataStr = MiniJSON.JsonEncode(floorData);
		ReqPlace(placeDataStr, floorDataStr);
		placeData.Clear();
		floorData.Clear();
		TaskManager.TaskExecute(TaskItemType.DEC, 1);
	}
	
	/*出售*/
	public void SaleItem(string key) {
		BagItem item = this[key];
		ShopItem std = ShopMgr.i[item.sId];
		int price = GameUtils.GetSalePrice(std, item.per);
		object[] param = new object[] {item, price};
		MsgConfirmUI.i.Alert(true, SaleItem, param, null, null, "10103", price.ToString(), item.std.name);
	}
	
	public void SaleItem(object param) {
		object[] objs = param as object[];
		BagItem item = objs[0] as BagItem;
		int sPrice = (int) objs[1];
		DelItem(item);
		SetSData(item.key);
		DataFactory.MyUserData.AddGameMoney(sPrice);
		SoundManager.Instance.PlaySound("pay_money", false);
		// In plant mode the sale stays buffered and only the shop view refreshes.
		if(FarmManager.i.PlantMode) {
			if(NShopUI.IsOpen) NShopUI.i.FreshUI();
		} else if(!BagUi.i.isAct) {
			CommitSale();
		}
	}
	
	public void CommitSale() {
		if(saleData.Count == 0) return;
		string saleDataStr = MiniJSON.JsonEncode(saleData);
		ReqSale(saleDataStr);
		saleData.Clear();
	}
	
	/*续期按钮回调*/
	public void RenewItem(object param) {
		object[] objs = param as object[];
		BagItem item = objs[0] as BagItem;
		ReqRenew(item.sId, item.idx.ToString(), param);
	}
	/*=====================操作==========================*/
	/*操作*/
	public void UpdItem(BagItem item) {
		// The UI is refreshed only for local items whose per changed.
		if(!UpdData(item) || !item.isMy) return;
		BagUi.i.UpdItem(item);
		PaintMgr.i.UpdItem(item);
	}
	/*更新*/
	public bool UpdData(BagItem item) {
		// Timed items use days left over maxDay, lowered by the money share when maxMoney is set.
		// Day 15 of 30 with money 70 of 100 gives min(0.5, 0.3) = 0.3. A result at or below 0
		// marks the item expired, and later calls return false until DoRenew. Untimed items use
		// num over maxVal.
		if(item.isExpire) return false;
		float per;
		if(item.std.maxDay > 0) {
			per = item.day / item.std.maxDay;
			if(item.std.maxMoney > 0f) {
				float sPer = 1f - item.money / item.std.maxMoney;
				per = Mathf.Min(per, sPer);
			}
			if(per <= 0f) {
				item.isExpire = true;
			}
		} else {
			per = item.num / item.std.maxVal;
		}
		per = Mathf.Clamp01(per);
		if(per == item.per) return false;
		item.per = per;
		return true;
	}
	/*定时器*/
	public void ChgDay() {
		// Each timed local item loses one day, and UpdItem may then mark it expired.
		foreach(BagItem item in allItems.Values) {
			if(item.std.maxDay == 0f) continue;
			item.day --;
			UpdItem(item);
		}
	}
	
	/*按钮控制*/
	public void UnHLightItem(BagItem data) {
		// Clears isUse and records the new, empty position.
		BagUi.i.DelItemHl(data);
		data.isUse = false;
		PlaceItem(data);
	}
	
	public void HLightItem(BagItem data) {
		BagUi.i.AddItemHl(data);
		data.isUse = true;
		PlaceItem(data);
	}
	
	public string ConcatPath(BagItem item) {
		return "paint/" + item.uId + "/" + item.key + ".jpg";
	}
	
	/*=============访问服务端=============*/
	private string ConcatPosi(BagItem item) {
		// Clothing stores the dog key, paintings store coordinates, and every other type stores
		// "1".
		switch(item.typeIdx) {
		case BagItemTypeIdx.CLOTH: return item.dKey;
		case BagItemTypeIdx.PAINT: return ConcatPaintPosi(item, item.ver);
		default: return "1";
		}
	}

	/// <summary>
	/// The reverse of ParsePaint. Sub 1087373312 gives "h_v_ver"; other items get a trailing 2 in
	/// the yard or 1 in the room, so h 12 and v 5 in the room give "12_5_1". Wall items give "1_2"
	/// or "1_1".
	/// </summary>
	public string ConcatPaintPosi(BagItem item, int ver) {
			if (item.sub == 1087373312) {
					return string.Format ("{0}_{1}_{2}", item.h, item.v, ver);
			}
			if(Global.i.loc == Locale.Yard) {
				return item.h < 0 ? "1_" + 2 : item.h + "_" + item.v + "_" + 2;
			} else {
				return item.h < 0 ? "1_" + 1 : item.h + "_" + item.v + "_" + 1;
			}
	}

	void ReqPlace(string data, string floorIndex) {
		JSONObject jo = new JSONObject();
		jo.Add("m", "b");
		jo.Add("cmd", "3");
		jo.Add("ip", data);
		jo.Add("kf",floorIndex);
		GameUtils.SendMsg(jo);

	}
	
	private void ReqSale(string data) {
		JSONObject jo = new JSONObject();
		jo.Add("m", "b");
		jo.Add("cmd", "2");
		jo.Add("ii", data);
		GameUtils.SendMsg(jo);
	}
	
	private void ReqRenew(string id, string idx, object param) {
		JSONObject jo = new JSONObject();
		jo.Add("m", "b");
		jo.Add("cmd", "6");
		jo.Add("i", id);
		jo.Add("idx", idx);
		jo.JustAdd("object", param);
		GameUtils.SendMsg(jo);
	}
	
	/// <summary>
	/// Routes by the cmd of the sent message; commands not listed are ignored.
	/// </summary>
	public override void DoSuccess(JSONObject jo) {
		string cmd = jo.GetSend<string>("cmd");
		switch(cmd) {
		case "1":
			DoUse(jo);
			break;
		case "6":
			DoRenew(jo);
			break;
		case "7":
			DoSync(jo);
			break;
		case "9":
			ChildrenActivityMgr.i.ParseShakeMsg(jo);
			break;
		case "10":
			ChildrenActivityMgr.i.ParseHarvestMsg(jo);
			break;	
		case "11":
			DoMammon(jo);
			break;
		}
	}
	
	/// <summary>
	/// Chest items leave itemList, while every other item is consumed through UseItem before its
	/// effect runs.
	/// </summary>
	private void DoUse(JSONObject jo) {
		BagItem item = jo.GetSend<BagItem>("BagItem");
		string uId = jo.GetSend<string>("ut");
		int dId = jo.GetSend<int>("di");
		if (item.sub == 1346371584) {
				if (itemList.Contains (item)) {
						itemList.Remove (item);
				}
		} else {
				UseItem (item);
		}
		switch(item.sub) {
		case 809500672:
			DoUseDrug(item, uId, dId);
			break;
		case 810549248:
			DoUsePower(jo, item);
			break;
		case 806354944:
			DoUseFood(item, uId, dId);
			break;
		case 1346371584://编织袋
			DoUseChest(jo, true);
			break;
		case 542113792:
		case 543162368:
			DoUseChest(jo, false);
			break;
		case StdItem.TOOL:
			DoUseCard(jo);
				break;
		case 547356672:
            DoUseLiBao(jo);
            break;
        case 811597824:
            DoUseSpecailPill(jo, item, uId, dId);
            break;
		case 548405248:
			DoUseMagicalRune(jo);
			break;
		}
	}
	
	/// <summary>
	/// Items under "bd" are added with an alert each. Otherwise the money under "md" is applied.
	/// Non-chest items are then removed from the bag outright.
	/// </summary>
	private void DoUseChest(JSONObject json, bool isChest) {
		if(json.RecdHasKey("bd")) {
			ArrayList wItems = json.GetRecd<ArrayList>("bd");
			foreach(Hashtable wItem in wItems) {
				string iId = CommonUtils.GetVal<string>(wItem, "i");
				Debug.Log("收到使用物品应答: " + iId);
				string idx = CommonUtils.GetVal<string>(wItem, "idx");
				i.AddItem(iId, idx);
				MsgConfirmUI.i.Alert("10253", ItemMgr.i[iId].name);
			}
			ItemManager.PlayStarEffect(Cons.centerPos);
		} else if(json.RecdHasKey("md")) {
			Hashtable md = json.GetRecd<Hashtable>("md");
			if(md != null) {
				int goldMoney = CommonUtils.GetVal<int>(md, "gm");
				int addGoldMoney = CommonUtils.GetVal<int>(md, "agm");
				int bindRMB = CommonUtils.GetVal<int>(md, "bind_rmb");
				int addBindRMB = CommonUtils.GetVal<int>(md, "add_bind_rmb");
				int rmbMoney = CommonUtils.GetVal<int>(md, "arm");
				int bindMoney = CommonUtils.GetVal<int>(md, "arm");
				
				string msg = string.Empty;
				// Only one gain is announced, checked in the order shown.
				if(bindMoney > 0) {
					msg = bindMoney.ToString () + LocalLang.CommConst.STR_BONE;
				} else if(addBindRMB > 0) {
					msg = addBindRMB.ToString () + LocalLang.CommConst.STR_BONE;
				} else if(addGoldMoney > 0) {
					msg = addGoldMoney.ToString () +  LocalLang.CommConst.STR_MONEY;
				} 
				
				if(!CommonUtils.IsEmpty(msg)) {
					MsgConfirmUI.i.Alert("10253", msg);
					ItemManager.PlayStarEffect(Cons.centerPos);
				}
				
				// Totals are overwritten with the server's values.
				DataFactory.MyUserData.gameMoney = goldMoney;
				DataFactory.MyUserData.bindRMB = bindRMB;
				DataFactory.MyUserData.rmbMoney = rmbMoney;
			}			
		}
		
		if(!isChest) {
			BagItem item = json.GetSend<BagItem>("BagItem");
			i.DelItem(item);
		}
	}
	
	private void DoUseDrug(BagItem item, string uId, int dId) {
		GameData gData = DataFactory.GetGameData(uId, dId);
		MsgConfirmUI.i.Alert("10027", item.std.name);
		DataFactory.RevertPropertyToMax(gData);
		DogMgr.i.DogStand(gData.key);
		if(gData.UserId != DataFactory.MyUserId) {
			Transform dog = DogMgr.i.GetDog(gData.key);
			ItemFactory.DropExp(dog.position, AwardType.CHILDREN_USING_DRUG, 3);
		}
		BaseDogScript cpt = DogMgr.i.GetDogScript(gData.key);
		if(cpt != null) cpt.ShowSleepBar(false);
	}
	
	/// <summary>
	/// The server's power wins when "upda" is present. Otherwise addVal 0 fills to max; with power
	/// 40 and max 100, addVal 30 gives 70 and addVal 80 caps at 100.
	/// </summary>
	private void DoUsePower(JSONObject json, BagItem item) {
		int power = 0;
		if(json.RecdHasKey("upda")) {
			Hashtable upda = json.GetRecd<Hashtable>("upda");
			power = CommonUtils.GetVal<int>(upda, "p");
		} else {
			int val = item.std.addVal;
			power = DataFactory.MyUserData.maxPower;
			if(val != 0) {
				power = DataFactory.MyUserData.power + val;
				if(power > DataFactory.MyUserData.maxPower) power = DataFactory.MyUserData.maxPower;
			}
		}
		DataFactory.MyUserData.power = power;
		TaskManager.TaskExecute(TaskItemType.FEED, 1);
	}
	
	private void DoUseFood(BagItem item, string uId, int dId) {
		// Only one masked value has an effect. Experience is half the summed deficits rounded up,
		// so deficits 10, 5 and 4 give 10.
		int ssub = item.nId & 807337984;
		switch(ssub) {
		case 806551552:
                    GameData gData = DataFactory.GetGameData(uId, dId);
                    float behalfClean = gData.MaxHunger - gData.Hunger + gData.MaxWater - gData.Water + gData.MaxClean - gData.Clean;
                    int behalfJoyful = gData.MaxJoyful - gData.Joyful;

                    int iExp = Mathf.CeilToInt(behalfClean / 2f);
                    Transform dog = DogMgr.i.GetDog(gData.key);
                    if(dog != null) {
                        ItemFactory.CreateExp(dog.position, iExp, gData);
                        ItemFactory.DropCoin(dog.position, behalfJoyful, "user");
		    DataFactory.RevertPropertyToMaxNoHealth(gData, dog);
                        if (gData.UserId != DataFactory.MyUserId) {
			   ItemFactory.DropExp(dog.position, AwardType.CHILDREN_USING_FOOD, 3);
                        }
                    }
                     break;
		}
	}
	
	/// <summary>
	/// Charges the chosen currency, resets days to maxDay + 1 and money to 0, clears expiry, then
	/// lets UpdItem recompute per.
	/// </summary>
	private void DoRenew(JSONObject jo) {
		object[] objs = jo.GetSend<object[]>("object");
		BagItem item = objs[0] as BagItem;
		bool useRMB = (bool) objs[1];
		int price = (int) objs[2];
		// 扣钱
		if(useRMB) {
			DataFactory.MyUserData.SubRMBMoney(price);
		} else {
			DataFactory.MyUserData.SubGameMoney(price);
		}
		item.day = item.std.maxDay + 1;
		item.money = 0;
		item.isExpire = false;
		UpdItem(item);
	}
	
	/// <summary>
	/// Removing cache "bd" makes ParsePos and ParseCache return null afterwards.
	/// </summary>
	private void DoSync(JSONObject jo) {
		CacheMng.i.DelVal("bd");
	}
	
	//切换卡片使用消息解析
	public void DoUseCard(JSONObject jo){
		Debug.Log("[BagMgr]  解析卡片使用消息");
		BagItem item = jo.GetSend<BagItem>("BagItem");
		if(item != null ){
			if( item.sId == "60203001" || item.sId == "60203002" || item.sId == "60203003" ){
					Debug.Log("[BagMgr]  解析经验卡使用消息");
					Hashtable table = jo.GetRecd<Hashtable>("upda");
					
					UserDataAction.ParseUserPropData(DataFactory.MyUserData, table);
					UserUi.i.FreshCardExpExpire();
				
			}
		}
		
		if(item != null && item.sId == "60201001" ){
					Debug.Log("[BagMgr]  解析领养卡使用消息");
					
					ArrayList dogCardList = jo.GetRecd<ArrayList>("dcd");
					UserDataAction.ParseDogCardData(DataFactory.MyUserData, dogCardList);
		}else if(item != null && item.sId == "60204001" ){
					Debug.Log("[BagMgr]  解析仓库拓展卡使用消息");
					
					Hashtable table = jo.GetRecd<Hashtable>("upda");
					UserDataAction.ParseUserPropData(DataFactory.MyUserData, table);
		}else if(item != null && item.sId == "60202001" ){
				Debug.Log("[BagMgr]  解析守护机器人使用消息");
				
				Hashtable table = jo.GetRecd<Hashtable>("upda");
				UserDataAction.ParseUserPropData(DataFactory.MyUserData, table);
				DataFactory.MyUserData.preChkExp = 0;
				UserUi.i.FreshRobotVisible();
		}else if(item != null && item.sId == "60202002" ){
			Debug.Log("[BagMgr]  解析照顾狗狗机器人使用消息");
			Hashtable table = jo.GetRecd<Hashtable>("upda");
			if(table != null){
				UserDataAction.ParseUserPropData(DataFactory.MyUserData, table);
				UserUi.i.FreshCareRobot();
			}
		}else if(item != null && item.sId == "60201002" ){
				Debug.Log("[BagMgr]  解析30天暂缓卡使用消息");
				
				ArrayList dogCardList = jo.GetRecd<ArrayList>("dcd");
				UserDataAction.ParseDogCardData(DataFactory.MyUserData, dogCardList);
		}
		NoticeUi.iNote(LocalLang.SUCC_USE_CARD + item.std.name);
	}
	
	/// <summary>
	/// Adds the items under "bd", announces the count "n", and builds the dog under "dd" when in
	/// the room. It then refreshes the sent item's row if the item is still in the bag.
	/// </summary>
	public void DoUseLiBao(JSONObject json){
		Debug.Log("[BagMgr]  解析礼包使用消息");
		
		//物品解析
		ArrayList wItems = json.GetRecd<ArrayList>("bd");
		if(wItems != null){
			Debug.Log("[ParseRegisterRefrashData] 有物品奖励");
			
			foreach(Hashtable wItem in wItems) {
				string iId = CommonUtils.GetVal<string>(wItem, "i");
				string idx = CommonUtils.GetVal<string>(wItem, "idx");
				
				Debug.Log("[ParseRegisterRefrashData] 物品id： " + iId);
				BagMgr.i.AddItem(iId, idx);
			}
		}
		//弹出超链接消息
		int nGetItemNum = json.GetRecd<int>("n");
		string strItemId = json.GetRecd<string>("i");
		string strItemName = ItemMgr.i[strItemId].name;
		
		// This id is announced with a fixed localized name instead of its item name.
		if(strItemId == "50300003")
		{
			strItemName = LocalLang.CHILDREN_ACTIVITY.CHILDREN_BONE;
		}

		if(nGetItemNum != 0 && !CommonUtils.IsEmpty(strItemId)){
				NoticeUi.iNote(string.Format(LocalLang.CHILDREN_ACTIVITY.CHILDREN_SUCC_GET,nGetItemNum,strItemName));
		}
		
		//狗数据解析
		if(json.RecdHasKey("dd")) {
			Hashtable dd = json.GetRecd<Hashtable>("dd");
			GameData gData = ShopMgr.GetGameData(dd);
			gData.Init(DataFactory.MyUserData.ID);
			DataFactory.MyUserData.AddGameData(gData);
			DataFactory.SetData(gData.key, gData);
			
			if(Global.i.loc == Locale.Room){
				GameData data = DataFactory.MyUserData.GetGameData(gData.dogId);
				if(data != null)
					DogMgr.i.BldDog(data);
			}
				NoticeUi.iNote(string.Format(LocalLang.CHILDREN_ACTIVITY.CHILDREN_SUCC_GET,1,Constants.DOG_NAMES[gData.dogId]));
		}
		
		BagItem sendItem = json.GetSend<BagItem>("BagItem");
		string sKey = sendItem.sId + "_" + sendItem.idx;
		BagItem item = i[sKey];
		if(item != null) {
			BagUi.i.UpdItem(item);
		}
		
		UserUi.i.UpdateGameMoney(DataFactory.MyUserData);
	}

    /// <summary>
    /// Removes the pill from the bag, then changes the dog's growth flag, level or scale according
    /// to the pill id.
    /// </summary>
    public void DoUseSpecailPill(JSONObject json, BagItem item, string uId, int dId) {
        Debug.Log("[BagMgr]  DoUseSpecailPill");
        Debug.Log("send:" + json.SendDataJosn);
        Debug.Log("recd:" + json.RecdDataJosn);


        BagItem itemNew = i[item.key];
        i.DelItem(item);
        GameData gData = DataFactory.GetGameData(uId, dId);

        //未成年药丸
        if(item.sId == "30600002") {
            gData.IsGrow = false;
	    gData.LvLGrowNone = gData.Level;
        }
        else if(item.sId == "30600003") { //成年药丸
            gData.IsGrow = true;
			
            DogMgr.i.ScaleDog(DogMgr.i.GetDog(gData.key), gData.Scale);
        }
        else if (item.sId == "30600001") { //返老还童药丸
            gData.Level = 1;
	    gData.LvLGrowNone = gData.Level;
		
            gData.DogExp = 0;
            gData.Scale = 0.6f;

            DogMgr.i.ScaleDog(DogMgr.i.GetDog(gData.key), gData.Scale);
        }
            

        

        NoticeUi.iNote(LocalLang.SUCC_USE_CARD + ItemMgr.i[item.sId].name);

        if(InfoUi.IsAct)
            InfoUi.i.UpdateBar(gData);
        
    }

	/// <summary>
	/// Adds and announces each item under "bd"; a reply without items shows a message.
	/// </summary>
	public void DoUseMagicalRune(JSONObject json){
		Debug.Log("[BagMgr]  DoUseMagicalRune");
		Debug.Log("send:" + json.SendDataJosn);
		Debug.Log("recd:" + json.RecdDataJosn);
				
		if(json.RecdHasKey("bd")) {
			ArrayList wItems = json.GetRecd<ArrayList>("bd");
			foreach(Hashtable wItem in wItems) {
				string iId = CommonUtils.GetVal<string>(wItem, "i");
				string idx = CommonUtils.GetVal<string>(wItem, "idx");
				i.AddItem(iId, idx);
				
				//维护物品列表
				MsgConfirmUI.i.Alert("10311", ItemMgr.i[iId].name);
			}
			ItemManager.PlayStarEffect(Cons.centerPos);
		}else{
			TipDlg.i.AlertMsg(LocalLang.HAVE_NO_GOD);	
		}			
	}
	
	/// <summary>
	/// 从Hashtable中获取一个物品信息，要保证Hashtable中包含一个物品的信息字段
	/// </summary>
	/// <returns>The bag item.</returns>
	/// <param name="table">Table.</param>
	public BagItem GetBagItem(Hashtable table)
	{
		// Builds an item the way ParseData does, but counts days from login time, stores nothing
		// and parses no position.
		if(table == null)
		{
			return null;
		}
		
		BagItem newItem = new BagItem();
		newItem.sId = CommonUtils.GetVal<string>(table, "i");
		//不能处理的物品 不添加
		if(ItemMgr.i.HasntData(newItem.sId))
		{
			Debug.Log("物品ID有误 " + newItem.sId);
			return null;
		}
		newItem.idx = CommonUtils.GetVal<string>(table, "idx");
		newItem.num = CommonUtils.GetVal<int>(table, "n");
		newItem.money = CommonUtils.GetVal<int>(table, "cm");
		newItem.ttlMoney = CommonUtils.GetVal<int>(table, "ttlm");
		if(table.Contains("et"))
		{
			System.DateTime dt = CommonUtils.GetVal<System.DateTime>(table, "et");
			System.DateTime lgTime = DataFactory.MyUserData.LoginTime;
			float days = (float) dt.Subtract(lgTime).TotalDays;
			newItem.day = Mathf.Ceil(days);
		}
		newItem.key = newItem.sId + "_" + newItem.idx;
		
		Global.ImproveItem(newItem);
		if(newItem.std.isBar)
		{
			i.UpdData(newItem);
		}
		return newItem;
	}

	/// <summary>
	/// 表扬得到的物品
	/// </summary>
	/// <param name="json">Json.</param>
	private void DoMammon(JSONObject json)
	{
		// Adds the items under "bd" and hands their ids to WorshipUI. With no items the UI is
		// closed and a message is shown.
		Debug.LogError("Send :" + json.SendDataJosn);
		Debug.LogError("Recd :" + json.RecdDataJosn);
		
		List<string> iIdList = new List<string>();
		
		if(json.RecdHasKey("bd")) {
			ArrayList wItems = json.GetRecd<ArrayList>("bd");
			foreach(Hashtable wItem in wItems) {
				string iId = CommonUtils.GetVal<string>(wItem, "i");
				string idx = CommonUtils.GetVal<string>(wItem, "idx");
				BagMgr.i.AddItem(iId, idx);
				
				//物品奖品不再弹出提示信息
				iIdList.Add(iId);
			}	
		}
		
		if(iIdList.Count > 0)
		{
			if(WorshipUI.i != null)
			{
				WorshipUI.i.SetWorshipAward(iIdList);
			}
			else
			{
				TipDlg.i.AlertMsg(LocalLang.WORSHIP_AWARD_NOTHING);
			}
		}
		else
		{
			if(WorshipUI.i != null)
			{
				WorshipUI.i.CloseUI();
			}
			TipDlg.i.AlertMsg(LocalLang.WORSHIP_AWARD_NOTHING);
		}
	}

}
