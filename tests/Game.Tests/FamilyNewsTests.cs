using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests;

/// <summary>The family jobs (24-27): found, join, manage, storage and shop values, the family page's chat.</summary>
[Collection("game")]
public class FamilyNewsTests
{
    readonly GameFixture game;

    public FamilyNewsTests(GameFixture game)
    {
        this.game = game;
    }

    // What a button's UIButtonMessage sends to its screen when tapped.
    static void Click(MonoBehaviour screen, Transform button, string handler = "ClickButtons")
    {
        screen.SendMessage(handler, button.gameObject);
        GameFixture.Frames(2);
    }

    // A user's tap on a picture, once nothing covers it any more.
    static void Tap(GUITexture t)
    {
        Vector2 at = Player.Program.ScreenPoint(t.gameObject);
        GameFixture.Until(() => Global.i.actGuiLayer.HitTest(at) == t, "the " + t.name + " button");
        StandIn.Tap(Player.Program.ScreenPoint(t.gameObject));
        GameFixture.Frames(2);
    }

    static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);

    // A request of another player, as the server gets it from his game.
    GameServer.J As(string uid, string m, string cmd, params string[] kv)
    {
        GameServer.Req r = new GameServer.Req();
        r.Fields["m"] = m;
        r.Fields["cmd"] = cmd;
        for (int n = 0; n < kv.Length; n += 2)
            r.Fields[kv[n]] = kv[n + 1];
        r.User = game.Server.World.User(uid);
        return game.Server.Handle(r);
    }

    static void OkTip()
    {
        TipDlg.i.SendMessage("OnClickOK");
        GameFixture.Frames(2);
    }

    /// <summary>What covers the house when the game starts: the licence alert and the daily reward, closed as a user
    /// closes them.</summary>
    static void Unblock()
    {
        if (StandIn.AllObjects.Any(g => g != null && g.activeInHierarchy && g.name == "btnTopClose"))
            Player.Program.Run("tap btnTopClose");
        if (RwdUI.IsOpen)
            Tap(Field<GUITexture>(RwdUI.i, "guiClose"));
    }

    /// <summary>Alice, raised to what founding asks (level 35, 5000 coins, 100 bones), founds a family from the guild
    /// button; the caller leaves it with Dismiss.</summary>
    void Found(string name)
    {
        UserData ud = DataFactory.MyUserData;
        // The guild button is in the park's fold-out menu.
        Unblock();
        Player.Program.Run("tap parkTt");
        GameFixture.Until(() => Global.i.loc == Locale.Park && FixUi.i.guiMenuPark.gameObject.activeInHierarchy, "the park");
        Tap(FixUi.i.guiMenuPark);
        GameFixture.Frames(10);
        Tap(Field<GUITexture>(FixUi.i, "guiGuild"));
        GameFixture.Until(() => HomePageUI.i != null && FamilyMgr.i.familiesDic.ContainsKey(" "), "the family list");
        Click(HomePageUI.i, HomePageUI.i.t_create);
        Assert.True(CreateFamilyUI.i != null && CreateFamilyUI.i.isAct && !HomePageUI.i.isAct);
        CreateFamilyUI.i.yx_inputName.text = name;
        CreateFamilyUI.i.SendMessage("CreateFamily");
        GameFixture.Until(() => FMainPageUI.i != null && ud.family_id > 0, "the new family's page");
        GameFixture.Frames(3);
    }

    /// <summary>The leader dismisses her family from its management screen (she must be alone in it).</summary>
    void Dismiss()
    {
        if (FamilyMgrUI.i == null || !FamilyMgrUI.i.isAct)
            Click(FMainPageUI.i, FMainPageUI.i.btn_mgr);
        Click(FamilyMgrUI.i, FamilyMgrUI.i.btn_dismiss);
        OkTip();
        GameFixture.Until(() => DataFactory.MyUserData.family_id == 0 && FamilyUI.i == null, "the dismissed family");
        Tap(FixUi.i.guiMenuPark);
        GoHome();
        GameFixture.Frames(30);
    }

    /// <summary>After a failed test: alice out of any family, every family screen closed, back home.</summary>
    void Recover()
    {
        lock (game.Server.World)
            game.Server.World.Families.RemoveAll(x => x.Posts.ContainsKey("10001"));
        DataFactory.MyUserData.family_id = 0;
        DataFactory.MyUserData.family_post = 0;
        if (FamilyUI.i != null) FamilyUI.i.GC();
        if (FamilyHomePageUI.i != null) FamilyHomePageUI.i.GC();
        if (TipDlg.i.isAct) TipDlg.i.SendMessage("OnClose");
        GameFixture.Frames(2);
        if (Global.i.loc == Locale.Park) GoHome();
    }

    /// <summary>Back from the park to alice's house.</summary>
    static void GoHome()
    {
        Tap(Field<GUITexture>(FixUi.i, "roomYard"));
        GameFixture.Until(() => House.i != null && Global.i.IsMyRoom && Global.i.loc == Locale.Room, "alice's house");
        GameFixture.Frames(30);
    }

    [Fact]
    public void AliceFoundsAFamilyThatBobFindsAndJoins()
    {
        UserData ud = DataFactory.MyUserData;
        int level = ud.level, gm = ud.gameMoney, rmb = ud.rmbMoney;
        ud.level = 35; ud.gameMoney = 5000; ud.rmbMoney = 100;
        try
        {
            Found("Pack");
            GameServer.Family f = game.Server.World.Families.Single(x => x.Name == "Pack");
            Assert.Equal(100, f.Posts["10001"]);
            Assert.Equal("Pack", FamilyMgr.i.self_familyInfo.f_name);

            // Bob searches for it and applies; alice lets him in from the members screen.
            Assert.Equal("0", As("10002", "familylist", "12", "name", CommonUtils.Base64Encode("pac"))["rm"]);
            Assert.Equal("0", As("10002", "familypeople", "2", "id", f.Id.ToString())["rm"]);
            Click(FMainPageUI.i, FMainPageUI.i.btn_member);
            Click(FMembermgrUI.i, FMembermgrUI.i.btn_applyTab, "ClickTabBtn");
            GameFixture.Until(() => FamilyMembersMgr.i.applyingSize == 1, "bob's application");
            FMembermgrUI.i.SendMessage("ClickItem", FMembermgrUI.i.t_otheritems.GetChild(0).gameObject);
            FMembermgrUI.i.SendMessage("GreenBtn");
            GameFixture.Until(() => f.Posts["10002"] == 105, "bob in the family");
            Assert.Equal(2, FamilyMgr.i.self_familyInfo.f_num);

            // She puts him out again (drop tab), so that she, alone, can dismiss it.
            Click(FMembermgrUI.i, FMembermgrUI.i.btn_dropTab, "ClickTabBtn");
            Transform bobRow = FMembermgrUI.i.t_otheritems.Cast<Transform>().First(t => t.GetComponent<FMItemEvent>().data?.t_userid == "10002");
            FMembermgrUI.i.SendMessage("ClickItem", bobRow.gameObject);
            FMembermgrUI.i.SendMessage("YellowBtn");
            GameFixture.Until(() => !f.Posts.ContainsKey("10002"), "bob put out");
            Assert.Equal(1, FamilyMgr.i.self_familyInfo.f_num);
            FMembermgrUI.i.SendMessage("Close");
            Dismiss();
            Assert.DoesNotContain(game.Server.World.Families, x => x.Name == "Pack");
        }
        finally
        {
            ud.level = level; ud.gameMoney = gm; ud.rmbMoney = rmb;
        }
    }

    [Fact]
    public void LeaderGivesBonesWritesTheDeclarationRenamesUpgradesAndDismisses()
    {
        UserData ud = DataFactory.MyUserData;
        int level = ud.level, gm = ud.gameMoney, rmb = ud.rmbMoney;
        ud.level = 35; ud.gameMoney = 5000; ud.rmbMoney = 100;
        GameServer.Player alice = game.Server.World.User("10001");
        try
        {
            Found("Den");
            GameServer.Family f = game.Server.World.Families.Single(x => x.Name == "Den");
            lock (game.Server.World) { f.Money = 5100; alice.Rmb += 10; }

            // Ten bones into the family's money.
            Click(FMainPageUI.i, FMainPageUI.i.btn_juanxian);
            Assert.True(FJuanXianUI.i.isAct && !FMainPageUI.i.isAct);
            FJuanXianUI.i.yx_input.text = "10";
            Click(FJuanXianUI.i, FJuanXianUI.i.btn_ok, "ClickButton");
            GameFixture.Until(() => FamilyMgr.i.self_familyInfo.f_money == 5110, "the donation");
            Assert.Equal(10, FamilyMgr.i.selfInfo.t_juanxian);
            Assert.Equal(10, f.Gave["10001"]);
            Assert.Equal(90, ud.rmbMoney);
            Click(FJuanXianUI.i, FJuanXianUI.i.btn_close, "ClickButton");

            // The declaration, from the management screen.
            Click(FMainPageUI.i, FMainPageUI.i.btn_mgr);
            Click(FamilyMgrUI.i, FamilyMgrUI.i.btn_xuanyan);
            FDelcareUI.i.yx_input.text = "We play fetch";
            FDelcareUI.i.SendMessage("ClickBtn");
            GameFixture.Until(() => FamilyMgr.i.self_familyInfo.f_declare == "We play fetch", "the declaration");
            Assert.Equal("We play fetch", f.Declare);
            TipDlg.i.SendMessage("OnClose");
            FDelcareUI.i.SendMessage("Close");

            // Handing over to someone outside the family is refused.
            Click(FamilyMgrUI.i, FamilyMgrUI.i.btn_zhuanrang);
            FamilyAssignUI.i.yx_input.text = "10002";
            Click(FamilyAssignUI.i, FamilyAssignUI.i.btn_ok, "ClickButton");
            OkTip();
            GameFixture.Until(() => TipDlg.i.isAct && TipDlg.i.m_content.text.Contains(LocalLang.FAMILY_NOT_HAVE_MEM.Substring(0, 4)), "the refusal");
            Assert.Equal("10001", f.LeaderId);
            TipDlg.i.SendMessage("OnClose");
            Click(FamilyAssignUI.i, FamilyAssignUI.i.btn_close, "ClickButton");

            // A new name costs 100 of the family's money, the next level 5000.
            Click(FamilyMgrUI.i, FamilyMgrUI.i.btn_modify);
            FamilyModifyName.i.yx_input.text = "Den2";
            Click(FamilyModifyName.i, FamilyModifyName.i.btn_ok, "ClickButton");
            OkTip();
            GameFixture.Until(() => f.Name == "Den2" && FMainPageUI.i.isAct, "the new name");
            Assert.Equal(5010, FamilyMgr.i.self_familyInfo.f_money);
            Click(FMainPageUI.i, FMainPageUI.i.btn_mgr);
            Click(FamilyMgrUI.i, FamilyMgrUI.i.btn_upgrade);
            FUpgradeUI.i.SendMessage("UpGrage");
            OkTip();
            GameFixture.Until(() => FamilyMgr.i.self_familyInfo.f_level == 2, "the upgrade");
            Assert.True(f.Level == 2 && f.Money == 10 && FamilyMgr.i.self_familyInfo.f_money == 10);
            TipDlg.i.SendMessage("OnClose");
            FUpgradeUI.i.SendMessage("Close");
            Dismiss();
        }
        finally
        {
            ud.level = level; ud.gameMoney = gm; ud.rmbMoney = rmb;
        }
    }

    /// <summary>Founds a family for one test and dismisses it after, with alice's level, coins and bones put back.</summary>
    void InFamily(string name, Action<GameServer.Family> act)
    {
        UserData ud = DataFactory.MyUserData;
        int level = ud.level, gm = ud.gameMoney, rmb = ud.rmbMoney;
        ud.level = 35; ud.gameMoney = 5000; ud.rmbMoney = 100;
        try
        {
            Found(name);
            act(game.Server.World.Families.Single(x => x.Name == name));
            Dismiss();
        }
        finally
        {
            ud.level = level; ud.gameMoney = gm; ud.rmbMoney = rmb;
            if (ud.family_id != 0 || Global.i.loc != Locale.Room)
                Recover();
        }
    }

    [Fact]
    public void LeaderSetsWhatMembersGiveToTheStorageAndTheShop()
    {
        InFamily("Kennel", f =>
        {
            Click(FMainPageUI.i, FMainPageUI.i.btn_device);
            Transform rows = FDeviceMgrUI.i.t_listView;
            Assert.Equal(5, rows.Cast<Transform>().Count(t => t.gameObject.activeSelf));
            FDeviceMgrUI.i.SendMessage("ClickOk");
            rows.GetChild(1).GetComponent<FDItemEvent>().yx_input.text = "30";
            FDeviceMgrUI.i.SendMessage("ClickOk");
            GameFixture.Until(() => f.StoreVals == "0|30|0|0|0", "the storage values");
            FDeviceMgrUI.i.SendMessage("ClickTabBtn", FDeviceMgrUI.i.t_tabShop.gameObject);
            FDeviceMgrUI.i.SendMessage("ClickOk");
            for (int n = 0; n < rows.childCount; n++)
                rows.GetChild(n).GetComponent<FDItemEvent>().yx_input.text = n == 0 ? "5" : "";
            FDeviceMgrUI.i.SendMessage("ClickOk");
            GameFixture.Until(() => f.ShopVals == "5|0|0|0|0", "the shop values");
            Assert.Equal("5|0|0|0|0", FamilyMgr.i.self_familyInfo.device_shop);
            FDeviceMgrUI.i.SendMessage("Close");
        });
    }

    [Fact]
    public void MembersTalkOnTheFamilyPage()
    {
        InFamily("Barkers", f =>
        {
            FMainPageUI.i.yx_input.text = "hello pack";
            Click(FMainPageUI.i, FMainPageUI.i.btn_send);
            GameFixture.Until(() => FMainPageUI.i.txt_msgs.text.Contains("Alice: hello pack"), "alice's message");
            // Bob, let in on the server, answers; alice sees it when she looks at the chat again.
            lock (game.Server.World) f.Posts["10002"] = 105;
            Assert.Equal("0", As("10002", "familymsg", "2", "id", f.Id.ToString(), "type", "1", "content", CommonUtils.Base64Encode("woof"))["rm"]);
            Click(FMainPageUI.i, FMainPageUI.i.tab_chat);
            GameFixture.Until(() => FMainPageMgr.i.dataDic[FMainPageMgr.TYPE_CHAT].Count == 2, "bob's message");
            Assert.StartsWith("Bob: woof", FMainPageUI.i.txt_msgs.text);
            lock (game.Server.World) f.Posts.Remove("10002");
        });
    }
}
