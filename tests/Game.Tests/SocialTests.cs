using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests;

/// <summary>Friends, visits, the park and its chests, the beauty contest, gifts, courtship, breeding and mail.</summary>
[Collection("game")]
public class SocialTests
{
    const string Bob = "10002";
    readonly GameFixture game;

    public SocialTests(GameFixture game)
    {
        this.game = game;
    }

    /// <summary>From the house, FixUi's park button; for the beauty contest then the park menu's contest button.</summary>
    internal static void OpenPark(Locale at)
    {
        ClearScreen();
        Tap("parkTt");
        GameFixture.Until(() => Park.i != null && Park.i.isEnter && Global.i.loc == Locale.Park && Friend.i != null, "the park");
        if (at == Locale.Buty)
            ParkMenu("butyTt");
        GameFixture.Until(() => Park.i != null && Park.i.isEnter && Global.i.loc == at, "the " + at);
    }

    /// <summary>The park menu's fold-out and one of its buttons.</summary>
    internal static void ParkMenu(string button)
    {
        Tap("picMenuParkOpen");
        Frames(10);
        Tap(button);
    }

    static bool AtHome => Park.i == null && Global.i.IsMyRoom && Global.i.loc == Locale.Room && !House.i.isCaming;

    /// <summary>Home, as a user goes: from a visited house, the contest or the sport to the park, from the park its home
    /// button (a window that opened meanwhile, such as a task's reward, closed first).</summary>
    internal static void GoHome()
    {
        for (int tries = 0; tries < 5 && !AtHome; tries++)
        {
            ClearScreen();
            if (Global.i.loc == Locale.Buty || Global.i.loc == Locale.Sport || !Global.i.IsMyRoom)
                Tap("parkTt");
            else if (Global.i.loc == Locale.Park)
                Tap("yardTt");
            Frames(90);
        }
        GameFixture.Until(() => AtHome, "alice's house");
    }

    /// <summary>A house (or contest seat) of the park's row, by its number: its info panel opens.</summary>
    internal static void TapHouse(string num)
    {
        if (NbInfo.i.nb == null || NbInfo.i.nb.sNum != num && NbInfo.i.nb.bNum.ToString() != num)
            Tap("Curr/" + num);
        GameFixture.Until(() => NbInfo.i.nb != null && (NbInfo.i.nb.sNum == num || NbInfo.i.nb.bNum.ToString() == num), "the panel of " + num);
    }

    /// <summary>From the house to bob's: the park, his house's panel, its visit button.</summary>
    internal static void VisitBob()
    {
        OpenPark(Locale.Park);
        TapHouse("2");
        Tap("NbInfo/visit");
        GameFixture.Until(() => DataFactory.VisitUserId == Bob && Global.i.loc == Locale.Room && !House.i.isCaming, "bob's house");
    }

    static FrdCell Cell(string id) => Friend.i.GetComponentsInChildren<FrdCell>().FirstOrDefault(c => c.name == id && c.nick.gameObject.activeSelf);

    [Fact]
    public void FriendsListedUnfriendedAndBefriendedAgain()
    {
        OpenPark(Locale.Park);
        try
        {
            GameFixture.Until(() => Cell(Bob) != null, "bob in the friend list");
            Assert.Equal("Bob", Cell(Bob).nick.text);

            // Bob's row in the list, its delete button and the question's ok (u/8).
            Tap(Bob + "/bg");
            Tap("Friend/del");
            GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the unfriend question");
            Tap("okTt");
            GameFixture.Until(() => !game.Alice.Friends.Contains(Bob), "u/8 on the server");
            Assert.Null(Cell(Bob));
            Assert.DoesNotContain("10001", game.User(Bob).Friends);

            // His house's panel offers befriending (u/5), which no task of the day counts as a purchase.
            lock (game.Server.World) game.Alice.DailyDone.Remove("90003");
            TaskManager.SendTaskGetMsg();
            GameFixture.Until(() => TaskManager.IsCurrentTask("90003"), "the daily buy task");
            TapHouse("2");
            Tap("NbInfo/beFrd");
            GameFixture.Until(() => ParkMgr.i.GetFrdByYxId(Bob) != null, "u/5 answered");
            Assert.Contains(Bob, game.Alice.Friends);
            Assert.NotNull(Cell(Bob));
            GameFixture.Frames(30);
            Assert.True(TaskManager.IsCurrentTask("90003"));

            // u/16: the poller's online check marks a friend seen in the last minutes.
            game.User(Bob).LastLogin = System.DateTime.Now;
            ParkMgr.i.ChkFrdLive();
            GameFixture.Until(() => ParkMgr.i.GetFrdByYxId(Bob).isOnline, "u/16 answered");
        }
        finally
        {
            GoHome();
        }
    }

    [Fact]
    public void BlacklistedPlayerCannotBeVisitedUntilRemoved()
    {
        ClearScreen();
        // Bob's visit in her news (the seed's): its row, the row's blacklist button and the question's ok (u/24) end
        // the friendship both in the game and on the server.
        Tap("picMsgs");
        GameFixture.Until(() => NewsUI.IsOpen, "her news");
        if (!NewsUI.IsOpenType(NewsUI.SHOW_TYPE_VISIT))
            Tap("picMenuVisit");
        GameFixture.Until(() => NewsUI.IsOpenType(NewsUI.SHOW_TYPE_VISIT) && NewsUI.i.itemList.Any(n => n.fromUserId == Bob), "bob's visit in her news");
        NewsItem row = NewsUI.i.itemList.First(n => n.fromUserId == Bob);
        Tap(row.headTt);
        Tap("bgBlackList");
        GameFixture.Until(() => Alerting("10260"), "the blacklist question");
        Tap("okTt");
        GameFixture.Until(() => ParkMgr.i.IsInBlackList(Bob), "u/24 answered");
        Assert.Null(ParkMgr.i.GetFrdByYxId(Bob));
        Assert.Contains(Bob, game.Alice.Black);
        Assert.DoesNotContain(Bob, game.Alice.Friends);
        Tap("picBtnClose");
        try
        {
            // His house's visit button is refused.
            OpenPark(Locale.Park);
            TapHouse("2");
            Tap("NbInfo/visit");
            GameFixture.Until(() => Alerting("10261"), "the blacklist alert");
            Tap("okTt");
            Assert.Equal(Locale.Park, Global.i.loc);

            // The friend list's blacklist tab: his row, its delete button, the question's ok (u/25).
            Tap("m_blacklistBtn");
            GameFixture.Until(() => Cell(Bob) != null, "bob in the blacklist");
            Tap(Bob + "/bg");
            Tap("Friend/visit");
            GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the question");
            Tap("okTt");
            GameFixture.Until(() => !game.Alice.Black.Contains(Bob), "u/25 on the server");
            Assert.False(ParkMgr.i.IsInBlackList(Bob));

            // Befriending again from his house's panel (u/5).
            Tap("m_friendBtn");
            TapHouse("2");
            Tap("NbInfo/beFrd");
            GameFixture.Until(() => ParkMgr.i.GetFrdByYxId(Bob) != null && game.User(Bob).Friends.Contains("10001"), "u/5 answered");
        }
        finally
        {
            GoHome();
            // After a failure: bob back from the blacklist and among her friends.
            if (ParkMgr.i.IsInBlackList(Bob))
                ParkMgr.i.DelFromBlackListt(ParkMgr.i.GetUserFromBlacklistByID(Bob));
            GameFixture.Until(() => !ParkMgr.i.IsInBlackList(Bob), "bob off the blacklist");
            if (ParkMgr.i.GetFrdByYxId(Bob) == null)
                ParkMgr.i.BeFrd(Bob);
            GameFixture.Until(() => ParkMgr.i.GetFrdByYxId(Bob) != null, "bob a friend");
        }
    }

    [Fact]
    public void VisitBobsHouseAndComeBack()
    {
        // Bob lets his friends look after his dogs (u/17): his house, asked anew, comes with it.
        Assert.Equal("0", game.As(Bob, "u", "17", "c_swit", ((int)CareType.Friend).ToString())["rm"]);
        Field<Dictionary<string, float>>(ParkMgr.i, "prevVstTimes").Remove(Bob);
        try
        {
            VisitBob();
            Assert.False(Global.i.IsMyRoom);
            Assert.Equal("Bob", DataFactory.OUserData.NickName);
            Assert.Equal("Coco", DataFactory.OUserData.mainDogData.Name);
            Assert.Equal(CareType.Friend, DataFactory.OUserData.allowCare);
        }
        finally
        {
            GoHome();
        }
        Assert.True(string.IsNullOrEmpty(DataFactory.VisitUserId));
    }

    [Fact]
    public void ParkPageFillsNeighboursAndBobsChestOpens()
    {
        int power = game.Alice.Power;
        OpenPark(Locale.Park);
        try
        {
            // The u/12 page fills ParkMgr by room number and the strip shows both houses.
            Assert.Equal("10001", ParkMgr.i.GetNbByNum(1).sId);
            Assert.Equal(Bob, ParkMgr.i.GetNbByNum(2).sId);
            Assert.True(ParkMgr.i.HasNb(2) && ParkMgr.i.isMin && ParkMgr.i.isMax);
            UnitRoom bobs = Park.i.currUnit.rooms.Single(r => r.userId == Bob);
            Assert.Equal("2", bobs.name);

            // The chest before his house: the dog walks there and opens it (chest/1), the result's ok.
            power = DataFactory.MyUserData.power;
            Tap("chest_" + Bob);
            GameFixture.Until(() => !Park.i.isOpenBox && MsgConfirmUI.i.IsAct, "chest/1 answered and the box gone");
            Tap("okTt");
            Assert.Equal(System.DateTime.Now.ToString("yyyy-MM-dd"), game.Alice.Taken["chest_" + Bob]);
            Assert.Equal(power - Constants.USE_POWER_CHEST, DataFactory.MyUserData.power);
            Assert.False(BoxDad.i.boxes.ContainsKey(bobs.name));

            // Back in the park its page comes from the game's cache, box and all: opened today, it is taken away unasked.
            GoHome();
            OpenPark(Locale.Park);
            Tap("chest_" + Bob);
            GameFixture.Until(() => !Park.i.isOpenBox, "chest/1 refused");
            Assert.False(MsgConfirmUI.i.IsAct);
            Assert.Equal(power - Constants.USE_POWER_CHEST, DataFactory.MyUserData.power);

            // With too little power (rt 1) the dog is too tired.
            lock (game.Server.World) { power = game.Alice.Power; game.Alice.Power = 0; }
            Tap("chest_10000");
            GameFixture.Until(() => Alerting("10013", DataFactory.MyGameData.Name), "the power alert");
            Tap("btnTopClose");
            Assert.False(game.Alice.Taken.ContainsKey("chest_10000"));
        }
        finally
        {
            lock (game.Server.World) game.Alice.Power = System.Math.Max(game.Alice.Power, power);
            GoHome();
        }
    }

    [Fact]
    public void BeautyContestVoteNeedsTheLevelThenCountsForBob()
    {
        GameServer.Player bob = game.User(Bob);
        int level = DataFactory.MyUserData.level, free = DataFactory.MyUserData.beautyCnt;
        // Bob's Coco is in the contest (the seed's entrant).
        OpenPark(Locale.Buty);
        try
        {
            User entry = ParkMgr.i.GetPyByNum(1);
            Assert.Equal(Bob, entry.sId);
            // His seat's panel and its vote button: on the contest's review days (Monday to Wednesday) no vote is taken.
            TapHouse("1");
            if (GameUtils.IsByRcd)
            {
                Tap("NbInfo/vote");
                GameFixture.Until(() => Alerting("10235"), "the review days' alert");
                Tap("okTt");
                Assert.Equal(0, bob.BtyTkt);
                return;
            }
            // Below the contest level no vote is sent.
            DataFactory.MyUserData.level = Constants.butyVoteLv - 1;
            Tap("NbInfo/vote");
            GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the level alert");
            Tap("okTt");
            Assert.Equal(0, bob.BtyTkt);

            DataFactory.MyUserData.level = Constants.butyVoteLv;
            Tap("NbInfo/vote");
            GameFixture.Until(() => entry.bTkt == 1, "u/20 answered");
            Assert.Equal(1, bob.BtyTkt);
            Assert.Equal(free - 1, DataFactory.MyUserData.beautyCnt);
            Assert.EndsWith("1", Park.i.currUnit.rooms.Single(r => r.name == "1").tktNum.text);
        }
        finally
        {
            DataFactory.MyUserData.level = level;
            DataFactory.MyUserData.beautyCnt = free;
            game.Alice.BeautyCnt = free;
            bob.BtyTkt = 0;
            GoHome();
        }
    }

    [Fact]
    public void GiftSentToBobReachesHisListAndBobsGiftIsTakenAndThanked()
    {
        UserData me = DataFactory.MyUserData;
        int coins = me.gameMoney;
        try
        {
            // In bob's house, UserUi's gift button opens the send page for him; the bag's gift page offers xml/gift, a
            // picked gift is chosen with ConfirmUi's button, then send and the question's ok (g/2).
            VisitBob();
            Tap("picGiftSend");
            GameFixture.Until(() => GiftUI.IsOpen && GiftUI.i.type == GiftUI.TYPE_SHOW_SEND_UI && ConfirmUi.i != null, "the gift page");
            GameFixture.Frames(3);
            Tap("40a10001_0");
            GameFixture.Until(() => ConfirmUi.i.buyData != null, "the gift's confirm");
            Tap("buy");
            Assert.Equal("40a10001", GiftUI.i.giftData.itemId);
            Tap("btnSend");
            GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the send question");
            Tap("okTt");
            GameFixture.Until(() => me.gameMoney == coins - 100, "g/2 answered");
            Tap("btnFinishClose");
            Assert.False(GiftUI.IsOpen);
            var bobs = (List<GameServer.J>)game.As(Bob, "g", "1", "u", Bob, "gt", "1")["gd"];
            Assert.Contains(bobs, g => (string)g["fu"] == "10001" && (string)g["i"] == "40a10001");
        }
        finally
        {
            GiftUI.Unact();
            GoHome();
        }

        // The seed's balloon from bob: coming home makes the room's first look at her gifts (g/1 gt 1), and the messenger
        // waits at the door: a tap on it lets the messenger in; its run ends by handing the gift over: the receive page
        // opens and g/3 takes the balloon.
        int had = GameFixture.Bag("20410001").Count;
        LetTheMessengerIn();
        GameFixture.Until(() => GameFixture.Bag("20410001").Count == had + 1, "g/3 answered");
        Assert.True(GiftUI.IsOpen && GiftUI.i.type == GiftUI.TYPE_SHOW_REC_UI);
        Assert.Equal("For Lucky", Field<GUIText>(GiftUI.i, "txtMsg").text);
        // Its thanks button, the thanks page's send and the question's ok (g/4): bob reads alice's thanks in his news.
        Tap("btnThks");
        Tap("m_btnThksSendText");
        GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the thanks question");
        Tap("okTt");
        GameFixture.Until(() => { lock (game.Server.World) return game.User(Bob).News.Any(n => n.From == "10001" && n.MsgId == "10104"); }, "bob's news of the thanks");
        Assert.False(GiftUI.IsOpen);
        lock (game.Server.World)
        {
            Assert.Contains(game.Alice.Bag, b => b.I == "20410001");
            // The coins alice paid go back.
            game.Alice.Gm += 100;
        }
        me.gameMoney += 100;
        // Two seconds after the messenger came in, the door shuts behind it (GiftManager.CloseDoor).
        GameFixture.Until(() => House.i.door.CompEY() < 1 && !House.i.isCaming, "the door shut");
    }

    /// <summary>The messenger waiting at the door with the next gift (the room's look at the gifts, g/1, comes as the room
    /// is entered) is let in by a tap on the door's sign: it runs in with the gift.</summary>
    static void LetTheMessengerIn()
    {
        GameFixture.Until(() => House.i.doorGiftAct, "the gift at the door", 60);
        Tap(House.i.doorGift.name);
        GameFixture.Until(() => DogMgr.i.oDog != null, "the messenger dog");
    }

    /// <summary>After a login the messenger waits at the door once the room is entered again: the yard and back.</summary>
    static void LetTheMessengerInAfterTheLogin()
    {
        ClearScreen();
        GoTo(Locale.Yard);
        GoTo(Locale.Room);
        LetTheMessengerIn();
    }

    /// <summary>The relation list ("rela") that the game reads from a dog's data on a tap on another's dog; the
    /// server's dog data leaves it out, so it is put where the game keeps it.</summary>
    static void RelationLists(params GameData[] dogs)
    {
        foreach (GameData d in dogs)
            d.relation = d.relation ?? "";
    }

    [Fact]
    public void PlayInBobsHouseRaisesTheRelationToWhereLuckyMayConfessToCoco()
    {
        UserData me = DataFactory.MyUserData;
        int level = me.level, bones = me.rmbMoney;
        GameServer.Player alice = game.Alice;
        int rmb = alice.Rmb, bind = alice.BindRmb;
        me.level = Constants.INTER_OPEN_LVL;
        GameServer.Relation rel = null;
        try
        {
            // On a visit RealVst asks inter/9 for the two houses' relations: the main dogs' pair, a play short of the
            // confession step (the seed's).
            VisitBob();
            GameData lucky = DataFactory.GetData<GameData>(DogMgr.mySltName), coco = DataFactory.OUserData.mainDogData;
            InterData inter = InterMng.Instance.GetInterData("10001", lucky.dogId, Bob, coco.dogId);
            GameFixture.Until(() => inter.dbData && InterUI.i != null, "inter/9 answered");
            rel = game.Server.World.Rel("10001", lucky.dogId, Bob, coco.dogId, false);

            // A tap on Coco opens the interaction menu; sniffing (inter/2) raises the relation to the level below the top.
            RelationLists(lucky, coco);
            TapDog(DogMgr.i.oDog);
            GameFixture.Until(() => Field<List<GUITexture>>(InterUI.i, "guiOpts")[0].CompAct(), "the interaction menu");
            Tap("inter_1");
            GameFixture.Until(() => inter.Val == 600, "inter/2 answered");
            Assert.Equal(3, InterMng.Instance.InterLvlUp(inter, inter.GetLvl(), false));
        }
        finally
        {
            InterUI.Unact();
            GoHome();
        }
        try
        {
            // At home, the relations' news (UserUi's relation button): the row with Coco, its confession button; the gift
            // page offers only the confession gift (con_only 15): chosen, sent, the question's ok (g/10).
            Tap("picGiftSend");
            GameFixture.Until(() => NewsUI.IsOpenType(NewsUI.SHOW_TYPE_INTER) && NewsUI.i.itemList.Any(n => n.fromUserId == Bob), "her relations");
            NewsItem row = NewsUI.i.itemList.First(n => n.fromUserId == Bob);
            Tap(row.headTt);
            Tap("txtBtnGB");
            GameFixture.Until(() => GiftUI.IsOpen && GiftUI.i.type == GiftUI.TYPE_SHOW_SEND_INTER_UI && ConfirmUi.i != null, "the confession page");
            GameFixture.Frames(3);
            Assert.Equal(new[] { "50300001" }, GiftManager.i.GetData().Select(b => b.sId));
            Tap("50300001_0");
            GameFixture.Until(() => ConfirmUi.i.buyData != null, "the gift's confirm");
            Tap("buy");
            Tap("btnSend");
            GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the send question");
            Tap("okTt");
            GameFixture.Until(() => me.rmbMoney != bones, "g/10 answered");
            InterData inter = InterMng.Instance.GetInterData("10001", DataFactory.MyGameData.dogId, Bob, game.User(Bob).MainDog);
            Assert.Equal("2", inter.opt);
            lock (game.Server.World)
                Assert.Equal("2", rel.Opt);
            var bobs = (List<GameServer.J>)game.As(Bob, "g", "1", "u", Bob, "gt", "1")["gd"];
            Assert.Contains(bobs, g => (string)g["fu"] == "10001" && g["s"].ToString() == "10" && (string)g["i"] == "50300001");
            Tap("btnFinishClose");
            Tap("picBtnClose");
            me.level = level;

            // Bob logs in: Lucky, the messenger, brings the letter; at its run's end the receive page opens with the
            // confession and g/3 takes it, on which the server steps the relation on (in love) and answers alice (state 7).
            AccountTests.SwitchTo("bob@example.com", "bob123", Bob);
            LetTheMessengerInAfterTheLogin();
            GameFixture.Until(() => GiftUI.IsOpen && GiftUI.i.type == GiftUI.TYPE_SHOW_REC_UI && Showing("m_btnAcceptText"), "the confession handed over");
            GameFixture.Until(() => { lock (game.Server.World) return rel.Opt == "4"; }, "g/3 answered");
            lock (game.Server.World)
                Assert.Contains(game.Server.World.Gifts, g => g.To == "10001" && g.From == Bob && g.State == 7);
            // His accept and the question's ok (g/6): the page goes and his side of the relation reads the new step.
            Tap("m_btnAcceptText");
            GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the accept question");
            Tap("okTt");
            GameFixture.Until(() => !GiftUI.IsOpen && InterMng.Instance.GetInterData(Bob, game.User(Bob).MainDog, "10001", alice.MainDog).opt == "4", "g/6 answered");

            // Alice logs in again: Coco brings bob's answer; at its run's end the answer's page opens and g/8 reads it.
            AccountTests.SwitchTo("alice@example.com", "alice123", "10001");
            LetTheMessengerInAfterTheLogin();
            GameFixture.Until(() => GiftUI.IsOpen && GiftUI.i.type == GiftUI.TYPE_3_RESPONSE, "the answer handed over");
            GameFixture.Until(() => { lock (game.Server.World) return !game.Server.World.Gifts.Any(g => g.To == "10001" && g.State == 7); }, "g/8 answered");
            Tap("m_btnThksCloseText");
            Assert.False(GiftUI.IsOpen);
        }
        finally
        {
            lock (game.Server.World)
            {
                game.Server.World.Gifts.RemoveAll(g => g.From == "10001" && g.State == 10 || g.From == "10001" && g.To == Bob && g.State == 6
                    || g.To == "10001" && g.From == Bob && g.State == 7);
                if (rel != null) { rel.Opt = "1"; rel.Val = 580; }
                alice.Rmb = rmb;
                alice.BindRmb = bind;
            }
            me.rmbMoney = bones;
            me.level = level;
            GiftUI.Unact();
            NewsUI.Unact();
            if (DataFactory.MyUserId != "10001")
                AccountTests.SwitchTo("alice@example.com", "alice123", "10001");
        }
    }

    /// <summary>The relation's level (Constants.INTERACTIVE_VAL_ARR) and the player's level decide which of
    /// xml/inter's interactions the menu on another's dog offers, and which courtship step the relation stands at.</summary>
    [Fact]
    public void RelationAndPlayerLevelsDecideTheInteractionsAndTheCourtshipStep()
    {
        Assert.Equal(new[] { 0, 2, 3, 5, 6 }, new[] { -60, 99, 100, 999, 5000 }.Select(InterMng.GetInterLvl));
        UserData me = DataFactory.MyUserData;
        int level = me.level;
        VisitBob();
        GameData lucky = DataFactory.GetData<GameData>(DogMgr.mySltName), coco = DataFactory.OUserData.mainDogData;
        InterData inter = InterMng.Instance.GetInterData("10001", lucky.dogId, Bob, coco.dogId);
        GameFixture.Until(() => inter.dbData, "inter/9 answered");
        RelationLists(lucky, coco);
        try
        {
            // A tap on Coco lists the interactions the levels allow.
            string Menu(int val, int lvl)
            {
                inter.Val = val;
                me.level = lvl;
                TapDog(DogMgr.i.oDog);
                GameFixture.Until(() => InterUI.i != null, "the interaction menu");
                return string.Join(",", Field<List<GUITexture>>(InterUI.i, "guiOpts").Where(g => g.CompAct()).Select(g => g.name.Substring(6)));
            }
            Assert.Equal("", Menu(1000, Constants.INTER_OPEN_LVL - 1));
            Assert.Equal("1", Menu(-50, Constants.INTER_OPEN_LVL));
            Assert.Equal("1,2", Menu(0, Constants.INTER_OPEN_LVL));
            Assert.Equal("1,2,3", Menu(100, Constants.INTER_OPEN_LVL));
            Assert.Equal("1,2,3", Menu(1000, Constants.INTER_OPEN_LVL));
            Assert.Equal("1,2,3,4,5", Menu(1000, Constants.INTER_OPEN_HUG_LVL));
            InterUI.Unact();

            // Courtship (Lucky is a boy, Coco a girl): a confession one level below the top, a proposal at the top
            // once in love, breeding as a couple; a request waits for the answer or, when its gift is held, is answered.
            int Step(string opt, int val) { inter.opt = opt; inter.Val = val; return InterMng.Instance.InterLvlUp(inter, inter.GetLvl(), false); }
            Assert.Equal(new[] { 0, 3, 4, 0, 6, 7, 10 }, new[] { Step("1", 300), Step("1", 600), Step("2", 600), Step("4", 600), Step("4", 1000), Step("5", 1000), Step("7", 1000) });
            InterMng.Instance.AddGift(inter.userKey, inter.tUserKey, new GiftData());
            Assert.Equal(5, Step("2", 600));
            inter.SameSex = true;
            Assert.Equal(new[] { 0, 6, 0 }, new[] { Step("1", 600), Step("1", 1000), Step("7", 1000) });
        }
        finally
        {
            me.level = level;
            InterMng.Instance.DeleteInterData("10001", lucky.dogId, Bob, coco.dogId);
            InterUI.Unact();
            GoHome();
        }
    }

    /// <summary>A tap on the house's mailbox: it shows where a mailbox decoration is placed, named by its kind
    /// (PaintMgr.BldOther).</summary>
    static void OpenMailbox() => Tap("House/" + Constants.MSGBOX);

    [Fact]
    public void MailLeftInBobsBoxAndBobsAnswerInAlicesBox()
    {
        try
        {
            // In bob's house: his mailbox, the news screen's "write" button, the text, send and the question's ok (em/2).
            VisitBob();
            OpenMailbox();
            GameFixture.Until(() => NewsUI.IsOpenType(NewsUI.SHOW_TYPE_EMAIL), "bob's mailbox");
            void Write(string text)
            {
                Tap("picBtnEmail");
                GameFixture.Until(() => GiftUI.IsOpen && GiftUI.i.type == GiftUI.TYPE_SHOW_EMAIL, "the letter page");
                Tap("#1");
                Player.Program.Run("type keyboard " + text);
                Tap("btnSend");
                GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the send question");
                Tap("okTt");
                GameFixture.Until(() => EmailMng.i.GetMsgList(Bob).All(m => !string.IsNullOrEmpty(m.uuid)), "em/2 answered");
                Assert.False(GiftUI.IsOpen);
            }
            Write("Lucky says woof");
            Assert.Contains(game.User(Bob).Mails, n => n.From == "10001" && n.Text == "Lucky says woof");
            // A second letter: the answer brings it and none the box showed already.
            Write("Lucky says woof again");
            Assert.Equal(2, EmailMng.i.GetMsgList(Bob).Count(m => m.fromId == "10001"));
            Tap("picBtnClose");

            // Bob answers; back home, the house asks her box (em/1 gt 1): his letter lights the news button, and her
            // mailbox shows it.
            Assert.Equal("0", game.As(Bob, "em", "2", "tu", "10001", "em", CommonUtils.Base64Encode("Come by tomorrow"), "st", "")["rm"]);
            GoHome();
            GameFixture.Until(() => UserUi.i.HasNewFeeds, "em/1 answered");
            Tap("picMsgs");
            Assert.False(UserUi.i.HasNewFeeds);
            Tap("picBtnClose");
            OpenMailbox();
            GameFixture.Until(() => NewsUI.IsOpenType(NewsUI.SHOW_TYPE_EMAIL) && NewsUI.i.itemList.Count > 0, "her mailbox");
            NewsItem letter = NewsUI.i.itemList[0];
            Assert.EndsWith("Come by tomorrow", letter.msgText.text.Replace("\n", ""));
            // The letter's row, its delete button and the question's ok (em/3).
            Tap(letter.headTt);
            Tap("txtBtnDel");
            Tap("okTt");
            GameFixture.Until(() => { lock (game.Server.World) return !game.Alice.Mails.Any(n => n.From == Bob); }, "em/3 on the server");
            // Read now: the house's next look at the box (on coming in) finds nothing unread, so the light stays off.
            Tap("picBtnClose");
            GoTo(Locale.Yard);
            GoTo(Locale.Room);
            GameFixture.Until(() => !Field<bool>(EmailMng.i, "hasNewEmail"), "em/1 answered again");
        }
        finally
        {
            lock (game.Server.World)
            {
                game.User(Bob).Mails.RemoveAll(n => n.From == "10001");
                game.Alice.Mails.RemoveAll(n => n.From == Bob);
            }
            GiftUI.Unact();
            NewsUI.Unact();
            GoHome();
        }
    }

    /// <summary>The puppy's page names its mother; its ok adopts it (baby/4): the owner has a new dog of the two parents.</summary>
    void Adopt(GameServer.Baby puppy, GameServer.Player owner, string mother, params string[] parents)
    {
        Assert.EndsWith(mother, Field<GUIText>(BabyUI.i, "txtDes").text);
        Tap("babyOk");
        GameFixture.Until(() => Alerting("10137"), "baby/4 answered");
        lock (game.Server.World)
        {
            Assert.Equal(2, puppy.State);
            Assert.Equal(parents, owner.Dogs.Last().Parents);
        }
        Tap("btnTopClose");
    }

    [Fact]
    public void BreedingTheCoupleGivesAPuppyAdoptedAtItsBirth()
    {
        GameServer.Player dana = game.User("10003");
        GameServer.Relation couple = game.Server.World.Rel("10003", 5, "10000", 3, false);
        int bones = dana.Rmb;
        AccountTests.SwitchTo("dana@example.com", "dana123", "10003");
        try
        {
            ClearScreen();
            // The relations' news: the row of Mocha and doudou's Wangcai, a couple; its detail button asks to breed
            // (10121), whose ok opens the couple's breeding page at its rate.
            Tap("picGiftSend");
            GameFixture.Until(() => NewsUI.IsOpenType(NewsUI.SHOW_TYPE_INTER) && NewsUI.i.itemList.Any(n => n.fromUserId == "10000"), "her relations");
            Tap(NewsUI.i.itemList.First(n => n.fromUserId == "10000").headTt);
            Tap("txtBtnDetail");
            GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the question to breed");
            Tap("okTt");
            GameFixture.Until(() => BabyUI.IsOpen && Field<int>(BabyUI.i, "type") == BabyUI.TYPE_4_REQ
                && Field<GUIText>(BabyUI.i, "txtRate").text == LocalLang.BabyConst.TXT_RATE + "90%", "the breeding page");
            // Its rate button raises the rate by ten for a bone (inter/106); its ok breeds (inter/103): at 100% Mocha carries.
            Tap("babyRate");
            GameFixture.Until(() => Field<GUIText>(BabyUI.i, "txtRate").text == LocalLang.BabyConst.TXT_RATE + "100%", "inter/106 answered");
            Assert.Equal(bones - 1, dana.Rmb);
            Tap("babyOk");
            GameFixture.Until(() => Alerting("10127", "Mocha"), "Mocha carrying");
            Tap("btnTopClose");
            Tap("picBtnClose");
            GameData mocha = DataFactory.GetMyGameData(5);
            Assert.Equal(GameServer.World.CARRY_MINUTES, mocha.babyTime);

            // Three days on (the server's conception and the dog's last count set back), the puppy is born: the birth button
            // over Mocha and its question's ok; the breeding page waits for inter/104, which shows the puppy; ok adopts it.
            GameServer.Baby puppy;
            lock (game.Server.World)
            {
                puppy = game.Server.World.Babies.Single(b => b.Di == 5 && b.State == 1);
                puppy.At = puppy.At.AddMinutes(-GameServer.World.CARRY_MINUTES);
            }
            Ago<BaseDogScript>(DogMgr.i.GetDogScript(mocha.key), "preChkBaby", GameServer.World.CARRY_MINUTES);
            GameFixture.Until(() => Showing("r_b_born"), "the birth button");
            Tap("r_b_born");
            GameFixture.Until(() => Alerting("10128"), "the birth's question");
            Tap("okTt");
            GameFixture.Until(() => BabyUI.IsOpen && Field<int>(BabyUI.i, "type") == BabyUI.TYPE_6_BABY_DATA, "inter/104 answered");
            Adopt(puppy, dana, "Mocha", "10003_5", "10000_3");
        }
        finally
        {
            lock (game.Server.World)
            {
                game.Server.World.Babies.RemoveAll(b => b.Di == 5);
                dana.Dogs.RemoveAll(d => d.Parents.Contains("10003_5"));
                (couple.Baby, couple.Rate, couple.Xc) = (4, 90, 0);
                dana.Rmb = bones;
            }
            BabyUI.Unact();
            NewsUI.Unact();
            AccountTests.SwitchTo("alice@example.com", "alice123", "10001");
        }
    }

    [Fact]
    public void TheLittersPuppyShowsAtBobsLoginAndIsAdopted()
    {
        GameServer.Player bob = game.User(Bob);
        GameServer.Baby puppy = game.Server.World.Babies.Single(b => b.U == Bob);
        AccountTests.SwitchTo("bob@example.com", "bob123", Bob);
        try
        {
            // His user data lists Coco's puppy, born and not adopted: its page opens as he enters, under the ad the game
            // opens then (closed first); ok adopts it (baby/4).
            GameFixture.Until(() => BabyUI.IsOpen && Field<int>(BabyUI.i, "type") == BabyUI.TYPE_5_HAVE_BABY && AdUi.IsOpen, "the puppy's page and the ad");
            Tap("m_btnCloseText");
            Adopt(puppy, bob, "Coco", "10002_2", "10000_3");
        }
        finally
        {
            lock (game.Server.World)
            {
                puppy.State = 1;
                bob.Dogs.RemoveAll(d => d.Parents.Contains("10002_2"));
            }
            BabyUI.Unact();
            AccountTests.SwitchTo("alice@example.com", "alice123", "10001");
        }
    }

    [Fact]
    public void DogGivenAwayByDanaIsAdoptedByItsCode()
    {
        GameServer.Player dana = game.User("10003");
        GameServer.Dog pepper = dana.Dogs[1];
        AccountTests.SwitchTo("dana@example.com", "dana123", "10003");
        try
        {
            ClearScreen();
            // A tap on Pepper opens its panel; its give-away button, the question's ok: the page shows the code (d/17).
            Tap("HeadCube#2");
            GameFixture.Until(() => InfoUi.IsAct && Player.Program.Show().Contains("txtName: Pepper"), "Pepper's panel");
            Tap("picSendDog");
            GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the give-away question");
            Tap("okTt");
            GameFixture.Until(() => BabyUI.IsOpen && System.Text.RegularExpressions.Regex.IsMatch(Field<GUIText>(BabyUI.i, "txtDes").text, " [0-9]+$"), "the code");
            string code = Field<GUIText>(BabyUI.i, "txtDes").text.Split(' ')[^1];
            Tap("babyClose");

            // Alice: UserUi's "get a dog" button, the code typed, ok (baby/3) names Pepper, ok again adopts it (baby/4).
            AccountTests.SwitchTo("alice@example.com", "alice123", "10001");
            ClearScreen();
            Tap("picGetBaby");
            GameFixture.Until(() => BabyUI.IsOpen, "the adoption page");
            Tap("#1");
            Player.Program.Run("type keyboard " + code);
            Tap("babyOk");
            GameFixture.Until(() => BabyUI.IsOpen && Field<int>(BabyUI.i, "type") == BabyUI.TYPE_7_FOUND, "baby/3 answered");
            Assert.EndsWith("Pepper", Field<GUIText>(BabyUI.i, "txtDes").text);
            Tap("babyOk");
            GameFixture.Until(() => MsgConfirmUI.i.IsAct, "baby/4 answered");
            lock (game.Server.World)
                Assert.True(game.Alice.Dogs.Contains(pepper) && !dana.Dogs.Contains(pepper));
            Tap("btnTopClose");
        }
        finally
        {
            lock (game.Server.World)
            {
                game.Alice.Dogs.Remove(pepper);
                if (!dana.Dogs.Contains(pepper))
                    dana.Dogs.Add(pepper);
                pepper.Code = null;
            }
            BabyUI.Unact();
            if (DataFactory.MyUserId != "10001")
                AccountTests.SwitchTo("alice@example.com", "alice123", "10001");
        }
    }
}
