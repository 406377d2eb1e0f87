using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests;

/// <summary>Trading: the market, the auction house, the auction street and stores, auction mail,
/// each reached and worked by a user's taps.</summary>
[Collection("game")]
public class TradeTests
{
    readonly GameFixture game;

    public TradeTests(GameFixture game)
    {
        this.game = game;
    }

    World W => game.Server.World;
    GameServer.Player Bob => W.User("10002");
    static int Gm => DataFactory.MyUserData.gameMoney;

    static void Tap(string name) => GameFixture.Tap(name);

    static void Type(string input, string text) => Player.Program.Run("type " + input + " " + text);

    /// <summary>A request bob's game would send, answered by the server stand-in.</summary>
    J AsBob(string m, string cmd, params (string k, object v)[] fields) =>
        game.As(Bob.Id, m, cmd, fields.SelectMany(f => new[] { f.k, f.v.ToString() }).ToArray());

    /// <summary>The dialog's button once it shows: OK of a confirmation (m_okBtn) or the single button of an alert (m_btn).</summary>
    static void Dialog(string button = "m_okBtn")
    {
        GameFixture.Until(() => TipDlg.i.isAct, "the dialog");
        Tap(button);
    }

    static MarketListItemAttr[] Rows() => MarketUI.i.m_listViewChild.GetComponentsInChildren<MarketListItemAttr>();

    static bool MyLotsShown() => MarketMgr.i.m_nCurrType == (int)MarketType.MyAdd && Rows().Length > 0;

    /// <summary>The market from the top bar, once its list (of at least 'lots' rows) is drawn.</summary>
    static void OpenMarket(int lots = 0)
    {
        Tap("picMarket");
        GameFixture.Until(() => MarketUI.i != null && Rows().Length >= lots, "the market");
        GameFixture.Frames(20);
    }

    /// <summary>The market's add button, "an item", the item's row, its price in coins, add and OK: the lot among my lots.</summary>
    static void ListOnMarket(BagItem item, int price)
    {
        Tap("MarketUI/m_btnAdd");
        Tap("m_btnAddObj");
        GameFixture.Until(() => MarketAuctionUI.i != null && MarketAuctionUI.i.m_bagUI.m_listViewChild.Find("item_" + item.key) != null, "the listing screen's items");
        GameFixture.Frames(5);
        Tap("item_" + item.key);
        Type("m_input", price.ToString());
        Tap("m_CheckGold");
        Tap("m_addUI/m_btnAdd");
        Dialog();
        GameFixture.Until(MyLotsShown, "alice's lot among her lots");
        GameFixture.Frames(20);
    }

    [Fact]
    public void MarketLotsChangeHandsBothWays()
    {
        // Bob buys item 30310001 in the shop and puts it on the market for 50 coins; alice opens the market, looks at
        // the lot and buys it.
        Assert.Equal("0", AsBob("s", "1", ("i", "30310001"))["rm"]);
        Assert.Equal("0", AsBob("market", "3", ("obj_type", 1), ("i", "30310001"), ("idx", Bob.Bag.Last(b => b.I == "30310001").Idx), ("price", 50),
            ("price_is_gold", 1), ("time_limit", 1), ("seller_des", ""))["rm"]);
        int bobGm = Bob.Gm, aliceGm = Gm, had = GameFixture.Bag("30310001").Count;
        OpenMarket(1);
        Tap("_item_0");
        Tap("m_btnSee");
        GameFixture.Until(() => MarketDetailUI.i != null && MarketDetailUI.i.gameObject.activeSelf, "the lot's detail");
        Tap("MarketDetailUI/m_btnClose");
        Tap("m_btnBuy");

        // She closes the market before the buy's reply comes (the server answers once its lock is let go): the item
        // still reaches her bag, and the market opened again shows the lots on sale.
        lock (W)
        {
            Dialog();
            Tap("MarketUI/m_btnClose");
            GameFixture.Until(() => MarketUI.i == null, "the market closed");
        }
        GameFixture.Until(() => GameFixture.Bag("30310001").Count > had, "the bought item in alice's bag");
        Assert.Equal(aliceGm - 50, Gm);
        Assert.Equal(bobGm + 50, Bob.Gm);
        OpenMarket(1);

        // Alice lists it again for 50 coins from the listing screen; bob buys it back.
        BagItem bought = GameFixture.Bag("30310001").Last();
        ListOnMarket(bought, 50);
        Assert.Equal(had, GameFixture.Bag("30310001").Count);
        int uuid = MarketMgr.i.GetList((int)MarketType.MyAdd, 1)[0].m_tradeData.m_nUUID;
        int aliceServerGm = game.Alice.Gm;
        Assert.Equal("0", AsBob("market", "2", ("uuid", uuid))["rm"]);
        Assert.Equal(aliceServerGm + 50, game.Alice.Gm);
        Assert.Contains(Bob.Bag, b => b.I == "30310001");
        Tap("MarketUI/m_btnClose");
    }

    [Fact]
    public void MarketLotPastItsTimeRelistedThenWithdrawn()
    {
        BagItem item = GameFixture.Bag("30410001").First();
        OpenMarket();
        ListOnMarket(item, 30);
        int uuid = MarketMgr.i.GetList((int)MarketType.MyAdd, 1)[0].m_tradeData.m_nUUID;
        Assert.Contains(W.Market, l => l.Id == uuid && l.Seller == "10001" && l.Price == 30 && l.Gold);
        lock (W) W.Market.First(l => l.Id == uuid).End = DateTime.Now.AddMinutes(-1);

        // Reopened, on "my lots past their time": the lot is there and goes on sale again.
        Tap("MarketUI/m_btnClose");
        OpenMarket();
        Tap("MarketUI/m_tabs3");
        GameFixture.Until(() => Rows().Length > 0, "the lot past its time");
        Tap("_item_0");
        Tap("m_btnContinue");
        Dialog();
        GameFixture.Until(MyLotsShown, "the relisted lot among alice's lots");
        Assert.True(W.Market.First(l => l.Id == uuid).End > DateTime.Now);

        // Withdrawn: the item comes back to the bag.
        GameFixture.Frames(20);
        Tap("_item_0");
        Tap("m_btnRemove");
        Dialog();
        GameFixture.Until(() => GameFixture.Bag("30410001").Count > 0, "the withdrawn item in the bag");
        Assert.DoesNotContain(W.Market, l => l.Id == uuid);
        Tap("MarketUI/m_btnClose");
    }

    /// <summary>Bob buys an item in the shop and puts it in slot index of the street's first store: start 10, fixed price 30 coins.</summary>
    int BobLists(string item, int index)
    {
        Assert.Equal("0", AsBob("s", "1", ("i", item))["rm"]);
        J reply = AsBob("auction", "5", ("store_id", 1), ("index", index), ("item_type", 1), ("i", item), ("idx", Bob.Bag.Last(b => b.I == item).Idx),
            ("money_type", 2), ("price", 10), ("fixed_price", 30), ("des", ""));
        Assert.Equal("0", reply["rm"]);
        return Num.Int(((J)reply["auction_data"])["id"].ToString());
    }

    /// <summary>The auction street, loaded as the auction house's way out loads it (its entry from the park is not in
    /// the sources); its first plate's panel shows the seeded store.</summary>
    static void Street()
    {
        AuctionStreetScene.LoadStreet(Locale.AuctionStreet);
        GameFixture.Until(() => Global.i.loc == Locale.AuctionStreet && AuctionStreetUI.i != null && AuctionHomeInfoUI.i.homeInfoPanel.activeSelf, "the auction street");
    }

    /// <summary>From the street, the plate panel's visit: the store's house, once its lots are in their slots.</summary>
    static void Visit()
    {
        Tap("btnVisit");
        GameFixture.Until(() => AuctionHouseScene.i != null && AuctionHouseUI.i != null && !NewDarkUI.i.isAct, "the auction house");
        GameFixture.Frames(10);
    }

    /// <summary>From the street, the way out to the park and from there home.</summary>
    static void Home()
    {
        Tap("yardTt");
        GameFixture.Until(() => Global.i.loc == Locale.Park && Park.i != null && Park.i.isEnter, "the park");
        Tap("yardTt");
        GameFixture.Until(() => AuctionStreetScene.i == null && Global.i.IsMyRoom && Global.i.loc == Locale.Room, "the house");
        GameFixture.Frames(30);
    }

    /// <summary>A tap on the lot in slot index opens its preview; with a bid the bid box is ticked and the bid typed, else
    /// it is left unticked (the fixed price); then its right button (OK, or the owner's take-off).</summary>
    static void PreviewOk(int index, string bid)
    {
        GameFixture.Until(() => AuctionHouseMgr.i.m_auctionHouseItemData.ContainsKey(index), "the lot in slot " + index);
        Tap("grid/" + index);
        GameFixture.Until(() => AuctionHousePreviewUI.i != null && AuctionHousePreviewUI.i.gameObject.activeSelf, "the lot's preview");
        UICheckbox bidBox = AuctionHousePreviewUI.i.m_CheckAuction;
        if (bidBox.gameObject.activeInHierarchy && bidBox.isChecked != (bid != null))
            Tap("m_CheckAuction");
        if (bid != null)
            Type("m_inputAuctionPrice", bid);
        Tap("btnRight");
    }

    /// <summary>From the house, its way out to the street.</summary>
    static void Exit()
    {
        Tap("btnExit");
        GameFixture.Until(() => Global.i.loc == Locale.AuctionStreet && AuctionStreetUI.i != null && AuctionHouseScene.i == null, "the street");
    }

    /// <summary>On the street, its mail button: the newest mail's attachment taken, the list cleared, the mail closed.</summary>
    static void TakeNewestMail()
    {
        Tap("m_btnEmail");
        GameFixture.Until(() => AuctionEmailUI.i != null && AuctionEmailUI.i.grid.transform.childCount > 0, "the auction mail");
        GameFixture.Frames(2);
        AuctionEmailData mail = AuctionEmailMgr.i.auctionEmailLt[0];
        Tap("m_objEmailItemRes(Clone)");
        Tap("btnConfirm");
        GameFixture.Until(() => mail.nReadState == 2, "the mail's attachment taken");
        Tap("btnClear");
        GameFixture.Until(() => AuctionEmailMgr.i.auctionEmailLt.Count == 0, "the mail cleared");
        Tap("AuctionEmailUI/btnClose");
        GameFixture.Frames(2);
    }

    [Fact]
    public void AuctionHouseBidBuyAndTheirMails()
    {
        int bidLot = BobLists("30510001", 1), buyLot = BobLists("30510001", 2);
        Street();
        Visit();
        int gm = game.Alice.Gm, had = GameFixture.Bag("30510001").Count;

        // Alice bids 12 coins on bob's lot in slot 1: the bid is held.
        PreviewOk(1, "12");
        GameFixture.Until(() => AuctionHouseMgr.i.m_auctionHouseItemData[1].nTopPriceUserId == 10001, "alice's bid on the lot");
        Dialog("m_btn");
        Assert.Equal(gm - 12, Gm);
        Assert.Equal(gm - 12, game.Alice.Gm);

        // She buys the lot in slot 2 at its fixed price, 30 coins; her auction mail brings it.
        PreviewOk(2, null);
        GameFixture.Until(() => AuctionHouseMgr.i.m_auctionHouseItemData[2].itemType == 0, "slot 2 empty");
        Dialog("m_btn");
        Assert.Equal(gm - 12 - 30, Gm);
        Assert.DoesNotContain(W.Auctions, l => l.Id == buyLot);
        Exit();
        TakeNewestMail();
        Assert.Equal(had + 1, GameFixture.Bag("30510001").Count);

        // Bob takes his other lot off; the mail gives alice her bid back.
        Assert.Equal("0", AsBob("auction", "4", ("id", bidLot))["rm"]);
        TakeNewestMail();
        Assert.Equal(gm - 30, Gm);
        Home();
    }

    [Fact]
    public void AuctionBidBelowThePriceRefusedAndLotPastItsTimeLeavesTheHouse()
    {
        int lot = BobLists("30510001", 3);
        Street();
        Visit();
        int gm = Gm;
        // The preview refuses a bid below the current price (10) before sending.
        PreviewOk(3, "5");
        GameFixture.Frames(10);
        Assert.Equal(gm, Gm);
        Assert.Equal("", W.Auctions.First(l => l.Id == lot).TopId);
        Tap("btnClose");

        // The lot's time passes: the house's refresh shows the slot empty.
        lock (W) W.Auctions.First(l => l.Id == lot).End = DateTime.Now.AddMinutes(-1);
        Tap("btnRefresh");
        GameFixture.Until(() => !AuctionHouseMgr.i.m_auctionHouseItemData.ContainsKey(3) || AuctionHouseMgr.i.m_auctionHouseItemData[3].itemType == 0, "the slot emptied");
        Exit();
        Home();
    }

    [Fact]
    public void ItemListedInAnEmptySlotOfTheAuctionHouse()
    {
        Street();
        Visit();

        // A tap on the empty slot 4 opens the listing screen; alice picks 30410001 on the items tab.
        BagItem item = GameFixture.Bag("30410001").First();
        Tap("grid/4");
        GameFixture.Until(() => AuctionMarketUI.i != null, "the listing screen");
        Tap("m_btnItemTab");
        Tap("item_" + item.key);
        Assert.Equal(item.std.name, AuctionMarketUI.i.m_txtName.text);

        // A fixed price below the start price is refused; 10 and 20 coins list it in slot 4.
        Tap("m_gAddPanel/m_CheckGold");
        Type("m_inputPrice", "10");
        Type("m_inputFixedPrice", "5");
        Tap("m_gAddPanel/m_btnAdd");
        Dialog("m_btn");
        Type("m_inputFixedPrice", "20");
        Tap("m_gAddPanel/m_btnAdd");
        GameFixture.Until(() => AuctionMarketUI.i == null && AuctionHouseMgr.i.m_auctionHouseItemData.ContainsKey(4) && AuctionHouseMgr.i.m_auctionHouseItemData[4].itemType == 1, "alice's lot in slot 4");
        AuctionHouseItemData lot = AuctionHouseMgr.i.m_auctionHouseItemData[4];
        Assert.Equal((1, 10, 20, "30410001"), (lot.itemType, lot.nCurrentPrice, lot.nFixedPrice, lot.strItemId));
        Assert.Empty(GameFixture.Bag("30410001"));
        Assert.Contains(W.Auctions, l => l.Index == 4 && l.Seller == "10001" && l.Gold);

        // Taken off again (the owner's right button); the item comes back by mail.
        PreviewOk(4, null);
        GameFixture.Until(() => AuctionHouseMgr.i.m_auctionHouseItemData[4].itemType == 0, "slot 4 empty again");
        Dialog("m_btn");
        Exit();
        TakeNewestMail();
        Assert.Single(GameFixture.Bag("30410001"));
        Home();
    }

    /// <summary>The park's guild button, then the family list's create button (once in a family: "my family").</summary>
    static void Guild()
    {
        GameFixture.Tap(FixUi.i.guiMenuPark);
        GameFixture.Frames(10);
        GameFixture.Tap(GameFixture.Field<GUITexture>(FixUi.i, "guiGuild"));
        GameFixture.Until(() => HomePageUI.i != null && FamilyMgr.i.familiesDic.ContainsKey(" "), "the family list");
        Player.Program.Run("tap t_create");
    }

    [Fact]
    public void FamilyStoreOpenedOnTheStreetVisitedAndChanged()
    {
        UserData ud = DataFactory.MyUserData;
        int level = ud.level, gm = ud.gameMoney, rmb = ud.rmbMoney;
        GameFixture.ClearScreen();
        try
        {
            // Alice founds a family from the park's guild button (raised to what founding asks) and leads it.
            ud.level = 35; ud.gameMoney = 5000; ud.rmbMoney = 100;
            FamilyNewsTests.Found(game, "Traders");
            ud.level = level; ud.gameMoney = gm; ud.rmbMoney = rmb;
            Tap("FMainPageUI/btn_close");
            Tap("yardTt");
            GameFixture.Until(() => Park.i == null && Global.i.IsMyRoom && Global.i.loc == Locale.Room, "the house");

            // On the street she opens a store with the first template from the "open a store" form.
            Street();
            Tap("m_btnOpenStore");
            AuctionStoreItemDetailUI form = AuctionStreetUI.i.m_storeDetailUI;
            Assert.True(form.gameObject.activeSelf);
            Type("m_storeDetailUI/input_Name", "Bone Shop");
            Type("m_storeDetailUI/input_Des", "Fresh bones");
            Type("m_storeDetailUI/input_RateMoney", "5");
            // She cancels the form before the reply comes (held back by the server's lock): the store still opens
            // and its success shows.
            lock (W)
            {
                Tap("btnBuy");
                Tap("m_storeDetailUI/btnCancel");
                Assert.False(form.gameObject.activeSelf);
            }
            GameFixture.Until(() => AuctionStreetMgr.i.m_myAuctionDataLt.Count == 1 && TipDlg.i.isAct, "alice's family store");
            Assert.Equal(LocalLang.CREATE_SUCCESS, GameFixture.Field<TextMesh>(TipDlg.i, "m_content").text);
            GameServer.AuctionStore store = W.AuctionStores.Single(s => s.FamilyId == ud.family_id);
            Assert.Equal(("Bone Shop", "Fresh bones", 5), (store.Name, store.Declare, store.RateMoney));
            Dialog("m_btn");

            // She finds its plate by its number (the street's find panel); she visits it and changes its name in the
            // house's settings.
            Tap("findExtTt");
            GameFixture.Until(() => StandIn.guiButtons.Count > 0, "the find panel's number field");
            Tap("#1");
            Player.Program.Run("type keyboard " + (store.Idx + 1));
            Tap("findOkTt");
            GameFixture.Until(() => AuctionHomeInfoUI.i.homeInfoPanel.activeSelf && AuctionHomeInfoUI.i.shopName.text.EndsWith("Bone Shop"), "the store's panel");
            Visit();
            Assert.Equal(store.Id, AuctionHouseMgr.i.m_CurrentStoredata.nId);
            Tap("m_objSettingBtn");
            GameFixture.Until(() => AuctionHouseSettingUI.i.gameObject.activeSelf, "the store's settings");
            Type("AuctionHouseSettingUI/input_Name", "Bone Palace");
            Tap("btnModify");
            GameFixture.Until(() => store.Name == "Bone Palace" && !AuctionHouseSettingUI.i.gameObject.activeSelf, "the store renamed");
            Assert.Equal("Bone Palace", AuctionHouseMgr.i.m_CurrentStoredata.strName);
            Dialog("m_btn");

            // Back on the street, to the park, where she dismisses the family.
            Exit();
            Tap("yardTt");
            GameFixture.Until(() => Global.i.loc == Locale.Park && FixUi.i.guiMenuPark.gameObject.activeInHierarchy, "the park");
            Guild();
            GameFixture.Until(() => FMainPageUI.i != null, "the family page");
            FamilyNewsTests.Dismiss();
        }
        finally
        {
            ud.level = level; ud.gameMoney = gm; ud.rmbMoney = rmb;
            lock (W) W.AuctionStores.RemoveAll(s => s.FamilyId != 0);
            if (ud.family_id != 0) lock (W) W.Families.RemoveAll(f => f.Posts.ContainsKey("10001"));
            ud.family_id = 0;
            AuctionStreetMgr.i.m_nCurrIndx = 0;
            if (FamilyUI.i != null) FamilyUI.i.GC();
            if (TipDlg.i.isAct) TipDlg.i.SendMessage("OnClose");
            House.i.Enter();
            GameFixture.Until(() => House.i != null && Global.i.IsMyRoom && (Global.i.loc == Locale.Room || Global.i.loc == Locale.Yard), "alice's house");
        }
    }

    [Fact]
    public void StoreFormRefusedToWhoLeadsNoFamily()
    {
        Street();
        Tap("m_btnOpenStore");
        Assert.True(TipDlg.i.isAct);
        Assert.False(AuctionStreetUI.i.m_storeDetailUI.gameObject.activeSelf);
        Dialog("m_btn");
        Home();
    }
}
