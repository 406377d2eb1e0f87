using UnityEngine;
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests;

/// <summary>The house's item jobs: poop and its cleaning, power refresh and rating, fireworks, the chest.</summary>
[Collection("game")]
public class HouseItemTests : IDisposable
{
    readonly GameFixture game;
    readonly int[] scope;

    // As in the care tests, the room's missing floor art would push the dog and items about: the room is unbounded.
    public HouseItemTests(GameFixture game)
    {
        this.game = game;
        ClearScreen();
        scope = House.i.actScope;
        House.i.actScope = null;
    }

    public void Dispose()
    {
        if (Global.i.loc == Locale.Yard)
        {
            FixUi.i.MouseUp(Field<GUITexture>(FixUi.i, "roomYard"), Vector3.zero);
            Until(() => Global.i.loc == Locale.Room, "the room");
        }
        House.i.actScope = scope;
    }

    static UserData Me => DataFactory.MyUserData;
    static Transform Dog => DogMgr.i.iDog;

    // A private time stamp of a game object, set back as if that time had passed.
    static void Ago<T>(object o, string field, double minutes) =>
        typeof(T).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(o, System.DateTime.Now.AddMinutes(-minutes));

    static void ToYard()
    {
        FixUi.i.MouseUp(Field<GUITexture>(FixUi.i, "roomYard"), Vector3.zero);
        Until(() => Global.i.loc == Locale.Yard, "the yard");
        Frames(5);
    }

    void Settle()
    {
        Frames(20);
        ClearScreen();
        Until(() => Me.gameMoney == game.Alice.Gm && Me.allRMB == game.Alice.AllRmb, "the money as the server has it");
    }

    [Fact]
    public void TheDogPoopsInTheYardAndThePlayerCleansItUp()
    {
        int had;
        lock (game.Server.World) had = game.Alice.Poops.Count;
        ToYard();
        // A day since the last dropping and a need tick due: the dog's next check makes one.
        BaseDogScript dog = DogMgr.i.GetDogScript(Dog.name);
        Ago<BaseDogScript>(dog, "preShitDateTime", 24 * 60);
        Ago<BaseDogScript>(dog, "lastUpdateTime", Constants.DOG_SUB_VAL_PER_MIN[DataFactory.GetData<GameData>(Dog.name).scaleLvl]);
        typeof(BaseDogScript).GetField("preLs", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(dog, -100f);
        Until(() => game.Alice.Poops.Count == had + 1, "the dropping on the server");
        Until(() => StandIn.AllObjects.Any(g => g != null && g.activeInHierarchy && g.GetComponent<Shit>() != null), "the dropping in the yard");
        Shit shit = StandIn.AllObjects.Where(g => g != null && g.activeInHierarchy).Select(g => g.GetComponent<Shit>()).First(s => s != null);
        // Dragged onto the menu's trash.
        Vector3 trash = Player.Program.ScreenPoint(Field<GUITexture>(RMenuUi.i, "dustCCC").gameObject);
        shit.gameObject.SendMessage("FingerBegin", Finger(Global.i.actCamera.camera.WorldToScreenPoint(shit.transform.position)));
        shit.gameObject.SendMessage("FingerMove", Finger(trash));
        Frames(1);
        shit.gameObject.SendMessage("FingerEnd", Finger(trash));
        Until(() => game.Alice.Poops.Count == had, "the dropping cleaned on the server");
        Assert.False(ItemManager.ContainsItem(shit.name));
        // The need tick's loss waits in the cache: reported, so the server has the dog as the game has it.
        GameData d = DataFactory.GetData<GameData>(Dog.name);
        CacheMng.i.SyncData(true);
        Until(() => game.Alice.Dog(1).Hunger == d.Hunger && game.Alice.Dog(1).Water == d.Water && game.Alice.Dog(1).Clean == d.Clean && game.Alice.Dog(1).Joy == d.Joyful, "the dog's needs on the server");
    }

    [Fact]
    public void PowerGrowsOnTheServerAndTheStarRatesTheGame()
    {
        int power, star = Me.star;
        lock (game.Server.World) { power = game.Alice.Power; game.Alice.Power = 70; game.Alice.PowerAt = System.DateTime.Now.AddMinutes(-11); }
        // The house asks for the power every add_power_time minutes: two points grew in eleven.
        Ago<UserUi>(UserUi.i, "prePowerTime", Constants.ADD_POWER_TIME + 1);
        Until(() => Me.power == 72, "the power from up/1");
        lock (game.Server.World) { game.Alice.Power = power; game.Alice.PowerAt = null; }
        Ago<UserUi>(UserUi.i, "prePowerTime", Constants.ADD_POWER_TIME + 1);
        Until(() => Me.power == power, "the power back");

        // The star (shown on phones only) asks for a rating, opens the store, and hides once rated.
        FixUi.i.MouseUp(Field<GUITexture>(FixUi.i, "guiStar"), Vector3.zero);
        Until(() => MsgConfirmUI.i.IsAct, "the rating question");
        Tap("okTt");
        Until(() => game.Alice.Star == 3 && MsgConfirmUI.i.IsAct, "up/3 and the thanks");
        Tap("okTt");
        Until(() => Me.star == 3 && !MsgConfirmUI.i.IsAct, "the star hidden");
        Assert.False(Field<GUITexture>(FixUi.i, "guiStar").CompAct());
        Settle();
        Me.star = star;
        lock (game.Server.World) game.Alice.Star = star;
    }

    [Fact]
    public void AFireworkGoesOffWithIncenseBoughtFromTheShop()
    {
        ToYard();
        int had = Bag("20510002").Count;
        BagItem fw = Buy("20510002");
        Settle();
        BagMgr.i.SwitchItem(fw, new Vector3(300, 200, 0));
        Frames(2);
        GameObject item = ItemManager.GetItem<ItemBase>(fw.key).gameObject;
        // Without incense a double tap offers the shop's page that sells it.
        item.SendMessage("DoubleClick", Finger(new Vector3(300, 200, 0)));
        Until(() => MsgConfirmUI.i.IsAct, "the incense question");
        Tap("okTt");
        Until(() => ShopUi.IsAct && GameObject.Find("20810002") != null, "the shop page with the incense");
        ClearScreen();
        // The daily task's reward may still lie over the page: what a tap on the item calls.
        GUITexture incenseItem = GameObject.Find("20810002").GetComponent<GUITexture>();
        Vector3 at = Player.Program.ScreenPoint(incenseItem.gameObject);
        ShopUi.i.MouseDown(incenseItem, at);
        ShopUi.i.MouseUp(incenseItem, at);
        Until(() => ConfirmUi.i != null && ConfirmUi.i.buyData != null, "the confirm dialog");
        Tap("buy");
        Until(() => Bag("20810002").Count == 1, "the incense bought");
        string incense = Bag("20810002")[0].key;
        ShopUi.Unact();
        Settle();
        item.SendMessage("DoubleClick", Finger(new Vector3(300, 200, 0)));
        Assert.Empty(Bag("20810002"));
        Until(() => game.Alice.Item(fw.key) == null && game.Alice.Item(incense) == null, "the firework and incense used on the server", 60);
        Until(() => !ItemManager.ContainsItem(fw.key) && Bag("20510002").Count == had, "the firework gone");
        Settle();
    }

    [Fact]
    public void AChestInTheBagOpensIntoAnItem()
    {
        int items;
        GameServer.BagItem got;
        lock (game.Server.World) { got = game.Alice.AddItem(game.Server.World.Tables, "50410001"); items = game.Alice.Bag.Count; }
        // As a reply's bd adds an item; the house sets the bag's chest out.
        BagMgr.i.AddItem(got.I, got.Idx);
        BagItem chest = BagMgr.i.itemList.Find(b => b.key == got.Key);
        BagMgr.i.CheckChest();
        Frames(2);
        GameObject box = ItemManager.GetItem<ItemBase>(chest.key).gameObject;
        box.SendMessage("FingerBegin", Finger(new Vector3(300, 200, 0)));
        Until(() => game.Alice.Item(got.Key) == null && game.Alice.Bag.Count == items, "the chest opened on the server");
        Until(() => MsgConfirmUI.i.IsAct, "what the chest held");
        Until(() => !ItemManager.ContainsItem(chest.key), "the chest gone");
        Assert.DoesNotContain(chest, BagMgr.i.itemList);
        GameServer.BagItem drawn = game.Alice.Bag.Last();
        Assert.NotEmpty(Bag(drawn.I));
        ClearScreen();
    }
}
