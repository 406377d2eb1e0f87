using UnityEngine;
using Xunit;

namespace Game.Tests;

/// <summary>The dog-care jobs: feeding from the bag, exp from care, renaming; and the rules they rest on.</summary>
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
    GameServer.Player Alice => game.Server.World.User("10001");

    // The info panel's buttons are made at run time, named after their pictures: what a tap on one calls.
    static void TapInfo(string field)
    {
        object button = typeof(InfoUi).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(InfoUi.i);
        InfoUi.i.MouseUp((GUIElement)button, Vector3.zero);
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
        GameFixture.Until(() => Alice.Dog(1).Hunger == Data.Hunger && Alice.Item("30110001_1").N == food.num, "the server's hunger and food");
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
        GameFixture.Until(() => Alice.Dog(1).Exp == exp + need, "the exp total on the server");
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
        GameFixture.Until(() => Alice.Dog(1).Name == "Bobby", "the new name");
        Assert.Equal("Bobby", Data.Name);
        TapInfo("guiBtnNameMdf");
        InfoUi.i.inputMsg = "Lucky";
        TapInfo("guiBtnNameMdf");
        GameFixture.Until(() => Alice.Dog(1).Name == "Lucky", "the name back");
        InfoUi.Unact();
    }

    [Fact]
    public void CommandsFollowTheDogBaseTable()
    {
        AnimationManager am = AnimationManager.GetInstance(Dog.name);
        CmdData cd = DataFactory.GetData<CmdData>(Dog.name);
        // sitBark goes on to aiSit by itself (auto); eat may only be left for what its breakeds name.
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
        GameFixture.Until(() => Alice.Dog(1).Water == Data.Water && Alice.Item("30210001_1").N == water.num, "the server's water");
        Assert.Equal(Data.MaxWater, Data.Water);
        Assert.Equal(num - 30, water.num);
        ItemManager.DelItem(water.key);
        foreach (Exp e in Orbs()) e.GC();
    }

    // A finger on the scene, as FingerManager hands it to what the finger touched.
    static FingerTouch Finger(Vector3 screen)
    {
        FingerTouch t = (FingerTouch)System.Activator.CreateInstance(typeof(FingerTouch), true);
        t.position = screen;
        return t;
    }

    static List<BagItem> Bag(string id) => BagMgr.i.GetData(Global.i.ItemId2TypeIdx(id)).FindAll(b => b.sId == id);

    [Fact]
    public void WashingRubsTheDogCleanAndTheServerKeepsIt()
    {
        int had = Bag("30310001").Count;
        ShopMgr.i.BuyItem("30310001");
        GameFixture.Until(() => Bag("30310001").Count > had, "the wash item bought");
        BagItem wash = Bag("30310001").Last();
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
        GameFixture.Until(() => Alice.Dog(1).Clean == Data.MaxClean && (Alice.Item(wash.key)?.N ?? 0) == wash.num, "the server's clean and wash item");
        ItemManager.DelItem(wash.key);
        foreach (Exp e in Orbs()) e.GC();
    }
}
