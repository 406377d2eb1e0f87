/*
 * Plain data records for items. BaseItem carries the shared ids and category indexes. BagItem is
 * an owned entry with count, expiry, gift and settle state, pointing at its StdItem definition
 * through std. StdItem holds the static definition data (display, model, growth and price), and
 * ShopItem holds pricing. BagItem reads std only in Log, and cacheTable packs just the three
 * fields that identify a stack.
 */
using System;
using System.Collections;
using UnityEngine;

//item
public class BaseItem
{
    /// <summary>
    /// Definition this item is an instance of; Log reads its maxDay and maxVal, so a null std makes
    /// Log throw a NullReferenceException.
    /// </summary>
    public StdItem std;
    public string sId;
    public int nId;
    public int type;
    public int sub;
    public int typeIdx;
    public int sTypeIdx;
    public int subIdx;
    public BaseItem() { }
}
//let item
public class BagItem : BaseItem
{
    // typeIdx as the market reads it: 0 consumables, 2 dress, 3 house items
    public enum Type { _consume = BagUi.FEED, _equip = BagUi.DRESS, _props = BagUi.PAINT }

    public bool isMy = true;
    /// <summary>
    /// Read once when the object is constructed; changing the current user later does not update
    /// items that already exist.
    /// </summary>
    public string uId = DataFactory.MyUserId;
    public string idx;
    public string key;
    public string dKey;
    public bool isUse;
    public bool isInScene;
    /// <summary>
    /// Stack count, starting at 1; cacheTable writes it under the key n.
    /// </summary>
    public int num = 1;
    public int v;
    public float per = 1.0f;
    public int h = -1;
    public int m_posY = 0;
    public int ver = 0;
    public string path;
    public bool isExpire;
    public float day = 36500f;
    public int money = 0;

    public bool isGift = false;
    public bool giftIsCash;
    public int giftPrice = 0;
    public int giftCon;
    public int giftConOnly;
    public int giftLvl;
    public string[] giftTops = null;
    public string[] giftBtms = null;

    public float settleLeft;//毫秒
    public float settlePass;
    public int settleType;
    public DateTime settleNow;

    public int ttlMoney;
    public int m_nFloor = 1;
    public bool bIsInAuction = false;
    public int inSpace;
    
    /// <summary>
    /// Builds a new Hashtable on every read with sId under i, idx under idx and num under n;
    /// editing the returned table never changes the item.
    /// </summary>
    public Hashtable cacheTable
    {
        get
        {
            Hashtable obj = new Hashtable();
            obj["i"] = sId;
            obj["idx"] = idx;
            obj["n"] = num;

            return obj;
        }
    }
    
    public BagItem() { }

    /// <summary>
    /// Wraps the item's ids, category indexes, count and expiry fields under a BagItem key and
    /// writes them to the Unity log as one JSON line.
    /// </summary>
    public void Log()
    {
        Hashtable bag_item = new Hashtable();
        bag_item["sId"] = sId;
        bag_item["nId"] = nId;
        bag_item["idx"] = idx;
        bag_item["num"] = num;
        bag_item["type"] = type;
        bag_item["sub"] = sub;
        bag_item["typeIdx"] = typeIdx;
        bag_item["sTypeIdx"] = sTypeIdx;
        bag_item["subIdx"] = subIdx;
        bag_item["std.maxDay"] = std.maxDay;
        bag_item["std.maxVal"] = std.maxVal;
        bag_item["day"] = day;
        bag_item["isExpire"] = isExpire;

        JSONObject json = new JSONObject();
        json.Add("BagItem", bag_item);
        Debug.Log("BagItem : " + json.ToString());
    }
}

//let std item
public class StdItem : BaseItem
{
    /// <summary>
    /// SPACE_ROOM and SPACE_YARD are the bit values 1 and 2, both inside the low 16 bits that
    /// SPACE_MASK keeps.
    /// </summary>
    public const int SPACE_MASK = 0xFFFF;
    public const int SPACE_ROOM = 1;
    public const int SPACE_YARD = 2;

    /// <summary>
    /// Values of the valid field; isValid is true only when valid equals VALID (0).
    /// </summary>
    public const int VALID = 0;
    public const int INVALID = 1;

    // Bones and cards (type 6): the 0x602 cards and 0x603 pets are no bones; a bone whose id carries ff in the
    // CARD_SUB digits (601ff001) buys coins, any other is paid with real money.
    public const int CARD_TYPE = 0x60000000;
    public const int TOOL = 0x60200000;
    public const int TOOL_BAG = 0x60300000;
    public const int CARD_SUB = 0x000FF000;
    /// <summary>
    /// The same mask as CARD_SUB under a second name.
    /// </summary>
    public const int CAT = CARD_SUB;

    public string name;
    public float maxVal = 0;
    public string des;
    public int lvl;
    public int vip;
    public int isMarket;
    public int addType;
    public int addVal;
    public int inSpace;
    public int v;
    public int hw;
    public int vw;
    public string fbxId;
    public float fbxScale = 0.75f;
    public string iconId;
    public float iconScale = 1.0f;
    public string pngId;
    public string[] pngIds;
    public string[] revIds;
    public bool isBar;
    public int subVal = 1;
    public int h = -1;
    public float maxDay = 0;
    public float maxMoney = 0;
    public float maxGrowDays = 0;
    public float[] maxDieDays;
    public string prodId;
    public string prodPrice;
    public string amount;
    public Vector3 bcSize;
    public int shakeType;
    public int houseId;
    public string[] suitIds;
    public string[] settleTypes;
    public int sitH;
    public int mlval;
    public int valid;
    public string[] farmV2Arr;

    public StdItem() { }

    public bool isValid
    {
        get { return valid == VALID; }
    }

    /// <summary>
    /// True only when farmV2Arr exists and has at least two entries; a null or one-element array
    /// gives false.
    /// </summary>
    public bool isFarmBone
    {
        get { return farmV2Arr != null && farmV2Arr.Length >= 2; }
    }
}

//let shop item
public class ShopItem : BaseItem
{
    public const int ITEM_TYPE_NONE = 0;
    public const int ITEM_TYPE_NEW = 1;

    public const int PROMOTION_NONE = 0;
    public const int PROMOTION_YES = 1;

    public int nPrice;
    public bool isCash;
    public bool isSale;
    public ShopMgr.BUY_TYPE m_nBuyType;
    public string sPrice;
    public int money;
    public int rmb;
    public int nColorLeaf;
    public int itemType;
    public int promotion;
    public ShopItem() { }

    /// <summary>
    /// True only when promotion equals PROMOTION_YES; PROMOTION_NONE and any other value read as
    /// not promoted.
    /// </summary>
    public bool isPromotion
    {
        get { return promotion == PROMOTION_YES; }
    }
}
