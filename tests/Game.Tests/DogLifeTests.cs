using UnityEngine;
using Xunit;

namespace Game.Tests;

/// <summary>The dog's play, sickness and sex jobs: ball and frisbee in the house, the sick dog's sleep and its
/// medicine, the sex change in the info panel; and the rules they rest on.</summary>
[Collection("game")]
public class DogLifeTests : IDisposable
{
    readonly GameFixture game;
    readonly int[] scope;

    // As in DogCareTests: the room's missing floor art leaves its bounds empty, so the dog walks with the room unbounded.
    public DogLifeTests(GameFixture game)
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
    GameServer.Player Alice => game.Server.World.User("10001");
    static List<BagItem> Bag(string id) => BagMgr.i.GetData(Global.i.ItemId2TypeIdx(id)).FindAll(b => b.sId == id);
    static bool Alerting(string msgId) => MsgConfirmUI.i.IsAct && Player.Program.Show().Contains(MsgManager.GetMsgContent(msgId));

    static BagItem Buy(string id)
    {
        int had = Bag(id).Count;
        ShopMgr.i.BuyItem(id);
        GameFixture.Until(() => Bag(id).Count > had, "bought " + id);
        GameFixture.ClearScreen();
        return Bag(id).Last();
    }

    // A finger on the scene, as FingerManager hands it to what the finger touched.
    static FingerTouch Finger(float x, float y)
    {
        FingerTouch t = (FingerTouch)System.Activator.CreateInstance(typeof(FingerTouch), true);
        t.position = new Vector3(x, y, 0);
        return t;
    }

    // Taken from the bag onto the floor, picked up and flicked upwards.
    static GameObject Throw(BagItem item)
    {
        BagMgr.i.SwitchItem(item, new Vector3(300, 200, 0));
        GameFixture.Frames(30);
        GameObject go = ItemManager.GetItem<ItemBase>(item.key).gameObject;
        go.SendMessage("FingerBegin", Finger(300, 200));
        GameFixture.Frames(1);
        go.SendMessage("FingerMove", Finger(300, 220));
        GameFixture.Frames(1);
        go.SendMessage("FingerEnd", Finger(300, 260));
        return go;
    }

    // Joy rises to its top only for a dog that is fed, watered and clean: so it is, on both sides.
    void WellKept()
    {
        GameServer.Dog d = Alice.Dog(1);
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
        int num = ball.num;
        WellKept();
        Data.Joyful = Data.MaxJoyful - 10;
        DogMgr.i.DogStand(Dog);
        Throw(ball);
        Assert.Equal("forBall", State);
        // At the ball the dog plays a use of it a second; the joy goes to the server at each tenth point (d/3 up 3).
        GameFixture.Until(() => Alice.Dog(1).Joy == Data.MaxJoyful && Alice.Item(ball.key)?.N == ball.num, "the server's joy and ball");
        Assert.Equal(Data.MaxJoyful, Data.Joyful);
        Assert.Equal(num - 10, ball.num);
        Tidy(ball);
    }

    [Fact]
    public void FrisbeeThrownInTheHouseIsCaughtAndBroughtBack()
    {
        GameFixture.ClearScreen();
        BagItem frisbee = Buy("20200001");
        int num = frisbee.num;
        WellKept();
        Data.Joyful = Data.MaxJoyful - 10;
        DogMgr.i.DogStand(Dog);
        GameObject go = Throw(frisbee);
        // A throw uses the frisbee once and cheers the selected dog, which runs after it.
        Assert.Equal("forFrisbee", State);
        GameFixture.Until(() => Alice.Dog(1).Joy == Data.MaxJoyful - 9 && Alice.Item(frisbee.key)?.N == num - 1, "the server's joy and frisbee");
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
        Alice.Dog(1).Health = 40;
        typeof(BaseDogScript).GetField("checkSickTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(dog, System.DateTime.Now.AddHours(-1));
        GameFixture.Until(() => Data.Health == 40, "the dog sick");
        GameFixture.Until(() => State == "sickSleep", "the dog asleep in bed");
        // A minute asleep heals it a little on both sides (d/10).
        dog.sickSleepTime = System.DateTime.Now.AddMinutes(-1);
        GameFixture.Until(() => Alice.Dog(1).Health > 40 && Data.Health == Alice.Dog(1).Health, "a minute's healing");
        Assert.True(Data.IsSick);
        // Medicine from the bag (b/1) cures it.
        BagItem medicine = Buy("30410001");
        BagMgr.i.SwitchItem(medicine, new Vector3(300, 200, 0));
        GameFixture.Until(() => Data.Health == Data.MaxHealth && Alice.Dog(1).Health == Data.MaxHealth, "the dog cured");
        Assert.True(MsgConfirmUI.i.IsAct && Player.Program.Show().Contains(medicine.std.name));
        Assert.Null(Alice.Item(medicine.key));
        Assert.Equal(0, medicine.num);
        Assert.Equal("stand", State);
        GameFixture.ClearScreen();
    }

    [Fact]
    public void MedicineWithNoSickDogIsKept()
    {
        GameFixture.ClearScreen();
        BagItem medicine = Bag("30410001").First();
        BagMgr.i.SwitchItem(medicine, new Vector3(300, 200, 0));
        GameFixture.Until(() => Alerting("10026"), "no sick dog");
        Assert.Equal(1, medicine.num);
        Assert.Equal(1, Alice.Item(medicine.key).N);
        GameFixture.ClearScreen();
    }

    // The info panel's buttons are made at run time, named after their pictures: what a tap on one calls.
    static void TapInfo(string field)
    {
        InfoUi.i.MouseUp(GameFixture.Field<GUIElement>(InfoUi.i, field), Vector3.zero);
        GameFixture.Frames(2);
    }

    [Fact]
    public void SexChangeInTheInfoPanelIsFreeTheFirstTime()
    {
        GameFixture.ClearScreen();
        int bones = DataFactory.MyUserData.allRMB, serverBones = Alice.AllRmb;
        InfoUi.OpenUI(Data);
        TapInfo("bg");
        TapInfo("guiBtnSexMdf");
        Player.Program.Run("tap okTt");
        GameFixture.Until(() => Alice.Dog(1).Sex == "2", "the new sex on the server");
        GameFixture.Frames(5);
        Assert.False(Data.IsBoy);
        Assert.Equal(2, Alice.Dog(1).FirstSex);
        Assert.Equal(bones, DataFactory.MyUserData.allRMB);
        Assert.Equal(serverBones, Alice.AllRmb);
        InfoUi.Unact();
        // Back as it was: the seeded boy with his free change.
        Alice.Dog(1).Sex = "1";
        Alice.Dog(1).FirstSex = 1;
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
        Assert.Equal("1", Alice.Dog(1).Sex);
        GameFixture.ClearScreen();
        InfoUi.Unact();
        Data.FirstSex = 1;
        me.rmbMoney = rmb;
        me.bindRMB = bind;
    }
}
