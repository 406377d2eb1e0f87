using System.Diagnostics;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests;

/// <summary>
/// One run of the game for the whole test run, as the player starts it: the server stand-in, scene 0, the licence
/// alert, then behind the check (the answer a licensed device sends) the seeded player's way to the house.
/// </summary>
public sealed class GameFixture : IDisposable
{
    public readonly GameServer.Server Server;
    public string LicenceAlert;

    public GameFixture()
    {
        StandIn.runFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Server = GameServer.Server.Start(GameServer.Program.DefaultPort());
        Player.Scenes.Register();
        PlayerPrefs.SetString("id", "alice");
        PlayerPrefs.SetString("pw", "alice123");
        Application.LoadLevel(0);
        // Before the message table is loaded the alert 10154 shows its built-in text.
        Until(() => Global.i != null && Player.Program.Show().Contains(LocalLang.NetConst.JUZI_TY), "the licence alert");
        LicenceAlert = Player.Program.Show();
        GameObject.Find("Global").SendMessage("DoChkBusi", "1");
        Until(() => House.i != null && Global.i.isEnterGame, "the house");
        Frames(30);
        ClearScreen();
    }

    /// <summary>
    /// Closes, as a user closes them, the windows that cover the house and would take a tap: the alerts (the licence
    /// alert stays up behind the check), the daily reward the game opens on entering, a task's reward.
    /// </summary>
    /// <summary>How many times the game's ad was up and closed (it shows as the game enters the house, once a day).</summary>
    public static int AdsClosed;

    public static void ClearScreen()
    {
        // A closed window may let the next queued one show, so this goes on until a few frames pass with none.
        for (int quiet = 0; quiet < 10; )
        {
            bool open = MsgConfirmUI.i.IsAct || RwdUI.IsOpen || AdUi.IsOpen || TaskRewardButton() != null;
            if (MsgConfirmUI.i.IsAct)
                Player.Program.Run("tap btnTopClose");
            if (AdUi.IsOpen)
            {
                AdsClosed++;
                Player.Program.Run("tap m_btnCloseText");
            }
            if (RwdUI.IsOpen)
                Player.Program.Run("tap RwdUI/picClose");
            if (TaskRewardButton() != null)
                Player.Program.Run("tap TaskComUI/" + TaskRewardButton());
            // A request still on its way may bring a window (a task's reward after a purchase): quiet is a while.
            Frames(6);
            Thread.Sleep(10);
            quiet = open ? 0 : quiet + 1;
        }
    }

    /// <summary>Back in the house's room, as a user goes: from another player's house by the park, from the park (or
    /// the yard) by the home button.</summary>
    internal static void AtHome()
    {
        // A way still being gone (the dark cover up) ends first.
        Until(() => !DarkUi.i.isAct, "the way's end");
        ClearScreen();
        // The top bar shows whose house it is (another's head on a visit).
        bool visiting = !Global.i.IsMyRoom || Showing("guiOHead");
        if (!visiting && Global.i.loc == Locale.Room)
            return;
        if (visiting)
        {
            TapShown("parkTt");
            Until(() => Global.i.loc == Locale.Park && !DarkUi.i.isAct, "the park");
        }
        TapShown("yardTt");
        Until(() => Global.i.IsMyRoom && Global.i.loc == Locale.Room && !DarkUi.i.isAct, "the house");
        Frames(30);
        ClearScreen();
    }

    /// <summary>The button that closes the task's reward (or the welcome, or the level-up) on the screen, if one is.</summary>
    static string TaskRewardButton()
    {
        if (TaskComUI.i == null)
            return null;
        foreach (string field in new[] { "btnClose", "btnOK", "lvlUpClose" })
            if (Field<GUITexture>(TaskComUI.i, field) is GUITexture t && t.CompAct())
                return t.name;
        return null;
    }

    /// <summary>A field of a game object as the scene or the game set it (any access level).</summary>
    internal static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(o);

    /// <summary>A finger on the scene, as FingerManager hands it to what the finger touched.</summary>
    internal static FingerTouch Finger(Vector3 screen)
    {
        FingerTouch t = (FingerTouch)System.Activator.CreateInstance(typeof(FingerTouch), true);
        t.position = screen;
        return t;
    }

    /// <summary>The bag's items of one id.</summary>
    internal static List<BagItem> Bag(string id) => BagMgr.i.GetData(Global.i.ItemId2TypeIdx(id)).FindAll(b => b.sId == id);

    /// <summary>Buys one item of an id from the shop and waits for it in the bag.</summary>
    internal static BagItem Buy(string id)
    {
        int had = Bag(id).Count;
        ShopMgr.i.BuyItem(id);
        Until(() => Bag(id).Count == had + 1, "bought " + id);
        return Bag(id).Last();
    }

    /// <summary>A tap at the centre of the named on-screen element, as the player's "tap" command does.</summary>
    internal static void Tap(string name) => Player.Program.Run("tap " + name);

    /// <summary>A tap on the named element once it shows (a screen still loading or sliding in).</summary>
    internal static void TapShown(string name)
    {
        Until(() => Showing(name), name);
        Tap(name);
    }

    /// <summary>The named element is on the screen.</summary>
    internal static bool Showing(string name)
    {
        try { return Player.Program.Shown(Player.Program.Element(name)); }
        catch (Exception) { return false; }
    }

    /// <summary>A user's tap on a picture, once nothing covers it any more.</summary>
    internal static void Tap(GUITexture t)
    {
        Vector2 at = Player.Program.ScreenPoint(t.gameObject);
        Until(() => Global.i.actGuiLayer.HitTest(at) == t, "the " + t.name + " button");
        StandIn.Tap(at);
        Frames(2);
    }

    /// <summary>The alert with the message of that id is up.</summary>
    internal static bool Alerting(string msgId) => MsgConfirmUI.i.IsAct && Player.Program.Show().Contains(MsgManager.GetMsgContent(msgId));

    /// <summary>A player as the server keeps him.</summary>
    public GameServer.Player User(string id) => Server.World.User(id);

    /// <summary>The seeded player alice, as the server keeps her.</summary>
    public GameServer.Player Alice => User("10001");

    /// <summary>A request of another player, as the server gets it from his game.</summary>
    public GameServer.J As(string uid, string m, string cmd, params string[] kv)
    {
        GameServer.Req r = new GameServer.Req();
        r.Fields["m"] = m;
        r.Fields["cmd"] = cmd;
        for (int n = 0; n < kv.Length; n += 2)
            r.Fields[kv[n]] = kv[n + 1];
        r.User = Server.World.User(uid);
        return Server.Handle(r);
    }

    /// <summary>Runs frames until the condition holds (the server answers on its own threads meanwhile).</summary>
    public static void Until(Func<bool> done, string what, int seconds = 30)
    {
        Stopwatch sw = Stopwatch.StartNew();
        while (!done())
        {
            if (sw.Elapsed.TotalSeconds > seconds)
                throw new TimeoutException("never reached " + what + "\n" + Player.Program.Show());
            StandIn.Frame();
            Thread.Sleep(1);
        }
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            StandIn.Frame();
            Thread.Sleep(1);
        }
    }

    public void Dispose()
    {
        Server.Stop();
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameFixture> { }
