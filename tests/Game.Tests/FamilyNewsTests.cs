using System.Reflection;
using UnityEngine;
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests;

/// <summary>The family features: found, join, manage, storage and shop values, the family page's chat; the news features:
/// news, notice boards, world messages, the profile; and the rules they rest on.</summary>
[Collection("game")]
public class FamilyNewsTests
{
    readonly GameFixture game;

    public FamilyNewsTests(GameFixture game)
    {
        this.game = game;
    }

    static void Type(string name, string text) => Player.Program.Run("type " + name + " " + text);

    /// <summary>A tap on the on-screen text field that shows this text (an immediate-mode field).</summary>
    static void TapField(string shown) => Tap("#" + (StandIn.guiButtons.FindIndex(b => b.Value == shown) + 1));

    /// <summary>From the house to the park, as FixUi's park button takes her.</summary>
    static void ToPark()
    {
        Tap("parkTt");
        GameFixture.Until(() => Global.i.loc == Locale.Park && Friend.i != null && FixUi.i.guiMenuPark.gameObject.activeInHierarchy, "the park");
        GameFixture.Frames(10);
    }

    /// <summary>The park's fold-out menu (news, sport, charts, contest, lottery, family), opened or folded.</summary>
    static void ParkMenu()
    {
        Tap("picMenuParkOpen");
        GameFixture.Frames(10);
    }

    /// <summary>Back from the park to alice's house (FixUi's home button).</summary>
    static void Home()
    {
        Tap("yardTt");
        GameFixture.Until(() => House.i != null && Global.i.IsMyRoom && Global.i.loc == Locale.Room, "alice's house");
        GameFixture.Frames(30);
    }

    /// <summary>The family list, from the park menu's family button.</summary>
    static void FamilyList()
    {
        GameFixture.ClearScreen();
        ToPark();
        ParkMenu();
        Tap("picGuild");
        GameFixture.Until(() => HomePageUI.i != null && HomePageUI.i.isAct && FamilyMgr.i.familiesDic.ContainsKey(FamilyMgr.i.s_index), "the family list");
    }

    /// <summary>The profile: the user frame's tap unfolds her panel, which opens it (a second tap folds the panel).</summary>
    static void Profile()
    {
        GameFixture.ClearScreen();
        if (UserUi.i.isAct)
            Tap("picUser");
        Tap("picUser");
        GameFixture.Until(() => CenterUI.IsOpen, "the profile");
    }

    /// <summary>Taps the alert's button once it is up.</summary>
    static void Answer(string button)
    {
        GameFixture.Until(() => TipDlg.i.isAct, "the alert");
        Tap(button);
    }

    /// <summary>Alice (raised by the caller to what founding asks: level 35, 5000 coins, 100 bones; given on the server the
    /// coins and bones it takes) founds a family from the park menu's family button; the caller leaves it with Dismiss.</summary>
    internal static void Found(GameFixture game, string name)
    {
        UserData ud = DataFactory.MyUserData;
        lock (game.Server.World) { game.Alice.Gm += 5000; game.Alice.Rmb += 100; }
        FamilyList();
        Tap("t_create");
        Type("yx_inputName", name);
        Tap("t_createButton");
        GameFixture.Until(() => FMainPageUI.i != null && FMainPageUI.i.isAct && ud.family_id > 0, "the new family's page");
        GameFixture.Frames(3);
    }

    /// <summary>The leader dismisses her family from its management screen (she must be alone in it).</summary>
    internal static void Dismiss()
    {
        GameFixture.Until(() => FMainPageUI.i != null && (FMainPageUI.i.isAct || FamilyMgrUI.i != null && FamilyMgrUI.i.isAct), "the family page");
        if (FamilyMgrUI.i == null || !FamilyMgrUI.i.isAct)
            Tap("btn_mgr");
        Tap("btn_dismiss");
        Answer("m_okBtn");
        GameFixture.Until(() => DataFactory.MyUserData.family_id == 0 && FamilyUI.i == null, "the dismissed family");
        ParkMenu();
        Home();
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
        if (Global.i.loc == Locale.Park) Home();
    }

    [Fact]
    public void DanaJoinsTheFamilyAliceFounds()
    {
        var had = (game.Alice.Gm, game.Alice.AllRmb);
        InFamily("Pack", f =>
        {
            Assert.Equal(100, f.Posts["10001"]);
            Assert.Equal("Pack", FamilyMgr.i.self_familyInfo.f_name);
            // Founding took the 5000 coins and 100 bones the create page names.
            Assert.Equal(had, (game.Alice.Gm, game.Alice.AllRmb));

            // Dana (level 35, in no family) searches for it and applies, and so does Doudou; each shows in a row of the
            // applications; alice lets dana in from the members screen (the family is dismissed with doudou's left).
            Assert.Equal("0", game.As("10003", "familylist", "12", "name", CommonUtils.Base64Encode("pac"))["rm"]);
            Assert.Equal("0", game.As("10003", "familypeople", "2", "id", f.Id.ToString())["rm"]);
            Assert.Equal("0", game.As("10000", "familypeople", "2", "id", f.Id.ToString())["rm"]);
            Tap("btn_member");
            Tap("btn_applyTab");
            GameFixture.Until(() => FamilyMembersMgr.i.applyingSize == 2, "the applications");
            Assert.Equal("Doudou", FMembermgrUI.i.t_otheritems.Find("row1").GetComponent<FMItemEvent>().txt_name.text);
            Tap("t_otheritems/row0");
            Tap("btn_green");
            GameFixture.Until(() => f.Posts["10003"] == 105, "dana in the family");
            Assert.Equal(2, FamilyMgr.i.self_familyInfo.f_num);

            // She puts her out again (drop tab), so that she, alone, can dismiss it.
            Tap("btn_dropTab");
            Transform danaRow = FMembermgrUI.i.t_otheritems.Cast<Transform>().First(t => t.GetComponent<FMItemEvent>().data?.t_userid == "10003");
            Tap("t_otheritems/" + danaRow.name);
            Tap("btn_yellow");
            GameFixture.Until(() => !f.Posts.ContainsKey("10003"), "dana put out");
            Assert.Equal(1, FamilyMgr.i.self_familyInfo.f_num);
            Tap("t_MembermgrUI/btn_close");
        });
        Assert.DoesNotContain(game.Server.World.Families, x => x.Name == "Pack");
    }

    [Fact]
    public void AliceFindsBobsFamilyBySearchAndAsksToJoin()
    {
        UserData ud = DataFactory.MyUserData;
        int level = ud.level;
        GameServer.Family bobs = game.Server.World.Families.Single(x => x.Name == "Pawprints");
        // Joining asks level 20.
        ud.level = 20;
        try
        {
            FamilyList();
            Type("yx_search", "paw");
            Tap("t_search");
            GameFixture.Until(() => FamilyMgr.i.familiesDic.ContainsKey("paw") && FamilyMgr.i.familiesDic["paw"].Count == 1, "bob's family found");
            GameFixture.Frames(2);
            Tap("prefab(Clone)");
            Tap("t_join");
            GameFixture.Until(() => bobs.Posts.GetValueOrDefault("10001") == 106, "alice's application");
            Answer("m_btn");
            Assert.Equal((bobs.Id, 106), (ud.family_id, ud.family_post));
            Tap("bg/close");
            GameFixture.Until(() => FamilyHomePageUI.i == null, "the family list closed");
            ParkMenu();
            Home();
        }
        finally
        {
            ud.level = level;
            lock (game.Server.World) bobs.Posts.Remove("10001");
            ud.family_id = 0;
            ud.family_post = 0;
            if (Global.i.loc != Locale.Room) Recover();
        }
    }

    [Fact]
    public void LeaderGivesBonesWritesTheDeclarationRenamesUpgradesAndDismisses()
    {
        InFamily("Den", f =>
        {
            lock (game.Server.World) { f.Money = 5100; game.Alice.Rmb += 10; }

            // Ten bones into the family's money.
            Tap("btn_juanxian");
            Assert.True(FJuanXianUI.i.isAct && !FMainPageUI.i.isAct);
            Type("t_JuanXianUI/yx_input", "10");
            Tap("t_JuanXianUI/btn_ok");
            GameFixture.Until(() => FamilyMgr.i.self_familyInfo.f_money == 5110, "the donation");
            Assert.Equal(10, FamilyMgr.i.selfInfo.t_juanxian);
            Assert.Equal(10, f.Gave["10001"]);
            Assert.Equal(90, DataFactory.MyUserData.rmbMoney);
            Answer("m_btn");
            Tap("t_JuanXianUI/btn_close");

            // The management screen's posts: familypost/1 names them as the game does.
            Tap("btn_mgr");
            Tap("btn_promgr");
            GameFixture.Until(() => FamilyPostMgr.i.isGetFromNet && FPostMgrUI.i != null && FPostMgrUI.i.isAct, "the posts");
            GameFixture.Frames(2);
            Assert.Equal(new[] { LocalLang.FAMILY_POST_LEADER, LocalLang.FAMILY_POST_FU_LEADER, LocalLang.FAMILY_POST_1_MEM, LocalLang.FAMILY_POST_2_MEM,
                LocalLang.FAMILY_POST_3_MEM, LocalLang.FAMILY_POST_O_MEM }, FPostMgrUI.i.GetComponentsInChildren<FPLItemEvent>().Select(r => r.txt_name.text));
            Tap("t_PostMgrUI/btn_close");

            // The declaration, from the management screen.
            Tap("btn_xuanyan");
            Type("t_DelcareUI/yx_input", "We play fetch");
            Tap("t_DelcareUI/btn_ok");
            GameFixture.Until(() => FamilyMgr.i.self_familyInfo.f_declare == "We play fetch", "the declaration");
            Assert.Equal("We play fetch", f.Declare);
            Answer("m_btn");
            Tap("t_DelcareUI/btn_close");

            // The bulletin, in the same panel, published with nothing typed: it stays empty.
            Tap("btn_gonggao");
            Tap("t_DelcareUI/btn_ok");
            Answer("m_btn");
            Assert.Equal("", f.Bulletin);
            Assert.Equal("", FamilyMgr.i.self_familyInfo.f_bulletin);
            Tap("t_DelcareUI/btn_close");

            // Handing over to someone outside the family is refused.
            Tap("btn_zhuanrang");
            Type("t_AssignUI/yx_input", "10002");
            Tap("t_AssignUI/btn_ok");
            Answer("m_okBtn");
            GameFixture.Until(() => TipDlg.i.isAct && TipDlg.i.m_content.text.Contains(LocalLang.FAMILY_NOT_HAVE_MEM.Substring(0, 4)), "the refusal");
            Assert.Equal("10001", f.LeaderId);
            Tap("m_btn");
            Tap("t_AssignUI/btn_close");

            // A new name costs 100 of the family's money, the next level 5000.
            Tap("btn_modify");
            Type("t_ModifyUI/yx_input", "Den2");
            Tap("t_ModifyUI/btn_ok");
            Answer("m_okBtn");
            GameFixture.Until(() => f.Name == "Den2" && FMainPageUI.i.isAct, "the new name");
            Assert.Equal(5010, FamilyMgr.i.self_familyInfo.f_money);
            Tap("btn_mgr");
            Tap("btn_upgrade");
            Tap("t_ok");
            Answer("m_okBtn");
            GameFixture.Until(() => FamilyMgr.i.self_familyInfo.f_level == 2, "the upgrade");
            Assert.True(f.Level == 2 && f.Money == 10 && FamilyMgr.i.self_familyInfo.f_money == 10);
            Answer("m_btn");
            Tap("t_UpGradeUI/btn_close");
        });
    }

    /// <summary>Founds a family for one test and dismisses it after, with alice's level, coins and bones put back.</summary>
    void InFamily(string name, Action<GameServer.Family> act)
    {
        UserData ud = DataFactory.MyUserData;
        int level = ud.level, gm = ud.gameMoney, rmb = ud.rmbMoney;
        ud.level = 35; ud.gameMoney = 5000; ud.rmbMoney = 100;
        try
        {
            Found(game, name);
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
            Tap("btn_device");
            Assert.Equal(5, FDeviceMgrUI.i.t_listView.Cast<Transform>().Count(t => t.gameObject.activeSelf));
            // Modify opens each row's input; the second level's members give 30.
            Tap("t_modifyOk");
            Type("prefab(Clone)/yx_input#2", "30");
            Tap("t_modifyOk");
            GameFixture.Until(() => f.StoreVals == "0|30|0|0|0", "the storage values");
            Tap("t_tabShop");
            Tap("t_modifyOk");
            Type("prefab(Clone)/yx_input#1", "5");
            Type("prefab(Clone)/yx_input#2", "");
            Tap("t_modifyOk");
            GameFixture.Until(() => f.ShopVals == "5|0|0|0|0", "the shop values");
            Assert.Equal("5|0|0|0|0", FamilyMgr.i.self_familyInfo.device_shop);
            Tap("t_DeviceMgrUI/btn_close");
        });
    }

    [Fact]
    public void FamilyStorageGivesPetsBackToTheSecondFloorOnceTheFirstIsFull()
    {
        List<GameServer.Dog> kept = new List<GameServer.Dog>();
        try
        {
            InFamily("Shelter", f =>
            {
                // The family storage holds one pet more than the first floor of her two-floor house still takes.
                lock (game.Server.World)
                {
                    int room = Math.Min(DataFactory.MyUserData.liveDogCnt, Constants.MAX_FIRST_FLOOR_DOG_CNT) - game.Alice.Dogs.Count(d => d.Store == 1);
                    for (int n = 0; n <= room; n++)
                    {
                        kept.Add(game.Server.World.NewDog(game.Alice, 1, "Pup" + n, "1"));
                        kept[n].Store = 200;
                    }
                }
                Tap("btn_storage");
                GameFixture.Until(() => FStorageUI.i != null && FStorageUI.i.isAct, "the family storage");
                // She takes each one out and saves: the first floor fills, the last one goes to the second floor.
                foreach (GameServer.Dog d in kept)
                {
                    Tap("t_leftListView/prefab(Clone)");
                    Tap("t_leftListView/prefab(Clone)/inOrOut");
                }
                Tap("t_StorageUI/btn_ok");
                Answer("m_okBtn");
                GameFixture.Until(() => kept.TrueForAll(d => d.Store != 200) && FMainPageUI.i.isAct, "the storage saved");
                lock (game.Server.World)
                    Assert.Equal(Enumerable.Repeat(1, kept.Count - 1).Append(2), kept.Select(d => d.Store).Order());
            });
        }
        finally
        {
            lock (game.Server.World) game.Alice.Dogs.RemoveAll(kept.Contains);
            AccountTests.SwitchTo(AccountTests.AliceMail, AccountTests.AlicePw, "10001");
        }
    }

    [Fact]
    public void MembersTalkOnTheFamilyPage()
    {
        InFamily("Barkers", f =>
        {
            Type("FMainPageUI/yx_input", "hello pack");
            Tap("btn_send");
            GameFixture.Until(() => FMainPageUI.i.txt_msgs.text.Contains("Alice: hello pack"), "alice's message");
            // Bob, let in on the server, answers; alice sees it when she looks at the chat again.
            lock (game.Server.World) f.Posts["10002"] = 105;
            Assert.Equal("0", game.As("10002", "familymsg", "2", "id", f.Id.ToString(), "type", "1", "content", CommonUtils.Base64Encode("woof"))["rm"]);
            Tap("tab_chat");
            GameFixture.Until(() => FMainPageMgr.i.dataDic[FMainPageMgr.TYPE_CHAT].Count == 2, "bob's message");
            Assert.StartsWith("Bob: woof", FMainPageUI.i.txt_msgs.text);
            lock (game.Server.World) f.Posts.Remove("10002");
        });
    }

    static IEnumerable<string> NewsRows() => NewsUI.i.itemList.Select(n => n.msgText.text.Replace("\n", ""));

    /// <summary>Bob, with bones given on the server, posts text to the city board (notice/3, as his GGUI sends it).</summary>
    void BobPostsToTheCity(string text)
    {
        lock (game.Server.World) game.User("10002").Rmb += Constants.NOTICE_CITY_RMB;
        Assert.Equal("0", game.As("10002", "notice", "3", "nm", CommonUtils.Base64Encode(text), "s", "2", "st", "")["rm"]);
    }

    [Fact]
    public void NewsListsBobsVisitAndTheCityBoard()
    {
        GameFixture.ClearScreen();
        // Bob came by while alice was away; the poller's look of the minute (msg/1 gt 2) brings the news.
        Assert.Equal("0", game.As("10002", "u", "1", "i", "10001", "vr", "1")["rm"]);
        MsgManager.Instance.UpdatePerMin();
        GameFixture.Until(() => UserUi.i.HasNewFeeds, "the news light");
        Tap("picMsgs");
        GameFixture.Until(() => NewsUI.IsOpen, "the news screen");
        Tap("picMenuVisit");
        Assert.Equal(NewsUI.SHOW_TYPE_VISIT, NewsUI.i.showType);
        Assert.Contains(MsgManager.GetMsgContent("10099", "Bob"), NewsRows());
        Tap("picBtnClose");
        Assert.False(NewsUI.IsOpen);

        // The city board (the park menu's news button): NoticeUserMng asks notice/2, newest first.
        BobPostsToTheCity("Found a red ball");
        NoticeUserMng.i.preGetTime = DateTime.Now.AddMinutes(-6);
        ToPark();
        try
        {
            ParkMenu();
            Tap("picCity");
            GameFixture.Until(() => NewsUI.IsOpenType(NewsUI.SHOW_TYPE_CITY) && NewsRows().Any(t => t.EndsWith("Found a red ball")), "bob's post on the city board");
            Assert.Equal("Bob", NoticeUserMng.i.msgList[0].fromName);
            Tap("picBtnClose");
            Assert.False(NewsUI.IsOpen);
            ParkMenu();
        }
        finally
        {
            NewsUI.Unact();
            Home();
        }
    }

    [Fact]
    public void NoticeBoardsPostFreeBroadcastForBonesAndReadBobs()
    {
        GameFixture.ClearScreen();
        UserData me = DataFactory.MyUserData;
        GameServer.Player alice = game.Alice;
        ToPark();
        try
        {
            // Her own board, the mailbox of her house in the park (type 4): free.
            UnitRoom mine = Park.i.currUnit.rooms.Single(r => r.userId == "10001");
            Tap(mine.name + "/msgBox");
            GameFixture.Until(() => GGUI.IsOpen && !NoticeUserMng.i.firstClickGGUI, "her notice board");
            int bones = me.allRMB;
            TapField(GGUI.i.inputMsg);
            Player.Program.Run("type keyboard Back at six");
            Tap("picBtnFB");
            GameFixture.Until(() => alice.Notice == "Back at six", "notice/4 on the server");
            Assert.Equal("Back at six", MsgManager.GetMsgContent(DataFactory.GetData<MsgData>("10001")));
            Assert.Equal(bones, me.allRMB);
            Tap("picBtnTopClose");

            // A city broadcast from the news screen costs NOTICE_CITY_RMB bones once confirmed.
            ParkMenu();
            Tap("picCity");
            GameFixture.Until(() => NewsUI.IsOpenType(NewsUI.SHOW_TYPE_CITY), "the city board");
            Tap("picBtnCity");
            GameFixture.Until(() => GGUI.IsOpen, "the broadcast form");
            TapField(GGUI.i.inputMsg);
            Player.Program.Run("type keyboard Puppy party tonight");
            Tap("picBtnFB");
            GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the cost question");
            Tap("okTt");
            GameFixture.Until(() => me.allRMB == bones - Constants.NOTICE_CITY_RMB, "the bones paid");
            lock (game.Server.World)
            {
                Assert.Equal(me.allRMB, alice.AllRmb);
                Assert.Contains(game.Server.World.Posts, n => n.Kind == "3" && n.From == "10001" && n.Text == "Puppy party tonight");
                alice.Rmb += Constants.NOTICE_CITY_RMB;
            }
            me.rmbMoney += Constants.NOTICE_CITY_RMB;
            Tap("picBtnClose");
            ParkMenu();

            // Bob's board (type 1, read only): notice/1 {u} answers his text.
            UnitRoom bobs = Park.i.currUnit.rooms.Single(r => r.userId == "10002");
            Tap(bobs.name + "/msgBox");
            GameFixture.Until(() => GGUI.IsOpen && Field<GUIText>(GGUI.i, "guiTxtMsg").text == "Walks at noon", "bob's notice");
            Assert.False(Field<GUITexture>(GGUI.i, "guiBtnFB").gameObject.activeSelf);
            Tap("picBtnTopClose");
        }
        finally
        {
            GGUI.Unact();
            NewsUI.Unact();
            Home();
        }
    }

    [Fact]
    public void WorldMessagesPlayInTheBroadcastBar()
    {
        Assert.True(BaseData.showWorldMsg);
        BobPostsToTheCity("Dog show at the park");
        GUIText bar = BrodcastUI.i.txtMsg;
        // What the poller asks each minute: the world messages after the newest one held.
        GameUtils.SendMsg("world_msg", "1", "id", WorldMsgMng.i.maxId);
        GameFixture.Until(() => bar.gameObject.activeSelf && bar.text == "Bob: Dog show at the park", "the broadcast");
        Assert.Equal(game.Server.World.WorldMsgs.Max(n => n.Id), WorldMsgMng.i.maxId);
        GameFixture.Until(() => !bar.gameObject.activeSelf, "the bar hidden after its messages");
    }

    [Fact]
    public void ProfileEditSavesTheSignAndTheHeadChooserGivesNoPicture()
    {
        GameFixture.ClearScreen();
        UserData me = DataFactory.MyUserData;
        GameServer.Player alice = game.Alice;
        string sign = me.Sign;
        int imgVer = alice.ImgVer;
        Profile();
        try
        {
            UserInfoItem info = Field<UserInfoItem>(CenterUI.i, "infoItem");
            Tap("btnModify");
            GameFixture.Frames(2);
            // The fields drawn in edit mode: nick name, then the sign.
            int nick = StandIn.guiButtons.FindIndex(b => b.Value == me.NickName);
            Tap("#" + (nick + 2));
            Player.Program.Run("type keyboard Loves fetch");
            Tap("btnHead");
            GameFixture.Frames(10);
            Assert.True(string.IsNullOrEmpty(info.headURL));
            Tap("btnComplete");
            GameFixture.Until(() => alice.Sign == "Loves fetch", "u/4 on the server");
            Assert.Equal("Loves fetch", me.Sign);
            Assert.Equal("Alice", alice.Nick);
            Assert.False(info.IsEditor);
            GameFixture.Frames(10);
            Assert.Equal(imgVer, alice.ImgVer);
            Tap("menuClose");
            Assert.False(CenterUI.IsOpen);
            Tap("picUser");
        }
        finally
        {
            lock (game.Server.World) alice.Sign = sign;
            me.Sign = sign;
            CenterUI.Unact();
        }
    }

    // An achievement's level follows its value, as the profile's achievement tab shows it.
    [Fact]
    public void AchievementLevelFollowsItsValue()
    {
        GameServer.Player alice = game.Alice;
        int had = alice.Ach.GetValueOrDefault("1");
        Assert.Equal(new[] { 0, 1, 1, 2, 3, 3 }, new[] { 9, 10, 49, 50, 200, 5000 }.Select(v => AchieveManager.GetAchieveLvl("1", v)));
        Assert.True(AchieveManager.ChkAchieveLvlUp("1", 49, 50));
        Assert.False(AchieveManager.ChkAchieveLvlUp("1", 50, 199));
        Assert.Equal(0, AchieveManager.GetAchieveLvl("no such", 100));
        lock (game.Server.World) alice.Ach["1"] = 50;
        AchieveData data = DataFactory.GetData<AchieveData>("10001");
        try
        {
            // What the game asks at login (msg/1 gt 1).
            AchieveManager.SendGetMsg("10001");
            GameFixture.Until(() => data.Visit == 50, "ach/1 answered");
            Assert.Equal(2, data.VisitLvl);
            Profile();
            Tap("menuAchieve");
            CenterAItem visits = Field<List<CenterAItem>>(CenterUI.i, "achieveList")[0];
            Assert.Same(CenterUI.i.bgCupSliver, visits.bgCup.texture);
            Assert.EndsWith("50/200", Field<GUIText>(visits, "txtProcess").text);
            // The coins held (7): alice's coins, as the server has them.
            CenterAItem coins = Field<List<CenterAItem>>(CenterUI.i, "achieveList")[6];
            Assert.Contains(alice.Gm + "/", Field<GUIText>(coins, "txtProcess").text);
            Tap("menuClose");
            Tap("picUser");
        }
        finally
        {
            CenterUI.Unact();
            lock (game.Server.World) alice.Ach["1"] = had;
            AchieveManager.SendGetMsg("10001");
            GameFixture.Until(() => data.Visit == had, "ach/1 answered");
        }
    }

    // The daily reward's other boxes show rewards drawn by RwdMng's rates (xml/rwd: 40, 20, 10, 20, 10).
    [Fact]
    public void RewardDrawFollowsTheRates()
    {
        var drawn = Enumerable.Range(0, 20000).Select(_ => RwdMng.RandID).GroupBy(id => id).ToDictionary(g => g.Key, g => g.Count());
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, drawn.Keys.OrderBy(k => k));
        foreach (int id in drawn.Keys)
            Assert.InRange(drawn[id] / 200.0, RwdMng.GetData(id).rate - 2, RwdMng.GetData(id).rate + 2);
    }

    // A coin spot collects only a finished party: early taps show the time (or the server's "not yet");
    // a finished one drops its coins and frees the spot; left longer than its timeout in the own room it goes cold.
    [Fact]
    public void TeaPartyCoinsCollectOnlyWhenTheTimeIsOver()
    {
        GameFixture.ClearScreen();
        // Her chair, placed in the house from its page of the bag as a tap on it does.
        BagItem chair = BagMgr.i[Constants.INIT_PAINT_CHAIR];
        bool placed = PaintMgr.i.HasTf(chair.key);
        if (!placed)
        {
            BagUi.i.typeIdx = chair.typeIdx;
            BagMgr.i.SwitchItem(chair, Vector3.zero);
        }
        GameFixture.Until(() => MoneyManager.Instance.GetMoneyOpt(chair.key) != null, "the chair's coin spot");
        MoneyOpt spot = MoneyManager.Instance.GetMoneyOpt(chair.key);
        GameServer.BagItem onServer = game.Alice.Item(chair.sId, chair.idx);
        int coins = DataFactory.MyUserData.gameMoney, money = chair.money;
        // A party of type 1 (30 minutes, 60 coins) started now, on both sides.
        void Party(double minutesAgo, double leftSeconds)
        {
            lock (game.Server.World) { onServer.St = 1; onServer.StAt = DateTime.Now.AddMinutes(-minutesAgo); }
            chair.settleType = 1; chair.settleLeft = (float)leftSeconds; chair.settleNow = DateTime.Now;
            spot.NowType = (int)MoneyOpt.MoneyType.PROCESSING;
        }
        try
        {
            Party(0, SettleMgr.GetTime(1));
            MoneyManager.Instance.ClickPaint(spot.transform.parent);
            Assert.Equal("00:30:00", spot.txtTime.text);
            GameFixture.Frames(2);
            Assert.Equal((int)MoneyOpt.MoneyType.PROCESSING, spot.NowType);

            // The game's clock says over, the server's not: rt 2 shows the time (none left by the game's clock).
            Party(0, 0);
            GameFixture.Until(() => spot.NowType == (int)MoneyOpt.MoneyType.CAN_SETTLE, "the coin");
            MoneyManager.Instance.ClickPaint(spot.transform.parent);
            GameFixture.Until(() => spot.txtTime.text == "00:00:00", "the server's refusal");
            Assert.Equal(money, chair.money);
            lock (game.Server.World) Assert.Equal(1, onServer.St);

            // Over on both: the coins drop (60 in all) and the spot is free.
            Party(31, 0);
            GameFixture.Until(() => spot.NowType == (int)MoneyOpt.MoneyType.CAN_SETTLE, "the coin");
            MoneyManager.Instance.ClickPaint(spot.transform.parent);
            GameFixture.Until(() => spot.NowType == (int)MoneyOpt.MoneyType.NONE, "the collect");
            Assert.Equal(money + SettleMgr.GetVal(1), chair.money);
            lock (game.Server.World) Assert.Equal(0, onServer.St);
            foreach (Coin c in StandIn.AllObjects.Where(g => g != null).Select(g => g.GetComponent<Coin>()).Where(c => c != null).ToList())
                c.OverItem();
            GameFixture.Until(() => DataFactory.MyUserData.gameMoney == coins + SettleMgr.GetVal(1), "the coins picked up");

            // Finished but left longer than its timeout (60 minutes) in her own room: cold.
            Party(0, 0);
            chair.settleNow = DateTime.Now.AddMinutes(-61);
            spot.NowType = (int)MoneyOpt.MoneyType.CAN_SETTLE;
            spot.UpdatePerMin();
            Assert.Equal((int)MoneyOpt.MoneyType.TIMEOUT, spot.NowType);
        }
        finally
        {
            lock (game.Server.World) { onServer.St = 0; onServer.StAt = null; }
            spot.Collected();
            chair.money = money;
            // The coins picked up reach the server as the game's total (cache mode), so both agree again.
            if (MoneyManager.collectMoney > 0)
            {
                MoneyManager.Instance.SendMoneyToServer();
                GameFixture.Until(() => { lock (game.Server.World) return game.Alice.Gm == DataFactory.MyUserData.gameMoney; }, "the coins reported");
            }
            if (!placed)
            {
                PaintUi.i.MouseUp(Field<GUITexture>(PaintUi.i, "guiPack"), Vector3.zero);
                GameFixture.Until(() => onServer.P == "", "the chair back in the bag");
                BagUi.i.isAct = false;
                RMenuUi.i.isAct = false;
            }
        }
    }
}
