using System;

/// <summary>
/// One lot in a slot of an auction house: the item (itemType 1, with bagItem) or pet (itemType 2, with m_petData),
/// its owner, prices, top bidder and end time. An empty slot has itemType 0.
/// </summary>
public class AuctionHouseItemData
{
    public int id;
    public int index;
    public int itemType;
    public int moneyType;
    public int nCurrentPrice;
    public int nFixedPrice;
    public int nTopPriceUserId;
    public string strTopPriceUserName = string.Empty;
    public string strOwnerUserId = string.Empty;
    public string strOwberUserName = string.Empty;
    public int nOwnerSex;
    public string strItemId = string.Empty;
    public string strItemDes = string.Empty;
    public DateTime endTime;
    public BagItem bagItem;
    public GameData m_petData;

    /// <summary>The owner is a boy (sex 1).</summary>
    public bool IsBoy
    {
        get { return nOwnerSex == 1; }
    }

    /// <summary>The sale has ended by the server's clock.</summary>
    public bool OverDue
    {
        get { return endTime < BaseData.nowServerDateTime; }
    }

    public static AuctionHouseItemData GenEmptyData(int index)
    {
        AuctionHouseItemData data = new AuctionHouseItemData();
        data.index = index;
        return data;
    }

    public void Copy(AuctionHouseItemData data)
    {
        if (data == null) return;
        id = data.id;
        index = data.index;
        itemType = data.itemType;
        moneyType = data.moneyType;
        nCurrentPrice = data.nCurrentPrice;
        nFixedPrice = data.nFixedPrice;
        nTopPriceUserId = data.nTopPriceUserId;
        strTopPriceUserName = data.strTopPriceUserName;
        strOwnerUserId = data.strOwnerUserId;
        strOwberUserName = data.strOwberUserName;
        nOwnerSex = data.nOwnerSex;
        strItemId = data.strItemId;
        strItemDes = data.strItemDes;
        endTime = data.endTime;
        bagItem = data.bagItem;
        m_petData = data.m_petData;
    }
}
