using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the game's data objects by type and key: the users (UserData by user id), their dogs (GameData by
/// "userId_dogId"), the dogs' command state (CmdData by dog name) and so on. A key asked for the first time gets a
/// new object, which a BaseData initialises with the key. It also knows who is logged in (MyUserId) and whose house
/// is being visited (VisitUserId).
/// </summary>
public class DataFactory
{
    private static Dictionary<Type, Dictionary<string, object>> datas = new Dictionary<Type, Dictionary<string, object>>();

    public static string MyUserId;
    public static string VisitUserId;
    public static DateTime gameStartTime;
    /// <summary>Joy raised on another player's dog while it was below its good state, by dog key.</summary>
    public static Dictionary<string, int> happyDict = new Dictionary<string, int>();
    public static Dictionary<string, bool> happyDictFlg = new Dictionary<string, bool>();
    /// <summary>Joy state of the visited user's dogs when the house was entered, by dog key.</summary>
    public static Dictionary<string, int> otherDogsStateWhenEnterByDogId = new Dictionary<string, int>();

    public static int MyUserNId
    {
        get { return CommonUtils.ParseInt(MyUserId); }
    }

    public static int VisitNId
    {
        get { return CommonUtils.ParseInt(VisitUserId); }
    }

    public static UserData MyUserData
    {
        get { return GetData<UserData>(MyUserId); }
    }

    public static UserData OUserData
    {
        get { return GetData<UserData>(VisitUserId); }
    }

    public static string MyNickName
    {
        get { return MyUserData.NickName; }
    }

    /// <summary>The logged-in user's main dog.</summary>
    public static GameData MyGameData
    {
        get { return MyUserData.mainDogData; }
    }

    /// <summary>The visited user's main dog.</summary>
    public static GameData OGameData
    {
        get { return OUserData.mainDogData; }
    }

    private static Dictionary<string, object> Table(Type type)
    {
        Dictionary<string, object> table;
        if (!datas.TryGetValue(type, out table))
        {
            table = new Dictionary<string, object>();
            datas[type] = table;
        }
        return table;
    }

    public static T GetData<T>(string key)
    {
        key = key ?? string.Empty;
        Dictionary<string, object> table = Table(typeof(T));
        object data;
        if (!table.TryGetValue(key, out data))
        {
            data = Activator.CreateInstance(typeof(T), true);
            table[key] = data;
            BaseData bd = data as BaseData;
            if (bd != null)
            {
                bd.Init(key);
            }
        }
        return (T)data;
    }

    public static void SetData<T>(string key, T data)
    {
        Table(typeof(T))[key ?? string.Empty] = data;
    }

    public static void RemoveData<T>(string key)
    {
        Table(typeof(T)).Remove(key ?? string.Empty);
    }

    public static string GenKey(string userId, int dogId)
    {
        return userId + "_" + dogId;
    }

    public static bool HasGameData(string key)
    {
        return !CommonUtils.IsEmpty(key) && Table(typeof(GameData)).ContainsKey(key);
    }

    /// <summary>A dog already known by its key, otherwise the owner's dog of that id.</summary>
    public static GameData GetGameData(string userId, int dogId)
    {
        string key = GenKey(userId, dogId);
        if (HasGameData(key))
        {
            return GetData<GameData>(key);
        }
        return GetData<UserData>(userId).GetGameData(dogId);
    }

    public static GameData GetMyGameData(int dogId)
    {
        return MyUserData.GetGameData(dogId);
    }

    public static bool IsMy(string userId)
    {
        return userId == MyUserId;
    }

    /// <summary>Fills the dog's hunger, water, cleanness, joy and health up to their maxima.</summary>
    public static void RevertPropertyToMax(GameData gameData)
    {
        if (gameData == null)
        {
            return;
        }
        FillToMax(gameData);
        gameData.Health = gameData.MaxHealth;
    }

    /// <summary>As RevertPropertyToMax, health left as it is; the dog shown, if any, takes the new face.</summary>
    public static void RevertPropertyToMaxNoHealth(GameData gameData, Transform dog)
    {
        if (gameData == null)
        {
            return;
        }
        FillToMax(gameData);
        if (dog != null)
        {
            BaseDogScript script = dog.GetComponent<BaseDogScript>();
            if (script != null)
            {
                script.ChangeFace(gameData);
            }
        }
    }

    private static void FillToMax(GameData gameData)
    {
        // Joy comes last: the other three cap it while they are low.
        gameData.Hunger = gameData.MaxHunger;
        gameData.Water = gameData.MaxWater;
        gameData.Clean = gameData.MaxClean;
        gameData.Joyful = gameData.MaxJoyful;
    }

    public static void LogoutGC()
    {
        datas = new Dictionary<Type, Dictionary<string, object>>();
        MyUserId = null;
        VisitUserId = null;
        happyDict.Clear();
        happyDictFlg.Clear();
        otherDogsStateWhenEnterByDogId.Clear();
    }
}
