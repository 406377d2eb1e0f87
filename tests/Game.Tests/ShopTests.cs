using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using static Game.Tests.GameFixture;

namespace Game.Tests;

/// <summary>The shop, bag, house and storage jobs: buying, recharge, free bones, placing and selling, paint, tea party, dog storage.</summary>
[Collection("game")]
public class ShopTests
{
    readonly GameFixture game;
    readonly ITestOutputHelper log;

    public ShopTests(GameFixture game, ITestOutputHelper log)
    {
        this.game = game;
        this.log = log;
        // What covers the house at the start (the licence alert, the daily reward) would take the taps: closed as a
        // user closes them.
        while (MsgConfirmUI.i.IsAct)
            Tap("btnTopClose");
        if (RwdUI.IsOpen)
            RwdUI.i.MouseUp(Field<GUITexture>(RwdUI.i, "guiClose"), Vector3.zero);
        GameFixture.Frames(2);
    }

    static UserData Me => DataFactory.MyUserData;

    /// <summary>Opens a page of the shop as the menu's cart does and taps an item on it.</summary>
    static void ShopItem(int type, int sub, string id)
    {
        ShopUi.ActPage(type, sub);
        GameFixture.Until(() => ShopUi.IsAct && GameObject.Find(id) != null, "the shop page with " + id);
        Tap(id);
        GameFixture.Until(() => ConfirmUi.i != null && ConfirmUi.i.buyData != null, "the confirm dialog of " + id);
    }

    static void CloseShop()
    {
        ShopUi.Unact();
        GameFixture.Frames(3);
    }

    [Fact]
    public void BuyFromTheShopTakesCoinsAndPutsTheItemInTheBag()
    {
        int coins = Me.gameMoney, had = GameFixture.Bag("30110001").Count;
        ShopItem(0, 2, "30110001");
        Tap("buy");
        GameFixture.Until(() => GameFixture.Bag("30110001").Count == had + 1, "the bought food in the bag");
        Assert.Equal(coins - 50, Me.gameMoney);
        CloseShop();
        BagItem bought = GameFixture.Bag("30110001").Last();
        lock (game.Server.World) Assert.NotNull(game.Alice.Item(bought.sId, bought.idx));
        // Sold back from the bag, so the bag is as it was.
        BagMgr.i.SaleItem(bought.key);
        GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the sale question");
        Tap("okTt");
        GameFixture.Until(() => game.Alice.Item(bought.sId, bought.idx) == null, "the food sold back");
        Settle();
    }

    /// <summary>Closes the daily task's reward a purchase may bring and waits for the game and the server to agree on the money.</summary>
    void Settle()
    {
        GameFixture.Frames(20);
        if (TaskComUI.i != null && TaskComUI.i.IsAct)
            TaskComUI.i.MouseUp(Field<GUITexture>(TaskComUI.i, "btnOK"), Vector3.zero);
        GameFixture.Until(() => Me.gameMoney == game.Alice.Gm && Me.allRMB == game.Alice.AllRmb, "the money as the server has it");
    }

    [Fact]
    public void ShortOfBonesTheDialogOffersRechargeAndNothingIsBought()
    {
        int bones = Me.allRMB, dogs = game.Alice.Dogs.Count;
        ShopItem(5, 4, "60301001");
        Assert.False(ConfirmUi.i.buy.CompAct());
        Assert.True(ConfirmUi.i.pay.CompAct() && ConfirmUi.i.tip.CompAct());
        // The shop asks nothing of the server when the wallet is short.
        ShopMgr.i.BuyItem("60301001");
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
        Tap("buy");
        GameFixture.Frames(30);
        CloseShop();
        Assert.False(DarkUi.i.isAct);
        Assert.Equal(bones, Me.rmbMoney);
        Assert.Equal(coins, Me.gameMoney);
        Assert.Equal(bones, game.Alice.Rmb);
    }

    [Fact]
    public void FreeBonesAndInviteOpenTheDeviceViewsThatCreditNothing()
    {
        int bones = Me.allRMB;
        bool answered = false;
        Native.i.GetFreeBone(null);
        GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the free-bone notice");
        Tap("okTt");
        Native.i.InviteFrd("MailDemoViewController", p => answered = true);
        GameFixture.Frames(30);
        Assert.False(MsgConfirmUI.i.IsAct);
        Assert.False(answered);
        Assert.Equal(bones, Me.allRMB);
        Assert.Equal(bones, game.Alice.AllRmb);
    }

    [Fact]
    public void DogStorageOpensFromLevel30AndSavesTheFloors()
    {
        // Alice, at level 5, is told the level it needs (what a tap on the button calls: her robot's button, as wide as
        // its placeholder picture, covers its centre); dana, at 35, opens it.
        UserUi.i.MouseUp(Field<GUITexture>(UserUi.i, "guiStorage"), Vector3.zero);
        GameFixture.Frames(10);
        Assert.True(StorageUI.i == null && TipDlg.i.gameObject.activeSelf);
        TipDlg.i.SendMessage("OnClickOK");
        AccountTests.SwitchTo("dana@example.com", "dana123", "10003");
        try
        {
            GameServer.Dog dog = game.User("10003").Dogs[0];
            // A stale place on the server: saving the screen's floors puts the dog back where the game has it.
            lock (game.Server.World) dog.Store = 2;
            Tap(Field<GUITexture>(UserUi.i, "guiStorage"));
            GameFixture.Until(() => StorageUI.i != null && StorageUI.i.isAct, "the dog storage");
            Assert.Contains(StorageMgr.i.storageDic[1], d => d.dogId == dog.Id);
            StorageUI.i.OnClickButtons(StorageUI.i.ok.gameObject);
            GameFixture.Frames(2);
            TipDlg.i.SendMessage("OnClickOK");
            GameFixture.Until(() => dog.Store == 1, "the floors saved");
            GameFixture.Until(() => StorageUI.i == null || !StorageUI.i.isAct, "the storage closed");
        }
        finally
        {
            AccountTests.SwitchTo("alice@example.com", "alice123", "10001");
        }
    }

    void SellFrame(BagItem frame)
    {
        BagMgr.i.SaleItem(frame.key);
        GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the sale question");
        Tap("okTt");
        GameFixture.Until(() => game.Alice.Item(frame.sId, frame.idx) == null, "the frame sold");
        Settle();
    }

    /// <summary>The photo frame (30 days) a test buys; it is sold back by <see cref="SellFrame"/>.</summary>
    const string Frame = "40b10001";

    /// <summary>Places an item from its page of the bag as a tap on it does (the house's placing controls show);
    /// closing the bag saves the place.</summary>
    void Place(BagItem item)
    {
        BagUi.i.typeIdx = item.typeIdx;
        BagMgr.i.SwitchItem(item, Vector3.zero);
        GameFixture.Until(() => PaintMgr.i.HasTf(item.key) && PaintUi.i != null && Field<GUITexture>(PaintUi.i, "guiPack").CompAct(), "the item placed");
        BagUi.i.isAct = false;
        RMenuUi.i.isAct = false;
        GameFixture.Until(() => game.Alice.Item(item.sId, item.idx).P != "", "the place saved");
    }

    void PackUp(BagItem item)
    {
        PaintUi.i.MouseUp(Field<GUITexture>(PaintUi.i, "guiPack"), Vector3.zero);
        GameFixture.Until(() => game.Alice.Item(item.sId, item.idx).P == "", "the frame back in the bag");
    }

    [Fact]
    public void PlacedFurnitureIsSavedAndAnExpiredOneIsRenewedOrSold()
    {
        GameFixture.ClearScreen();
        BagItem frame = GameFixture.Buy(Frame);
        GameServer.BagItem onServer = game.Alice.Item(frame.sId, frame.idx);
        Place(frame);
        Assert.Equal(BagMgr.i.ConcatPaintPosi(frame, frame.ver), onServer.P);
        PackUp(frame);
        Assert.False(PaintMgr.i.HasTf(frame.key));

        // A day passes for the frame's last day: expired, a tap offers renewal (80% of its price) or sale.
        lock (game.Server.World) onServer.Et = DateTime.Now;
        frame.day = 1;
        BagMgr.i.ChgDay();
        Assert.True(frame.isExpire);
        int coins = Me.gameMoney;
        BagMgr.i.SwitchItem(frame, Vector3.zero);
        GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the renewal question");
        MsgConfirmUI.i.MouseUp(Field<GUITexture>(MsgConfirmUI.i, "btnCancel"), Vector3.zero);
        GameFixture.Until(() => !frame.isExpire, "the frame renewed");
        Assert.Equal(coins - 80, Me.gameMoney);
        Assert.True(onServer.Et > DateTime.Now.AddDays(29));
        SellFrame(frame);
    }

    [Fact]
    public void PhotoFrameChooserClosedWithoutAPictureUploadsNothing()
    {
        GameFixture.ClearScreen();
        BagItem frame = GameFixture.Buy(Frame);
        try
        {
            Place(frame);
            // A tap on the placed frame selects it.
            PaintMgr.i.SwitchTarCamUi(PaintMgr.i.GetTf(frame.key), frame);
            GUITexture pic = Field<GUITexture>(PaintUi.i, "guiPic");
            Assert.True(pic.CompAct());
            int ver = frame.ver;
            string place = game.Alice.Item(frame.sId, frame.idx).P;
            PaintUi.i.MouseUp(pic, Vector3.zero);
            Assert.NotNull(Field<object[]>(Native.i, "chooseParas"));
            // The device's image chooser closes with no image: no u/13, the frame keeps its picture and place.
            GameFixture.Until(() => Field<object[]>(Native.i, "chooseParas") == null, "the chooser closed");
            GameFixture.Frames(20);
            Assert.Equal(ver, frame.ver);
            Assert.Null(frame.path);
            Assert.False(game.Server.Uploads.ContainsKey(BagMgr.i.ConcatPath(frame)));
            Assert.Equal(place, game.Alice.Item(frame.sId, frame.idx).P);
            PackUp(frame);
        }
        finally
        {
            SellFrame(frame);
        }
    }

    static BagItem Chair => BagMgr.i[Constants.INIT_PAINT_CHAIR];

    /// <summary>Alice's chair placed (it is in the bag at the start) with its coin spot; taken back by PackUp.</summary>
    MoneyOpt PlaceChair()
    {
        Place(Chair);
        PaintUi.Unact();
        return MoneyManager.Instance.GetMoneyOpt(Chair.key);
    }

    void TakeChairBack()
    {
        PaintMgr.i.SwitchTarCamUi(PaintMgr.i.GetTf(Chair.key), Chair);
        PackUp(Chair);
    }

    /// <summary>Visits a player's house, does what is given there, and comes home.</summary>
    static void Visit(string id, Action there)
    {
        Assert.True(ParkMgr.i.VisitUser(id));
        GameFixture.Until(() => Global.i.loc == Locale.Room && DataFactory.VisitUserId == id && !Global.i.IsMyRoom && !DarkUi.i.isAct, id + "'s house");
        GameFixture.Frames(30);
        there();
        House.optType = 2;
        DogMgr.outOptType = 2;
        House.i.Enter();
        GameFixture.Until(() => Global.i.IsMyRoom && Global.i.loc == Locale.Room && string.IsNullOrEmpty(DataFactory.VisitUserId), "alice's house");
        GameFixture.Frames(30);
    }

    [Fact]
    public void TeaPartyStartsOnAPlacedChairAndAVisitAsksForTheParties()
    {
        GameFixture.ClearScreen();
        // A visit again to a player whose house the game holds asks for his parties (st/4) and when he was last seen.
        lock (game.Server.World) game.Server.World.User("10002").LastLogin = DateTime.Now.AddHours(-3);
        Visit("10002", () =>
        {
            SettleMgr.ReqSettleTime("10002");
            GameFixture.Until(() => DataFactory.GetData<UserData>("10002").onlineDate == GameServer.Num.Date(game.Server.World.User("10002").LastLogin.Value), "st/4 answered");
        });

        MoneyOpt spot = PlaceChair();
        GameServer.BagItem onServer = game.Alice.Item(Chair.sId, Chair.idx);
        try
        {
            Assert.Equal((int)MoneyOpt.MoneyType.NONE, spot.NowType);
            // What a tap on the chair opens; the first topic (tea, 20 coins, 30 minutes) is chosen.
            SettleUi.OpenUI(BaseUI.SETTLE_UI, Chair);
            GameFixture.Until(() => SettleUi.i != null && SettleUi.i.IsAct, "the party topics");
            // The scene named its rows by their index after a '_' (SettleUi.MouseUp reads it).
            for (int row = 0; row < SettleUi.i.itemParents.Length; row++) SettleUi.i.itemParents[row].name = "item_" + row;
            GUITexture tea = Field<GUITexture[]>(SettleUi.i, "items")[0];
            int coins = Me.gameMoney;
            SettleUi.i.MouseDown(tea, Vector3.zero);
            SettleUi.i.MouseUp(tea, Vector3.zero);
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
        GameFixture.ClearScreen();
        MoneyOpt spot = PlaceChair();
        GameServer.BagItem onServer = game.Alice.Item(Chair.sId, Chair.idx);
        int power = game.Alice.Power;
        // A tea party (60 coins) that ended a minute ago.
        lock (game.Server.World) { onServer.St = 1; onServer.StAt = DateTime.Now.AddMinutes(-31); }
        Chair.settleType = 1; Chair.settleLeft = 0; Chair.settleNow = DateTime.Now;
        spot.NowType = (int)MoneyOpt.MoneyType.CAN_SETTLE;
        try
        {
            // Out of power: the server refuses (rt 3) and the game asks for power; the party waits.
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
