using UnityEngine;
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests;

/// <summary>Progress and event jobs: tasks, daily reward, rankings, lottery, garden, tree.</summary>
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
        lock (game.Server.World) game.Alice.DailyDone.Remove("90003");
        TaskManager.SendTaskGetMsg();
        GameFixture.Until(() => TaskManager.IsCurrentTask("90003"), "the daily buy task");
        int coins = DataFactory.MyUserData.gameMoney;
        int price = ShopMgr.i["30110001"].money;

        ShopMgr.i.BuyItem("30110001");
        GameFixture.Until(() => TaskComUI.i != null && !TaskManager.IsCurrentTask("90003")
            && DataFactory.MyUserData.gameMoney == coins - price + 50, "the task done and its reward");

        lock (game.Server.World) Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), game.Alice.DailyDone["90003"]);
        TaskComUI.i.MouseUp(Field<GUITexture>(TaskComUI.i, "btnOK"), Vector3.zero);
        GameFixture.Frames(5);
        Assert.False(TaskComUI.i.IsAct);
    }

    [Fact]
    public void DailyRewardBoxGivesTheDrawnReward()
    {
        // Boxes are opened, last first (an opened box's number lies over the next one's centre), until one draws coins
        // (six draws in ten do); the HUD shows the coins the reply brings.
        int coins = DataFactory.MyUserData.gameMoney, opened = 0;
        lock (game.Server.World) (game.Alice.RwdTimes, game.Alice.Gm) = (9, coins);
        DataFactory.MyUserData.rwdTimes = 9;
        RwdUI.OpenUI();
        GameFixture.Until(() => RwdUI.IsOpen, "the daily reward screen");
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
        Tap(Field<GUITexture>(RwdUI.i, "guiClose"));
        GameFixture.Frames(5);
        Assert.False(RwdUI.IsOpen);
        lock (game.Server.World) game.Alice.RwdTimes = DataFactory.MyUserData.rwdTimes = 0;
    }

    [Fact]
    public void EachChartTabRanksWhatItNames()
    {
        // A different player tops each tab: dana the levels (35), huahua the coins, doudou the popularity, bob the love.
        lock (game.Server.World) { game.User("10006").Gm = 99999; game.User("10000").Popularity = 999; game.User("10002").Love = 9999; }
        Tap("parkTt");
        GameFixture.Until(() => Global.i.loc == Locale.Park, "the park");
        Tap("picMenuParkOpen");
        GameFixture.Frames(10);
        Tap("picCharts");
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
        CPhbUI.Close();
        SocialTests.GoHome();
    }

    [Fact]
    public void LotteryDrawCostsSixtyBonesAndGivesTheItem()
    {
        lock (game.Server.World) game.Alice.Rmb += 60;
        DataFactory.MyUserData.rmbMoney += 60;
        NActivity.OpenUI();
        GameFixture.Until(() => NActivity.i != null && NActivity.i.itemArray.Any(a => !string.IsNullOrEmpty(a.GetItemId())), "the lottery");
        int bones = DataFactory.MyUserData.allRMB;

        // What the confirm dialog of the start button calls.
        typeof(NActivity).GetMethod("DoRealStart", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(NActivity.i, new object[] { null });
        GameFixture.Until(() => NActivityMgr.i.awardItem != "", "the draw");

        Assert.Equal(bones - 60, DataFactory.MyUserData.allRMB);
        Assert.True(BagMgr.i.HasDataById(NActivityMgr.i.awardItem) || ShopMgr.i[NActivityMgr.i.awardItem]?.sub == 0x60300000);
        lock (game.Server.World) Assert.Equal(bones - 60, game.Alice.AllRmb);
        NActivity.i.CloseUI();
    }

    [Fact]
    public void GardenLoadsItsCellsAndACellIsBoughtWithCoins()
    {
        FarmManager.i.GetGardenDataFromServer(DataFactory.MyUserId);
        GameFixture.Until(() => FarmManager.isGetData, "the garden");
        Assert.True(FarmManager.userGurdenData[0].isUnLocked);
        Assert.False(FarmManager.userGurdenData[2].isUnLocked);
        int coins = DataFactory.MyUserData.gameMoney;
        lock (game.Server.World) game.Alice.Gm = coins;

        FarmManager.i.UpdateServerData(FarmCmd.UnLockEarth, FarmManager.userGurdenData[2]);
        GameFixture.Until(() => FarmManager.userGurdenData[2].isUnLocked, "the cell");

        Assert.Equal(coins - 500, DataFactory.MyUserData.gameMoney);
        lock (game.Server.World) Assert.True(game.Alice.Farm.First(c => c.Id == 2).Open);
    }

    [Fact]
    public void ShakingTheBeautyTreeGivesAVoteForABone()
    {
        GameFixture.ClearScreen();
        int votes = DataFactory.MyUserData.beautyCnt, bones = DataFactory.MyUserData.rmbMoney;
        TreeMgr.i.MouseUp(TreeMgr.i.transform, Vector3.zero);
        TreeCtrlUI.i.MouseUp(Field<GUITexture>(TreeCtrlUI.i, "guiShake"), Vector3.zero);
        GameFixture.Until(() => DataFactory.MyUserData.beautyCnt == votes + 1, "the vote");
        Assert.Equal(bones - 1, DataFactory.MyUserData.rmbMoney);
        TreeMgr.i.HidePanels();
    }

    [Fact]
    public void SigningInCountsADayAndItsTierRewardGoesToTheBag()
    {
        lock (game.Server.World) { game.Alice.RegDays = 0; game.Alice.RegAt = null; game.Alice.Taken.Remove("register"); }
        // The activity button shows while the activity window of the handshake lasts.
        Tap("picActivity");
        GameFixture.Until(() => ActivityUI.i != null && ActivityUI.i.lbl_btn_register.text == LocalLang.ACTIVITY.BTN_REGISTER, "the sign-in tab");
        int had = Bag("30110001").Count;

        ActivityUI.i.SendMessage("ClickButtons", ActivityUI.i.m_btn_register);
        GameFixture.Until(() => ActivityUI.i.lbl_btn_register.text == LocalLang.ACTIVITY.BTN_HAVE_REGISTER, "the sign-in");
        Assert.Equal(LocalLang.ACTIVITY.REGISTER_DIRECTION_1 + 1, ActivityUI.i.lbl_register_num.text);
        ActivityItemUI first = ActivityUI.i.GetComponentsInChildren<ActivityItemUI>().First(r => r.AwardID == 1);
        ActivityUI.i.SendMessage("ClickReceive", first.m_btn_receive);
        GameFixture.Until(() => Bag("30110001").Count == had + 2, "the day-1 reward");

        lock (game.Server.World) Assert.Equal("_1", game.Alice.Taken["register"]);
        ActivityUI.i.SendMessage("ClickButtons", ActivityUI.i.btn_close.gameObject);
        Assert.False(ActivityUI.i.isAct);
    }

    [Fact]
    public void NewsFirstPageLoadsMyAchievementCounters()
    {
        lock (game.Server.World) game.Alice.Ach["1"] = 12;
        // What the news screen asks for its first page (msg/1 gt 1), which asks ach/1 for the same user.
        MsgManager.Instance.SendMsg(DataFactory.MyUserId, MsgManager.TYPE_VISIT, "1");
        GameFixture.Until(() => DataFactory.GetData<AchieveData>(DataFactory.MyUserId).Visit == 12, "my achievements");
        Assert.Equal(AchieveManager.GetAchieveLvl("1", 12), DataFactory.GetData<AchieveData>(DataFactory.MyUserId).VisitLvl);
        Assert.True(DataFactory.GetData<AchieveData>(DataFactory.MyUserId).Inited);
    }

    [Fact]
    public void CareRobotTakesTenBonesForEnergyAndSwitchesAutoCare()
    {
        lock (game.Server.World) { game.Alice.Rmb += CareRobotMgr.SUPPLY_BONE; game.Alice.CareEnergy = 0; }
        DataFactory.MyUserData.rmbMoney += CareRobotMgr.SUPPLY_BONE;
        int bones = DataFactory.MyUserData.allRMB;
        bool auto = DataFactory.MyUserData.prop.m_bAutoCare;
        // Alice's robot has time left (upda hcm): its button is in her house.
        GameFixture.ClearScreen();
        Tap("picCareMach");
        GameFixture.Until(() => CareRobotMgr.i != null && Field<GUITexture>(CareRobotMgr.i, "guiSupply") != null, "the robot screen");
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
        lock (game.Server.World) { game.Alice.Gm += 500; game.Alice.Power += 8; }
        DataFactory.MyUserData.gameMoney += 500;
        DataFactory.MyUserData.power += 8;
        int coins = DataFactory.MyUserData.gameMoney, power = DataFactory.MyUserData.power, gm, items;
        lock (game.Server.World) (gm, items) = (game.Alice.Gm, game.Alice.Bag.Count);
        // What the god's worship button does.
        WorshipUI.OpenUI(BagMgr.i["40800001_1"]);
        GameFixture.Until(() => WorshipUI.i != null && WorshipUI.i.txtBtnWorship.text == LocalLang.WORSHIP_GOD, "the worship screen");

        WorshipUI.i.input.text = "500";
        WorshipUI.i.OnBtnClick(WorshipUI.i.tabCoin);
        WorshipUI.i.OnBtnClick(WorshipUI.i.btnWorship);
        Assert.Equal(power - 8, DataFactory.MyUserData.power);
        Assert.Equal(coins - 500, DataFactory.MyUserData.gameMoney);
        GameFixture.Until(() => WorshipUI.i.tf1.activeSelf, "the award");

        lock (game.Server.World)
        {
            Assert.Equal((gm - 500, items + 1), (game.Alice.Gm, game.Alice.Bag.Count));
            Assert.NotNull(BagMgr.i[game.Alice.Bag.Last().Key]);
        }
        WorshipUI.i.OnBtnClick(WorshipUI.i.btnOK);
        GameFixture.Frames(2);
        Assert.Null(WorshipUI.i);
    }
}
