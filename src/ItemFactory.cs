using UnityEngine;

/// <summary>
/// Drops things onto the scene at a point: exp for a dog's care, love orbs for helping another
/// player's dog, coins, red bonuses and sweets. Each drop pops up with a random push and waits to be
/// collected (ItemManager).
/// </summary>
public class ItemFactory
{
    /// <summary>Model of a coin; its Type sets the look.</summary>
    private const string COIN_ID = "50110003";

    /// <summary>
    /// Exp worth val in as few orbs as possible (10, 5, 2, 1): the dog's own exp for one of the
    /// player's dogs, the player's exp for another player's dog.
    /// </summary>
    public static void CreateExp(Vector3 pos, int val, GameData gameData)
    {
        if (val <= 0 || gameData == null)
        {
            return;
        }
        bool myDog = gameData.UserId == DataFactory.MyUserId;
        while (val > 0)
        {
            int type = Exp.EXP_MAX;
            while (type > Exp.EXP_MIN && Exp.GetVal(type) > val)
            {
                type--;
            }
            val -= Exp.GetVal(type);
            Exp exp = Drop<Exp>(pos, Exp.GetItemId(type));
            exp.Type = type;
            exp.expType = myDog ? Exp.TYPE_DOG_EXP : Exp.TYPE_USER_EXP;
            exp.dogId = gameData.dogId;
            exp.RandomForce();
        }
    }

    /// <summary>
    /// cnt love orbs for the visited player; the award type is the orb type (AwardType).
    /// </summary>
    public static void DropExp(Vector3 pos, int awardType, int cnt)
    {
        int type = Mathf.Clamp(awardType, Exp.EXP_MIN, Exp.EXP_MAX);
        for (int i = 0; i < cnt; i++)
        {
            Exp exp = Drop<Exp>(pos, Exp.GetItemId(type));
            exp.Type = type;
            exp.expType = Exp.TYPE_HAPPY;
            exp.RandomForce();
        }
    }

    /// <summary>
    /// One coin, of a random kind or a copper one.
    /// </summary>
    public static Coin DropCoin(Vector3 pos, bool randomType)
    {
        Coin coin = Drop<Coin>(pos, COIN_ID);
        if (randomType)
        {
            coin.RandomType();
        }
        else
        {
            coin.Type = Coin.COIN_COPPER;
        }
        coin.RandomForce();
        return coin;
    }

    /// <summary>
    /// Coins worth val in as few coins as possible (10, 3, 1); itemName tells whose coins they are.
    /// </summary>
    public static void DropCoin(Vector3 pos, int val, string itemName)
    {
        while (val > 0)
        {
            int type = Coin.COIN_COPPER;
            if (val >= Coin.COIN_KING_VAL)
            {
                type = Coin.COIN_KING;
            }
            else if (val >= Coin.COIN_SLIVER_VAL)
            {
                type = Coin.COIN_SLIVER;
            }
            Coin coin = Drop<Coin>(pos, COIN_ID);
            coin.Type = type;
            coin.itemName = itemName;
            val -= coin.ParVal;
            coin.RandomForce();
        }
    }

    public static RedBonus DropBonus(Vector3 pos, string itemId)
    {
        RedBonus bonus = Drop<RedBonus>(pos, itemId);
        bonus.itemName = itemId;
        bonus.RandomForce();
        return bonus;
    }

    /// <summary>
    /// Any other drop (a sweet): the item's model with the given script, pushed off by its RandomForce.
    /// </summary>
    public static T DropItem<T>(Vector3 pos, string itemId) where T : ItemRigibody
    {
        T item = Drop<T>(pos, itemId);
        item.SendMessage("RandomForce", SendMessageOptions.DontRequireReceiver);
        return item;
    }

    private static T Drop<T>(Vector3 pos, string itemId) where T : ItemRigibody
    {
        GameObject go = Store.i.GetItemGoRes(itemId);
        go.transform.parent = Global.i.itemTier;
        go.transform.position = pos + Vector3.up * 10f;
        T item = go.GetComponent<T>();
        if (item == null)
        {
            item = go.AddComponent<T>();
        }
        ItemManager.AddDrop(item);
        return item;
    }
}
