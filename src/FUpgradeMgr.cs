/*
 * Holds fixed tables of upgrade costs and limits by level for the family, the shop and the
 * storage. The tables are built once on first access to the lazy singleton and looked up as
 * updateMsgDic[kind][level]. GC drops the instance, so the next access builds the tables again.
 */
using UnityEngine;
using System.Collections.Generic;

public class FUpgradeMgr
{
	private static FUpgradeMgr _i;
	public static FUpgradeMgr i
	{
		// The first access creates the instance and fills its tables, and later accesses return
		// the same object.
		get
		{
			if(_i == null)
			{
				_i = new FUpgradeMgr();
				_i.Init();
			}
			return _i;
		}
		
	}
	public Dictionary<int,Dictionary<int,UpdateData>> updateMsgDic;//{0:FamilyUpdate , 1:ShopUpdate, 2:StorageUpdate}

	private void Init()
	{
		SetUpdateDic ();
	}
	
	/// <summary>
	/// Starts from a new dictionary, so the three Set methods can each Add their key once. Calling
	/// one of them again without this would throw on the duplicate key.
	/// </summary>
	public void SetUpdateDic()
	{
		updateMsgDic = new Dictionary<int, Dictionary<int, UpdateData>>();
		SetFamilyUpdate();
		SetStorageUpdate();
		SetShoppingUpdate();
	}
	/// <summary>
	/// Family levels 1 to 5 cost 5000 times (lv minus 1) and allow 25 plus 5 times lv members.
	/// Level 3 costs 10000 and allows 40.
	/// </summary>
	public void SetFamilyUpdate()
	{
		
		Dictionary<int,UpdateData> familyUpdate = new Dictionary<int, UpdateData>();
		
		UpdateData data1 = new UpdateData();
		data1.lv = 1;
		data1.money = 0;
		data1.numLimit = 30;
		familyUpdate.Add(data1.lv,data1);
		
		UpdateData data2 = new UpdateData();
		data2.lv = 2;
		data2.money = 5000;
		data2.numLimit = 35;
		familyUpdate.Add(data2.lv,data2);
		
		UpdateData data3 = new UpdateData();
		data3.lv = 3;
		data3.money = 10000;
		data3.numLimit = 40;
		familyUpdate.Add(data3.lv,data3);
		
		UpdateData data4 = new UpdateData();
		data4.lv = 4;
		data4.money = 15000;
		data4.numLimit = 45;
		familyUpdate.Add(data4.lv,data4);
		
		UpdateData data5 = new UpdateData();
		data5.lv = 5;
		data5.money = 20000;
		data5.numLimit = 50;
		familyUpdate.Add(data5.lv,data5);
		
		updateMsgDic.Add(0,familyUpdate);
	}
	
	/// <summary>
	/// Storage levels cost 3000 times (lv minus 1), so level 5 costs 12000. numLimit is left at 0.
	/// </summary>
	public void SetStorageUpdate()
	{
		Dictionary<int,UpdateData> storageUpdate = new Dictionary<int, UpdateData>();
		
		UpdateData data1 = new UpdateData();
		data1.lv = 1;
		data1.money = 0;
		storageUpdate.Add(data1.lv,data1);
		
		UpdateData data2 = new UpdateData();
		data2.lv = 2;
		data2.money = 3000;
		storageUpdate.Add(data2.lv,data2);
		
		UpdateData data3 = new UpdateData();
		data3.lv = 3;
		data3.money = 6000;
		storageUpdate.Add(data3.lv,data3);
		
		UpdateData data4 = new UpdateData();
		data4.lv = 4;
		data4.money = 9000;
		storageUpdate.Add(data4.lv,data4);
		
		UpdateData data5 = new UpdateData();
		data5.lv = 5;
		data5.money = 12000;
		storageUpdate.Add(data5.lv,data5);
		
		updateMsgDic.Add(2,storageUpdate);
	}
	
	/// <summary>
	/// Uses the same costs as storage, stored under key 1.
	/// </summary>
	public void SetShoppingUpdate()
	{
		Dictionary<int, UpdateData> shoppingUpdate = new Dictionary<int, UpdateData> ();
		
		UpdateData data1 = new UpdateData ();
		data1.lv = 1;
		data1.money = 0;
		shoppingUpdate.Add (data1.lv, data1);
		
		UpdateData data2 = new UpdateData ();
		data2.lv = 2;
		data2.money = 3000;
		shoppingUpdate.Add (data2.lv, data2);
		
		UpdateData data3 = new UpdateData ();
		data3.lv = 3;
		data3.money = 6000;
		shoppingUpdate.Add (data3.lv, data3);
		
		UpdateData data4 = new UpdateData ();
		data4.lv = 4;
		data4.money = 9000;
		shoppingUpdate.Add (data4.lv, data4);
		
		UpdateData data5 = new UpdateData ();
		data5.lv = 5;
		data5.money = 12000;
		shoppingUpdate.Add (data5.lv, data5);
		
		updateMsgDic.Add(1,shoppingUpdate);
	}
	
	/// <summary>
	/// Clears the cached instance, so the next access to i rebuilds every table.
	/// </summary>
	public	static void GC()
	{
		_i = null;
	}
}
/// <summary>
/// One level's row: lv is the level and also its dictionary key, money is its cost, and numLimit is
/// set only in the family table.
/// </summary>
public class UpdateData
{
	public int lv;
	public int money;
	public int numLimit;
}
