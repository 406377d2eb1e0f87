using System;

/// <summary>
/// Base of the game's data objects (GameData, MsgData, GiftData...), and the values the handshake reply sets for
/// the whole game (Native.ParseHandshake): server time, weather, the activity and sale windows, the root resource
/// version and the world-message switch.
/// </summary>
public class BaseData
{
    public static string nowServerTime;
    /// <summary>Offset of the server clock from this device's clock, taken when the handshake sets the time.</summary>
    private static TimeSpan serverOffset = TimeSpan.Zero;
    public static string curRootVer;
    /// <summary>0 fine, 1 snow.</summary>
    public static int weather;
    public static int actView;
    public static string[] actIds;
    public static string actStartTime;
    public static string actEndTime;
    public static int actSpringView;
    public static string actSpringStartTime;
    public static string actSpringEndTime;
    public static bool showWorldMsg;
    public static string saleStartTime;
    public static string saleEndTime;
    /// <summary>Price factor of promotion items while the sale runs; no reply key sets another.</summary>
    public static float saleOff = 1f;

    /// <summary>The server's time now: the handshake's time moved on by the time passed since.</summary>
    public static DateTime nowServerDateTime
    {
        get { return DateTime.Now + serverOffset; }
        set { serverOffset = value - DateTime.Now; }
    }

    public static bool isSnowing
    {
        get { return weather == 1; }
    }

    /// <summary>True while the server time is within the sale window.</summary>
    public static bool isOnSales
    {
        get
        {
            if (CommonUtils.IsEmpty(saleStartTime) || CommonUtils.IsEmpty(saleEndTime))
            {
                return false;
            }
            DateTime now = nowServerDateTime;
            return now >= CommonUtils.DateParse(saleStartTime) && now <= CommonUtils.DateParse(saleEndTime);
        }
    }

    /// <summary>The key is the owner's user id; the subclasses keep it in their own fields.</summary>
    public virtual void Init(string key)
    {
    }
}
