using UnityEngine;
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests;

/// <summary>The dog-care jobs: feeding, water, washing, exp from care, renaming; ball and frisbee, the sick dog's sleep
/// and its medicine, the sex change; and the rules they rest on.</summary>
[Collection("game")]
public class DogCareTests : IDisposable
{
    readonly GameFixture game;
    readonly int[] scope;

    // The room's floor art is missing, so the bounds House takes from it are empty (min above max) and would push the
    // dog and its items from side to side each frame: the care tests run with the room unbounded.
    public DogCareTests(GameFixture game)
    {
        this.game = game;
        scope = House.i.actScope;
        House.i.actScope = null;
    }

    public void Dispose()
    {
        House.i.actScope = scope;
    }

    static Transform Dog => DogMgr.i.iDog;
    static GameData Data => DataFactory.GetData<GameData>(Dog.name);
    static string State => DataFactory.GetData<CmdData>(Dog.name).NowState;
    static Exp[] Orbs() => StandIn.AllObjects.Where(g => g != null && g.activeInHierarchy).Select(g => g.GetComponent<Exp>()).Where(e => e != null).ToArray();

    // The info panel's buttons are made at run time, named after their pictures: what a tap on one calls.
    static void TapInfo(string field)
    {
        InfoUi.i.MouseUp(GameFixture.Field<GUIElement>(InfoUi.i, field), Vector3.zero);
        GameFixture.Frames(2);
    }

    [Fact]
    public void FoodFromTheBagIsEatenAndTheServerKeepsTheHunger()
    {
        BagItem food = BagMgr.i["30110001_1"];
        int num = food.num;
        Data.Hunger = Data.MaxHunger - 30;
        BagMgr.i.SwitchItem(food, new Vector3(300, 200, 0));
        GameFixture.Until(() => State == "eat", "the dog eating");
        GameFixture.Until(() => State == "stand", "the dog done eating");
        GameFixture.Until(() => game.Alice.Dog(1).Hunger == Data.Hunger && game.Alice.Item("30110001_1").N == food.num, "the server's hunger and food");
        Assert.Equal(Data.MaxHunger, Data.Hunger);
        Assert.Equal(num - 30, food.num);
        ItemManager.DelItem(food.key);
        foreach (Exp e in Orbs()) e.GC();
    }

    [Fact]
    public void CareExpCollectedReportsTheTotalOnALevelUp()
    {
        int exp = Data.allExp, lv = Data.Level;
        int need = Constants.EXP_VALS[lv] - exp;
        ItemFactory.CreateExp(Dog.position, need, Data);
        foreach (Exp e in Orbs()) e.OverItem();
        GameFixture.Until(() => game.Alice.Dog(1).Exp == exp + need, "the exp total on the server");
        GameFixture.Until(() => Data.Level == lv + 1, "the level from the reply");
        Assert.Empty(Orbs());
    }

    [Fact]
    public void RenamingInTheInfoPanelGoesToTheServer()
    {
        InfoUi.OpenUI(Data);
        TapInfo("bg");
        TapInfo("guiBtnNameMdf");
        InfoUi.i.inputMsg = " Bobby ";
        TapInfo("guiBtnNameMdf");
        GameFixture.Until(() => game.Alice.Dog(1).Name == "Bobby", "the new name");
        Assert.Equal("Bobby", Data.Name);
        TapInfo("guiBtnNameMdf");
        InfoUi.i.inputMsg = "Lucky";
        TapInfo("guiBtnNameMdf");
        GameFixture.Until(() => game.Alice.Dog(1).Name == "Lucky", "the name back");
        // The details tab: the birth date the server keeps (g_c).
        InfoUi.i.MouseUp(GameFixture.Field<GUITexture[]>(InfoUi.i, "guiBtns")[1], Vector3.zero);
        GameFixture.Frames(2);
        Assert.Contains("2024-03-02", Player.Program.Show());
        InfoUi.Unact();
    }

    [Fact]
    public void CommandsFollowTheDogBaseTable()
    {
        AnimationManager am = AnimationManager.GetInstance(Dog.name);
        CmdData cd = DataFactory.GetData<CmdData>(Dog.name);
        // From a standing dog (not one busy with its own play): sitBark goes on to aiSit by itself (auto); eat may
        // only be left for what its breakeds name.
        DogMgr.i.DogStand(Dog);
        GameFixture.Until(() => cd.NowState == "stand", "the dog standing");
        Assert.True(am.PlayTargetAnimation(Dog.animation, "sitBark"));
        GameFixture.Until(() => cd.NowState == "aiSit", "aiSit after sitBark", 20);
        Assert.True(am.PlayTargetAnimation(Dog.animation, "eat"));
        Assert.False(am.PlayTargetAnimation(Dog.animation, "aiSit"));
        Assert.Equal("eat", cd.NowState);
        DogMgr.i.DogStand(Dog);
        GameFixture.Until(() => cd.NowState == "stand", "the dog standing");
    }

    [Fact]
    public void WaterFromTheBagIsDrunkAndTheServerKeepsTheWater()
    {
        BagItem water = BagMgr.i["30210001_1"];
        int num = water.num;
        Data.Water = Data.MaxWater - 30;
        BagMgr.i.SwitchItem(water, new Vector3(300, 200, 0));
        GameFixture.Until(() => State == "drink", "the dog drinking");
        GameFixture.Until(() => State == "stand", "the dog done drinking");
        GameFixture.Until(() => game.Alice.Dog(1).Water == Data.Water && game.Alice.Item("30210001_1").N == water.num, "the server's water");
        Assert.Equal(Data.MaxWater, Data.Water);
        Assert.Equal(num - 30, water.num);
        ItemManager.DelItem(water.key);
        foreach (Exp e in Orbs()) e.GC();
    }


    [Fact]
    public void WashingRubsTheDogCleanAndTheServerKeepsIt()
    {
        BagItem wash = Buy("30310001");
        GameFixture.ClearScreen();
        Data.Clean = Data.MaxClean - 30;
        DogMgr.i.DogStand(Dog);
        // The dog prefab's body box held a collider; the stand-in adds it when first asked for.
        Dog.Find("BodyCube").GetComponent<BoxCollider>();
        BagMgr.i.SwitchItem(wash, new Vector3(300, 200, 0));
        GameFixture.Frames(2);
        GameObject item = ItemManager.GetItem<ItemBase>(wash.key).gameObject;
        // Picked up and rubbed over the dog's body for two seconds.
        item.SendMessage("FingerBegin", Finger(new Vector3(300, 200, 0)));
        Vector3 body = Global.i.actCamera.camera.WorldToScreenPoint(Dog.Find("BodyCube").position);
        for (int f = 0; f < 60; f++)
        {
            item.SendMessage("FingerMove", Finger(body));
            GameFixture.Frames(1);
        }
        Assert.Equal("wash", State);
        item.SendMessage("FingerEnd", Finger(body));
        GameFixture.Until(() => State == "stand", "the dog done washing");
        Assert.Equal(Data.MaxClean, Data.Clean);
        GameFixture.Until(() => game.Alice.Dog(1).Clean == Data.MaxClean && (game.Alice.Item(wash.key)?.N ?? 0) == wash.num, "the server's clean and wash item");
        ItemManager.DelItem(wash.key);
        foreach (Exp e in Orbs()) e.GC();
    }

    // Taken from the bag onto the floor, picked up and flicked upwards.
    static GameObject Throw(BagItem item)
    {
        BagMgr.i.SwitchItem(item, new Vector3(300, 200, 0));
        GameFixture.Frames(30);
        GameObject go = ItemManager.GetItem<ItemBase>(item.key).gameObject;
        go.SendMessage("FingerBegin", Finger(new Vector3(300, 200, 0)));
        GameFixture.Frames(1);
        go.SendMessage("FingerMove", Finger(new Vector3(300, 220, 0)));
        GameFixture.Frames(1);
        go.SendMessage("FingerEnd", Finger(new Vector3(300, 260, 0)));
        return go;
    }

    // Joy rises to its top only for a dog that is fed, watered and clean: so it is, on both sides.
    void WellKept()
    {
        GameServer.Dog d = game.Alice.Dog(1);
        d.Hunger = Data.Hunger = Data.MaxHunger;
        d.Water = Data.Water = Data.MaxWater;
        d.Clean = Data.Clean = Data.MaxClean;
    }

    static void Tidy(BagItem item)
    {
        ItemManager.DelItem(item.key);
        foreach (Exp e in Orbs()) e.GC();
        DogMgr.i.DogStand(Dog);
        GameFixture.Until(() => State == "stand", "the dog standing");
    }

    [Fact]
    public void BallThrownInTheHouseIsFetchedAndPlayedWithAndTheServerKeepsTheJoy()
    {
        GameFixture.ClearScreen();
        BagItem ball = Buy("20100001");
        GameFixture.ClearScreen();
        int num = ball.num;
        WellKept();
        Data.Joyful = Data.MaxJoyful - 10;
        DogMgr.i.DogStand(Dog);
        Throw(ball);
        Assert.Equal("forBall", State);
        // At the ball the dog plays a use of it a second; the joy goes to the server at each tenth point (d/3 up 3).
        GameFixture.Until(() => game.Alice.Dog(1).Joy == Data.MaxJoyful && game.Alice.Item(ball.key)?.N == ball.num, "the server's joy and ball");
        Assert.Equal(Data.MaxJoyful, Data.Joyful);
        Assert.Equal(num - 10, ball.num);
        Tidy(ball);
    }

    [Fact]
    public void FrisbeeThrownInTheHouseIsCaughtAndBroughtBack()
    {
        GameFixture.ClearScreen();
        BagItem frisbee = Buy("20200001");
        GameFixture.ClearScreen();
        int num = frisbee.num;
        WellKept();
        Data.Joyful = Data.MaxJoyful - 10;
        DogMgr.i.DogStand(Dog);
        GameObject go = Throw(frisbee);
        // A throw uses the frisbee once and cheers the selected dog, which runs after it.
        Assert.Equal("forFrisbee", State);
        GameFixture.Until(() => game.Alice.Dog(1).Joy == Data.MaxJoyful - 9 && game.Alice.Item(frisbee.key)?.N == num - 1, "the server's joy and frisbee");
        GameFixture.Until(() => State == "goback", "the dog bringing it back");
        GameFixture.Until(() => State != "goback" && State != "fangxia", "the frisbee dropped");
        Assert.Equal(Global.i.itemTier, go.transform.parent);
        Assert.Equal(Data.MaxJoyful - 9, Data.Joyful);
        Tidy(frisbee);
    }

    [Fact]
    public void SickDogSleepsItOffAndMedicineFromTheBagCuresIt()
    {
        GameFixture.ClearScreen();
        BaseDogScript dog = Dog.GetComponent<BaseDogScript>();
        // The server finds the dog sick; an hour on, the game's check (d/12) brings the news and the dog goes to bed.
        game.Alice.Dog(1).Health = 40;
        typeof(BaseDogScript).GetField("checkSickTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(dog, System.DateTime.Now.AddHours(-1));
        GameFixture.Until(() => Data.Health == 40, "the dog sick");
        GameFixture.Until(() => State == "sickSleep", "the dog asleep in bed");
        // A minute asleep heals it a little on both sides (d/10).
        dog.sickSleepTime = System.DateTime.Now.AddMinutes(-1);
        GameFixture.Until(() => game.Alice.Dog(1).Health > 40 && Data.Health == game.Alice.Dog(1).Health, "a minute's healing");
        Assert.True(Data.IsSick);
        // Medicine from the bag (b/1) cures it.
        BagItem medicine = Buy("30410001");
        GameFixture.ClearScreen();
        BagMgr.i.SwitchItem(medicine, new Vector3(300, 200, 0));
        GameFixture.Until(() => Data.Health == Data.MaxHealth && game.Alice.Dog(1).Health == Data.MaxHealth, "the dog cured");
        Assert.True(MsgConfirmUI.i.IsAct && Player.Program.Show().Contains(medicine.std.name));
        Assert.Null(game.Alice.Item(medicine.key));
        Assert.Equal(0, medicine.num);
        Assert.Equal("stand", State);
        GameFixture.ClearScreen();
    }

    [Fact]
    public void HealthFallsWhileANeedIsBad()
    {
        // Dana's puppy Mocha (3 minutes a step), fed up to 35 of 100 an hour ago: 20 steps, her hunger bad (under 31) from the 5th.
        GameServer.Dog d = game.User("10003").Dog(5);
        lock (game.Server.World) { d.Hunger = 35; d.Updated = System.DateTime.Now.AddMinutes(-60); }
        Assert.Equal("84", ((GameServer.J)game.As("10003", "d", "12", "ui", "10003", "di", "5")["dd"])["h"].ToString());
        // Well kept, she loses no more.
        lock (game.Server.World) { d.Hunger = 100; d.Updated = System.DateTime.Now.AddMinutes(-60); }
        Assert.Equal("84", ((GameServer.J)game.As("10003", "d", "12", "ui", "10003", "di", "5")["dd"])["h"].ToString());
        lock (game.Server.World) d.Health = 100;
    }

    [Fact]
    public void MedicineWithNoSickDogIsKept()
    {
        GameFixture.ClearScreen();
        BagItem medicine = Bag("30410001").First();
        BagMgr.i.SwitchItem(medicine, new Vector3(300, 200, 0));
        GameFixture.Until(() => Alerting("10026"), "no sick dog");
        Assert.Equal(1, medicine.num);
        Assert.Equal(1, game.Alice.Item(medicine.key).N);
        GameFixture.ClearScreen();
    }

    [Fact]
    public void SexChangeInTheInfoPanelIsFreeTheFirstTime()
    {
        GameFixture.ClearScreen();
        int bones = DataFactory.MyUserData.allRMB, serverBones = game.Alice.AllRmb;
        InfoUi.OpenUI(Data);
        TapInfo("bg");
        TapInfo("guiBtnSexMdf");
        Player.Program.Run("tap okTt");
        GameFixture.Until(() => game.Alice.Dog(1).Sex == "2", "the new sex on the server");
        GameFixture.Frames(5);
        Assert.False(Data.IsBoy);
        Assert.Equal(2, game.Alice.Dog(1).FirstSex);
        Assert.Equal(bones, DataFactory.MyUserData.allRMB);
        Assert.Equal(serverBones, game.Alice.AllRmb);
        InfoUi.Unact();
        // Back as it was: the seeded boy with his free change.
        game.Alice.Dog(1).Sex = "1";
        game.Alice.Dog(1).FirstSex = 1;
        Data.sex = "1";
        Data.FirstSex = 1;
    }

    [Fact]
    public void SexChangeWithoutFiftyBonesIsRefused()
    {
        GameFixture.ClearScreen();
        // Her free change used, with 49 bones.
        UserData me = DataFactory.MyUserData;
        int rmb = me.rmbMoney, bind = me.bindRMB;
        me.rmbMoney = 49;
        me.bindRMB = 0;
        Data.FirstSex = 2;
        InfoUi.OpenUI(Data);
        TapInfo("bg");
        TapInfo("guiBtnSexMdf");
        Player.Program.Run("tap okTt");
        GameFixture.Until(() => Alerting("10042"), "not enough bones");
        GameFixture.Frames(10);
        Assert.True(Data.IsBoy);
        Assert.Equal("1", game.Alice.Dog(1).Sex);
        GameFixture.ClearScreen();
        InfoUi.Unact();
        Data.FirstSex = 1;
        me.rmbMoney = rmb;
        me.bindRMB = bind;
    }
}
