/*
 * Holds the lots of the auction house being viewed, keyed by slot index, together with their store
 * and a refresh cooldown. ParseHouse replaces all lots from a house reply, and AddData puts a
 * single lot into its slot. Parse turns one server table into a lot; mail parsing and listing
 * replies use it too.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps the auction house the player is in: its store and the lots by slot index, as the server last sent them.
/// </summary>
public class AuctionHouseMgr
{
    /// <summary>Seconds a player waits between two refreshes of the house.</summary>
    public const int FRESH_SPAN = 5;

    private static AuctionHouseMgr _i;
    public static AuctionHouseMgr i
    {
        get
        {
            if (_i == null) _i = new AuctionHouseMgr();
            return _i;
        }
    }

    public AuctionStoreData m_CurrentStoredata;
    public Dictionary<int, AuctionHouseItemData> m_auctionHouseItemData = new Dictionary<int, AuctionHouseItemData>();
    /// <summary>
    /// MinValue makes the first refresh always allowed.
    /// </summary>
    public DateTime m_lastFreshTime = DateTime.MinValue;

    public bool IsCanFresh
    {
        // For example, a last refresh 3 seconds ago gives 3 < 5, so false; from 5 seconds on, it
        // is true.
        get { return (DateTime.Now - m_lastFreshTime).TotalSeconds >= FRESH_SPAN; }
    }

    public void EnterAuctionHouse()
    {
        m_auctionHouseItemData.Clear();
    }

    public void Exit()
    {
        m_auctionHouseItemData.Clear();
    }

    public void AddData(AuctionHouseItemData data)
    {
        // Indexer assignment replaces whatever the slot held, so a slot holds one lot at most,
        // such as the empty lot left by a take-off.
        m_auctionHouseItemData[data.index] = data;
    }

    /// <summary>The house's lots replace those held.</summary>
    public void ParseHouse(ArrayList list)
    {
        m_auctionHouseItemData.Clear();
        if (list == null) return;
        foreach (object o in list)
        {
            // Entries that are not tables give null from Parse and are dropped.
            AuctionHouseItemData data = Parse(o as Hashtable);
            if (data != null) AddData(data);
        }
    }

    /// <summary>A lot from the server; "bd" is the item (itemType 1) and "dd" the pet (itemType 2).</summary>
    public static AuctionHouseItemData Parse(Hashtable table)
    {
        if (table == null) return null;
        AuctionHouseItemData data = new AuctionHouseItemData();
        data.id = CommonUtils.GetVal<int>(table, "id");
        data.index = CommonUtils.GetVal<int>(table, "index");
        data.itemType = CommonUtils.GetVal<int>(table, "item_type");
        data.moneyType = CommonUtils.GetVal<int>(table, "money_type");
        data.nCurrentPrice = CommonUtils.GetVal<int>(table, "current_price");
        data.nFixedPrice = CommonUtils.GetVal<int>(table, "fixed_price");
        data.nTopPriceUserId = CommonUtils.GetVal<int>(table, "top_user_id");
        // Both user names arrive Base64-encoded and are decoded here.
        data.strTopPriceUserName = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(table, "top_user_name"));
        data.strOwnerUserId = CommonUtils.GetVal<string>(table, "owner_id") ?? string.Empty;
        data.strOwberUserName = CommonUtils.Base64Decode(CommonUtils.GetVal<string>(table, "owner_name"));
        data.nOwnerSex = CommonUtils.GetVal<int>(table, "owner_sex");
        data.strItemDes = CommonUtils.GetVal<string>(table, "des") ?? string.Empty;
        data.endTime = CommonUtils.GetVal<DateTime>(table, "end_time");
        // Only types 1 and 2 get goods; any other type leaves the item id empty and the pet unset.
        if (data.itemType == 1)
        {
            Hashtable bd = CommonUtils.GetVal<Hashtable>(table, "bd");
            data.strItemId = CommonUtils.GetVal<string>(bd, "i") ?? string.Empty;
            // A missing item falls back to a new BagItem, so bagItem is never null for an item
            // lot.
            data.bagItem = BagMgr.i.GetBagItem(bd) ?? new BagItem();
        }
        else if (data.itemType == 2)
        {
            Hashtable dd = CommonUtils.GetVal<Hashtable>(table, "dd");
            if (dd != null) data.m_petData = ShopMgr.GetGameData(dd);
        }
        return data;
    }
}
