using UnityEngine;
using Xunit;
using Xunit.Abstractions;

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

    static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance).GetValue(o);

    GameServer.Player Alice => game.Server.World.User("10001");

    static UserData Me => DataFactory.MyUserData;

    static int Count(string id) => BagMgr.i.GetData(Global.i.ItemId2TypeIdx(id)).FindAll(b => b.sId == id).Count;

    static void Tap(string name) => Player.Program.Run("tap " + name);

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
        int coins = Me.gameMoney, had = Count("30110001");
        ShopItem(0, 2, "30110001");
        Tap("buy");
        GameFixture.Until(() => Count("30110001") == had + 1, "the bought food in the bag");
        Assert.Equal(coins - 50, Me.gameMoney);
        CloseShop();
        BagItem bought = BagMgr.i.GetData(Global.i.ItemId2TypeIdx("30110001")).FindLast(b => b.sId == "30110001");
        lock (game.Server.World) Assert.NotNull(Alice.Item(bought.sId, bought.idx));
        // Sold back from the bag, so the bag is as it was.
        BagMgr.i.SaleItem(bought.key);
        GameFixture.Until(() => MsgConfirmUI.i.IsAct, "the sale question");
        Tap("okTt");
        GameFixture.Until(() => Alice.Item(bought.sId, bought.idx) == null, "the food sold back");
        Settle();
    }

    /// <summary>Closes the daily task's reward a purchase may bring and waits for the game and the server to agree on the money.</summary>
    void Settle()
    {
        GameFixture.Frames(20);
        if (TaskComUI.i != null && TaskComUI.i.IsAct)
            TaskComUI.i.MouseUp(Field<GUITexture>(TaskComUI.i, "btnOK"), Vector3.zero);
        GameFixture.Until(() => Me.gameMoney == Alice.Gm && Me.allRMB == Alice.AllRmb, "the money as the server has it");
    }

    [Fact]
    public void ShortOfBonesTheDialogOffersRechargeAndNothingIsBought()
    {
        int bones = Me.allRMB, dogs = Alice.Dogs.Count;
        ShopItem(5, 4, "60301001");
        Assert.False(ConfirmUi.i.buy.CompAct());
        Assert.True(ConfirmUi.i.pay.CompAct() && ConfirmUi.i.tip.CompAct());
        // The shop asks nothing of the server when the wallet is short.
        ShopMgr.i.BuyItem("60301001");
        GameFixture.Frames(30);
        CloseShop();
        Assert.Equal(bones, Me.allRMB);
        Assert.Equal(dogs, Alice.Dogs.Count);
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
        Assert.Equal(bones, Alice.Rmb);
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
        Assert.Equal(bones, Alice.AllRmb);
    }

    [Fact]
    public void DogStorageOpensFromLevel30AndSavesTheFloors()
    {
        GUITexture storage = Field<GUITexture>(UserUi.i, "guiStorage");
        int level = Me.level;
        Me.level = Constants.storageOpenLv - 1;
        UserUi.i.MouseUp(storage, Vector3.zero);
        GameFixture.Frames(10);
        Assert.True(StorageUI.i == null && TipDlg.i.gameObject.activeSelf);
        TipDlg.i.SendMessage("OnClickOK");
        Me.level = Constants.storageOpenLv;
        try
        {
            // A stale place on the server: saving the screen's floors puts the dog back where the game has it.
            lock (game.Server.World) Alice.Dogs[0].Store = 2;
            UserUi.i.MouseUp(storage, Vector3.zero);
            GameFixture.Until(() => StorageUI.i != null && StorageUI.i.isAct, "the dog storage");
            Assert.Contains(StorageMgr.i.storageDic[1], d => d.dogId == Alice.Dogs[0].Id);
            StorageUI.i.OnClickButtons(StorageUI.i.ok.gameObject);
            GameFixture.Frames(2);
            TipDlg.i.SendMessage("OnClickOK");
            GameFixture.Until(() => Alice.Dogs[0].Store == 1, "the floors saved");
            GameFixture.Until(() => StorageUI.i == null || !StorageUI.i.isAct, "the storage closed");
        }
        finally
        {
            Me.level = level;
        }
    }
}
