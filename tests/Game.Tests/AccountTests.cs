using UnityEngine;
using Xunit;

namespace Game.Tests;

/// <summary>
/// The account actions as a user does them in the player: log out from the options, the login screen (its refusals and
/// a wrong password) and registering an account. Each test ends with alice back in her house, logged in through the
/// login screen.
/// </summary>
[Collection("game")]
public class AccountTests
{
    internal const string AliceMail = "alice@example.com", AlicePw = "alice123";
    readonly GameFixture game;

    public AccountTests(GameFixture game)
    {
        this.game = game;
    }

    static void Run(string cmd) => Player.Program.Run(cmd);

    static bool Shows(string text) => Player.Program.Show().Contains(text);

    static void Field(int n, string text)
    {
        Run("tap #" + n);
        Run("type keyboard " + text);
    }

    /// <summary>The options' logout, confirmed (once the windows over the house are closed).</summary>
    internal static void LogOut()
    {
        GameFixture.ClearScreen();
        if (BagUi.i.isAct)
            Run("tap BagUi/picClose");
        Run("tap optTt");
        GameFixture.Until(() => Shows("m_btnLogoutText"), "the options");
        Run("tap m_btnLogoutText");
        GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the logout question");
        Run("tap okTt");
    }

    /// <summary>After a logout the game starts again at level 0: the licence alert, the answer behind it, the login screen.</summary>
    internal static void BackAtTheLoginScreen()
    {
        GameFixture.Until(() => Global.i != null && !Global.i.isEnterGame && Shows(LocalLang.NetConst.JUZI_TY), "the licence alert again");
        Run("message Global DoChkBusi 1");
        GameFixture.Until(() => LoginUi.i != null && LoginUi.i.step == LoginStep.Entry, "the login screen");
        Run("tap btnTopClose");
        Assert.False(Shows(LocalLang.NetConst.JUZI_TY));
    }

    internal static void LogInAs(string mail, string pw)
    {
        Run("tap m_btnChooseText");
        Field(1, mail);
        Field(2, pw);
        Run("tap okTt");
    }

    static void LogInAsAlice() => LogInTo(AliceMail, AlicePw, "10001");

    static void LogInTo(string mail, string pw, string id)
    {
        LogInAs(mail, pw);
        GameFixture.Until(() => House.i != null && Global.i.isEnterGame && LoginUi.i == null, "the house of " + mail);
        // The daily reward screen opens on a login while the day's reward is not taken; the user closes it.
        GameFixture.Frames(60);
        if (Shows("picDayLine"))
            Run("tap picClose");
        Assert.Equal(id, DataFactory.MyUserId);
    }

    /// <summary>Logs out and, on the login screen, in as another seeded player, to his house.</summary>
    internal static void SwitchTo(string mail, string pw, string id)
    {
        LogOut();
        BackAtTheLoginScreen();
        LogInTo(mail, pw, id);
    }

    [Fact]
    public void LogOutFromTheOptionsAndBackIn()
    {
        Global before = Global.i;
        LogOut();
        BackAtTheLoginScreen();
        Assert.True(before == null && Global.i != null);
        Assert.Equal(string.Empty, LoadMgr.i.uId);
        // Back an hour after her power was 70: it grew a point each add_power_time minutes.
        GameServer.Player alice = game.Server.World.User("10001");
        int power = alice.Power;
        lock (game.Server.World) (alice.Power, alice.PowerAt) = (70, System.DateTime.Now.AddHours(-1));
        LogInAsAlice();
        Assert.Equal(70 + 60 / Constants.ADD_POWER_TIME, DataFactory.MyUserData.power);
        lock (game.Server.World) alice.Power = DataFactory.MyUserData.power = power;
        // The user data the login fetched (ud, read by UserDataAction) is the server's.
        Assert.Equal(alice.Gm, DataFactory.MyUserData.gameMoney);
        Assert.True(alice.Bag.TrueForAll(b => BagMgr.i[b.Key] != null));
    }

    [Fact]
    public void TheLoginScreenRefusesBadInputAndAWrongPassword()
    {
        LogOut();
        BackAtTheLoginScreen();
        Run("tap m_btnChooseText");
        Run("tap okTt");
        Assert.Contains(LocalLang.LoginUi.noId, Player.Program.Show());
        Field(1, "alice");
        Field(2, AlicePw);
        Run("tap okTt");
        Assert.Contains(LocalLang.LoginUi.errId, Player.Program.Show());
        Field(1, AliceMail);
        Field(2, "wrong1");
        Run("tap okTt");
        GameFixture.Until(() => !LoginUi.i.isLogin, "the server's answer");
        Assert.Contains(LocalLang.LoginAct.loginFalse, Player.Program.Show());
        Assert.Equal(LoginStep.Login, LoginUi.i.step);
        Assert.False(PlayerPrefs.HasKey("id"));
        Run("tap xRtnTt");
        LogInAsAlice();
    }

    [Fact]
    public void RegisterAnAccountAdoptADogThenLogBackInAsAlice()
    {
        LogOut();
        BackAtTheLoginScreen();
        Run("tap m_btnChooseText");
        Run("tap m_btnRegistText");
        Field(1, "bob@example.com");
        Field(2, "carol1");
        Field(3, "carol1");
        Run("tap m_btnGoonText");
        Field(1, "Carol");
        Run("tap girlTt");
        Run("tap m_btnEndText");
        GameFixture.Until(() => !LoginUi.i.isReg, "the server's answer");
        Assert.Contains(LocalLang.LoginAct.regFalse, Player.Program.Show());
        Field(1, "carol@example.com");
        Field(2, "carol1");
        Field(3, "carol1");
        Run("tap m_btnGoonText");
        Run("tap m_btnEndText");
        GameFixture.Until(() => LoginUi.i.step == LoginStep.Gain, "the registration's reward");
        GameServer.Player carol = game.Server.World.ByAccount("carol@example.com");
        Assert.True(carol != null && carol.Nick == "Carol" && carol.Sex == "2" && carol.Dogs.Count == 0);
        Assert.Contains(carol.Id, Player.Program.Show());
        // The reward's button logs the new account in; without a dog it is sent to adopt one.
        Run("tap gainTt");
        GameFixture.Until(() => Adopt.i != null, "the adopt screen");
        Assert.Equal(carol.Id, DataFactory.MyUserId);
        // She turns to the next breed, adopts it, a girl, and names it (d/1); its price is taken from her coins.
        int coins = DataFactory.MyUserData.gameMoney, price = Constants.DOG_PRICES[1];
        GameFixture.Frames(200);
        Run("tap next");
        GameFixture.Frames(30);
        Run("tap ok");
        GameFixture.Frames(30);
        Run("tap girl");
        Run("tap #1");
        Run("type keyboard Rex");
        Run("tap buy");
        GameFixture.Until(() => carol.Dogs.Count == 1 && Global.i.isEnterGame, "her house", 60);
        Assert.True(carol.Dogs.Single() is { Name: "Rex", Sex: "2", Type: 2 });
        Assert.Equal(carol.Gm, DataFactory.MyUserData.gameMoney);
        Assert.Equal(coins - price, DataFactory.MyUserData.gameMoney);
        LogOut();
        BackAtTheLoginScreen();
        LogInAsAlice();
    }
}
