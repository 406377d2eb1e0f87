/*
 * Holds the auction mail list from the server and maps a mail's state to its title, body text,
 * money and goods name. Parse replaces the whole list, while AuctionAction marks single mails read
 * and clears the list. The text methods are static and depend only on the state and the lot, so
 * any caller can use them without a loaded list.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps the player's auction mails and gives each state its title, text and the money it carries.
/// </summary>
public class AuctionEmailMgr
{
    private static AuctionEmailMgr _i;
    public static AuctionEmailMgr i
    {
        get
        {
            // Made on first use; the mails held stay until the next Parse or Clear.
            if (_i == null) _i = new AuctionEmailMgr();
            return _i;
        }
    }

    public List<AuctionEmailData> auctionEmailLt = new List<AuctionEmailData>();

    /// <summary>The mail list replaces the mails held.</summary>
    public void Parse(ArrayList list)
    {
        // Cleared before the null check, so a reply with no list empties the mails.
        auctionEmailLt.Clear();
        if (list == null) return;
        foreach (object o in list)
        {
            Hashtable t = o as Hashtable;
            // Entries that are not tables are skipped rather than failing the parse.
            if (t == null) continue;
            AuctionEmailData data = new AuctionEmailData();
            data.nEmailId = CommonUtils.GetVal<int>(t, "email_id");
            data.nReadState = CommonUtils.GetVal<int>(t, "read_state");
            // The number is cast without a range check. A value outside E_EMAIL_STATE falls to the
            // defaults below: no title, no text and not a money mail.
            data.nAuctionState = (E_EMAIL_STATE)CommonUtils.GetVal<int>(t, "auction_state");
            data.data = AuctionHouseMgr.Parse(CommonUtils.GetVal<Hashtable>(t, "auction_data"));
            auctionEmailLt.Add(data);
        }
    }

    public AuctionEmailData GetDataById(int emailId)
    {
        // Returns the first mail with the id, or null if none is held.
        return auctionEmailLt.Find(d => d.nEmailId == emailId);
    }

    /// <summary>Mails that hand money back: a refund to an outbid bidder, or the proceeds to the seller.</summary>
    public static bool IsGiveBackMoney(E_EMAIL_STATE state)
    {
        // Mails that carry goods (won, bought, taken off, expired) return false.
        switch (state)
        {
            case E_EMAIL_STATE.TYPE_BID_OTHER:
            case E_EMAIL_STATE.TYPE_BID_SUCC_GET_MONEY:
            case E_EMAIL_STATE.TYPE_OFF_BACK_MONEY:
            case E_EMAIL_STATE.TYPE_BUY_SUCC_GET_MONEY:
            case E_EMAIL_STATE.TYPE_BUY_BACK_MONEY:
                return true;
        }
        return false;
    }

    /// <summary>A fixed-price sale pays the fixed price; every other money mail the lot's current (bid) price.</summary>
    public int GetMoneyByStateAndData(E_EMAIL_STATE state, AuctionHouseItemData data)
    {
        if (data == null) return 0;
        // For example, with current price 120 and fixed price 200, a fixed-price sale mail pays
        // 200 and an outbid refund pays 120.
        return state == E_EMAIL_STATE.TYPE_BUY_SUCC_GET_MONEY ? data.nFixedPrice : data.nCurrentPrice;
    }

    public static string GetTextByState(E_EMAIL_STATE state)
    {
        switch (state)
        {
            case E_EMAIL_STATE.TYPE_BID_SUCC: return LocalLang.AUCTION_SUCC;
            case E_EMAIL_STATE.TYPE_BID_SUCC_GET_MONEY:
            case E_EMAIL_STATE.TYPE_BUY_SUCC_GET_MONEY: return LocalLang.SELL_SUCC;
            case E_EMAIL_STATE.TYPE_OFF: return LocalLang.OFF_AUCTION_SUCC;
            case E_EMAIL_STATE.TYPE_BUY_SUCC: return LocalLang.BUY_COMPLETE;
            case E_EMAIL_STATE.TYPE_OVER_DUE_OFF: return LocalLang.SELL_FAIL;
            case E_EMAIL_STATE.TYPE_BID_OTHER:
            case E_EMAIL_STATE.TYPE_OFF_BACK_MONEY:
            case E_EMAIL_STATE.TYPE_BUY_BACK_MONEY: return LocalLang.AUCTION_FAIL;
        }
        return string.Empty;
    }

    /// <summary>The state's text followed by the name of the goods.</summary>
    public static string GetContentByStataAndData(E_EMAIL_STATE state, AuctionHouseItemData data)
    {
        string content = string.Empty;
        switch (state)
        {
            case E_EMAIL_STATE.TYPE_BID_OTHER:
            case E_EMAIL_STATE.TYPE_BUY_BACK_MONEY: content = LocalLang.AUCTION_FAIL_GET_MONEY; break;
            case E_EMAIL_STATE.TYPE_BID_SUCC:
            case E_EMAIL_STATE.TYPE_BUY_SUCC: content = LocalLang.CONGRANTULATE_U_AUCTION_SUCC_GET_GOODS; break;
            case E_EMAIL_STATE.TYPE_BID_SUCC_GET_MONEY:
            case E_EMAIL_STATE.TYPE_BUY_SUCC_GET_MONEY: content = LocalLang.CONGRANTULATE_UR_GOODS_SELLED_SUCC; break;
            case E_EMAIL_STATE.TYPE_OFF: content = LocalLang.OFF_AUCTION_SUCC; break;
            case E_EMAIL_STATE.TYPE_OFF_BACK_MONEY: content = LocalLang.AUCTION_FAIL_OTHER_OFF_GOODS; break;
            case E_EMAIL_STATE.TYPE_OVER_DUE_OFF: content = LocalLang.SELL_FAIL_GET_GOODS; break;
        }
        string name = GetGoodsName(data);
        // An empty name gives the state text alone, with no trailing space.
        return CommonUtils.IsEmpty(name) ? content : content + " " + name;
    }

    public static string GetGoodsName(AuctionHouseItemData data)
    {
        if (data == null) return string.Empty;
        // An item lot with no item id falls through, and since its type is 1 and not 2, it gets an
        // empty name.
        if (data.itemType == 1 && !CommonUtils.IsEmpty(data.strItemId))
        {
            StdItem item = ItemMgr.i[data.strItemId];
            return item == null ? string.Empty : item.name;
        }
        return data.itemType == 2 ? GetPetTypeNameByData(data) : string.Empty;
    }

    public static string GetPetTypeNameByData(AuctionHouseItemData data)
    {
        return data == null ? string.Empty : GetPetTypeNameByData(data.m_petData);
    }

    /// <summary>The pet's breed name (types count from 1).</summary>
    public static string GetPetTypeNameByData(GameData dog)
    {
        // Type 1 maps to DOG_NAMES[0]. A type of 0, below 0 or past the table gives an empty name,
        // so the index never leaves the array.
        if (dog == null || dog.type < 1 || dog.type > Constants.DOG_NAMES.Length) return string.Empty;
        return Constants.DOG_NAMES[dog.type - 1];
    }
}
