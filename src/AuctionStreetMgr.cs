/*
 * Holds the auction street: the store templates, every store with its plate, and the stores of the
 * player's family, all rebuilt by ParseStreet from the street reply. AddStore keeps the lists and
 * m_nMaxIdx in step as stores arrive, either from the parse or singly when a store is opened.
 * DoRealFind and RandomHouseData move m_nCurrIndx and start the open street scene there.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps the auction street: the store templates, the stores by plate index, the player's family's stores, and
/// which plates the two zone units show.
/// </summary>
public class AuctionStreetMgr
{
    private static AuctionStreetMgr _i;
    public static AuctionStreetMgr i
    {
        get
        {
            if (_i == null) _i = new AuctionStreetMgr();
            return _i;
        }
    }

    public List<AuctionStoreStd> m_storeStdLt = new List<AuctionStoreStd>();
    public List<AuctionStoreData> m_storeLt = new List<AuctionStoreData>();
    public List<AuctionStoreData> m_myAuctionDataLt = new List<AuctionStoreData>();

    /// <summary>The plate at the centre of the street; kept across visits so the player comes back to it.</summary>
    public int m_nCurrIndx;
    public int m_nHeadIndx;
    public int m_nRailIndx;
    /// <summary>The last plate that holds a store.</summary>
    public int m_nMaxIdx;

    public void EnterAuctionStreet()
    {
        AuctionStreetLogic.SendGetStreet(null);
    }

    public void GC()
    {
        m_storeLt.Clear();
        m_myAuctionDataLt.Clear();
    }

    public AuctionStoreData GetDataById(int id)
    {
        // Returns the first store with the id, or null.
        return m_storeLt.Find(d => d.nId == id);
    }

    /// <summary>The store on plate nIdx; an overdue store only when bWithOverDue.</summary>
    public AuctionStoreData GetDataByIndex(int nIdx, bool bWithOverDue)
    {
        AuctionStoreData data = m_storeLt.Find(d => d.nIdx == nIdx);
        // For example, with an overdue store on plate 4, GetDataByIndex(4, false) gives null as
        // for an empty plate, while (4, true) gives the store.
        if (data != null && data.bIsOverDue && !bWithOverDue) return null;
        return data;
    }

    public AuctionStoreStd GetStd(int id)
    {
        return m_storeStdLt.Find(d => d.nId == id);
    }

    public void RandomHouseData()
    {
        if (m_storeLt.Count == 0) return;
        // Random.Range with ints excludes the upper bound, so the pick is always a held store.
        DoRealFind(m_storeLt[UnityEngine.Random.Range(0, m_storeLt.Count)].nIdx);
    }

    public void DoRealFind(int nIdx)
    {
        // Plates past m_nMaxIdx hold no store, so they are refused with a notice and the current
        // plate stays.
        if (nIdx < 0 || nIdx > m_nMaxIdx)
        {
            NoticeUi.iNote(LocalLang.PLATE_IS_NOT_EXIST);
            return;
        }
        m_nCurrIndx = nIdx;
        if (AuctionStreetScene.i != null) AuctionStreetScene.i.SetStart(nIdx);
    }

    /// <summary>The street's reply: "store_std" (templates) and "store_list" (stores) replace those held.</summary>
    public void ParseStreet(ArrayList stdList, ArrayList storeList)
    {
        m_storeStdLt.Clear();
        if (stdList != null)
        {
            foreach (object o in stdList)
            {
                Hashtable t = o as Hashtable;
                if (t == null) continue;
                AuctionStoreStd std = new AuctionStoreStd();
                std.nId = CommonUtils.GetVal<int>(t, "id");
                std.nRateMoney = CommonUtils.GetVal<int>(t, "rate_money");
                std.nSpace = CommonUtils.GetVal<int>(t, "space");
                m_storeStdLt.Add(std);
            }
        }
        // GC clears only the stores, not the templates just loaded, so the stores parsed below can
        // still find their templates.
        GC();
        // Restarts at 0 and grows as the stores below are added.
        m_nMaxIdx = 0;
        if (storeList == null) return;
        foreach (object o in storeList)
        {
            AddStore(ParseStore(o as Hashtable));
        }
    }

    public AuctionStoreData ParseStore(Hashtable t)
    {
        if (t == null) return null;
        AuctionStoreData data = new AuctionStoreData();
        data.nId = CommonUtils.GetVal<int>(t, "id");
        data.nIdx = CommonUtils.GetVal<int>(t, "idx");
        data.strName = CommonUtils.GetVal<string>(t, "name") ?? string.Empty;
        data.strAuctionDeclare = CommonUtils.GetVal<string>(t, "declare") ?? string.Empty;
        data.nRateMoney = CommonUtils.GetVal<int>(t, "rate_money");
        data.nFamilyId = CommonUtils.GetVal<int>(t, "family_id");
        data.strFamilyName = CommonUtils.GetVal<string>(t, "family_name") ?? string.Empty;
        data.strFamilyLv = CommonUtils.GetVal<string>(t, "family_lv") ?? string.Empty;
        data.bIsOverDue = CommonUtils.GetVal<bool>(t, "over_due");
        // A template id not among those loaded gives an empty template, so auctionStd is never
        // null.
        data.auctionStd = GetStd(CommonUtils.GetVal<int>(t, "std_id")) ?? new AuctionStoreStd();
        return data;
    }

    public void AddStore(AuctionStoreData data)
    {
        if (data == null) return;
        // Removing by id first makes a store sent again replace its old entry instead of appearing
        // twice.
        m_storeLt.RemoveAll(d => d.nId == data.nId);
        m_myAuctionDataLt.RemoveAll(d => d.nId == data.nId);
        m_storeLt.Add(data);
        // Stores with family id 0 are never counted as the player's.
        if (data.nFamilyId != 0 && data.nFamilyId == DataFactory.MyUserData.family_id) m_myAuctionDataLt.Add(data);
        if (data.nIdx > m_nMaxIdx) m_nMaxIdx = data.nIdx;
    }
}
