using UnityEngine;
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests;

/// <summary>The dog-care actions as a user does them in the house: food, water, washing, stroking, exp from care, renaming;
/// ball and frisbee, the sick dog's sleep and its medicine, the sex change; and the rules they rest on.</summary>
[Collection("game")]
public class DogCareTests
{
    readonly GameFixture game;

    public DogCareTests(GameFixture game)
    {
        this.game = game;
        GameFixture.ClearScreen();
    }

    static Transform Dog => DogMgr.i.iDog;
    static GameData Data => DataFactory.GetData<GameData>(Dog.name);
    static string State => DataFactory.GetData<CmdData>(Dog.name).NowState;
    // The head of her dog (the house's dog, where another of its name may be about).
    static string Head => DogMgr.i.iDog.name + "/rig/root/spine/chest/head/HeadCube";
    static Exp[] Orbs() => StandIn.AllObjects.Where(g => g != null && g.activeInHierarchy).Select(g => g.GetComponent<Exp>()).Where(e => e != null).ToArray();

    // Two quick taps on the floor call the dog to the front of the room or yard, before the camera.
    static void CallDog()
    {
        Vector3 to = Global.i.actCamera.TransformPoint(new Vector3(0, 0, 120));
        Func<bool> near = () => Mathf.Abs(Dog.position.x - to.x) < 25 && Mathf.Abs(Dog.position.z - to.z) < 10;
        if (near())
            return;
        string floor = Global.i.loc == Locale.Yard ? "ground" : "m_firstFloor";
        Tap(floor);
        Tap(floor);
        Until(near, "the dog called");
    }

    // The dog's panel opened on its details page (name and sex), by taps on the dog and the panel.
    static void OpenDetails()
    {
        CallDog();
        // A panel an earlier tap opened hides by itself first.
        Until(() => !InfoUi.IsAct, "the dog's panel hidden");
        Tap(Head);
        Until(() => InfoUi.IsAct, "the dog's panel");
        if (!Player.Program.Show().Contains("picBtm"))
            Tap("picBG");
        // The panel's third "1": after its level and the first page's item icon, the details tab.
        Tap("InfoUi/1#3");
    }

    static void Rename(string name)
    {
        Tap("InfoUi/picBtnModify#1");
        Player.Program.Run("tap #1");
        Player.Program.Run("type keyboard " + name);
        Tap("InfoUi/picBtnModify#1");
    }

    static void Tidy(BagItem item)
    {
        ItemManager.DelItem(item.key);
        foreach (Exp e in Orbs()) e.GC();
    }

    [Fact]
    public void AtNightTheSleepingDogKeepsThePlayerHomeAndByDayThePlayerGoesOut()
    {
        float start = Constants.sleepStartHour, end = Constants.sleepEndHour;
        try
        {
            // Every hour a night hour: the dog, still up, lets the player out; back home it is asleep, and the park
            // button keeps the player home.
            (Constants.sleepStartHour, Constants.sleepEndHour) = (0, 24);
            SocialTests.OpenPark(Locale.Park);
            SocialTests.GoHome();
            Until(() => State == "sleep", "the dog asleep");
            Tap("parkTt");
            Until(() => Player.Program.Show().Contains(Data.Name + "正在睡觉，不能出门"), "the sleep notice");
            Frames(60);
            Assert.True(Park.i == null && Global.i.IsMyRoom && Global.i.loc == Locale.Room);
        }
        finally
        {
            // Day again: the next tick wakes the dog.
            (Constants.sleepStartHour, Constants.sleepEndHour) = (start, end);
            TickDue();
            Until(() => State != "sleep", "the dog awake");
        }
        SocialTests.OpenPark(Locale.Park);
        SocialTests.GoHome();
    }

    [Fact]
    public void FoodFromTheBagIsEatenAndTheServerKeepsTheHunger()
    {
        BagItem food = BagMgr.i["30110001_1"];
        int num = food.num;
        Data.Hunger = Data.MaxHunger - 30;
        OpenBag(0);
        DragOut(food.key, new Vector2(300, 250));
        GameFixture.Until(() => State == "eat", "the dog eating");
        GameFixture.Until(() => State == "stand", "the dog done eating");
        GameFixture.Until(() => game.Alice.Dog(1).Hunger == Data.Hunger && game.Alice.Item("30110001_1").N == food.num, "the server's hunger and food");
        Assert.Equal(Data.MaxHunger, Data.Hunger);
        Assert.Equal(num - 30, food.num);
        Tidy(food);
    }

    [Fact]
    public void CareExpCollectedReportsTheTotalOnALevelUp()
    {
        int exp = Data.allExp, lv = Data.Level;
        int need = Constants.EXP_VALS[lv] - exp;
        ItemFactory.CreateExp(Dog.position, need, Data);
        // An orb collects itself on its second bounce on the floor (Exp.OnCollisionEnter); collisions are not
        // simulated here, so the bounce's call stands in for it.
        foreach (Exp e in Orbs()) e.OverItem();
        GameFixture.Until(() => game.Alice.Dog(1).Exp == exp + need, "the exp total on the server");
        GameFixture.Until(() => Data.Level == lv + 1, "the level from the reply");
        Assert.Empty(Orbs());
    }

    [Fact]
    public void RenamingInTheInfoPanelGoesToTheServer()
    {
        OpenDetails();
        Rename(" Bobby ");
        GameFixture.Until(() => game.Alice.Dog(1).Name == "Bobby", "the new name");
        Assert.Equal("Bobby", Data.Name);
        Rename("Lucky");
        GameFixture.Until(() => game.Alice.Dog(1).Name == "Lucky", "the name back");
        // The details page shows the birth date the server keeps (g_c).
        Assert.Contains("2024-03-02", Player.Program.Show());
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
        OpenBag(0);
        DragOut(water.key, new Vector2(300, 250));
        GameFixture.Until(() => State == "drink", "the dog drinking");
        GameFixture.Until(() => State == "stand", "the dog done drinking");
        GameFixture.Until(() => game.Alice.Dog(1).Water == Data.Water && game.Alice.Item("30210001_1").N == water.num, "the server's water");
        Assert.Equal(Data.MaxWater, Data.Water);
        Assert.Equal(num - 30, water.num);
        Tidy(water);
    }

    [Fact]
    public void WashingRubsTheDogCleanAndTheServerKeepsIt()
    {
        BagItem wash = Bag("30310001").FirstOrDefault(b => b.num >= 30) ?? Buy("30310001");
        GameFixture.ClearScreen();
        Data.Clean = Data.MaxClean - 30;
        // The sponge set down, the dog (once free) called near and the sponge swept onto the middle of its body: the dog
        // washes on for two seconds.
        CallDog();
        OpenBag(0);
        DragOut(wash.key, new Vector2(300, 300));
        GameFixture.Until(() => State == "stand", "the dog free");
        CallDog();
        Vector3 body = Global.i.actCamera.camera.WorldToScreenPoint(Dog.TransformPoint(new Vector3(0, 13, 2)));
        DragTo(wash.key, new Vector2(body.x, body.y));
        GameFixture.Until(() => State == "stand", "the dog done washing");
        Assert.Equal(Data.MaxClean, Data.Clean);
        GameFixture.Until(() => game.Alice.Dog(1).Clean == Data.MaxClean && (game.Alice.Item(wash.key)?.N ?? 0) == wash.num, "the server's clean and wash item");
        Tidy(wash);
    }

    [Fact]
    public void StrokingTheDogCheersItAndTheServerKeepsTheJoy()
    {
        // The dog's due need tick run first: one that came due in the hold would wait for its end (a stroked dog is busy) and
        // take a point of joy before the count.
        BaseDogScript dog = DogMgr.i.GetDogScript(Dog.name);
        System.DateTime due = System.DateTime.Now;
        TickDue();
        Until(() => (System.DateTime)typeof(BaseDogScript).GetField("lastUpdateTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .GetValue(dog) >= due, "the dog's need tick");
        // The dog called and standing: not in its sick bed or being dressed, where a held touch strokes nothing.
        CallDog();
        Until(() => State == "stand", "the dog standing");
        WellKept();
        game.Alice.Dog(1).Joy = Data.Joyful = Data.MaxJoyful - 50;
        // A touch held on the head, once nothing on the screen covers it (the dog's panel, which an earlier tap on it
        // opened, hides by itself): after a second each second of it adds joy; every tenth stroke goes to the server.
        InSight(Head);
        Until(() => Global.i.actGuiLayer.HitTest(Player.Program.ScreenPoint(Player.Program.Element(Head))) == null, "nothing before the head");
        Player.Program.Run("drag " + Head + " 0 0 11");
        Assert.Equal(Data.MaxJoyful, Data.Joyful);
        Until(() => game.Alice.Dog(1).Joy > Data.MaxJoyful - 50, "the server's joy");
    }

    // Joy rises to its top only for a dog that is fed, watered and clean: so it is, on both sides.
    void WellKept()
    {
        GameServer.Dog d = game.Alice.Dog(1);
        d.Hunger = Data.Hunger = Data.MaxHunger;
        d.Water = Data.Water = Data.MaxWater;
        d.Clean = Data.Clean = Data.MaxClean;
    }

    [Fact]
    public void BallThrownInTheHouseIsFetchedAndPlayedWithAndTheServerKeepsTheJoy()
    {
        BagItem ball = BagMgr.i["20100001_1"];
        int num = ball.num;
        WellKept();
        Data.Joyful = Data.MaxJoyful - 10;
        // The dog called and chosen (a tap on it: it shakes its head), the ball set down before it and flicked away before
        // the dog is at it (a touch there would meet its paw too).
        CallDog();
        Tap(Head);
        GameFixture.Until(() => State == "stand", "the dog standing");
        OpenBag(1);
        DragOut(ball.key, new Vector2(300, 250));
        GameFixture.Frames(5);
        Player.Program.Run("drag " + ball.key + " 0 60");
        // At the ball the dog plays a use of it a second; the joy goes to the server at each tenth point (d/3 up 3).
        GameFixture.Until(() => game.Alice.Dog(1).Joy == Data.MaxJoyful && game.Alice.Item(ball.key)?.N == ball.num, "the server's joy and ball");
        Assert.Equal(Data.MaxJoyful, Data.Joyful);
        Assert.Equal(num - 10, ball.num);
        Tidy(ball);
    }

    [Fact]
    public void FrisbeeThrownInTheYardIsCaughtAndBroughtBack()
    {
        BagItem frisbee = Bag("20200001").FirstOrDefault(b => b.num >= 2) ?? Buy("20200001");
        GameFixture.ClearScreen();
        int num = frisbee.num;
        WellKept();
        Data.Joyful = Data.MaxJoyful - 10;
        // The frisbee is for the yard: set down there and flicked away.
        GoTo(Locale.Yard);
        Tap(Head);
        OpenBag(1);
        DragOut(frisbee.key, new Vector2(400, 250));
        Player.Program.Run("drag " + frisbee.key + " 0 60");
        // A throw uses the frisbee once and cheers the selected dog, which runs after it.
        Until(() => State == "forFrisbee", "the dog after the frisbee");
        GameFixture.Until(() => game.Alice.Dog(1).Joy == Data.MaxJoyful - 9 && game.Alice.Item(frisbee.key)?.N == num - 1, "the server's joy and frisbee");
        GameFixture.Until(() => State == "goback", "the dog bringing it back");
        GameFixture.Until(() => State != "goback" && State != "fangxia", "the frisbee dropped");
        Assert.Equal(Global.i.itemTier, ItemManager.GetItem<ItemBase>(frisbee.key).transform.parent);
        Assert.Equal(Data.MaxJoyful - 9, Data.Joyful);
        Tidy(frisbee);
        GoTo(Locale.Room);
    }

    [Fact]
    public void SickDogSleepsItOffAndMedicineFromTheBagCuresIt()
    {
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
        // Medicine tapped in the bag (b/1) cures it.
        BagItem medicine = Buy("30410001");
        GameFixture.ClearScreen();
        OpenBag(0);
        ShowInBag(medicine.key);
        Tap("BagUi/" + medicine.key);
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
        BagItem medicine = Bag("30410001").First();
        OpenBag(0);
        ShowInBag(medicine.key);
        Tap("BagUi/" + medicine.key);
        Until(() => Alerting("10026"), "no sick dog");
        Assert.Equal(1, medicine.num);
        Assert.Equal(1, game.Alice.Item(medicine.key).N);
        GameFixture.ClearScreen();
    }

    [Fact]
    public void SexChangeInTheInfoPanelIsFreeTheFirstTime()
    {
        int bones = DataFactory.MyUserData.allRMB, serverBones = game.Alice.AllRmb;
        OpenDetails();
        Tap("InfoUi/picBtnModify#2");
        Tap("okTt");
        GameFixture.Until(() => game.Alice.Dog(1).Sex == "2", "the new sex on the server");
        GameFixture.Frames(5);
        Assert.False(Data.IsBoy);
        Assert.Equal(2, game.Alice.Dog(1).FirstSex);
        Assert.Equal(bones, DataFactory.MyUserData.allRMB);
        Assert.Equal(serverBones, game.Alice.AllRmb);
        // Back as it was: the seeded boy with his free change.
        game.Alice.Dog(1).Sex = "1";
        game.Alice.Dog(1).FirstSex = 1;
        Data.sex = "1";
        Data.FirstSex = 1;
    }

    [Fact]
    public void SexChangeWithoutFiftyBonesIsRefused()
    {
        // Her free change used, with 49 bones.
        UserData me = DataFactory.MyUserData;
        int rmb = me.rmbMoney, bind = me.bindRMB;
        me.rmbMoney = 49;
        me.bindRMB = 0;
        Data.FirstSex = 2;
        OpenDetails();
        Tap("InfoUi/picBtnModify#2");
        Tap("okTt");
        Until(() => Alerting("10042"), "not enough bones");
        GameFixture.Frames(10);
        Assert.True(Data.IsBoy);
        Assert.Equal("1", game.Alice.Dog(1).Sex);
        GameFixture.ClearScreen();
        Data.FirstSex = 1;
        me.rmbMoney = rmb;
        me.bindRMB = bind;
    }
}
