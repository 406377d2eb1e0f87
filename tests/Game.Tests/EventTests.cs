using UnityEngine;
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests;

/// <summary>Progress and event features: tasks, daily reward, rankings, lottery, garden, tree.</summary>
[Collection("game")]
public class EventTests
{
    readonly GameFixture game;

    public EventTests(GameFixture game)
    {
        this.game = game;
    }


    [Fact]
    public void BuyingCompletesTheDailyBuyTaskAndPaysItsReward()
    {
        GameFixture.AtHome();
        lock (game.Server.World) game.Alice.DailyDone.Remove("90003");
        // A new day's tasks, as the game asks for them when it starts.
        TaskManager.SendTaskGetMsg();
        GameFixture.Until(() => TaskManager.IsCurrentTask("90003"), "the daily buy task");
        int coins = DataFactory.MyUserData.gameMoney;
        int price = ShopMgr.i["30110001"].money;

        ShopTests.ShopItem(0, 2, "30110001");
        Tap("buy");
        GameFixture.Until(() => TaskComUI.i != null && Field<GUITexture>(TaskComUI.i, "btnClose").CompAct() && !TaskManager.IsCurrentTask("90003")
            && DataFactory.MyUserData.gameMoney == coins - price + 50, "the task done and its reward");

        lock (game.Server.World) Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), game.Alice.DailyDone["90003"]);
        Tap("TaskComUI/btnClose");
        GameFixture.Frames(5);
        Assert.False(Field<GUITexture>(TaskComUI.i, "btnClose").CompAct());
        Tap("ShopUi/close");
    }

    [Fact]
    public void DailyRewardBoxGivesTheDrawnReward()
    {
        GameFixture.AtHome();
        // Boxes are opened, last first (an opened box's number lies over the next one's centre), until one draws coins
        // (six draws in ten do); the HUD shows the coins the reply brings.
        // The screen opens as she enters the game with draws left: she logs out and in again (the ad over it closed).
        lock (game.Server.World) game.Alice.RwdTimes = 9;
        AccountTests.LogOut();
        AccountTests.BackAtTheLoginScreen();
        AccountTests.LogInAs(AccountTests.AliceMail, AccountTests.AlicePw);
        GameFixture.Until(() => House.i != null && Global.i.isEnterGame && RwdUI.IsOpen, "the daily reward screen", 60);
        GameFixture.Frames(30);
        if (AdUi.IsOpen)
            Tap("m_btnCloseText");
        int coins = DataFactory.MyUserData.gameMoney, opened = 0;
        GUITexture[] boxes = Field<GUITexture[]>(RwdUI.i, "guiItemBoxArr");
        while (DataFactory.MyUserData.gameMoney == coins && opened < boxes.Length)
        {
            GUITexture box = boxes[boxes.Length - ++opened];
            Tap(box);
            GameFixture.Until(() => !box.enabled || !box.gameObject.activeSelf, "the reward");
        }

        Assert.Equal(9 - opened, DataFactory.MyUserData.rwdTimes);
        lock (game.Server.World)
        {
            Assert.Equal(9 - opened, game.Alice.RwdTimes);
            Assert.Equal(game.Alice.Gm, DataFactory.MyUserData.gameMoney);
        }
        Assert.Contains("txtMoney: " + DataFactory.MyUserData.gameMoney + Environment.NewLine, Player.Program.Show());
        Tap("RwdUI/picClose");
        GameFixture.Frames(5);
        Assert.False(RwdUI.IsOpen);
        lock (game.Server.World) game.Alice.RwdTimes = DataFactory.MyUserData.rwdTimes = 0;
    }

    /// <summary>Goes to the park and opens its menu on the right (rankings, lottery).</summary>
    static void ParkMenu()
    {
        GameFixture.AtHome();
        Tap("parkTt");
        GameFixture.Until(() => Global.i.loc == Locale.Park && !DarkUi.i.isAct, "the park");
        if (!Showing("picCharts"))
            TapShown("picMenuParkOpen");
    }

    /// <summary>Home from the park.</summary>
    static void Home()
    {
        TapShown("yardTt");
        GameFixture.Until(() => Global.i.IsMyRoom && Global.i.loc == Locale.Room && !DarkUi.i.isAct, "the house");
        GameFixture.Frames(30);
    }

    [Fact]
    public void EachChartTabRanksWhatItNames()
    {
        // A different player tops each tab: dana the levels (35), huahua the coins, doudou the popularity, bob the love.
        lock (game.Server.World) { game.User("10006").Gm = 99999; game.User("10000").Popularity = 999; game.User("10002").Love = 9999; }
        ParkMenu();
        TapShown("picCharts");
        GameFixture.Until(() => CPhbUI.IsOpen && CPhbDataMgr.i[0].Count > 0, "the level ranking");
        Assert.Equal(("10003", 35), (CPhbDataMgr.i[0][0].userId, CPhbDataMgr.i[0][0].nUserCurValue));
        foreach (var (tab, n, top, v) in new[] { ("ImgtbCoins", 1, "10006", 99999), ("ImgtbRenqi", 2, "10000", 999), ("ImgtbLove", 3, "10002", 9999), ("imgtbFamily", 4, "10002", 1200) })
        {
            Tap(tab);
            GameFixture.Until(() => CPhbDataMgr.i[n].Count > 0 && CPhbUI.nCurDataType == n, "the ranking of tab " + n);
            Assert.Equal((top, v), (CPhbDataMgr.i[n][0].userId, CPhbDataMgr.i[n][0].nUserCurValue));
        }
        // The family tab lists the families: the seeded one, with its head.
        Assert.Equal(("Pawprints", "Bob"), (CPhbDataMgr.i[4][0].fname, CPhbDataMgr.i[4][0].userNickname));
        // Bob's row on the popularity tab (the top row lies under the list's head), its visit: his house (the charts
        // hidden, not closed).
        Tap("ImgtbRenqi");
        GameFixture.Until(() => CPhbUI.nCurDataType == 2, "the popularity ranking");
        Tap(CPhbUI.i.itemList.First(r => r.fromUserId == "10002").bgTexture);
        TapShown("dragParent/m_btnVisitText");
        GameFixture.Until(() => !Global.i.IsMyRoom && DataFactory.VisitUserId == "10002" && Global.i.loc == Locale.Room && !DarkUi.i.isAct, "bob's house");
        // From there the park's beauty contest and its board: its title and its rows, bob's Coco the seeded contestant.
        TapShown("parkTt");
        GameFixture.Until(() => Global.i.loc == Locale.Park && !DarkUi.i.isAct, "the park");
        if (!Showing("butyTt"))
            TapShown("picMenuParkOpen");
        TapShown("butyTt");
        GameFixture.Until(() => Global.i.loc == Locale.Buty && !DarkUi.i.isAct, "the beauty contest");
        TapShown("picCharts");
        GameFixture.Until(() => CPhbUI.IsOpen && Player.Program.Show().Contains(LocalLang.BeautyPHBConst.TITLE)
            && CPhbUI.i.m_pitemList.Any(r => r.fromUserId == "10002" && r.msgNameText.text == "Bob"), "the contest's board");
        Tap("ImgbtnCloseNormal");
        GameFixture.Until(() => !CPhbUI.IsOpen, "the ranking closed");
        TapShown("parkTt");
        GameFixture.Until(() => Global.i.loc == Locale.Park && !DarkUi.i.isAct, "the park");
        Home();
    }

    [Fact]
    public void LotteryDrawCostsSixtyBonesAndGivesTheItem()
    {
        lock (game.Server.World) game.Alice.Rmb += 60;
        DataFactory.MyUserData.rmbMoney += 60;
        ParkMenu();
        TapShown("picLottery");
        GameFixture.Until(() => NActivity.i != null && NActivity.i.itemArray.Any(a => !string.IsNullOrEmpty(a.GetItemId())), "the lottery");
        int bones = DataFactory.MyUserData.allRMB;

        TapShown("m_btn_start");
        TapShown("TipDlg/m_btn");
        GameFixture.Until(() => NActivityMgr.i.awardItem != "", "the draw");

        Assert.Equal(bones - 60, DataFactory.MyUserData.allRMB);
        Assert.True(BagMgr.i.HasDataById(NActivityMgr.i.awardItem) || ShopMgr.i[NActivityMgr.i.awardItem]?.sub == 0x60300000);
        lock (game.Server.World) Assert.Equal(bones - 60, game.Alice.AllRmb);
        Tap("m_btn_close");
        GameFixture.Until(() => NActivity.i == null, "the lottery closed");
        Home();
    }

    [Fact]
    public void GardenLoadsItsCellsAndACellIsBoughtWithCoins()
    {
        GameFixture.ClearScreen();
        // In the yard the garden shows its cells as the server has them; a tap on a cell shows the way into plant mode.
        GoTo(Locale.Yard);
        GameFixture.Until(() => FarmManager.isGetData, "the yard's garden");
        Assert.True(FarmManager.userGurdenData[0].isUnLocked);
        Assert.False(FarmManager.userGurdenData[2].isUnLocked);
        int coins = DataFactory.MyUserData.gameMoney;
        lock (game.Server.World) game.Alice.Gm = coins;
        Tap("landCells4/flower");
        Tap("enterFarm");
        GameFixture.Until(() => FarmManager.i.PlantMode, "plant mode");
        // In plant mode a tap on a locked cell offers it for its price.
        Tap("landCells2/flower");
        string price = string.Format(MsgManager.GetMsgContent("10285"), 500, LocalLang.CommConst.STR_MONEY);
        GameFixture.Until(() => MsgConfirmUI.i.IsAct && Player.Program.Show().Contains(price), "the cell's price");
        // A cell takes a purchase only four seconds (real time) after it was made: a user's pace, the player's.
        Player.Program.Frames(120);
        Tap("okTt");
        GameFixture.Until(() => FarmManager.userGurdenData[2].isUnLocked, "the cell");
        Assert.Equal(coins - 500, DataFactory.MyUserData.gameMoney);
        lock (game.Server.World) Assert.True(game.Alice.Farm.First(c => c.Id == 2).Open);
        Tap("FixUi/yardTt");
        GoTo(Locale.Room);
    }

    [Fact]
    public void ShakingTheBeautyTreeGivesAVoteForABone()
    {
        GameFixture.ClearScreen();
        int votes = DataFactory.MyUserData.beautyCnt, bones = DataFactory.MyUserData.rmbMoney;
        GoTo(Locale.Yard);
        Tap("tree");
        Tap("treeShake");
        GameFixture.Until(() => DataFactory.MyUserData.beautyCnt == votes + 1, "the vote");
        Assert.Equal(bones - 1, DataFactory.MyUserData.rmbMoney);
        GoTo(Locale.Room);
    }

    [Fact]
    public void SigningInCountsADayAndItsTierRewardGoesToTheBag()
    {
        lock (game.Server.World) { game.Alice.RegDays = 0; game.Alice.RegAt = null; game.Alice.Taken.Remove("register"); }
        // The activity button shows while the spring event's window of the handshake lasts: once it has passed (the
        // activities' own window still open), the next login hides the button.
        GameServer.Rules rules = game.Server.World.Rules;
        (DateTime start, DateTime end) = (rules.SpringStart, rules.SpringEnd);
        lock (game.Server.World) (rules.SpringStart, rules.SpringEnd) = (start.AddDays(-60), start.AddDays(-30));
        try
        {
            AccountTests.SwitchTo(AccountTests.AliceMail, AccountTests.AlicePw, "10001");
            Assert.False(Showing("picActivity"));
        }
        finally
        {
            lock (game.Server.World) (rules.SpringStart, rules.SpringEnd) = (start, end);
        }
        AccountTests.SwitchTo(AccountTests.AliceMail, AccountTests.AlicePw, "10001");
        GameFixture.AtHome();
        TapShown("picActivity");
        GameFixture.Until(() => ActivityUI.i != null && ActivityUI.i.lbl_btn_register.text == LocalLang.ACTIVITY.BTN_REGISTER, "the sign-in tab");
        int had = Bag("30110001").Count;

        Tap("m_btn_register");
        GameFixture.Until(() => ActivityUI.i.lbl_btn_register.text == LocalLang.ACTIVITY.BTN_HAVE_REGISTER, "the sign-in");
        Assert.Equal(LocalLang.ACTIVITY.REGISTER_DIRECTION_1 + 1, ActivityUI.i.lbl_register_num.text);
        Assert.Equal(1, ActivityUI.i.GetComponentsInChildren<ActivityItemUI>().First(r => r.name == "item_0").AwardID);
        TapShown("item_0/m_btn_receive");
        GameFixture.Until(() => Bag("30110001").Count == had + 2, "the day-1 reward");

        lock (game.Server.World) Assert.Equal("_1", game.Alice.Taken["register"]);
        Tap("btn_close");
        Assert.False(ActivityUI.i.isAct);
    }

    [Fact]
    public void NewsFirstPageLoadsMyAchievementCounters()
    {
        GameFixture.AtHome();
        // The news screen's visit page asks for its first page (msg/1 gt 1) once a run, which asks ach/1 for the
        // same user: the counters are the server's.
        Tap("picMsgs");
        TapShown("picMenuVisit");
        AchieveData mine = DataFactory.GetData<AchieveData>(DataFactory.MyUserId);
        GameFixture.Until(() => mine.Inited, "my achievements");
        Assert.Equal(AchieveManager.GetAchieveLvl("1", mine.Visit), mine.VisitLvl);
        Tap("picBtnClose");
    }

    [Fact]
    public void CareRobotTakesTenBonesForEnergyAndSwitchesAutoCare()
    {
        lock (game.Server.World) { game.Alice.Rmb += CareRobotMgr.SUPPLY_BONE; game.Alice.CareEnergy = 0; }
        DataFactory.MyUserData.rmbMoney += CareRobotMgr.SUPPLY_BONE;
        int bones = DataFactory.MyUserData.allRMB;
        bool auto = DataFactory.MyUserData.prop.m_bAutoCare;
        // Alice's robot has time left (upda hcm): its button is in her house.
        GameFixture.AtHome();
        TapShown("picCareMach");
        GameFixture.Until(() => CareRobotMgr.i != null && Showing("robotSupply"), "the robot screen");
        Assert.Contains("0/1000", Player.Program.Show());

        Tap("robotSupply");
        GameFixture.Until(() => DataFactory.MyUserData.CareMachineEnergy == 10 * CareRobotMgr.SUPPLY_BONE, "the energy");
        Assert.Equal(bones - CareRobotMgr.SUPPLY_BONE, DataFactory.MyUserData.allRMB);
        Tap("robotSwitch");
        GameFixture.Until(() => DataFactory.MyUserData.prop.m_bAutoCare != auto, "the switch");
        lock (game.Server.World) Assert.Equal(!auto, game.Alice.AutoCare);

        Tap("robotSwitch");
        GameFixture.Until(() => DataFactory.MyUserData.prop.m_bAutoCare == auto, "the switch back");
        Tap("robotClose");
        Assert.DoesNotContain("robotSupply", Player.Program.Show());
    }

    [Fact]
    public void WorshipOffersCoinsAndEightPowerForAnItem()
    {
        GameFixture.AtHome();
        lock (game.Server.World) { game.Alice.Gm += 500; game.Alice.Power += 8; }
        DataFactory.MyUserData.gameMoney += 500;
        DataFactory.MyUserData.power += 8;
        int coins = DataFactory.MyUserData.gameMoney, power = DataFactory.MyUserData.power, gm, items;
        lock (game.Server.World) (gm, items) = (game.Alice.Gm, game.Alice.Bag.Count);
        // A placed god's worship button opens it (Worship.OnBtnClick); nothing places one with it yet.
        WorshipUI.OpenUI(BagMgr.i["40800001_1"]);
        GameFixture.Until(() => WorshipUI.i != null && WorshipUI.i.txtBtnWorship.text == LocalLang.WORSHIP_GOD, "the worship screen");

        Player.Program.Run("type WorshipUI/input 500");
        Tap("tfMain/tabCoin");
        Tap("tfMain/btnWorship");
        Assert.Equal(power - 8, DataFactory.MyUserData.power);
        Assert.Equal(coins - 500, DataFactory.MyUserData.gameMoney);
        GameFixture.Until(() => WorshipUI.i.tf1.activeSelf, "the award");

        lock (game.Server.World)
        {
            Assert.Equal((gm - 500, items + 1), (game.Alice.Gm, game.Alice.Bag.Count));
            Assert.NotNull(BagMgr.i[game.Alice.Bag.Last().Key]);
        }
        Tap("tf1/btnOK");
        GameFixture.Frames(2);
        Assert.Null(WorshipUI.i);
    }
}
