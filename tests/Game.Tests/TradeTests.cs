using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests;

/// <summary>Trading: the market (job 20), the auction house (21), the auction street and stores (22), auction mail (23).</summary>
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

    /// <summary>A request bob's game would send, answered by the server stand-in.</summary>
    J AsBob(string m, string cmd, params (string k, object v)[] fields) =>
        game.As(Bob.Id, m, cmd, fields.SelectMany(f => new[] { f.k, f.v.ToString() }).ToArray());

    /// <summary>The OK button of the confirmation the game shows before it sends.</summary>
    static void ConfirmOk()
    {
        GameFixture.Until(() => TipDlg.i.isAct, "the confirmation");
        TipDlg.i.SendMessage("OnClickOK");
    }

    static MarketListItemAttr[] Rows() => MarketUI.i.m_listViewChild.GetComponentsInChildren<MarketListItemAttr>();

    /// <summary>After a listing the market turns to the tab of the player's lots, which shows them.</summary>
    /// <summary>The close button, once the list the last reply asked for is drawn (half a second later).</summary>
    static void CloseMarket()
    {
        GameFixture.Frames(20);
        MarketUI.GC();
        GameFixture.Frames(1);
    }

    static bool MyLotsShown() => MarketMgr.i.m_nCurrType == (int)MarketType.MyAdd && Rows().Length > 0;

    [Fact]
    public void MarketLotsChangeHandsBothWays()
    {
        // Bob buys item 30510001 in the shop and puts it on the market for 50 coins; alice opens the market and buys it.
        Assert.Equal("0", AsBob("s", "1", ("i", "30510001"))["rm"]);
        string bobIdx = Bob.Bag.Last(b => b.I == "30510001").Idx;
        Assert.Equal("0", AsBob("market", "3", ("obj_type", 1), ("i", "30510001"), ("idx", bobIdx), ("price", 50), ("price_is_gold", 1),
            ("time_limit", 1), ("seller_des", ""))["rm"]);
        int bobGm = Bob.Gm, aliceGm = DataFactory.MyUserData.gameMoney, had = GameFixture.Bag("30510001").Count;
        MarketUI.OpenUI();
        GameFixture.Until(() => MarketUI.i != null && Rows().Length > 0, "bob's lot in the market");
        Rows()[0].SendMessage("OnBtnClick", Rows()[0].m_btnBuy);
        ConfirmOk();
        GameFixture.Until(() => GameFixture.Bag("30510001").Count > had, "the bought item in alice's bag");
        Assert.Equal(aliceGm - 50, DataFactory.MyUserData.gameMoney);
        Assert.Equal(bobGm + 50, Bob.Gm);

        // Alice lists it again for 50 coins (MarketAddUI's add button, confirmed); bob buys it back.
        BagItem bought = GameFixture.Bag("30510001").Last();
        MarketMgr.i.SendAddItemRQ(bought.sId, bought.idx, 50, true, 1, bought.std.name, "");
        ConfirmOk();
        GameFixture.Until(() => GameFixture.Bag("30510001").Count == had && MyLotsShown(), "alice's lot among her lots");
        int uuid = MarketMgr.i.GetList((int)MarketType.MyAdd, 1)[0].m_tradeData.m_nUUID;
        int aliceServerGm = game.Alice.Gm;
        Assert.Equal("0", AsBob("market", "2", ("uuid", uuid))["rm"]);
        Assert.Equal(aliceServerGm + 50, game.Alice.Gm);
        Assert.Contains(Bob.Bag, b => b.I == "30510001");
        CloseMarket();
    }

    [Fact]
    public void MarketLotPastItsTimeRelistedThenWithdrawn()
    {
        BagItem item = GameFixture.Bag("30410001").First();
        MarketUI.OpenUI();
        GameFixture.Until(() => MarketUI.i != null, "the market");
        MarketMgr.i.SendAddItemRQ(item.sId, item.idx, 30, true, 1, item.std.name, "");
        ConfirmOk();
        GameFixture.Until(MyLotsShown, "alice's lot among her lots");
        int uuid = MarketMgr.i.GetList((int)MarketType.MyAdd, 1)[0].m_tradeData.m_nUUID;
        lock (W) W.Market.First(l => l.Id == uuid).End = DateTime.Now.AddMinutes(-1);

        // Reopened on "my lots past their time": the lot is there and goes on sale again.
        CloseMarket();
        MarketUI.OpenUI((int)MarketType.MyExpire);
        GameFixture.Until(() => MarketUI.i != null && Rows().Length > 0, "the lot past its time");
        Rows()[0].SendMessage("OnBtnClick", Rows()[0].m_btnContinue);
        ConfirmOk();
        GameFixture.Until(MyLotsShown, "the relisted lot among alice's lots");
        Assert.True(W.Market.First(l => l.Id == uuid).End > DateTime.Now);

        // Withdrawn: the item comes back to the bag.
        Rows()[0].SendMessage("OnBtnClick", Rows()[0].m_btnRemove);
        ConfirmOk();
        GameFixture.Until(() => GameFixture.Bag("30410001").Count > 0, "the withdrawn item in the bag");
        Assert.DoesNotContain(W.Market, l => l.Id == uuid);
        CloseMarket();
    }

    /// <summary>Bob buys an item in the shop and puts it in slot 1 of the street's first store: start 10, fixed price 30 coins.</summary>
    int BobLists(string item = "30510001", int index = 1)
    {
        Assert.Equal("0", AsBob("s", "1", ("i", item))["rm"]);
        J reply = AsBob("auction", "5", ("store_id", 1), ("index", index), ("item_type", 1), ("i", item), ("idx", Bob.Bag.Last(b => b.I == item).Idx),
            ("money_type", 2), ("price", 10), ("fixed_price", 30), ("des", ""));
        Assert.Equal("0", reply["rm"]);
        return Num.Int(((J)reply["auction_data"])["id"].ToString());
    }

    /// <summary>The way into the street's first store (AuctionHomeInfoUI's visit), until it is ready as the caller
    /// needs it (by default: its lots in their slots).</summary>
    static void EnterHouse(Func<bool> ready = null, string what = "the auction house's lots")
    {
        ready ??= () => AuctionHouseMgr.i.m_auctionHouseItemData.Count > 0;
        AuctionStreetLogic.SendGetStreet(null);
        GameFixture.Until(() => AuctionStreetMgr.i.m_storeLt.Count > 0, "the auction street's stores");
        AuctionHouseMgr.i.m_CurrentStoredata = AuctionStreetMgr.i.GetDataById(1);
        AuctionHouseScene.LoadAuctionHouse(Locale.AuctionHouse);
        GameFixture.Until(() => AuctionHouseScene.i != null && AuctionHouseUI.i != null && ready(), what);
    }

    /// <summary>Home, as from the park.</summary>
    static void LeaveHouse()
    {
        House.i.Enter();
        GameFixture.Until(() => AuctionHouseScene.i == null && (Global.i.loc == Locale.Room || Global.i.loc == Locale.Yard), "the house");
    }

    /// <summary>The preview of the lot in slot index, as a tap on the slot opens it; OK with a bid or, unchecked, the fixed price.</summary>
    static void PreviewOk(int index, string bid)
    {
        GameFixture.Until(() => AuctionHouseMgr.i.m_auctionHouseItemData.ContainsKey(index), "the lot in slot " + index);
        AuctionHouseScene.i.grid.transform.GetChild(index).SendMessage("OnClick");
        GameFixture.Until(() => AuctionHousePreviewUI.i != null && AuctionHousePreviewUI.i.gameObject.activeSelf, "the lot's preview");
        AuctionHousePreviewUI.i.m_CheckAuction.isChecked = bid != null;
        AuctionHousePreviewUI.i.m_inputAuctionPrice.text = bid ?? "";
        AuctionHousePreviewUI.i.OnClickRightBtn();
    }

    static int Gm => DataFactory.MyUserData.gameMoney;

    [Fact]
    public void AuctionHouseListBidBuyTakeOff()
    {
        int bidLot = BobLists("30510001", 1), buyLot = BobLists("30510001", 2);
        EnterHouse();
        int gm = Gm, serverGm = game.Alice.Gm, had = GameFixture.Bag("30510001").Count;

        // Alice bids 12 coins on bob's lot in slot 1: the bid is held.
        PreviewOk(1, "12");
        GameFixture.Until(() => AuctionHouseMgr.i.m_auctionHouseItemData[1].nTopPriceUserId == 10001, "alice's bid on the lot");
        Assert.Equal(gm - 12, Gm);
        Assert.Equal(serverGm - 12, game.Alice.Gm);

        // She buys the lot in slot 2 at its fixed price, 30 coins.
        PreviewOk(2, null);
        GameFixture.Until(() => AuctionHouseMgr.i.m_auctionHouseItemData[2].itemType == 0, "slot 2 empty");
        Assert.Equal(gm - 12 - 30, Gm);
        Assert.DoesNotContain(W.Auctions, l => l.Id == buyLot);

        // She lists her item 30410001 in slot 0 (the listing screen's add button) and takes it off again.
        BagItem item = GameFixture.Bag("30410001").First();
        AuctionHouseLogic.SendAdd(AuctionHouseMgr.i.m_CurrentStoredata, 0, item, null, 2, 10, 20, "", null);
        GameFixture.Until(() => AuctionHouseMgr.i.m_auctionHouseItemData.ContainsKey(0) && GameFixture.Bag("30410001").Count == 0, "alice's lot in slot 0");
        Assert.Contains(W.Auctions, l => l.Index == 0 && l.Seller == "10001");
        PreviewOk(0, null);
        GameFixture.Until(() => AuctionHouseMgr.i.m_auctionHouseItemData[0].itemType == 0, "slot 0 empty again");
        Assert.DoesNotContain(W.Auctions, l => l.Index == 0);
        TipDlg.i.SendMessage("OnClose");
        LeaveHouse();

        // Bob takes his other lot off; the mail gives alice her bid back, the bought item and her own.
        Assert.Equal("0", AsBob("auction", "4", ("id", bidLot))["rm"]);
        TakeMails();
        Assert.Equal(gm - 30, Gm);
        Assert.Equal(had + 1, GameFixture.Bag("30510001").Count);
        Assert.Single(GameFixture.Bag("30410001"));
    }

    /// <summary>Bob's auction mail taken on the server, as his game would.</summary>
    void BobTakesMails()
    {
        foreach (AuctionMail m in W.AuctionMails.Where(m => m.To == "10002" && !m.Taken).ToList())
            Assert.Equal("0", AsBob("auction", "10", ("email_id", m.Id))["rm"]);
    }

    [Fact]
    public void AuctionMailPaysTheSellerAndRefundsTheBidder()
    {
        // Alice lists 30410001 (start 10, fixed 20); bob bids 11, then buys it at the fixed price.
        BagItem item = GameFixture.Bag("30410001").First();
        AuctionHouseMgr.i.m_CurrentStoredata = AuctionStreetMgr.i.GetDataById(1) ?? new AuctionStoreData { nId = 1 };
        AuctionHouseLogic.SendAdd(AuctionHouseMgr.i.m_CurrentStoredata, 5, item, null, 2, 10, 20, "", null);
        GameFixture.Until(() => GameFixture.Bag("30410001").Count == 0, "alice's lot listed");
        int lot = W.Auctions.First(l => l.Seller == "10001").Id, bobGm = Bob.Gm, gm = Gm;
        Assert.Equal("0", AsBob("auction", "2", ("id", lot), ("price", 11))["rm"]);
        Assert.Equal("0", AsBob("auction", "3", ("id", lot))["rm"]);
        Assert.Equal(bobGm - 11 - 20, Bob.Gm);

        // The mail: the seller gets the fixed price, the bidder his bid back and the goods.
        Assert.Contains(W.AuctionMails, m => m.To == "10001" && m.State == 7 && !m.Taken);
        Assert.Contains(W.AuctionMails, m => m.To == "10002" && m.State == 8 && !m.Taken);
        TakeMails();
        Assert.Equal(gm + 20, Gm);
        BobTakesMails();
        Assert.Equal(bobGm - 20, Bob.Gm);
        Assert.Contains(Bob.Bag, b => b.I == "30410001");

        // Bob sells it back to alice at the same fixed price (she buys it as the preview's OK does).
        J back = AsBob("auction", "5", ("store_id", 1), ("index", 5), ("item_type", 1), ("i", "30410001"), ("idx", Bob.Bag.Last(b => b.I == "30410001").Idx),
            ("money_type", 2), ("price", 10), ("fixed_price", 20), ("des", ""));
        AuctionHouseLogic.SendBuy(Num.Int(((J)back["auction_data"])["id"].ToString()), null);
        GameFixture.Until(() => Gm == gm, "alice's purchase");
        TakeMails();
        BobTakesMails();
        Assert.Single(GameFixture.Bag("30410001"));
    }

    [Fact]
    public void AuctionBidNotAboveThePriceRefusedAndLotPastItsTimeGoesBack()
    {
        int lot = BobLists("30510001", 3);
        EnterHouse();
        int gm = Gm, serverGm = game.Alice.Gm;
        // The preview refuses a bid below the current price (10) before sending.
        PreviewOk(3, "5");
        GameFixture.Frames(10);
        Assert.Equal(gm, Gm);
        Assert.Equal("", W.Auctions.First(l => l.Id == lot).TopId);
        // Once alice holds the top bid (12), the server refuses a bid not above it (rm 3) and her money stays.
        PreviewOk(3, "12");
        GameFixture.Until(() => game.Alice.Gm == serverGm - 12 && Gm == game.Alice.Gm, "alice's bid");
        AuctionHouseLogic.SendBid(lot, 12, null);
        GameFixture.Frames(20);
        Assert.Equal(serverGm - 12, Gm);
        Assert.Equal(12, W.Auctions.First(l => l.Id == lot).Top);

        // The lot's time passes: the house shows the slot empty, alice wins it and bob gets the price, by mail.
        lock (W) W.Auctions.First(l => l.Id == lot).End = DateTime.Now.AddMinutes(-1);
        AuctionHouseLogic.SendGetAuctionHouseData(AuctionHouseMgr.i.m_CurrentStoredata, null);
        GameFixture.Until(() => !AuctionHouseMgr.i.m_auctionHouseItemData.ContainsKey(3), "the slot emptied");
        Assert.Contains(W.AuctionMails, m => m.To == "10001" && m.State == 2);
        Assert.Contains(W.AuctionMails, m => m.To == "10002" && m.State == 3 && m.Money == 12);
        TipDlg.i.SendMessage("OnClose");
        LeaveHouse();
        TakeMails();
        BobTakesMails();
    }

    /// <summary>Alice's auction mail, as the street's mail button opens it, each attachment taken.</summary>
    static void TakeMails()
    {
        AuctionEmailLogic.SendGetEmailList(null);
        GameFixture.Until(() => AuctionEmailUI.i != null, "the auction mail");
        foreach (AuctionEmailData mail in AuctionEmailMgr.i.auctionEmailLt.ToList())
        {
            if (mail.nReadState == 2) continue;
            AuctionEmailLogic.SendOpen(mail.nEmailId, null);
            GameFixture.Until(() => mail.nReadState == 2, "mail " + mail.nEmailId + " taken");
        }
        AuctionEmailUI.i.OnClickCloseBtn();
        GameFixture.Frames(1);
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

    /// <summary>The street, loaded as the auction house's way out loads it (its entry from the park is not in the sources).</summary>
    static void Street()
    {
        AuctionStreetScene.LoadStreet(Locale.AuctionStreet);
        GameFixture.Until(() => Global.i.loc == Locale.AuctionStreet && AuctionStreetUI.i != null && AuctionStreetMgr.i.m_storeLt.Count > 0, "the auction street");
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
            FamilyNewsTests.Found("Traders");
            ud.level = level; ud.gameMoney = gm; ud.rmbMoney = rmb;
            FMainPageUI.i.SendMessage("ClickButtons", FMainPageUI.i.btn_close.gameObject);

            // On the street she opens a store with the first template from the "open a store" form.
            Street();
            AuctionStreetUI.i.SendMessage("OnBtnClick", AuctionStreetUI.i.m_btnOpenStore);
            AuctionStoreItemDetailUI form = AuctionStreetUI.i.m_storeDetailUI;
            Assert.True(form.gameObject.activeSelf);
            form.input_Name.text = "Bone Shop";
            form.input_Des.text = "Fresh bones";
            form.input_RateMoney.text = "5";
            form.OnClickBuyBtn();
            GameFixture.Until(() => AuctionStreetMgr.i.m_myAuctionDataLt.Count == 1 && !form.gameObject.activeSelf, "alice's family store");
            GameServer.AuctionStore store = W.AuctionStores.Single(s => s.FamilyId == ud.family_id);
            Assert.Equal(("Bone Shop", "Fresh bones", 5), (store.Name, store.Declare, store.RateMoney));
            TipDlg.i.SendMessage("OnClose");

            // She finds its plate: the panel shows it; she visits it and changes its name in the house's settings.
            AuctionStreetMgr.i.DoRealFind(store.Idx);
            GameFixture.Until(() => AuctionHomeInfoUI.i.homeInfoPanel.activeSelf && AuctionHomeInfoUI.i.shopName.text.EndsWith("Bone Shop"), "the store's panel");
            AuctionHomeInfoUI.i.Visit();
            GameFixture.Until(() => AuctionHouseUI.i != null && AuctionHouseSettingUI.i != null && AuctionHouseMgr.i.m_CurrentStoredata.nId == store.Id, "alice's store");
            AuctionHouseUI.i.OnClickSettingUI();
            GameFixture.Frames(2);
            AuctionHouseSettingUI.i.input_Name.text = "Bone Palace";
            AuctionHouseSettingUI.i.OnClickModifyBtn();
            GameFixture.Until(() => store.Name == "Bone Palace" && !AuctionHouseSettingUI.i.gameObject.activeSelf, "the store renamed");
            Assert.Equal("Bone Palace", AuctionHouseMgr.i.m_CurrentStoredata.strName);
            TipDlg.i.SendMessage("OnClose");

            // Back on the street, to the park, where she dismisses the family.
            AuctionHouseUI.i.OnClickExitHouse();
            GameFixture.Until(() => Global.i.loc == Locale.AuctionStreet && AuctionStreetUI.i != null, "the street again");
            GameFixture.Tap(GameFixture.Field<GUITexture>(FixUi.i, "roomYard"));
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
        AuctionStreetUI.i.SendMessage("OnBtnClick", AuctionStreetUI.i.m_btnOpenStore);
        Assert.True(TipDlg.i.isAct);
        Assert.False(AuctionStreetUI.i.m_storeDetailUI.gameObject.activeSelf);
        TipDlg.i.SendMessage("OnClose");
        House.i.Enter();
        GameFixture.Until(() => AuctionStreetScene.i == null && Global.i.IsMyRoom && (Global.i.loc == Locale.Room || Global.i.loc == Locale.Yard), "the house");
    }

    /// <summary>The item's row in a listing screen's list, once it is there.</summary>
    static Transform Row(Transform list, BagItem item) => list.Cast<Transform>().FirstOrDefault(t => t.name == "item_" + item.key);

    [Fact]
    public void ItemListedOnTheMarketThroughItsListingScreen()
    {
        // The market's add button, then "an item": the listing screen shows the bag; alice picks 30410001 and asks 30 coins.
        BagItem item = GameFixture.Bag("30410001").First();
        MarketUI.OpenUI();
        GameFixture.Until(() => MarketUI.i != null, "the market");
        MarketUI.i.SendMessage("OnBtnClick", MarketUI.i.m_btnAdd);
        MarketUI.i.SendMessage("OnBtnClick", MarketUI.i.m_btnAddObj);
        GameFixture.Until(() => MarketAuctionUI.i != null && Row(MarketAuctionUI.i.m_bagUI.m_listViewChild, item) != null, "the listing screen's items");
        Row(MarketAuctionUI.i.m_bagUI.m_listViewChild, item).SendMessage("OnBtnClick");
        MarketAddUI add = MarketAuctionUI.i.m_bagUI.m_addUI;
        Assert.True(add.gameObject.activeSelf);
        add.m_input.text = "30";
        add.SendMessage("OnBtnClick", add.m_btnAdd);
        ConfirmOk();
        GameFixture.Until(MyLotsShown, "alice's lot among her lots");
        Assert.Contains(W.Market, l => l.Seller == "10001" && l.Price == 30 && l.Item?.I == "30410001");
        Assert.Empty(GameFixture.Bag("30410001"));

        // Withdrawn, the item comes back.
        Rows()[0].SendMessage("OnBtnClick", Rows()[0].m_btnRemove);
        ConfirmOk();
        GameFixture.Until(() => GameFixture.Bag("30410001").Count == 1, "the withdrawn item in the bag");
        CloseMarket();
    }

    [Fact]
    public void ItemListedInAnEmptySlotOfTheAuctionHouse()
    {
        EnterHouse(() => !NewDarkUI.i.isAct, "the auction house");

        // A tap on the empty slot 4 opens the listing screen; alice picks 30410001 on the items tab.
        BagItem item = GameFixture.Bag("30410001").First();
        AuctionHouseScene.i.grid.transform.GetChild(4).SendMessage("OnClick");
        GameFixture.Until(() => AuctionMarketUI.i != null, "the listing screen");
        AuctionMarketUI ui = AuctionMarketUI.i;
        ui.SendMessage("OnBtnClick", ui.m_btnItemTab);
        ui.SendMessage("OnBtnClick", Row(ui.m_listViewChild, item).gameObject);
        Assert.Equal(item.std.name, ui.m_txtName.text);

        // A fixed price below the start price is refused; 10 and 20 coins list it in slot 4.
        ui.m_CheckGold.isChecked = true;
        ui.m_inputPrice.text = "10";
        ui.m_inputFixedPrice.text = "5";
        ui.SendMessage("OnBtnClick", ui.m_btnAdd);
        Assert.True(TipDlg.i.isAct);
        TipDlg.i.SendMessage("OnClose");
        ui.m_inputFixedPrice.text = "20";
        ui.SendMessage("OnBtnClick", ui.m_btnAdd);
        GameFixture.Until(() => AuctionMarketUI.i == null && AuctionHouseMgr.i.m_auctionHouseItemData.ContainsKey(4), "alice's lot in slot 4");
        AuctionHouseItemData lot = AuctionHouseMgr.i.m_auctionHouseItemData[4];
        Assert.Equal((1, 10, 20, "30410001"), (lot.itemType, lot.nCurrentPrice, lot.nFixedPrice, lot.strItemId));
        Assert.False(lot.OverDue);
        Assert.Empty(GameFixture.Bag("30410001"));
        Assert.Contains(W.Auctions, l => l.Index == 4 && l.Seller == "10001" && l.Gold);

        // Taken off again; the item comes back by mail.
        PreviewOk(4, null);
        GameFixture.Until(() => AuctionHouseMgr.i.m_auctionHouseItemData[4].itemType == 0, "slot 4 empty again");
        TipDlg.i.SendMessage("OnClose");
        LeaveHouse();
        TakeMails();
        Assert.Single(GameFixture.Bag("30410001"));
    }
}
