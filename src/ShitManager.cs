using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dogs' droppings, per owner of the house they lie in. Each one is shown where it was made
/// (room or yard, floor) while that house is shown, until the player clears it.
/// </summary>
public class ShitManager
{
    private const string SHIT_RES = "other/fbx/shit";

    private static Dictionary<string, List<ShitData>> shitDict = new Dictionary<string, List<ShitData>>();

    /// <summary>
    /// A new dropping in the house of userId at (x, z), shown at once; null when not shown.
    /// </summary>
    public static Shit CreateShit(string userId, string uuid, int x, int z)
    {
        ShitData sd = new ShitData();
        sd.UUID = uuid;
        sd.userId = userId;
        sd.x = x;
        sd.z = z;
        sd.loc = Global.i.loc;
        sd.floor = House.i.m_nCurFloor;
        List<ShitData> list;
        if (!shitDict.TryGetValue(userId, out list))
        {
            list = new List<ShitData>();
            shitDict[userId] = list;
        }
        list.Add(sd);

        if (!IsShown(sd))
        {
            return null;
        }
        Shit shit = Build(sd);
        shit.AddItemToScene(null, GameUtils.WorldToScreenPoint(Position(sd)));
        shit.transform.position = Position(sd);
        return shit;
    }

    /// <summary>
    /// Shows the droppings of the house now shown that lie here and are not shown yet.
    /// </summary>
    public static void CreateAllShit()
    {
        string owner = Owner;
        List<ShitData> list;
        if (owner == null || !shitDict.TryGetValue(owner, out list))
        {
            return;
        }
        foreach (ShitData sd in list)
        {
            if (!IsShown(sd) || ItemManager.ContainsItem(sd.UUID))
            {
                continue;
            }
            Shit shit = Build(sd);
            shit.transform.parent = Global.i.itemTier;
            shit.transform.position = Position(sd);
            ItemManager.AddItem(shit);
        }
    }

    public static void RemoveShit(ShitData sd)
    {
        if (sd == null)
        {
            return;
        }
        List<ShitData> list;
        if (shitDict.TryGetValue(sd.userId, out list))
        {
            list.Remove(sd);
        }
        ItemManager.RemoveItem(sd.UUID);
    }

    public static void OnYard()
    {
        CreateAllShit();
    }

    private static string Owner
    {
        get { return Global.i.IsMyRoom ? DataFactory.MyUserId : DataFactory.VisitUserId; }
    }

    private static bool IsShown(ShitData sd)
    {
        return sd.userId == Owner && sd.loc == Global.i.loc && sd.floor == House.i.m_nCurFloor;
    }

    private static Vector3 Position(ShitData sd)
    {
        return new Vector3(sd.x, House.i.GetDogYPos() + 3f, sd.z);
    }

    private static Shit Build(ShitData sd)
    {
        GameObject go = Store.i.GetGo(SHIT_RES);
        go.name = sd.UUID;
        Shit shit = go.GetComponent<Shit>();
        if (shit == null)
        {
            shit = go.AddComponent<Shit>();
        }
        shit.dustData = sd;
        return shit;
    }
}
