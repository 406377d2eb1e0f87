using UnityEngine;
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests;

/// <summary>The sport outing and the balloon; nothing in the game starts the mini-games or the swing.</summary>
[Collection("game")]
public class OutingTests
{
    readonly GameFixture game;

    public OutingTests(GameFixture game)
    {
        this.game = game;
    }

    static UserData Me => DataFactory.MyUserData;

    /// <summary>The park menu's sport button: the sport scene opens on its menu.</summary>
    static void OpenSportMenu()
    {
        SocialTests.ParkMenu("picSport");
        Until(() => Sport.i != null && Global.i.loc == Locale.Sport && SportOutUi.i.isExt, "the sport menu");
    }

    [Fact]
    public void SportMatchRunsAndItsRewardReachesTheServer()
    {
        SocialTests.OpenPark(Locale.Park);
        int power = Me.power, exp = Me.allExp;
        try
        {
            OpenSportMenu();

            // A match: the free cards take park neighbours and the park's NPCs (xml/sport: 3 power, 100 coins, 50 exp).
            Tap("matchTt");
            Assert.Equal(SportMode.Match, Sport.i.mode);
            Assert.All(SportOutUi.i.currUs, u => Assert.NotNull(u));
            Tap("okOffTt");
            Until(() => MsgConfirmUI.i.IsAct, "the start question");
            Tap("okTt");
            // The other racers' data (u/1) comes in, the count-down runs, the dogs run the track.
            Until(() => Sport.iIsRun, "the race");
            Until(() => Sport.i.isOver && SportOutUi.i.isExt, "the result", 60);
            Assert.Contains(Sport.i.iDog, Sport.i.dRanks);

            int coins = Me.gameMoney;
            Tap("okOffTt");
            Assert.Equal(coins + SportMgr.i.mGainCoin, Me.gameMoney);
            Assert.Equal(exp + SportMgr.i.mGainExp, Me.allExp);
            Assert.Equal(power - SportMgr.i.mPower, Me.power);
            Assert.False(Sport.i.isOver);

            // The coins and exp won go to the server with those collected in the house.
            MoneyManager.Instance.SendMoneyToServer();
            MoneyManager.Instance.SendExpToServer();
            Until(() => { lock (game.Server.World) return game.Alice.Gm == Me.gameMoney && game.Alice.Exp == Me.allExp; }, "the reward reported");
        }
        finally
        {
            // The sport's park button goes back to the park, and home.
            SocialTests.GoHome();
            // No request carries the race's power (as the worship's): the server is told here.
            lock (game.Server.World) game.Alice.Power = Me.power;
        }
    }

    [Fact]
    public void BoneWagerAboveTheBonesIsRefused()
    {
        SocialTests.OpenPark(Locale.Park);
        int coins = Me.gameMoney, bones = Me.rmbMoney;
        try
        {
            OpenSportMenu();

            // A bet in bones: the hundreds' spinner raises the wager above her bones (though not her coins), a card is picked.
            Tap("betTt");
            Assert.Equal(SportMode.Bet, Sport.i.mode);
            Tap("betBoneOnTt");
            Assert.False(SportOutUi.i.isBetCoin);
            Tap(SportOutUi.i.betUps[2]);
            Assert.InRange(SportOutUi.i.cost, bones + 1, coins);
            Tap(SportOutUi.i.cards[0]);
            Assert.NotEqual(string.Empty, SportOutUi.i.slct.name);

            // Go: the money alert instead of the start question, and no race.
            Tap("goOffTt");
            Until(() => MsgConfirmUI.i.IsAct, "an alert");
            Assert.True(Alerting("10011"), "the money alert");
            Assert.False(Sport.iIsRun);
            Tap("btnTopClose");
        }
        finally
        {
            SocialTests.GoHome();
        }
        Assert.Equal((coins, bones), (Me.gameMoney, Me.rmbMoney));
    }

    [Fact]
    public void BalloonPlacedRisesAndIsPackedAgain()
    {
        ClearScreen();
        // A balloon in her bag (the seed gives her none).
        GameServer.BagItem onServer;
        lock (game.Server.World) onServer = game.Alice.AddItem(game.Server.World.Tables, "20410001");
        BagItem item = BagMgr.i.AddItem(onServer.I, onServer.Idx);
        // The menu's box, the toy bag and the balloon: b/3 places it, it is let go and rises.
        Tap("boxC");
        Tap("RMenuUi/" + BagItemTypeIdx.TOY);
        Tap(item.key);
        Until(() => { lock (game.Server.World) return onServer.P != ""; }, "b/3 placing it");
        Balloon balloon = Global.i.itemTier.Find(item.key).GetComponent<Balloon>();
        Assert.False(balloon.rigidbody.isKinematic);
        float y = balloon.transform.position.y;
        Frames(60);
        Assert.True(balloon.transform.position.y > y, "risen");
        // Packed in the player's own room: a touch where it shows, dragged onto the folded menu's pack clip, it leaves the
        // house and b/3 takes its place back.
        Menu(false);
        StandIn.Drag(Player.Program.ScreenPoint(balloon.gameObject), Player.Program.ScreenPoint(Field<GUITexture>(RMenuUi.i, "boxCCC").gameObject));
        Frames(8);
        Until(() => { lock (game.Server.World) return onServer.P == ""; }, "b/3 packing it");
        Assert.False(item.isInScene);
        lock (game.Server.World) game.Alice.Bag.Remove(onServer);
        BagMgr.i.DelItem(item);
        ClearScreen();
    }
}
