using UnityEngine;
using Xunit;

namespace Game.Tests;

/// <summary>The dog-care jobs: feeding from the bag, exp from care, renaming; and the rules they rest on.</summary>
[Collection("game")]
public class DogCareTests
{
    readonly GameFixture game;

    public DogCareTests(GameFixture game)
    {
        this.game = game;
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
}
