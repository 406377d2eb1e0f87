/*
 * Routes the server's replies for module "auction" by the command that was sent. A success parses
 * the reply into the house, street or mail manager and then refreshes whichever screen is open. A
 * refusal shows a notice instead. UpdMoney runs first on both paths, so money from "md" is current
 * before any screen redraws. CallBack runs last on success and passes the reply to the "callback"
 * carried in the sent data; on refusal only store commands 7 and 8 reach it. Successes with no
 * case here (2, 3 and 8) only update money and call back.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Handles the replies of m "auction" by the sent cmd: 1 house lots, 2 bid, 3 buy, 4 take off, 5 list a lot,
/// 6 street, 7 open store, 8 change store, 9 mail list, 10 take a mail's attachment, 11 clear mails.
/// A reply's "md" {gm, rmb} sets the player's money, on success and on refusal.
/// </summary>
public class AuctionAction : AbstractBaseAction
{
    public override void DoSuccess(JSONObject json)
    {
        // Money is set before any case, so screens refreshed below already show the new balance.
        UpdMoney(json);
        string cmd = json.GetSend<string>("cmd");
        switch (cmd)
        {
            case "1":
                AuctionHouseMgr.i.ParseHouse(json.GetRecd<ArrayList>("auction_list"));
                // A callback sent with the request takes over the refresh; only without one is the
                // open house scene redrawn here.
                if (json.GetSend<BtnClickCall>("callback") == null && AuctionHouseScene.i != null) AuctionHouseScene.i.Fresh();
                break;
            case "4":
                // -1 means no held lot has the sent id, and then the house is left unchanged.
                int off = -1;
                // The dictionary is keyed by slot index, not lot id, so every lot is scanned. For
                // example, lot id 42 in slot 3 gives off = 3, and slot 3 is replaced by an empty
                // lot.
                foreach (AuctionHouseItemData data in AuctionHouseMgr.i.m_auctionHouseItemData.Values)
                {
                    if (data.id == json.GetSend<int>("id")) off = data.index;
                }
                if (off >= 0) AuctionHouseMgr.i.AddData(AuctionHouseItemData.GenEmptyData(off));
                break;
            case "5":
                ParseAdd(json);
                break;
            case "6":
                AuctionStreetMgr.i.ParseStreet(json.GetRecd<ArrayList>("store_std"), json.GetRecd<ArrayList>("store_list"));
                // The street scene restarts at the plate the manager remembers, so a reload keeps
                // the player's place.
                if (AuctionStreetScene.i != null) AuctionStreetScene.i.SetStart(AuctionStreetMgr.i.m_nCurrIndx);
                break;
            case "7":
                // ParseStore gives null for a missing "store_data", and AddStore then ignores it;
                // otherwise the store replaces any store with the same id.
                AuctionStreetMgr.i.AddStore(AuctionStreetMgr.i.ParseStore(json.GetRecd<Hashtable>("store_data")));
                if (AuctionStreetScene.i != null) AuctionStreetScene.i.UpdateZone();
                break;
            case "9":
                AuctionEmailMgr.i.Parse(json.GetRecd<ArrayList>("email_list"));
                // An open mail window only rebuilds its list; otherwise the list is parsed first
                // so the newly opened window finds it.
                if (AuctionEmailUI.i != null) AuctionEmailUI.i.InitLeftData();
                else AuctionEmailUI.OpenUI();
                break;
            case "10":
                ParseOpen(json);
                break;
            case "11":
                // The list is emptied locally, and the right pane is closed before the left list
                // is rebuilt from the empty list.
                AuctionEmailMgr.i.auctionEmailLt.Clear();
                if (AuctionEmailUI.i != null)
                {
                    AuctionEmailUI.i.OnClickRightCloseBtn();
                    AuctionEmailUI.i.InitLeftData();
                }
                NoticeUi.iNote(LocalLang.CLEAR_EMAIL_SUCC);
                break;
        }
        // Runs after the case, so the callback sees the managers already updated.
        CallBack(json);
    }

    /// <summary>
    /// Store forms read "rm" themselves, so they hear refusals too; a refused lot request shows why and the house is
    /// fetched again.
    /// </summary>
    public override void DoFail(JSONObject json)
    {
        base.DoFail(json);
        UpdMoney(json);
        string cmd = json.GetSend<string>("cmd");
        // Store open and change refusals go to their callback and show no notice here.
        if (cmd == "7" || cmd == "8")
        {
            CallBack(json);
            return;
        }
        // Only bid, buy, take off and list get a notice; other refusals end after the base
        // handling and the money update.
        if (cmd != "2" && cmd != "3" && cmd != "4" && cmd != "5") return;
        // For example, "rm" = "2" shows the expired-item text; a missing or unknown code falls to
        // the general auction failure.
        switch (json.GetRecd<string>("rm"))
        {
            case "1":
                NoticeUi.iNote(LocalLang.FAIL_OFF_BOUGHT_BY_OTHER);
                break;
            case "2":
                NoticeUi.iNote(LocalLang.FAIL_BUY_ITEM_EXPIRED);
                break;
            case "3":
                NoticeUi.iNote(LocalLang.MONEY_CANT_LESS_THAN_CURRENT_AUCTION_PRICE);
                break;
            default:
                NoticeUi.iNote(LocalLang.AUCTION_FAIL);
                break;
        }
        // The lots are requested again with no callback, so the case "1" success path redraws the
        // open scene.
        if (AuctionHouseScene.i != null)
        {
            AuctionHouseLogic.SendGetAuctionHouseData(AuctionHouseMgr.i.m_CurrentStoredata, null);
        }
    }

    private static void CallBack(JSONObject json)
    {
        // Only requests that sent a callback are called back; a null one is skipped.
        BtnClickCall callBack = json.GetSend<BtnClickCall>("callback");
        if (callBack != null) callBack(json);
    }

    private static void UpdMoney(JSONObject json)
    {
        // Replies without "md" leave the money as it is; with it, both currencies are overwritten
        // from the one table.
        if (!json.RecdHasKey("md")) return;
        Hashtable table = json.GetRecd<Hashtable>("md");
        DataFactory.MyUserData.rmbMoney = CommonUtils.GetVal<int>(table, "rmb");
        DataFactory.MyUserData.gameMoney = CommonUtils.GetVal<int>(table, "gm");
    }

    /// <summary>The listed item leaves the bag, or the listed pet the player's pets; the lot fills its slot.</summary>
    private static void ParseAdd(JSONObject json)
    {
        // Type 1 is a bag item, keyed as id and index joined by "_". For example, "i" = "105" and
        // "idx" = "2" give "105_2". Any other type is treated as a pet found by "di".
        if (json.GetSend<int>("item_type") == 1)
        {
            BagItem item = BagMgr.i[json.GetSend<string>("i") + "_" + json.GetSend<string>("idx")];
            if (item != null) BagMgr.i.DelAddItem(item);
        }
        else
        {
            GameData dog = DataFactory.MyUserData.GetGameData(json.GetSend<int>("di"));
            if (dog != null)
            {
                DogMgr.i.GcDog(dog.key);
                DataFactory.MyUserData.DelGameData(dog);
            }
        }
        // A reply without lot data stops here, after the goods have already left the player.
        AuctionHouseItemData data = AuctionHouseMgr.Parse(json.GetRecd<Hashtable>("auction_data"));
        if (data == null) return;
        if (AuctionHouseScene.i != null) AuctionHouseScene.i.FreshItem(data);
        else AuctionHouseMgr.i.AddData(data);
    }

    /// <summary>The attachment is taken: goods come as "bd" (item) or "dd" (pet), money in "md".</summary>
    private static void ParseOpen(JSONObject json)
    {
        AuctionEmailData mail = AuctionEmailMgr.i.GetDataById(json.GetSend<int>("email_id"));
        // Read state 2 marks the attachment as taken; a mail not held is skipped, but its goods
        // are still added.
        if (mail != null) mail.nReadState = 2;
        Hashtable bd = json.GetRecd<Hashtable>("bd");
        if (bd != null)
        {
            BagItem item = BagMgr.i.GetBagItem(bd);
            if (item != null) BagMgr.i.AddItem(item.sId, item.idx);
        }
        Hashtable dd = json.GetRecd<Hashtable>("dd");
        if (dd != null)
        {
            // The pet is initialised with the player's ID and registered both in the user's pets
            // and in DataFactory under its key.
            GameData dog = ShopMgr.GetGameData(dd);
            dog.Init(DataFactory.MyUserData.ID);
            DataFactory.MyUserData.AddGameData(dog);
            DataFactory.SetData<GameData>(dog.key, dog);
            // Only in a room is the pet built in the scene, using the entry the user data holds
            // for its dogId.
            if (Global.i.loc == Locale.Room)
            {
                GameData mine = DataFactory.MyUserData.GetGameData(dog.dogId);
                if (mine != null) DogMgr.i.BldDog(mine);
            }
        }
        if (AuctionEmailUI.i != null) AuctionEmailUI.i.FreshUI();
        NoticeUi.iNote(LocalLang.GET_ATTACHMENT_SUCC);
    }
}
