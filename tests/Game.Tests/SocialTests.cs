using System.Linq;
using UnityEngine;
using Xunit;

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

    GameServer.Player Server(string id) => game.Server.World.User(id);

    /// <summary>What FixUi's park and beauty-contest buttons call.</summary>
    static void OpenPark(Locale at)
    {
        House.optType = at == Locale.Buty ? 5 : 4;
        Park.Act(at);
        GameFixture.Until(() => Park.i != null && Park.i.isEnter && Global.i.loc == at && (at != Locale.Park || Friend.i != null), "the " + at);
    }

    /// <summary>What FixUi's home button calls in the park (and BackCancel in a visited house).</summary>
    static void GoHome()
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
            GameFixture.Until(() => !Server("10001").Friends.Contains(Bob), "u/8 on the server");
            Assert.Null(Cell(Bob));
            Assert.DoesNotContain("10001", Server(Bob).Friends);

            ParkMgr.i.BeFrd(Bob);
            GameFixture.Until(() => ParkMgr.i.GetFrdByYxId(Bob) != null, "u/5 answered");
            Assert.Contains(Bob, Server("10001").Friends);
            Assert.NotNull(Cell(Bob));

            // u/16: the poller's online check marks a friend seen in the last minutes.
            Server(Bob).LastLogin = System.DateTime.Now;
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
            Assert.Contains(Bob, Server("10001").Black);
            Assert.DoesNotContain(Bob, Server("10001").Friends);
            Friend.i.SetShowType(Friend.BLACK_LIST);
            Assert.NotNull(Cell(Bob));

            Assert.False(ParkMgr.i.VisitUser(Bob));
            Assert.True(Global.i.IsMyRoom);

            // The blacklist's delete confirm (u/25), then befriending again (u/5).
            ParkMgr.i.DelFromBlackListt(ParkMgr.i.GetUserFromBlacklistByID(Bob));
            GameFixture.Until(() => !Server("10001").Black.Contains(Bob), "u/25 on the server");
            Assert.False(ParkMgr.i.IsInBlackList(Bob));
            Friend.i.SetShowType(Friend.FRIEND_LIST);
            ParkMgr.i.BeFrd(Bob);
            GameFixture.Until(() => ParkMgr.i.GetFrdByYxId(Bob) != null && Server(Bob).Friends.Contains("10001"), "u/5 answered");
        }
        finally
        {
            GoHome();
        }
    }

    [Fact]
    public void VisitBobsHouseAndComeBack()
    {
        try
        {
            Assert.True(ParkMgr.i.VisitUser(Bob));
            GameFixture.Until(() => DataFactory.VisitUserId == Bob && Global.i.loc == Locale.Room, "bob's house");
            Assert.False(Global.i.IsMyRoom);
            Assert.Equal("Bob", DataFactory.OUserData.NickName);
            Assert.Equal("Coco", DataFactory.OUserData.mainDogData.Name);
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
            Assert.Equal(System.DateTime.Now.ToString("yyyy-MM-dd"), Server("10001").Taken["chest_" + Bob]);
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
        GameServer.Player bob = Server(Bob);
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
            Server("10001").BeautyCnt = free;
            bob.BtyNum = 0;
            bob.BtyTkt = 0;
            GoHome();
        }
    }
}
