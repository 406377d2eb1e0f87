using UnityEngine;
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests;

/// <summary>The house's item features: poop and its cleaning, the power refresh, fireworks, the chest. (The rating star shows on
/// phones only, so no user reaches it here.)</summary>
[Collection("game")]
public class HouseItemTests : IDisposable
{
    readonly GameFixture game;

    public HouseItemTests(GameFixture game)
    {
        this.game = game;
        ClearScreen();
    }

    public void Dispose()
    {
        if (Global.i.loc == Locale.Yard)
            GoTo(Locale.Room);
    }

    static UserData Me => DataFactory.MyUserData;
    static Transform Dog => DogMgr.i.iDog;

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
        GoTo(Locale.Yard);
        // A day since the last dropping and a need tick due: the dog's next check makes one.
        BaseDogScript dog = DogMgr.i.GetDogScript(Dog.name);
        Ago<BaseDogScript>(dog, "preShitDateTime", 24 * 60);
        TickDue();
        typeof(BaseDogScript).GetField("preLs", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(dog, -100f);
        Until(() => game.Alice.Poops.Count == had + 1, "the dropping on the server");
        Until(() => StandIn.AllObjects.Any(g => g != null && g.activeInHierarchy && g.GetComponent<Shit>() != null), "the dropping in the yard");
        Shit shit = StandIn.AllObjects.Where(g => g != null && g.activeInHierarchy).Select(g => g.GetComponent<Shit>()).First(s => s != null);
        // Once the dog has run off it.
        Until(() => (Dog.position - shit.transform.position).magnitude > 20, "the dog away from the dropping");
        // Dragged onto the menu's box, its trash.
        DragTo(shit.name, Player.Program.ScreenPoint(Player.Program.Element("boxC")));
        Until(() => game.Alice.Poops.Count == had, "the dropping cleaned on the server");
        Assert.False(ItemManager.ContainsItem(shit.name));
        // The need tick's loss waits in the cache: reported, so the server has the dog as the game has it.
        GameData d = DataFactory.GetData<GameData>(Dog.name);
        CacheMng.i.SyncData(true);
        Until(() => game.Alice.Dog(1).Hunger == d.Hunger && game.Alice.Dog(1).Water == d.Water && game.Alice.Dog(1).Clean == d.Clean && game.Alice.Dog(1).Joy == d.Joyful, "the dog's needs on the server");
    }

    [Fact]
    public void PowerGrowsOnTheServer()
    {
        int power;
        lock (game.Server.World) { power = game.Alice.Power; game.Alice.Power = 70; game.Alice.PowerAt = System.DateTime.Now.AddMinutes(-11); }
        // The house asks for the power every add_power_time minutes: two points grew in eleven.
        Ago<UserUi>(UserUi.i, "prePowerTime", Constants.ADD_POWER_TIME + 1);
        Until(() => Me.power == 72, "the power from up/1");
        lock (game.Server.World) { game.Alice.Power = power; game.Alice.PowerAt = null; }
        Ago<UserUi>(UserUi.i, "prePowerTime", Constants.ADD_POWER_TIME + 1);
        Until(() => Me.power == power, "the power back");

    }

    [Fact]
    public void AFireworkGoesOffWithIncenseBoughtFromTheShop()
    {
        GoTo(Locale.Yard);
        int had = Bag("20510002").Count;
        BagItem fw = Buy("20510002");
        Settle();
        OpenBag(1);
        DragOut(fw.key, new Vector2(400, 250));
        // Without incense a double tap offers the shop's page that sells it.
        Tap(fw.key);
        Tap(fw.key);
        Until(() => MsgConfirmUI.i.IsAct, "the incense question");
        Tap("okTt");
        Until(() => ShopUi.IsAct && GameObject.Find("20810002") != null, "the shop page with the incense");
        Tap("close");
        // The incense bought (the shop's own feature), a double tap lights the firework.
        string incense = Buy("20810002").key;
        Settle();
        // The menu folded (the bag opened it), so that it keeps no tap from the firework.
        Menu(false);
        InSight(fw.key);
        Tap(fw.key);
        Tap(fw.key);
        Until(() => Bag("20810002").Count == 0, "the incense used");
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
        // As a reply's bd adds an item; the house sets the bag's chest out when the user comes back into the room.
        BagMgr.i.AddItem(got.I, got.Idx);
        BagItem chest = BagMgr.i.itemList.Find(b => b.key == got.Key);
        GoTo(Locale.Yard);
        GoTo(Locale.Room);
        Until(() => ItemManager.ContainsItem(chest.key), "the chest in the room");
        Frames(10);
        Tap(chest.key);
        Until(() => game.Alice.Item(got.Key) == null && game.Alice.Bag.Count == items, "the chest opened on the server");
        Until(() => MsgConfirmUI.i.IsAct, "what the chest held");
        Until(() => !ItemManager.ContainsItem(chest.key), "the chest gone");
        Assert.DoesNotContain(chest, BagMgr.i.itemList);
        GameServer.BagItem drawn = game.Alice.Bag.Last();
        Assert.NotEmpty(Bag(drawn.I));
        ClearScreen();
    }
}
