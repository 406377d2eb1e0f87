/*
 * Keeps one shared list of world messages built from server JSON. ParseData skips everything when
 * BaseData.showWorldMsg is off. Otherwise it decodes each entry of world_msg_data, appends it,
 * tracks the highest id seen, and then asks BrodcastUI to play the notice.
 */
using System.CodeDom;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldMsgMng
{
    public int maxId;

    public List<WorldMsgData> worldDataList = new List<WorldMsgData>();

    private static WorldMsgMng _i;
    public static WorldMsgMng i
    {
        get
        {
            if (_i == null)
                _i = new WorldMsgMng();
            return _i;
        }
    }

    public void ParseData(JSONObject json)
    {
        if (!BaseData.showWorldMsg)
        {
            return;
        }
        Debug.Log("[WorldMsgMng.ParseData] start ");
        ArrayList worldDataArry = json.GetRecd<ArrayList>("world_msg_data");
        if (worldDataArry == null)
        {
            return;
        }
        int size = worldDataArry.Count;

        Debug.Log("[WorldMsgMng.ParseData] list size : " + size);
        // Walks backwards, so entries with ids 5, 6, 7 are appended as 7, 6, 5 and maxId becomes
        // 7; the list is never cleared, so repeated calls accumulate.
        for (int i=size - 1;i>=0;i--)
        {
            Hashtable data = worldDataArry[i] as Hashtable;
            WorldMsgData worldMsgData = new WorldMsgData();
            worldMsgData.id = CommonUtils.GetVal<int>(data, "id");
			string cont = CommonUtils.GetVal<string>(data, "content");
			Debug.Log("[WorldMsgMng.ParseData] content : " + cont);
			// Content arrives Base64-encoded and is decoded before the content setter splits it.
			worldMsgData.content = CommonUtils.Base64Decode(cont);
            worldDataList.Add(worldMsgData);
			if (worldMsgData.id > maxId)
			{
				maxId = worldMsgData.id;
			}
        }

        BrodcastUI.i.PlayNotice();
    }
}
