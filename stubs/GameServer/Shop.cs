// Stands in for the game server's shop and bag: buying "s" (ShopMgr), using, placing, selling, renewing and syncing
// bag items "b" (BagMgr), tea parties "st" (SettleUi, SettleMgr) and the photo-frame upload u/13 (Native.ChooseOk).
using System.Text.Json;

namespace GameServer;

public static class Shop
{
    // Bag items a use takes away whole (BagMgr.DoUse: chest bag, chests and fireworks, special pills).
    private static readonly int[] UsedUp = { 0x50400000, 0x20500000, 0x20600000, 0x30600000 };
    private const int CARD_SUB = 0x000FF000, CAT = 0x000FF000, TOOL = 0x60200000, TOOL_BAG = 0x60300000;

    /// <summary>Cards that are neither the 0x602 cards nor the 0x603 pets (PayAction.IsBone, StdItem).</summary>
    public static bool IsBone(ItemDef d) => d.Type == Tables.CARD && d.Sub != TOOL && d.Sub != TOOL_BAG;
    /// <summary>Real-money bones, sold only through billing (PayAction.IsPayItem).</summary>
    public static bool IsPayItem(ItemDef d) => IsBone(d) && (d.NId & CARD_SUB) != CAT;

    /// <summary>Takes a price in the shop item's currency (leaves, bones, or coins); false when it is short.</summary>
    public static bool Charge(Player p, ShopDef sd, int price)
    {
        if (sd.BuyType != 1) return p.Pay(sd.IsCash, price);
        if (p.Leaf < price) return false;
        p.Leaf -= price;
        return true;
    }

    public static void Register(Server s)
    {
        World w = s.World;
        Tables t = w.Tables;

        // s/1 {i[, gm | s_c_d, sgm]} buy; s/4 a pet. The game debits locally; md carries the server's totals.
        Handler buy = r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            Money.TakeReport(r);
            ShopDef sd = t.ShopItem(r.S("i"));
            ItemDef def = t.Item(r.S("i"));
            // Real-money bones come only through billing; s/4 is the pet purchase, priced in the shop.
            if (sd == null || !sd.IsSale || def == null || IsPayItem(def)) return J.Refuse();
            int price = sd.Price;
            float off = t.SaleOff(p.VipVal);
            if (sd.BuyType != 1 && off < 1 && price > 0) price = Math.Max(1, (int)Math.Floor(price * off));
            if (!Charge(p, sd, price)) return J.Refuse();
            J reply = J.Ok();
            if (def.Sub == Tables.SUB_PET)
            {
                int type = w.Rules.PetTypes.TryGetValue(def.Id, out int pt) ? pt : 1;
                Dog d = w.NewDog(p, type, def.Name, "1");
                J dd = w.DogData(p, d);
                dd["xt"] = new J();
                reply["dd"] = dd;
            }
            else if (def.Type == Tables.HOUSE) p.RoomType = def.HouseId;
            else if (IsBone(def))
            {
                p.Gm += Num.Int(def.Val3);
                reply["gm"] = p.Gm;
                reply["rmb"] = p.Rmb;
            }
            else
            {
                BagItem item = p.AddItem(t, def.Id);
                reply["idx"] = item.Idx;
            }
            reply["md"] = w.Money(p);
            return reply;
        };
        s.On("s", "1", buy);
        s.On("s", "4", buy);

        // b/1 {ut, i, idx, di} use: takes the item's use (val2) as BagMgr.UseItem does, and applies its effect.
        s.On("b", "1", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            // A firework goes off with the incense that lights it: then "i" and "idx" name both, joined by "_"
            // (FireWork.FingerDoubleClick); the game drops the incense from its bag whole.
            string[] ids = (r.S("i") ?? "").Split('_'), idxs = (r.S("idx") ?? "").Split('_');
            BagItem item = p.Item(ids[0], idxs[0]);
            ItemDef def = t.Item(ids[0]);
            BagItem with = ids.Length > 1 && idxs.Length > 1 ? p.Item(ids[1], idxs[1]) : null;
            if (item == null || def == null || ids.Length > 1 && with == null) return J.Refuse();
            if (with != null) p.Bag.Remove(with);
            if (UsedUp.Contains(def.Sub) || item.N <= def.SubVal) p.Bag.Remove(item);
            else item.N -= def.SubVal;
            J reply = J.Ok();
            Dog dog = (w.User(r.S("ut")) ?? p).Dog(r.I("di"));
            if (def.Sub == Tables.SUB_DRUG && dog != null) Restore(t, dog, true);
            else if (def.Sub == Tables.SUB_FOOD && (def.NId & 0x301F0000) == 0x30130000 && dog != null) Restore(t, dog, false);
            else if (def.Sub == Tables.SUB_POWER) p.Power = def.AddVal == 0 ? p.MaxPower : Math.Min(p.MaxPower, p.Power + def.AddVal);
            else if (def.Sub == 0x50400000 && w.Rules.ChestItems.Count > 0)
            {
                BagItem got = p.AddItem(t, w.Rules.ChestItems[Random.Shared.Next(w.Rules.ChestItems.Count)]);
                reply["bd"] = new List<J> { new J { ["i"] = got.I, ["idx"] = got.Idx } };
            }
            reply["upda"] = w.Upda(p);
            reply["dcd"] = new List<J>();
            return reply;
        });

        // b/2 {ii: {key: 0, ...}} sell: the item goes, its sale price comes in coins (GameUtils.GetSalePrice).
        s.On("b", "2", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            if (r.Obj("ii") is JsonElement ii)
                foreach (JsonProperty k in ii.EnumerateObject())
                {
                    BagItem item = p.Item(k.Name);
                    ItemDef def = item == null ? null : t.Item(item.I);
                    if (item == null) continue;
                    p.Bag.Remove(item);
                    ShopDef sd = t.ShopItem(item.I);
                    bool material = def != null && (def.Type == Tables.FEED || def.Type == Tables.PLAY);
                    int[] prices = t.Ints(sd != null && sd.IsCash && sd.IsSale ? "sale_rmb_price" : "sale_game_price", ',', "10,10");
                    p.Gm += sd == null || !sd.IsSale ? prices[0] : prices[material ? 0 : 1];
                }
            return new J { ["rm"] = "0", ["md"] = w.Money(p) };
        });

        // b/3 {ip: {key: place}, kf: {key: floor}} place or take down.
        s.On("b", "3", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            if (r.Obj("ip") is JsonElement ip)
                foreach (JsonProperty k in ip.EnumerateObject())
                    if (p.Item(k.Name) is BagItem item) item.P = Req.Text(k.Value) ?? "";
            if (r.Obj("kf") is JsonElement kf)
                foreach (JsonProperty k in kf.EnumerateObject())
                    if (p.Item(k.Name) is BagItem item) item.Fi = Num.Int(Req.Text(k.Value));
            return J.Ok();
        });

        // b/6 {i, idx} renew: renew_per of the shop price, in its currency; the item lasts its days again.
        s.On("b", "6", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            BagItem item = p.Item(r.S("i"), r.S("idx"));
            if (item == null) return J.Refuse();
            ShopDef sd = t.ShopItem(item.I) ?? new ShopDef { Price = t.Ints("sale_rmb_price", ',', "10,10")[1], IsCash = true };
            if (!Charge(p, sd, (int)(Num.Float(t.Con("renew_per", "0.8")) * sd.Price))) return J.Refuse();
            int days = t.Item(item.I)?.MaxDay ?? 0;
            item.Et = days > 0 ? DateTime.Now.AddDays(days) : null;
            item.Cm = 0;
            return new J { ["rm"] = "0", ["md"] = w.Money(p) };
        });

        // b/7: the bag as the server has it.
        s.On("b", "7", r => r.User == null ? Account.NoUser() : new J { ["rm"] = "0", ["bd"] = w.BagData(r.User) });

        // st/1 {i, idx, st} a tea party on a placed item, for its topic's cost in coins and a use of power; st/4 {u}: u's
        // parties (stled) and when u was last seen (lft).
        s.On("st", "1", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            Money.TakeReport(r);
            BagItem item = p.Item(r.S("i"), r.S("idx"));
            if (item == null || !t.Settles.TryGetValue(r.S("st") ?? "", out var topic)) return J.Refuse();
            int cost = Num.Int(topic.GetValueOrDefault("cost")), power = Num.Int(t.Con("use_power_once", "1"));
            if (p.Gm < cost || p.Power <= power) return J.Refuse();
            p.Gm -= cost;
            p.Power -= power;
            item.St = r.I("st");
            item.StAt = DateTime.Now;
            return new J { ["rm"] = "0", ["md"] = w.Money(p), ["p"] = p.Power };
        });
        // st/3 {i, idx, u}: the party on u's item is collected once its time is over (else rt 2), for a use of power
        // (rt 3 when there is none left, as at the start); the game drops its coins and reads the power left (p).
        s.On("st", "3", r =>
        {
            Player owner = w.User(r.S("u")) ?? r.User;
            if (r.User == null || owner == null) return Account.NoUser();
            BagItem item = owner.Item(r.S("i"), r.S("idx"));
            if (item == null || item.St == 0 || item.StAt == null) return J.Refuse();
            int minutes = Num.Int(t.Settles.GetValueOrDefault(item.St.ToString())?.GetValueOrDefault("time"));
            if (DateTime.Now - item.StAt.Value < TimeSpan.FromMinutes(minutes)) return new J { ["rm"] = "1", ["rt"] = "2" };
            int power = Num.Int(t.Con("use_power_once", "1"));
            if (r.User.Power <= power) return new J { ["rm"] = "1", ["rt"] = "3" };
            r.User.Power -= power;
            item.St = 0;
            item.StAt = null;
            return new J { ["rm"] = "0", ["p"] = r.User.Power };
        });
        s.On("st", "4", r =>
        {
            Player owner = w.User(r.S("u")) ?? r.User;
            if (owner == null) return Account.NoUser();
            return new J { ["rm"] = "0", ["stled"] = owner.Bag.Where(b => b.St != 0).Select(w.ItemData).ToList(), ["lft"] = owner.LastLogin ?? DateTime.Now.AddDays(-30) };
        });

        // u/13 {p, item_id, item_idx, item_p, i} + file "img": a photo for a frame, kept at item_p on the download server.
        s.On("u", "13", r =>
        {
            Player p = r.User ?? w.User(r.S("i"));
            if (p == null) return Account.NoUser();
            BagItem item = p.Item(r.S("item_id"), r.S("item_idx"));
            if (item == null || !r.Files.TryGetValue("img", out byte[] img) || string.IsNullOrEmpty(r.S("item_p"))) return J.Refuse();
            s.Uploads[r.S("item_p")] = img;
            item.P = r.S("p") ?? item.P;
            return J.Ok();
        });
    }

    /// <summary>Needs back to their maxima, and health too (DataFactory.RevertPropertyToMax / ...NoHealth).</summary>
    private static void Restore(Tables t, Dog d, bool health)
    {
        var max = Tables.DogMax(t.Level(d.Exp));
        d.Hunger = max.hunger; d.Water = max.water; d.Clean = max.clean; d.Joy = t.MaxProp(3);
        d.Updated = DateTime.Now;
        if (health) { d.Health = t.MaxProp(4); d.SickSleep = null; }
    }
}
