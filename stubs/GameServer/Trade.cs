// Stands in for the game server's trading: the market "market" (MarketAction, MarketMgr: lots of an item or a pet
// another player buys, listing fees of xml/marketFee) and the auction street, houses and auction mail "auction"
// (AuctionAction; the protocol AuctionHouseLogic, AuctionStreetLogic and AuctionEmailLogic send).
namespace GameServer;

/// <summary>A market lot or an auction lot: an item (its bag entry) or a pet, kept while it is on sale.</summary>
public sealed class Lot
{
    public int Id, Store, Index, Type = 1, Limit, Price, Fixed, Top;
    public string Seller = "", Des = "", TopId = "";
    public bool Gold;
    public BagItem Item;
    public Dog Dog;
    public DateTime Start = DateTime.Now, End;
}

public sealed partial class Player
{
    public DateTime? LastMarketAdd;
}

public sealed class AuctionStore
{
    public int Id, Idx, RateMoney, FamilyId, StdId;
    public string Name = "", Declare = "";
}

public sealed class AuctionStd
{
    public int Id, RateMoney, Space;
}

public sealed class AuctionMail
{
    public int Id, State;
    public string To = "";
    public bool Taken, Gold;
    public J Lot;
    public int Money;
    public BagItem Item;
    public Dog Dog;
}

public sealed partial class World
{
    public List<Lot> Market = new List<Lot>(), Auctions = new List<Lot>();
    public List<AuctionStore> AuctionStores = new List<AuctionStore>();
    public List<AuctionStd> AuctionStds = new List<AuctionStd>();
    public List<AuctionMail> AuctionMails = new List<AuctionMail>();
    public int AuctionHours = 24;
    private int nextLot = 1, nextMail = 1;
    public int NextLot() => nextLot++;
    public int NextMail() => nextMail++;

    /// <summary>A bag entry moved into p's bag under p's next free index for that item.</summary>
    public BagItem GiveItem(Player p, BagItem b)
    {
        b.Idx = (p.Bag.Where(x => x.I == b.I).Select(x => Num.Int(x.Idx)).DefaultIfEmpty(0).Max() + 1).ToString();
        b.P = ""; b.Fi = 0; b.St = 0;
        p.Bag.Add(b);
        return b;
    }

    public void GiveDog(Player p, Dog d)
    {
        d.Store = 1;
        p.Dogs.Add(d);
        if (p.MainDog == 0) p.MainDog = d.Id;
    }

    /// <summary>Takes an item entry (i, idx) or a pet (di) out of p's keeping for a lot; false when he has neither.</summary>
    public bool TakeGoods(Player p, Req r, int type, Lot lot)
    {
        if (type == 1)
        {
            lot.Item = p.Item(r.S("i"), r.S("idx"));
            if (lot.Item == null) return false;
            p.Bag.Remove(lot.Item);
        }
        else
        {
            lot.Dog = p.Dog(r.I("di"));
            if (lot.Dog == null || p.Dogs.Count < 2) { lot.Dog = null; return false; }
            p.Dogs.Remove(lot.Dog);
            if (p.MainDog == lot.Dog.Id) p.MainDog = p.Dogs[0].Id;
        }
        return true;
    }

    public J Goods(Lot lot)
    {
        J j = new J();
        if (lot.Item != null) { J bd = ItemData(lot.Item); bd["ttlm"] = lot.Price; j["bd"] = bd; }
        if (lot.Dog != null) { J dd = DogData(User(lot.Seller) ?? new Player { Id = lot.Seller }, lot.Dog); dd["xt"] = new J(); j["dd"] = dd; }
        return j;
    }
}

public static class Trade
{
    public static void Register(Server s)
    {
        World w = s.World;
        Tables t = w.Tables;
        // marketFee: id → (hours, currency 1 coins 2 bones, fee).
        Dictionary<int, (int hours, int type, int count)> fees = new Dictionary<int, (int, int, int)>();
        foreach (var a in Tables.Rows(t.Folder, "marketFee.xml"))
            fees[Num.Int(a.GetValueOrDefault("id"))] = (Num.Int(a.GetValueOrDefault("time")), Num.Int(a.GetValueOrDefault("type")), Num.Int(a.GetValueOrDefault("count")));

        J MarketLot(Lot l)
        {
            J data = w.Goods(l);
            data["seller_des"] = Num.B64(l.Des);
            return new J
            {
                ["uuid"] = l.Id, ["seller_id"] = l.Seller, ["seller_name"] = Num.B64(w.User(l.Seller)?.Nick ?? ""), ["price"] = l.Price,
                ["price_is_gold"] = l.Gold ? 1 : 0, ["time_limit"] = l.Limit, ["time_start"] = l.Start, ["time_end"] = l.End, ["market_type"] = l.Type,
                ["data_json"] = data,
            };
        }
        J MarketFail(string code) => new J { ["rm"] = "1", ["ret_type"] = code };
        bool Fee(Player p, int limit)
        {
            if (!fees.TryGetValue(limit, out var fee)) return false;
            // The first time limit costs fee row 0 on the player's first listing of a day (MarketAddUI.IsFree).
            if (limit == 1 && p.LastMarketAdd?.Date != DateTime.Now.Date) fee = fees[0];
            return p.Pay(fee.type == 2, fee.count);
        }

        // market/1 {market_type[, uuid]}: 1 item lots, 2 pet lots on sale, 3 all the player's lots (the game sorts out those past
        // their time for its tab 4).
        s.On("market", "1", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            DateTime now = DateTime.Now;
            int type = r.I("market_type");
            IEnumerable<Lot> lots = w.Market;
            lots = type == 3 ? lots.Where(l => l.Seller == p.Id) : lots.Where(l => l.Type == type && l.End > now);
            if (r.Has("uuid")) lots = lots.Where(l => l.Id == r.I("uuid"));
            J data = new J();
            foreach (Lot l in lots.OrderByDescending(l => l.Id)) data[l.Id.ToString()] = MarketLot(l);
            return new J { ["rm"] = "0", ["market_data"] = data };
        });
        // market/3 {obj_type, i, idx | di, price, price_is_gold, time_limit, seller_des}: the item or pet goes on sale for the fee.
        s.On("market", "3", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            Money.TakeReport(r);
            int type = r.I("obj_type"), price = r.I("price");
            if (type != 1 && type != 2 || price <= 0 || !fees.ContainsKey(r.I("time_limit"))) return MarketFail("");
            Lot lot = new Lot { Type = type, Seller = p.Id, Price = price, Gold = r.S("price_is_gold") == "1", Limit = r.I("time_limit"), Des = Num.UnB64(r.S("seller_des")) };
            int gm = p.Gm, rmb = p.Rmb, bind = p.BindRmb;
            if (!Fee(p, lot.Limit)) return MarketFail(fees[lot.Limit].type == 2 ? "0_4" : "0_3");
            if (!w.TakeGoods(p, r, type, lot)) { p.Gm = gm; p.Rmb = rmb; p.BindRmb = bind; return MarketFail(""); }
            lot.Id = w.NextLot();
            lot.End = lot.Start.AddHours(fees[lot.Limit].hours);
            w.Market.Add(lot);
            p.LastMarketAdd = lot.Start;
            return new J { ["rm"] = "0", ["market_data"] = MarketLot(lot), ["last_market_add_time"] = p.LastMarketAdd, ["md"] = w.Money(p) };
        });
        // market/2 {uuid}: buy: the price goes from the buyer to the seller, the item or pet to the buyer.
        s.On("market", "2", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            Lot lot = w.Market.FirstOrDefault(l => l.Id == r.I("uuid"));
            if (lot == null) return MarketFail("0_1");
            if (lot.End <= DateTime.Now) return MarketFail("0_2");
            if (lot.Seller == p.Id) return MarketFail("0_5");
            if (!p.Pay(!lot.Gold, lot.Price)) return MarketFail(lot.Gold ? "0_3" : "0_4");
            if (w.User(lot.Seller) is Player seller) { if (lot.Gold) seller.Gm += lot.Price; else seller.Rmb += lot.Price; }
            w.Market.Remove(lot);
            if (lot.Item != null) w.GiveItem(p, lot.Item);
            if (lot.Dog != null) w.GiveDog(p, lot.Dog);
            J reply = new J { ["rm"] = "0", ["md"] = w.Money(p) };
            reply["market_data"] = MarketLot(lot);
            if (lot.Dog != null) ((J)((J)reply["market_data"])["data_json"])["dd"] = w.DogData(p, lot.Dog);
            return reply;
        });
        // market/4 {uuid}: the seller takes his lot back (bd or dd).
        s.On("market", "4", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            Lot lot = w.Market.FirstOrDefault(l => l.Id == r.I("uuid"));
            if (lot == null) return MarketFail("0_1");
            if (lot.Seller != p.Id) return MarketFail("");
            w.Market.Remove(lot);
            J reply = J.Ok();
            if (lot.Item != null) reply["bd"] = w.ItemData(w.GiveItem(p, lot.Item));
            if (lot.Dog != null) { w.GiveDog(p, lot.Dog); reply["dd"] = w.DogData(p, lot.Dog); }
            return reply;
        });
        // market/7 {uuid}: a lot past its time goes on sale again for its fee.
        s.On("market", "7", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            Lot lot = w.Market.FirstOrDefault(l => l.Id == r.I("uuid") && l.Seller == p.Id);
            if (lot == null) return MarketFail("0_1");
            if (!Fee(p, lot.Limit)) return MarketFail(fees.GetValueOrDefault(lot.Limit).type == 2 ? "0_4" : "0_3");
            lot.Start = DateTime.Now;
            p.LastMarketAdd = lot.Start;
            lot.End = lot.Start.AddHours(fees[lot.Limit].hours);
            return new J { ["rm"] = "0", ["market_data"] = MarketLot(lot), ["last_market_add_time"] = p.LastMarketAdd, ["md"] = w.Money(p) };
        });

        RegisterAuction(s);
    }

    // ---- auction: money_type 1 bones, 2 coins ----

    private static void RegisterAuction(Server s)
    {
        World w = s.World;

        J LotData(Lot l)
        {
            Player o = w.User(l.Seller), top = w.User(l.TopId);
            J j = new J
            {
                ["id"] = l.Id, ["index"] = l.Index, ["item_type"] = l.Type, ["money_type"] = l.Gold ? 2 : 1, ["current_price"] = l.TopId == "" ? l.Price : l.Top,
                ["fixed_price"] = l.Fixed, ["top_user_id"] = l.TopId == "" ? "0" : l.TopId, ["top_user_name"] = Num.B64(top?.Nick ?? ""),
                ["owner_id"] = l.Seller, ["owner_name"] = Num.B64(o?.Nick ?? ""), ["owner_sex"] = o?.Sex == "1" ? "1" : "0", ["des"] = l.Des, ["end_time"] = l.End,
            };
            foreach (var kv in w.Goods(l)) j[kv.Key] = kv.Value;
            return j;
        }
        J StoreData(AuctionStore st)
        {
            Family f = w.Families.FirstOrDefault(x => x.Id == st.FamilyId);
            return new J
            {
                ["id"] = st.Id, ["idx"] = st.Idx, ["name"] = st.Name, ["declare"] = st.Declare, ["rate_money"] = st.RateMoney, ["family_id"] = st.FamilyId,
                ["family_name"] = Num.B64(f?.Name ?? ""), ["family_lv"] = f?.Level ?? 0, ["over_due"] = f != null && f.Expire < DateTime.Now ? "1" : "0", ["std_id"] = st.StdId,
            };
        }
        void Mail(string to, int state, Lot l, int money, bool goods)
        {
            J lot = LotData(l);
            if (money > 0) lot["current_price"] = money;
            w.AuctionMails.Add(new AuctionMail { Id = w.NextMail(), To = to, State = state, Gold = l.Gold, Lot = lot, Money = money, Item = goods ? l.Item : null, Dog = goods ? l.Dog : null });
        }
        // Lots past their end: the top bidder gets the goods (2) and the seller the price (3), or the seller his goods (9).
        void Settle()
        {
            foreach (Lot l in w.Auctions.Where(l => l.End <= DateTime.Now).ToList())
            {
                w.Auctions.Remove(l);
                if (l.TopId != "") { Mail(l.TopId, 2, l, 0, true); Mail(l.Seller, 3, l, l.Top, false); }
                else Mail(l.Seller, 9, l, 0, true);
            }
        }
        J Md(Player p, string rm = "0") => new J { ["rm"] = rm, ["md"] = w.Money(p) };
        Lot Live(Req r, out J fail)
        {
            Settle();
            Lot l = w.Auctions.FirstOrDefault(x => x.Id == r.I("id"));
            fail = r.User == null ? Account.NoUser() : l == null ? Md(r.User, "1") : null;
            return l;
        }

        s.On("auction", "1", r =>
        {
            Settle();
            return new J { ["rm"] = "0", ["auction_list"] = w.Auctions.Where(l => l.Store == r.I("store_id")).OrderBy(l => l.Index).Select(LotData).ToList() };
        });
        // 2 {id, price} bid: the bid is held; the bidder it tops gets his bid back by mail (1).
        s.On("auction", "2", r =>
        {
            Lot l = Live(r, out J fail);
            if (fail != null) return fail;
            Player p = r.User;
            int price = r.I("price");
            if (l.Seller == p.Id) return Md(p, "4");
            if (l.TopId == "" ? price < l.Price : price <= l.Top) return Md(p, "3");
            if (!p.Pay(!l.Gold, price)) return Md(p, "4");
            if (l.TopId != "") Mail(l.TopId, 1, l, l.Top, false);
            l.TopId = p.Id;
            l.Top = price;
            J reply = Md(p);
            reply["auction_data"] = LotData(l);
            return reply;
        });
        // 3 {id} buy at the fixed price: goods to the buyer (6), the price to the seller (7), a top bid back (8).
        s.On("auction", "3", r =>
        {
            Lot l = Live(r, out J fail);
            if (fail != null) return fail;
            Player p = r.User;
            if (l.Seller == p.Id || l.Fixed <= 0 || !p.Pay(!l.Gold, l.Fixed)) return Md(p, "4");
            w.Auctions.Remove(l);
            Mail(p.Id, 6, l, 0, true);
            Mail(l.Seller, 7, l, l.Fixed, false);
            if (l.TopId != "") Mail(l.TopId, 8, l, l.Top, false);
            return Md(p);
        });
        // 4 {id} take off (the seller): goods back by mail (4), a top bid back (5).
        s.On("auction", "4", r =>
        {
            Lot l = Live(r, out J fail);
            if (fail != null) return fail;
            if (l.Seller != r.User.Id) return Md(r.User, "4");
            w.Auctions.Remove(l);
            Mail(l.Seller, 4, l, 0, true);
            if (l.TopId != "") Mail(l.TopId, 5, l, l.Top, false);
            return J.Ok();
        });
        // 5 {store_id, index, item_type, i+idx | di, money_type, price, fixed_price, des}: a new lot in a free slot.
        s.On("auction", "5", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            Settle();
            AuctionStore st = w.AuctionStores.FirstOrDefault(x => x.Id == r.I("store_id"));
            AuctionStd std = w.AuctionStds.FirstOrDefault(x => x.Id == st?.StdId);
            int index = r.I("index"), type = r.I("item_type");
            if (st == null || std == null || index < 0 || index >= std.Space || w.Auctions.Any(l => l.Store == st.Id && l.Index == index)
                || r.I("price") <= 0 || type != 1 && type != 2) return Md(p, "4");
            Lot lot = new Lot { Store = st.Id, Index = index, Type = type, Seller = p.Id, Gold = r.S("money_type") == "2", Price = r.I("price"),
                Fixed = r.I("fixed_price"), Des = r.S("des") ?? "", End = DateTime.Now.AddHours(w.AuctionHours) };
            if (!w.TakeGoods(p, r, type, lot)) return Md(p, "4");
            lot.Id = w.NextLot();
            w.Auctions.Add(lot);
            return new J { ["rm"] = "0", ["auction_data"] = LotData(lot) };
        });
        s.On("auction", "6", r => new J
        {
            ["rm"] = "0", ["store_std"] = w.AuctionStds.Select(x => new J { ["id"] = x.Id, ["rate_money"] = x.RateMoney, ["space"] = x.Space }).ToList(),
            ["store_list"] = w.AuctionStores.OrderBy(x => x.Idx).Select(StoreData).ToList(),
        });
        // 7 {name, family_id, declare, std_id, rate_money}: a family (its leader) opens a store for the template's price in family money.
        s.On("auction", "7", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            Family f = w.Families.FirstOrDefault(x => x.Id == r.I("family_id"));
            AuctionStd std = w.AuctionStds.FirstOrDefault(x => x.Id == r.I("std_id"));
            if (f == null || f.LeaderId != p.Id || std == null || f.Money < std.RateMoney || w.AuctionStores.Any(x => x.FamilyId == f.Id)) return J.Refuse();
            f.Money -= std.RateMoney;
            int idx = 0;
            while (w.AuctionStores.Any(x => x.Idx == idx)) idx++;
            AuctionStore st = new AuctionStore { Id = w.AuctionStores.Select(x => x.Id).DefaultIfEmpty(0).Max() + 1, Idx = idx, Name = r.S("name") ?? "",
                Declare = r.S("declare") ?? "", RateMoney = r.I("rate_money"), FamilyId = f.Id, StdId = std.Id };
            w.AuctionStores.Add(st);
            return new J { ["rm"] = "0", ["store_data"] = StoreData(st) };
        });
        // 8 {name, store_id, declare, rate_money}: the owning family's leader changes his store.
        s.On("auction", "8", r =>
        {
            AuctionStore st = w.AuctionStores.FirstOrDefault(x => x.Id == r.I("store_id"));
            Family f = w.Families.FirstOrDefault(x => x.Id == st?.FamilyId);
            if (r.User == null || f == null || f.LeaderId != r.User.Id) return J.Refuse();
            st.Name = r.S("name") ?? st.Name; st.Declare = r.S("declare") ?? st.Declare; st.RateMoney = r.I("rate_money");
            return J.Ok();
        });
        // 9 mail list; 10 {email_id} take a mail's money or goods (once); 11 clear the player's mails.
        s.On("auction", "9", r =>
        {
            if (r.User == null) return Account.NoUser();
            Settle();
            return new J { ["rm"] = "0", ["email_list"] = w.AuctionMails.Where(m => m.To == r.User.Id).OrderByDescending(m => m.Id).Select(m => new J
            {
                ["email_id"] = m.Id, ["read_state"] = m.Taken ? "2" : "0", ["auction_state"] = m.State, ["auction_data"] = m.Lot,
            }).ToList() };
        });
        s.On("auction", "10", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            AuctionMail m = w.AuctionMails.FirstOrDefault(x => x.Id == r.I("email_id") && x.To == p.Id);
            if (m == null || m.Taken) return J.Refuse();
            m.Taken = true;
            J reply = J.Ok();
            if (m.Money > 0)
            {
                if (m.Gold) p.Gm += m.Money; else p.Rmb += m.Money;
                reply["md"] = w.Money(p);
            }
            if (m.Item != null) reply["bd"] = w.ItemData(w.GiveItem(p, m.Item));
            if (m.Dog != null) { w.GiveDog(p, m.Dog); reply["dd"] = w.DogData(p, m.Dog); }
            return reply;
        });
        s.On("auction", "11", r =>
        {
            if (r.User == null) return Account.NoUser();
            w.AuctionMails.RemoveAll(m => m.To == r.User.Id);
            return J.Ok();
        });
    }
}
