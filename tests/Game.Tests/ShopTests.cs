using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using static Game.Tests.GameFixture;

namespace Game.Tests;

/// <summary>The shop, bag, house and storage features: buying, recharge, free bones, placing and selling, paint, tea party, dog storage.</summary>
[Collection("game")]
public class ShopTests
{
    readonly GameFixture game;
    readonly ITestOutputHelper log;

    public ShopTests(GameFixture game, ITestOutputHelper log)
    {
        this.game = game;
        this.log = log;
        GameFixture.AtHome();
    }

    static UserData Me => DataFactory.MyUserData;

    /// <summary>Opens the shop from the menu's cart, its tab and sub-tab (the sub-tab column scrolled up to it where
    /// it lies below the frame), and taps an item on it.</summary>
    internal static void ShopItem(int type, int sub, string id)
    {
        GameFixture.Menu(true);
        Tap("shop");
        GameFixture.Until(() => ShopUi.IsAct, "the shop");
        if (ShopUi.i.types[type].CompAct())
            Tap(ShopUi.i.types[type]);
        GUITexture tab = ShopUi.i.typeSubss[type][sub];
        for (int n = 0; n < 4 && tab.CompAct() && Global.i.actGuiLayer.HitTest(Player.Program.ScreenPoint(tab.gameObject)) != tab; n++)
        {
            Player.Program.Run("drag ShopUi/bgL 0 200");
            GameFixture.Frames(20);
        }
        if (tab.CompAct())
            Tap(tab);
        TapShown(id);
        GameFixture.Until(() => ConfirmUi.i != null && ConfirmUi.i.buyData != null, "the confirm dialog of " + id);
    }

    static void CloseShop()
    {
        Tap("ShopUi/close");
        GameFixture.Until(() => !ShopUi.IsAct, "the shop closed");
    }

    /// <summary>Buys an item in the shop as a user does and waits for it in the bag; the coins it cost.</summary>
    internal static BagItem ShopBuy(int type, int sub, string id, out int cost)
    {
        int had = GameFixture.Bag(id).Count, coins = Me.gameMoney;
        ShopItem(type, sub, id);
        Tap("buy");
        GameFixture.Until(() => GameFixture.Bag(id).Count == had + 1, "bought " + id);
        cost = coins - Me.gameMoney;
        // The top bar and the shop's own label show the coins left at once.
        string shown = Player.Program.Show();
        Assert.Contains("txtMoney: " + Me.gameMoney + "\n", shown);
        Assert.Contains("moneyTx: " + Me.gameMoney + "\n", shown);
        // The daily buy task's reward may come up over the shop.
        GameFixture.ClearScreen();
        CloseShop();
        return GameFixture.Bag(id).Last();
    }

    /// <summary>Opens the bag page of an item from the menu.</summary>
    static void OpenBag(BagItem item)
    {
        GameFixture.ClearScreen();
        GameFixture.OpenBag(item.typeIdx);
    }

    /// <summary>Sells an item from its bag page: the sale button shows the items' markers, a tap on its marker asks;
    /// the sale goes out as the bag closes.</summary>
    void SellFromBag(BagItem item)
    {
        OpenBag(item);
        GUITexture marker = BagUi.i.itemDelsss[0][item.typeIdx][item.key];
        if (!marker.CompAct())
            Tap("BagUi/saleTt");
        // A list scrolled away (by an earlier drag) is dragged back to the item.
        for (int n = 0; n < 4; n++)
        {
            Vector2 at = Player.Program.ScreenPoint(marker.gameObject);
            if (Global.i.actGuiLayer.HitTest(at) == marker)
                break;
            Player.Program.Run("drag BagUi/picBgM 0 " + (at.y < Screen.height / 2 ? 200 : -200));
            GameFixture.Frames(20);
        }
        Tap(marker);
        GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the sale question");
        Tap("okTt");
        Tap("BagUi/picClose");
        GameFixture.Until(() => Mine.Item(item.sId, item.idx) == null, item.key + " sold");
        Settle();
    }

    /// <summary>The player logged in, as the server keeps him.</summary>
    GameServer.Player Mine => game.User(DataFactory.MyUserId);

    [Fact]
    public void BuyFromTheShopTakesCoinsAndPutsTheItemInTheBag()
    {
        BagItem bought = ShopBuy(0, 2, "30110001", out int cost);
        Assert.Equal(50, cost);
        lock (game.Server.World) Assert.NotNull(game.Alice.Item(bought.sId, bought.idx));
        // Sold back from the bag, so the bag is as it was.
        SellFromBag(bought);
    }

    /// <summary>Closes the daily task's reward a purchase may bring and waits for the game and the server to agree on the money.</summary>
    void Settle()
    {
        GameFixture.Frames(20);
        GameFixture.ClearScreen();
        GameFixture.Until(() => Me.gameMoney == Mine.Gm && Me.allRMB == Mine.AllRmb, "the money as the server has it");
    }

    [Fact]
    public void ShortOfBonesTheDialogOffersRechargeAndNothingIsBought()
    {
        int bones = Me.allRMB, dogs = game.Alice.Dogs.Count;
        ShopItem(5, 4, "60301001");
        Assert.False(ConfirmUi.i.buy.CompAct());
        Assert.True(ConfirmUi.i.pay.CompAct() && ConfirmUi.i.tip.CompAct());
        // The dialog's recharge opens the bones page; nothing is asked of the server.
        Tap("m_btnPayText");
        GameFixture.Frames(30);
        CloseShop();
        Assert.Equal(bones, Me.allRMB);
        Assert.Equal(dogs, game.Alice.Dogs.Count);
    }

    [Fact]
    public void RechargeGoesToTheStoreWhichAnswersUnpaidSoNothingIsCredited()
    {
        int bones = Me.rmbMoney, coins = Me.gameMoney;
        ShopItem(5, 2, "62010001");
        // The free bones are a device's offer wall: this platform (the editor's) has none, so the shop shows no button.
        Assert.False(Field<GUITexture>(ShopUi.i, "getBone").CompAct());
        Tap("buy");
        GameFixture.Frames(30);
        CloseShop();
        Assert.False(DarkUi.i.isAct);
        Assert.Equal(bones, Me.rmbMoney);
        Assert.Equal(coins, Me.gameMoney);
        Assert.Equal(bones, game.Alice.Rmb);
    }

    [Fact]
    public void DogStorageOpensFromLevel30AndSavesTheFloors()
    {
        // Alice, at level 5, is told the level it needs; dana, at 35, opens it.
        Assert.True(Me.level < Constants.storageOpenLv);
        TapShown("picStorageLight");
        GameFixture.Until(() => TipDlg.i.isAct, "the level notice");
        Assert.Null(StorageUI.i);
        Tap("TipDlg/m_btn");
        AccountTests.SwitchTo("dana@example.com", "dana123", "10003");
        try
        {
            GameServer.Dog dog = game.User("10003").Dogs[0];
            // A stale place on the server: saving the screen's floors puts the dog back where the game has it.
            lock (game.Server.World) dog.Store = 2;
            GameFixture.ClearScreen();
            TapShown("picStorageLight");
            GameFixture.Until(() => StorageUI.i != null && StorageUI.i.isAct, "the dog storage");
            Assert.Contains(StorageMgr.i.storageDic[1], d => d.dogId == dog.Id);
            Tap("StorageUI/ok");
            GameFixture.Until(() => TipDlg.i.isAct, "the save question");
            Tap("TipDlg/m_okBtn");
            GameFixture.Until(() => dog.Store == 1, "the floors saved");
            GameFixture.Until(() => StorageUI.i == null || !StorageUI.i.isAct, "the storage closed");
        }
        finally
        {
            AccountTests.SwitchTo("alice@example.com", "alice123", "10001");
        }
    }

    /// <summary>Buys the photo frame (30 days) from the shop's paint tab; it is sold back by <see cref="SellFromBag"/>.</summary>
    static BagItem BuyFrame() => ShopBuy(2, 12, "40b10001", out _);

    /// <summary>Places an item with a tap on it in its page of the bag (the placing controls show); closing the bag
    /// saves the place.</summary>
    void Place(BagItem item)
    {
        OpenBag(item);
        Tap(item.key);
        GameFixture.Until(() => PaintMgr.i.HasTf(item.key) && PaintUi.i != null && Field<GUITexture>(PaintUi.i, "guiPack").CompAct(), "the item placed");
    }

    void CloseBagAndSave(BagItem item)
    {
        Tap("BagUi/picClose");
        GameFixture.Until(() => game.Alice.Item(item.sId, item.idx).P != "", "the place saved");
    }

    /// <summary>A tap on the placed item in the bag selects it; its controls' pack button puts it back (saved as the bag closes).</summary>
    void PackUp(BagItem item)
    {
        if (!BagUi.i.isAct)
            Place(item);
        TapShown("paintPack");
        Tap("BagUi/picClose");
        GameFixture.Until(() => game.Alice.Item(item.sId, item.idx).P == "", item.key + " back in the bag");
    }

    [Fact]
    public void PlacedFurnitureIsSaved()
    {
        BagItem frame = BuyFrame();
        GameServer.BagItem onServer = game.Alice.Item(frame.sId, frame.idx);
        Place(frame);
        CloseBagAndSave(frame);
        Assert.Equal(BagMgr.i.ConcatPaintPosi(frame, frame.ver), onServer.P);
        PackUp(frame);
        Assert.False(PaintMgr.i.HasTf(frame.key));
        SellFromBag(frame);
    }

    [Fact]
    public void AnExpiredFrameIsRenewedThenSold()
    {
        // Dana's photo frame is past its end (the seed's): a tap offers renewal (80% of its price) or sale.
        AccountTests.SwitchTo("dana@example.com", "dana123", "10003");
        try
        {
            BagItem frame = BagMgr.i["40b10001_1"];
            Assert.True(frame.isExpire);
            int coins = Me.gameMoney;
            OpenBag(frame);
            Tap(frame.key);
            GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the renewal question");
            Tap("m_btnCancelText");
            GameFixture.Until(() => !frame.isExpire, "the frame renewed");
            Assert.Equal(coins - 80, Me.gameMoney);
            Assert.True(Mine.Item(frame.key).Et > DateTime.Now.AddDays(29));
            Tap("BagUi/picClose");
            SellFromBag(frame);
        }
        finally
        {
            AccountTests.SwitchTo("alice@example.com", "alice123", "10001");
        }
    }

    [Fact]
    public void PhotoFrameChooserClosedWithoutAPictureUploadsNothing()
    {
        BagItem frame = BuyFrame();
        try
        {
            // Placed, the frame is the selected item: its controls offer a picture.
            Place(frame);
            int ver = frame.ver;
            Tap("paintPic");
            Assert.NotNull(Field<object[]>(Native.i, "chooseParas"));
            // The device's image chooser closes with no image: no u/13, the frame keeps its picture.
            GameFixture.Until(() => Field<object[]>(Native.i, "chooseParas") == null, "the chooser closed");
            GameFixture.Frames(20);
            Assert.Equal(ver, frame.ver);
            Assert.Null(frame.path);
            Assert.False(game.Server.Uploads.ContainsKey(BagMgr.i.ConcatPath(frame)));
            PackUp(frame);
        }
        finally
        {
            SellFromBag(frame);
        }
    }

    static BagItem Chair => BagMgr.i[Constants.INIT_PAINT_CHAIR];

    /// <summary>Alice's chair placed (it is in the bag at the start) with its coin spot; taken back by TakeChairBack.</summary>
    MoneyOpt PlaceChair()
    {
        Place(Chair);
        CloseBagAndSave(Chair);
        return MoneyManager.Instance.GetMoneyOpt(Chair.key);
    }

    void TakeChairBack() => PackUp(Chair);

    [Fact]
    public void TeaPartyStartsOnAPlacedChairAndAVisitAsksForTheParties()
    {
        // A visit again to a player whose house the game holds asks for his parties (st/4) and when he was last seen.
        lock (game.Server.World) game.Server.World.User("10002").LastLogin = DateTime.Now.AddHours(-3);
        SocialTests.VisitBob();
        GameFixture.AtHome();
        SocialTests.VisitBob();
        GameFixture.Until(() => DataFactory.GetData<UserData>("10002").onlineDate == GameServer.Num.Date(game.Server.World.User("10002").LastLogin.Value), "st/4 answered");
        GameFixture.AtHome();

        MoneyOpt spot = PlaceChair();
        GameServer.BagItem onServer = game.Alice.Item(Chair.sId, Chair.idx);
        try
        {
            Assert.Equal((int)MoneyOpt.MoneyType.NONE, spot.NowType);
            // The party topics: nothing in the game opens them yet (the chair's handler is missing), so
            // the test asks what a tap on the chair would; the first topic (tea, 20 coins, 30 minutes) is tapped.
            SettleUi.OpenUI(BaseUI.SETTLE_UI, Chair);
            GameFixture.Until(() => SettleUi.i != null && SettleUi.i.IsAct, "the party topics");
            int coins = Me.gameMoney;
            Tap(Field<GUITexture[]>(SettleUi.i, "items")[0]);
            GameFixture.Until(() => spot.NowType == (int)MoneyOpt.MoneyType.PROCESSING, "the party started");
            Assert.False(SettleUi.i.IsAct);
            Assert.Equal(1, onServer.St);
            Assert.Equal(coins - 20, Me.gameMoney);
            Assert.Equal(coins - 20, game.Alice.Gm);
        }
        finally
        {
            lock (game.Server.World) { onServer.St = 0; onServer.StAt = null; }
            spot.Collected();
            TakeChairBack();
        }
    }

    [Fact]
    public void CoinsCollectedAtTheCoinSpotAreReportedAsTheTotal()
    {
        MoneyOpt spot = PlaceChair();
        GameServer.BagItem onServer = game.Alice.Item(Chair.sId, Chair.idx);
        int power = game.Alice.Power;
        // A tea party (60 coins) that ended a minute ago.
        lock (game.Server.World) { onServer.St = 1; onServer.StAt = DateTime.Now.AddMinutes(-31); }
        Chair.settleType = 1; Chair.settleLeft = 0; Chair.settleNow = DateTime.Now;
        spot.NowType = (int)MoneyOpt.MoneyType.CAN_SETTLE;
        try
        {
            // Out of power: the server refuses (rt 3) and the game asks for power; the party waits. (A tap on the coin
            // spot is MoneyManager.ClickPaint, which nothing in the game calls yet: the test asks it.)
            lock (game.Server.World) game.Alice.Power = 1;
            MoneyManager.Instance.ClickPaint(spot.transform.parent);
            GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the power alert");
            Assert.Equal(1, onServer.St);
            GameFixture.ClearScreen();
            lock (game.Server.World) game.Alice.Power = power;

            int coins = Me.gameMoney, pending = MoneyManager.collectMoney;
            MoneyManager.Instance.ClickPaint(spot.transform.parent);
            GameFixture.Until(() => spot.NowType == (int)MoneyOpt.MoneyType.NONE, "the coins dropped");
            Assert.Equal(0, onServer.St);
            foreach (Coin c in StandIn.AllObjects.Where(g => g != null).Select(g => g.GetComponent<Coin>()).Where(c => c != null).ToList())
                c.OverItem();
            GameFixture.Until(() => Me.gameMoney == coins + 60, "the coins picked up");
            // Cache mode: the game keeps the coins and reports its total when it quits (c/3).
            Assert.True(Constants.userCache);
            Assert.Equal(pending + 60, MoneyManager.collectMoney);
            MoneyManager.Instance.Exit();
            GameFixture.Until(() => game.Alice.Gm == Me.gameMoney, "c/3 on the server");
            Assert.Equal(0, MoneyManager.collectMoney);
        }
        finally
        {
            lock (game.Server.World) { onServer.St = 0; onServer.StAt = null; game.Alice.Power = power; }
            spot.Collected();
            TakeChairBack();
        }
    }
}
