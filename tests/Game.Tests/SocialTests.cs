using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests;

/// <summary>Friends, visits, the park and its chests, the beauty contest (jobs 28-31).</summary>
[Collection("game")]
public class SocialTests
{
    const string Bob = "10002";
    readonly GameFixture game;

    public SocialTests(GameFixture game)
    {
        this.game = game;
    }

    /// <summary>What FixUi's park and beauty-contest buttons call.</summary>
    internal static void OpenPark(Locale at)
    {
        House.optType = at == Locale.Buty ? 5 : 4;
        Park.Act(at);
        GameFixture.Until(() => Park.i != null && Park.i.isEnter && Global.i.loc == at && (at != Locale.Park || Friend.i != null), "the " + at);
    }

    /// <summary>What FixUi's home button calls in the park (and BackCancel in a visited house).</summary>
    internal static void GoHome()
    {
        House.optType = 2;
        DogMgr.outOptType = 2;
        House.i.Enter();
        GameFixture.Until(() => Park.i == null && Global.i.IsMyRoom && Global.i.loc == Locale.Room, "alice's house");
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

            ParkMgr.i.DelFrd(ParkMgr.i.GetFrdByYxId(Bob));
            GameFixture.Until(() => !game.Alice.Friends.Contains(Bob), "u/8 on the server");
            Assert.Null(Cell(Bob));
            Assert.DoesNotContain("10001", game.User(Bob).Friends);

            ParkMgr.i.BeFrd(Bob);
            GameFixture.Until(() => ParkMgr.i.GetFrdByYxId(Bob) != null, "u/5 answered");
            Assert.Contains(Bob, game.Alice.Friends);
            Assert.NotNull(Cell(Bob));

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
        OpenPark(Locale.Park);
        try
        {
            // NewsUI's "blacklist" confirm: u/24 ends the friendship both in the game and on the server.
            ParkMgr.i.SendAddToBlacklistRQ(Bob);
            GameFixture.Until(() => ParkMgr.i.IsInBlackList(Bob), "u/24 answered");
            Assert.Null(ParkMgr.i.GetFrdByYxId(Bob));
            Assert.Contains(Bob, game.Alice.Black);
            Assert.DoesNotContain(Bob, game.Alice.Friends);
            Friend.i.SetShowType(Friend.BLACK_LIST);
            Assert.NotNull(Cell(Bob));

            Assert.False(ParkMgr.i.VisitUser(Bob));
            Assert.True(Global.i.IsMyRoom);

            // The blacklist's delete confirm (u/25), then befriending again (u/5).
            ParkMgr.i.DelFromBlackListt(ParkMgr.i.GetUserFromBlacklistByID(Bob));
            GameFixture.Until(() => !game.Alice.Black.Contains(Bob), "u/25 on the server");
            Assert.False(ParkMgr.i.IsInBlackList(Bob));
            Friend.i.SetShowType(Friend.FRIEND_LIST);
            ParkMgr.i.BeFrd(Bob);
            GameFixture.Until(() => ParkMgr.i.GetFrdByYxId(Bob) != null && game.User(Bob).Friends.Contains("10001"), "u/5 answered");
        }
        finally
        {
            GoHome();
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
            Assert.True(ParkMgr.i.VisitUser(Bob));
            GameFixture.Until(() => DataFactory.VisitUserId == Bob && !Global.i.IsMyRoom && Global.i.loc == Locale.Room, "bob's house");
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
        OpenPark(Locale.Park);
        try
        {
            // The u/12 page fills ParkMgr by room number and the strip shows both houses.
            Assert.Equal("10001", ParkMgr.i.GetNbByNum(1).sId);
            Assert.Equal(Bob, ParkMgr.i.GetNbByNum(2).sId);
            Assert.True(ParkMgr.i.HasNb(2) && ParkMgr.i.isMin && ParkMgr.i.isMax);
            UnitRoom bobs = Park.i.currUnit.rooms.Single(r => r.userId == Bob);
            Assert.Equal("2", bobs.name);

            // UnitRoom's tap on the box: the dog walks there and opens it (chest/1).
            int power = DataFactory.MyUserData.power;
            Transform box = BoxDad.i.boxes[bobs.name];
            Park.i.SeekBox(box);
            GameFixture.Until(() => !Park.i.isOpenBox, "chest/1 answered and the box gone");
            Assert.Equal(System.DateTime.Now.ToString("yyyy-MM-dd"), game.Alice.Taken["chest_" + Bob]);
            Assert.Equal(power - Constants.USE_POWER_CHEST, DataFactory.MyUserData.power);
            Assert.False(BoxDad.i.boxes.ContainsKey(bobs.name));
        }
        finally
        {
            GoHome();
        }
    }

    [Fact]
    public void BeautyContestVoteNeedsTheLevelThenCountsForBob()
    {
        GameServer.Player bob = game.User(Bob);
        bob.BtyNum = 1;
        bob.BtyDog = bob.MainDog > 0 ? bob.MainDog : bob.Dogs[0].Id;
        int level = DataFactory.MyUserData.level, free = DataFactory.MyUserData.beautyCnt;
        OpenPark(Locale.Buty);
        try
        {
            User entry = ParkMgr.i.GetPyByNum(1);
            Assert.Equal(Bob, entry.sId);
            UnitRoom seat = Park.i.currUnit.rooms.Single(r => r.name == "1");

            // Below the contest level no vote is sent.
            DataFactory.MyUserData.level = Constants.butyVoteLv - 1;
            ParkMgr.i.VoteButy(entry, seat.transform);
            GameFixture.Frames(20);
            Assert.Equal(0, bob.BtyTkt);

            DataFactory.MyUserData.level = Constants.butyVoteLv;
            ParkMgr.i.VoteButy(entry, seat.transform);
            GameFixture.Until(() => entry.bTkt == 1, "u/20 answered");
            Assert.Equal(1, bob.BtyTkt);
            Assert.Equal(free - 1, DataFactory.MyUserData.beautyCnt);
            Assert.EndsWith("1", seat.tktNum.text);
        }
        finally
        {
            DataFactory.MyUserData.level = level;
            DataFactory.MyUserData.beautyCnt = free;
            game.Alice.BeautyCnt = free;
            bob.BtyNum = 0;
            bob.BtyTkt = 0;
            GoHome();
        }
    }

    [Fact]
    public void GiftSentToBobReachesHisListAndBobsGiftLandsInAlicesBag()
    {
        GameFixture.ClearScreen();
        UserData me = DataFactory.MyUserData;
        int coins = me.gameMoney;
        // UserUi's gift button (in a visited house, or a friend's news line) opens the send page for that player;
        // the bag's gift page offers xml/gift, and a picked gift is chosen through ConfirmUi's button.
        GiftUI.OpenUI(GiftUI.TYPE_1_ADD_FRD, Bob, "Bob");
        GameFixture.Until(() => GiftUI.IsOpen && GiftUI.i.type == GiftUI.TYPE_SHOW_SEND_UI && ConfirmUi.i != null, "the gift page");
        GameFixture.Frames(3);
        BagMgr.i.SwitchItem(GiftManager.i.GetData("40a10001"), Vector3.zero);
        GameFixture.Until(() => ConfirmUi.i.buyData != null, "the gift's confirm");
        Player.Program.Run("tap buy");
        Assert.Equal("40a10001", GiftUI.i.giftData.itemId);
        GiftUI.i.MouseUp(Field<GUITexture>(GiftUI.i, "guiBtnSend"), Vector3.zero);
        GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the send question");
        Player.Program.Run("tap okTt");
        GameFixture.Until(() => me.gameMoney == coins - 100, "g/2 answered");
        GiftUI.i.MouseUp(Field<GUITexture>(GiftUI.i, "guiBtnFinishClose"), Vector3.zero);
        Assert.False(GiftUI.IsOpen);
        var bobs = (List<GameServer.J>)game.As(Bob, "g", "1", "u", Bob, "gt", "1")["gd"];
        Assert.Contains(bobs, g => (string)g["fu"] == "10001" && (string)g["i"] == "40a10001");

        // Bob sends a balloon back. Coming in from the yard makes the room's first look at her gifts (g/1 gt 1), which
        // waits until the guide is over; the poller's look of the minute (gt 2) brings bob's, and the messenger waits
        // at the door once bob's card is loaded.
        GUITexture roomYard = Field<GUITexture>(FixUi.i, "roomYard");
        FixUi.i.MouseUp(roomYard, Vector3.zero);
        GameFixture.Until(() => Global.i.loc == Locale.Yard, "the yard");
        FixUi.i.MouseUp(roomYard, Vector3.zero);
        GameFixture.Until(() => Global.i.loc == Locale.Room && !House.i.isCaming, "her room, the door shut");
        GameFixture.Until(() => GiftManager.i.msgEnd, "her gifts looked up");
        int had = GameFixture.Bag("20410001").Count;
        Assert.Equal("0", game.As(Bob, "g", "2", "u", "10001", "i", "20410001", "sm", CommonUtils.Base64Encode("Thanks!"))["rm"]);
        GiftManager.i.UpdatePerMin();
        GameFixture.Until(() => House.i.doorGiftAct, "the gift at the door");
        House.i.MouseUp(House.i.doorGift, Vector3.zero);
        GameFixture.Until(() => DogMgr.i.oDog != null, "the messenger dog");
        // The messenger's arrival hands the gift over: the receive page opens and g/3 takes the balloon.
        GiftManager.i.ReceiveGift();
        GameFixture.Until(() => GameFixture.Bag("20410001").Count == had + 1, "g/3 answered");
        Assert.True(GiftUI.IsOpen && GiftUI.i.type == GiftUI.TYPE_SHOW_REC_UI);
        Assert.Equal("Thanks!", Field<GUIText>(GiftUI.i, "txtMsg").text);
        GiftUI.i.MouseUp(Field<GUITexture>(GiftUI.i, "guiBtnRecClose"), Vector3.zero);
        Assert.False(GiftUI.IsOpen);
        lock (game.Server.World)
        {
            Assert.Contains(game.Alice.Bag, b => b.I == "20410001");
            // The coins both paid go back.
            game.Alice.Gm += 100;
            game.User(Bob).Gm += 100;
        }
        me.gameMoney += 100;
        // Two seconds after the messenger came in, the door shuts behind it (GiftManager.CloseDoor).
        GameFixture.Until(() => House.i.door.CompEY() < 1 && !House.i.isCaming, "the door shut");
    }

    [Fact]
    public void PlayInBobsHouseRaisesTheRelationToWhereLuckyMayConfessToCoco()
    {
        GameFixture.ClearScreen();
        UserData me = DataFactory.MyUserData;
        int level = me.level, bones = me.rmbMoney;
        GameServer.Player alice = game.Alice;
        int rmb = alice.Rmb, bind = alice.BindRmb;
        me.level = Constants.INTER_OPEN_LVL;
        GameServer.Relation rel = null;
        try
        {
            // On a visit RealVst asks inter/9 for the two houses' relations: the main dogs' pair, met often already.
            Assert.True(ParkMgr.i.VisitUser(Bob));
            GameFixture.Until(() => DataFactory.VisitUserId == Bob && Global.i.loc == Locale.Room && InterUI.i != null, "bob's house");
            GameData lucky = DataFactory.GetData<GameData>(DogMgr.mySltName), coco = DataFactory.OUserData.mainDogData;
            InterData inter = InterMng.Instance.GetInterData("10001", lucky.dogId, Bob, coco.dogId);
            GameFixture.Until(() => inter.dbData, "inter/9 answered");
            lock (game.Server.World)
                (rel = game.Server.World.Rel("10001", lucky.dogId, Bob, coco.dogId, false)).Val = 580;

            // A tap on Coco opens the interaction menu; sniffing (inter/2) raises the relation to the level below the top.
            InterUI.OpenUI(InterUI.TYPE_2_MENU, new Vector2(400, 300), DogMgr.mySltName, coco.key);
            GameFixture.Frames(2);
            InterUI.i.MouseUp(Field<List<GUITexture>>(InterUI.i, "guiOpts")[0], Vector3.zero);
            GameFixture.Until(() => inter.Val == 600, "inter/2 answered");
            Assert.Equal(3, InterMng.Instance.InterLvlUp(inter, inter.GetLvl(), false));

            // The relation page's confession button: the gift page offers only the confession gift (con_only 15).
            GiftUI.OpenUI(GiftUI.TYPE_5_GAO_BAI, inter);
            GameFixture.Until(() => GiftUI.IsOpen && GiftUI.i.type == GiftUI.TYPE_SHOW_SEND_INTER_UI && ConfirmUi.i != null, "the confession page");
            GameFixture.Frames(3);
            Assert.Equal(new[] { "50300001" }, GiftManager.i.GetData().Select(b => b.sId));
            BagMgr.i.SwitchItem(GiftManager.i.GetData()[0], Vector3.zero);
            GameFixture.Until(() => ConfirmUi.i.buyData != null, "the gift's confirm");
            Player.Program.Run("tap buy");
            GiftUI.i.MouseUp(Field<GUITexture>(GiftUI.i, "guiBtnSend"), Vector3.zero);
            GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the send question");
            Player.Program.Run("tap okTt");
            GameFixture.Until(() => me.rmbMoney != bones, "g/10 answered");
            Assert.Equal("2", inter.opt);
            lock (game.Server.World)
                Assert.Equal("2", rel.Opt);
            var bobs = (List<GameServer.J>)game.As(Bob, "g", "1", "u", Bob, "gt", "1")["gd"];
            Assert.Contains(bobs, g => (string)g["fu"] == "10001" && g["s"].ToString() == "10" && (string)g["i"] == "50300001");
            GiftUI.i.MouseUp(Field<GUITexture>(GiftUI.i, "guiBtnFinishClose"), Vector3.zero);
        }
        finally
        {
            lock (game.Server.World)
            {
                game.Server.World.Gifts.RemoveAll(g => g.From == "10001" && g.State == 10);
                if (rel != null) { rel.Opt = "1"; rel.Val = 0; }
                alice.Rmb = rmb;
                alice.BindRmb = bind;
            }
            me.rmbMoney = bones;
            me.level = level;
            GiftUI.Unact();
            NewsUI.Unact();
            GoHome();
        }
    }

    /// <summary>Issue 7: the relation's level (Constants.INTERACTIVE_VAL_ARR) and the player's level decide which of
    /// xml/inter's interactions the menu on another's dog offers, and which courtship step the relation stands at.</summary>
    [Fact]
    public void RelationAndPlayerLevelsDecideTheInteractionsAndTheCourtshipStep()
    {
        Assert.Equal(new[] { 0, 2, 3, 5, 6 }, new[] { -60, 99, 100, 999, 5000 }.Select(InterMng.GetInterLvl));
        UserData me = DataFactory.MyUserData;
        int level = me.level;
        Assert.True(ParkMgr.i.VisitUser(Bob));
        GameFixture.Until(() => DataFactory.VisitUserId == Bob && Global.i.loc == Locale.Room, "bob's house");
        GameData lucky = DataFactory.GetData<GameData>(DogMgr.mySltName), coco = DataFactory.OUserData.mainDogData;
        InterData inter = InterMng.Instance.GetInterData("10001", lucky.dogId, Bob, coco.dogId);
        GameFixture.Until(() => inter.dbData, "inter/9 answered");
        try
        {
            string Menu(int val, int lvl)
            {
                inter.Val = val;
                me.level = lvl;
                InterUI.OpenUI(InterUI.TYPE_2_MENU, new Vector2(400, 300), DogMgr.mySltName, coco.key);
                GameFixture.Frames(2);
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
            GoHome();
        }
    }

    [Fact]
    public void MailLeftInBobsBoxAndBobsAnswerInAlicesBox()
    {
        GameFixture.ClearScreen();
        try
        {
            // In bob's house: his mailbox, the news screen's "write" button, the text, send and the question's ok (em/2).
            Assert.True(ParkMgr.i.VisitUser(Bob));
            GameFixture.Until(() => DataFactory.VisitUserId == Bob && Global.i.loc == Locale.Room, "bob's house");
            House.i.MouseUp(House.i.msgBox, Vector3.zero);
            GameFixture.Until(() => NewsUI.IsOpenType(NewsUI.SHOW_TYPE_EMAIL), "bob's mailbox");
            NewsUI.i.MouseUp(Field<GUITexture>(NewsUI.i, "guiBtnEmail"), Vector3.zero);
            GameFixture.Until(() => GiftUI.IsOpen && GiftUI.i.type == GiftUI.TYPE_SHOW_EMAIL, "the letter page");
            GiftUI.i.giftData.msg = "Lucky says woof";
            GiftUI.i.MouseUp(Field<GUITexture>(GiftUI.i, "guiBtnThksSend"), Vector3.zero);
            GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the send question");
            Player.Program.Run("tap okTt");
            GameFixture.Until(() => game.User(Bob).Mails.Any(n => n.From == "10001" && n.Text == "Lucky says woof"), "em/2 on the server");
            Assert.False(GiftUI.IsOpen);
            NewsUI.Unact();

            // Bob answers; back home, the house asks her box (em/1 gt 1): his letter lights the news button, and her
            // mailbox shows it.
            Assert.Equal("0", game.As(Bob, "em", "2", "tu", "10001", "em", CommonUtils.Base64Encode("Come by tomorrow"), "st", "")["rm"]);
            GoHome();
            GameFixture.Until(() => UserUi.i.HasNewFeeds, "em/1 answered");
            UserUi.i.MouseUp(Field<GUITexture>(UserUi.i, "guiMsgs"), Vector3.zero);
            Assert.False(UserUi.i.HasNewFeeds);
            House.i.MouseUp(House.i.msgBox, Vector3.zero);
            GameFixture.Until(() => NewsUI.IsOpenType(NewsUI.SHOW_TYPE_EMAIL) && NewsUI.i.itemList.Count > 0, "her mailbox");
            Assert.EndsWith("Come by tomorrow", NewsUI.i.itemList[0].msgText.text.Replace("\n", ""));
            // Its delete button and the question's ok (em/3).
            NewsUI.i.MouseUp(NewsUI.i.itemList[0].guiBtnDel, Vector3.zero);
            Player.Program.Run("tap okTt");
            GameFixture.Until(() => { lock (game.Server.World) return !game.Alice.Mails.Any(n => n.From == Bob); }, "em/3 on the server");
            // Read now: the house's next look at the box (on coming in) finds nothing unread, so the light stays off.
            NewsUI.Unact();
            GoHome();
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
            if (!Global.i.IsMyRoom)
                GoHome();
        }
    }

    [Fact]
    public void PuppyOfLuckyAndCocoIsFoundByItsCodeAndAdopted()
    {
        GameFixture.ClearScreen();
        GameData lucky = DataFactory.MyGameData;
        GameServer.World w = game.Server.World;
        GameServer.Relation rel;
        int dogs = game.Alice.Dogs.Count;
        lock (w)
        {
            // Lucky and Coco are a couple; bob asks for a puppy (inter/103) and Coco has one.
            rel = w.Rel("10001", lucky.dogId, Bob, game.User(Bob).MainDog);
            rel.Opt = "7";
            rel.Rate = 100;
        }
        try
        {
            Assert.Equal("0", game.As(Bob, "inter", "103", "tu", "10001", "di", rel.Tdi.ToString(), "tdi", rel.Di.ToString())["rm"]);
            // InfoUi's "send a dog" page asks the puppy's code (d/17).
            BabyUI.OpenUI(BabyUI.TYPE_9_SEND, lucky);
            GameFixture.Until(() => !string.IsNullOrEmpty(lucky.sendCode), "d/17 answered");
            string code;
            lock (w) code = w.Babies.Single(b => b.Tdi == lucky.dogId).Code;
            Assert.Equal(code, lucky.sendCode);
            Assert.EndsWith(code, Field<GUIText>(BabyUI.i, "txtDes").text);

            // UserUi's "get a dog" page: the code typed, ok (baby/3) finds the puppy, ok again adopts it (baby/4).
            BabyUI.OpenUI(BabyUI.TYPE_12_GIVE);
            GameFixture.Frames(2);
            typeof(BabyUI).GetField("code", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(BabyUI.i, code);
            BabyUI.i.MouseUp(Field<GUITexture>(BabyUI.i, "guiOk"), Vector3.zero);
            GameFixture.Until(() => BabyUI.IsOpen && Field<int>(BabyUI.i, "type") == BabyUI.TYPE_7_FOUND, "baby/3 answered");
            Assert.EndsWith("Coco", Field<GUIText>(BabyUI.i, "txtDes").text);
            BabyUI.i.MouseUp(Field<GUITexture>(BabyUI.i, "guiOk"), Vector3.zero);
            GameFixture.Until(() => MsgConfirmUI.i.IsAct, "baby/4 answered");
            Assert.False(BabyUI.IsOpen);
            lock (w)
                Assert.Equal(dogs + 1, game.Alice.Dogs.Count);
            Player.Program.Run("tap btnTopClose");
        }
        finally
        {
            lock (w)
            {
                game.Alice.Dogs.RemoveRange(dogs, game.Alice.Dogs.Count - dogs);
                w.Babies.RemoveAll(b => b.Tdi == lucky.dogId);
                rel.Opt = "1";
                rel.Rate = 30;
                rel.Baby = rel.Xc = 0;
            }
            BabyUI.Unact();
        }
    }
}
