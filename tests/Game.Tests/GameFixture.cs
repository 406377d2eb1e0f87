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
        // The dogs sleep at night and keep the player home: the run reads its clock in a zone where it is midday now,
        // as a player abroad would (the night's own test sets the game's sleeping hours for itself).
        int toNoon = 12 - DateTime.UtcNow.Hour;
        Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (toNoon >= 0 ? "-" : "+") + Math.Abs(toNoon));
        TimeZoneInfo.ClearCachedData();
        Server = GameServer.Server.Start(GameServer.Program.DefaultPort());
        Player.Scenes.Register();
        PlayerPrefs.SetString("id", "alice");
        PlayerPrefs.SetString("pw", "alice123");
        Application.LoadLevel(0);
        // Before the message table is loaded the alert 10154 shows its built-in text.
        Until(() => Global.i != null && Player.Program.Show().Contains(LocalLang.NetConst.JUZI_TY), "the licence alert");
        LicenceAlert = Player.Program.Show();
        Player.Program.Run("message Global DoChkBusi 1");
        Until(() => House.i != null && Global.i.isEnterGame, "the house");
        Frames(30);
        ClearScreen();
    }

    /// <summary>How many times the game's ad was up and closed (it shows as the game enters the house, once a day).</summary>
    public static int AdsClosed;

    /// <summary>
    /// Closes, as a user closes them, the windows that cover the house and would take a tap: the alerts (the licence
    /// alert stays up behind the check), the ad, the daily reward and a litter's puppy the game opens on entering, a
    /// task's reward.
    /// </summary>
    public static void ClearScreen()
    {
        // A closed window may let the next queued one show, so this goes on until a few frames pass with none.
        for (int quiet = 0; quiet < 10; )
        {
            bool open = MsgConfirmUI.i.IsAct || RwdUI.IsOpen || AdUi.IsOpen || BabyUI.IsOpen || TaskRewardButton() != null;
            if (MsgConfirmUI.i.IsAct)
                Player.Program.Run("tap btnTopClose");
            if (AdUi.IsOpen)
            {
                AdsClosed++;
                Player.Program.Run("tap m_btnCloseText");
            }
            if (RwdUI.IsOpen)
                Player.Program.Run("tap RwdUI/picClose");
            if (BabyUI.IsOpen)
                Player.Program.Run("tap babyClose");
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
        // The menu (and the bag with it) folded, as the house shows at its start.
        Menu(false);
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

    /// <summary>A private time stamp of a game object, set back as if that time had passed.</summary>
    internal static void Ago<T>(object o, string field, double minutes) =>
        typeof(T).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(o, DateTime.Now.AddMinutes(-minutes));

    /// <summary>The house dog's next need tick is due: its need and sleep checks run in its next frame.</summary>
    internal static void TickDue() =>
        Ago<BaseDogScript>(DogMgr.i.GetDogScript(DogMgr.i.iDog.name), "lastUpdateTime", Constants.DOG_SUB_VAL_PER_MIN[DataFactory.GetData<GameData>(DogMgr.i.iDog.name).scaleLvl]);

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

    /// <summary>A tap on a dog where it shows (another dog may stand before it).</summary>
    internal static void TapDog(Transform dog) => Tap(DogPart(dog));

    /// <summary>The path of the dog's touch box that shows nearest the camera: the camera's ray reaches it first, once one
    /// is in sight.</summary>
    internal static string DogPart(Transform dog)
    {
        string part = null;
        Until(() =>
        {
            float near = float.MaxValue;
            part = null;
            foreach (Collider c in dog.GetComponentsInChildren<Collider>().Where(c => c.enabled))
                if (FirstHit(c.gameObject, out RaycastHit hit) && hit.transform == c.transform && hit.distance < near)
                    (near, part) = (hit.distance, PathOf(c.transform, dog));
            return part != null;
        }, "a part of " + dog.name + " in sight");
        return part;
    }

    /// <summary>Waits until nothing stands before the named object: the camera's ray to it reaches it first.</summary>
    internal static void InSight(string name) => Until(() =>
    {
        GameObject g = Player.Program.Element(name);
        return FirstHit(g, out RaycastHit hit) && hit.transform.IsChildOf(g.transform);
    }, name + " in sight");

    /// <summary>What the camera's ray through an object's point on the screen reaches first.</summary>
    static bool FirstHit(GameObject g, out RaycastHit hit) =>
        Physics.Raycast(Global.i.actCamera.camera.ScreenPointToRay(Player.Program.ScreenPoint(g)), out hit);

    static string PathOf(Transform t, Transform top) => t == top ? t.name : PathOf(t.parent, top) + "/" + t.name;

    /// <summary>The menu brought to rest open or folded, by its box as a user does (once it is at rest either way).</summary>
    internal static void Menu(bool open)
    {
        Until(() => RMenuUi.i.isExt || RMenuUi.i.isFold, "the menu at rest");
        if (RMenuUi.i.isExt != open)
            Tap("boxC");
        Until(() => open ? RMenuUi.i.isExt : RMenuUi.i.isFold, open ? "the menu open" : "the menu folded");
    }

    /// <summary>Opens the bag on a tab as a user does: the menu's box, then the tab's menu item.</summary>
    internal static void OpenBag(int tab)
    {
        Menu(true);
        Tap("RMenuUi/" + tab);
        Until(() => BagUi.i.isAct && BagUi.i.typeIdx == tab, "the bag's tab " + tab);
    }

    /// <summary>Between the room and the yard by the menu's yard button, once the door has swung shut.</summary>
    internal static void GoTo(Locale loc)
    {
        Tap("yardTt");
        Until(() => Global.i.loc == loc && !House.i.isCaming, loc == Locale.Yard ? "the yard" : "the room");
    }

    /// <summary>Scrolls the open bag (a drag on one of its items that shows) until the item shows in its second row.</summary>
    internal static void ShowInBag(string key)
    {
        float Below() => 278 - Player.Program.ScreenPoint(BagUi.i.transform.Find(key).gameObject).y;
        for (int k = 0; k < 10 && !(InBag(key) && Mathf.Abs(Below()) < 60); k++)
        {
            float dy = Mathf.Clamp(Below(), -170, 170);
            Player.Program.Run(FormattableString.Invariant($"drag BagUi/{BagMgr.i.GetData(BagUi.i.typeIdx).First(b => InBag(b.key)).key} 0 {dy:0}"));
            Until(() => !Field<bool>(BagUi.i, "isDrag"), "the bag's list at rest");
        }
    }

    static bool InBag(string key)
    {
        Vector2 at = Player.Program.ScreenPoint(BagUi.i.transform.Find(key).gameObject);
        GUIElement hit = Global.i.actGuiLayer.HitTest(at);
        return at.y > 0 && at.y < Screen.height && hit != null && hit.name == key && hit.transform.parent == BagUi.i.transform;
    }

    /// <summary>Drags an item out of the open bag onto the scene, to a point of the screen.</summary>
    internal static void DragOut(string key, Vector2 to)
    {
        ShowInBag(key);
        DragTo("BagUi/" + key, to);
    }

    /// <summary>Drags a bag item (or an element) to a point of the screen, as a user does.</summary>
    internal static void DragTo(string name, Vector2 to, float seconds = 0)
    {
        Vector2 d = to - Player.Program.ScreenPoint(Player.Program.Element(name));
        Player.Program.Run(FormattableString.Invariant($"drag {name} {d.x:0} {d.y:0}") + (seconds > 0 ? FormattableString.Invariant($" {seconds}") : ""));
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
    internal static bool Alerting(string msgId, params string[] vals) => MsgConfirmUI.i.IsAct && Player.Program.Show().Contains(MsgManager.GetMsgContent(msgId, vals));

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
