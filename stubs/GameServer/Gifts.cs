// Stands in for the game server's gifts and courtship "g" (GiftAction, GiftManager, GiftUI; prices of xml/gift),
// the dogs' relations "inter" (InterAction, InterMng: relation records u, di, tu, tdi, v, o, bb, rate, xc, im) and
// breeding "baby" plus d/17, a dog given away by its code (BabyAction, BabyUI, InfoUi, DogAction). Gift states: 1 new, 2 taken, 3 thanked, 5 refused,
// 6 courtship taken, 7 courtship accepted (to the sender), 8 courtship refused (to the sender), 10 confession,
// 11 proposal.
namespace GameServer;

public sealed class Gift
{
    public string Uuid = Guid.NewGuid().ToString("N"), To = "", From = "", Msg = "", Item = "", Param = "";
    public int State = 1;
    public DateTime At = DateTime.Now;
}

/// <summary>Two dogs' relation: U's dog Di asked first (im "1" for him); Opt is the courtship stage (InterMng).</summary>
public sealed class Relation
{
    public string U = "", Tu = "";
    public int Di, Tdi, Val, Rate = 30, Baby, Xc;
    public string Opt = "1";
}

/// <summary>A puppy of U's dog Di (its mother, named Name) and Tu's dog Tdi, conceived At and born 4320 minutes on;
/// State 1 until adopted (2). Shown once inter/104 has shown it: its mother no longer waits at the birth.</summary>
public sealed class Baby
{
    public string Uuid = Guid.NewGuid().ToString("N"), U = "", Tu = "", Name = "";
    public int Di, Tdi, Type, State = 1;
    public string Sex = "1";
    public DateTime At = DateTime.Now;
    public bool Shown;

    public bool Born => DateTime.Now >= At.AddMinutes(World.CARRY_MINUTES);
}

public sealed partial class World
{
    public List<Gift> Gifts = new List<Gift>();
    public List<Relation> Relations = new List<Relation>();
    public List<Baby> Babies = new List<Baby>();
    /// <summary>How long a mother carries (BaseDogScript counts babyTime down from 4320 minutes).</summary>
    public const int CARRY_MINUTES = 4320;

    public Relation Rel(string u, int di, string tu, int tdi, bool make = true)
    {
        Relation r = Relations.FirstOrDefault(x => x.U == u && x.Di == di && x.Tu == tu && x.Tdi == tdi || x.U == tu && x.Di == tdi && x.Tu == u && x.Tdi == di);
        if (r == null && make && User(u)?.Dog(di) != null && User(tu)?.Dog(tdi) != null)
            Relations.Add(r = new Relation { U = u, Di = di, Tu = tu, Tdi = tdi });
        return r;
    }

    /// <summary>A relation as the asker sees it (his dog first).</summary>
    public J RelData(Relation x, string me)
    {
        bool mine = x.U == me;
        string tu = mine ? x.Tu : x.U;
        int di = mine ? x.Di : x.Tdi, tdi = mine ? x.Tdi : x.Di;
        Player o = User(tu);
        Dog d = User(me)?.Dog(di), td = o?.Dog(tdi);
        return new J
        {
            ["u"] = me, ["di"] = di, ["tu"] = tu, ["tdi"] = tdi, ["v"] = x.Val, ["o"] = x.Opt, ["bb"] = x.Baby, ["im"] = mine ? "1" : "0", ["rate"] = x.Rate,
            ["xc"] = x.Xc, ["tn"] = Num.B64(o?.Nick ?? ""), ["tdn"] = Num.B64(td?.Name ?? ""), ["tl"] = td == null ? 1 : Tables.Level(td.Exp),
            ["s"] = d?.Sex ?? "1", ["ts"] = td?.Sex ?? "1",
        };
    }

    public J BabyData(Baby b) => new J
    {
        ["uuid"] = b.Uuid, ["u"] = b.U, ["di"] = b.Di, ["tu"] = b.Tu, ["tdi"] = b.Tdi, ["dt"] = b.Type, ["ds"] = b.Sex, ["rela"] = "1",
        ["s"] = b.State, ["mn"] = Num.B64(b.Name), ["hx"] = 0,
    };
}

public static class Gifts
{
    public static void Register(Server s)
    {
        World w = s.World;
        Tables t = w.Tables;
        // xml/gift: item → (price, price_type 0 coins 1 bones).
        Dictionary<string, (int price, int type)> prices = Tables.Rows(t.Folder, "gift.xml")
            .Where(a => a.ContainsKey("item_id")).ToDictionary(a => a["item_id"], a => (Num.Int(a.GetValueOrDefault("price")), Num.Int(a.GetValueOrDefault("price_type"))));
        J GiftData(Gift g) => new J
        {
            ["uuid"] = g.Uuid, ["u"] = g.To, ["fu"] = g.From, ["fn"] = Num.B64(w.User(g.From)?.Nick ?? ""), ["s"] = g.State, ["sm"] = Num.B64(g.Msg),
            ["g_c"] = g.At, ["i"] = g.Item, ["gp"] = Num.B64(g.Param),
        };
        J Fail(string rt, string n = null) { J j = new J { ["rm"] = "1", ["rt"] = rt }; if (n != null) j["n"] = Num.B64(n); return j; }
        // A courtship gift's Param is "di|tdi" (the sender's dog, then the receiver's); the answer swaps them.
        Relation RelOf(Gift g)
        {
            string[] ids = g.Param.Split('|');
            return w.Rel(g.From, Num.Int(ids[0]), g.To, Num.Int(ids.Length > 1 ? ids[1] : "0"), false);
        }
        Gift Answer(Gift g, int state)
        {
            string[] ids = g.Param.Split('|');
            return new Gift { To = g.From, From = g.To, Item = g.Item, State = state, Param = ids.Length > 1 ? ids[1] + "|" + ids[0] : g.Param };
        }

        // g/1 {u, gt, g_c}: gifts to u: gt 1 the newest 10, 2 those after g_c, 3 the 10 before g_c; d: the senders.
        s.On("g", "1", r =>
        {
            Player p = w.User(r.S("u")) ?? r.User;
            if (p == null) return Account.NoUser();
            DateTime at = Social.DateParse(r.S("g_c"));
            IEnumerable<Gift> list = w.Gifts.Where(g => g.To == p.Id).OrderByDescending(g => g.At);
            list = Social.Page(list, g => g.At, r.S("gt"), at, 10);
            List<Gift> gifts = list.ToList();
            J senders = new J();
            foreach (string id in gifts.Select(g => g.From).Distinct()) if (w.User(id) is Player f) senders[id] = w.Card(f);
            return new J { ["rm"] = "0", ["gd"] = gifts.Select(GiftData).ToList(), ["d"] = senders };
        });
        // g/2 {u, i, sm} a gift at its gift-table price; g/10 confession, g/11 proposal {u, di, tdi, sm, i}.
        Handler send = r =>
        {
            Player p = r.User, to = w.User(r.S("u"));
            if (p == null) return Account.NoUser();
            Money.TakeReport(r);
            if (to == null || to == p || to.Black.Contains(p.Id) || !prices.TryGetValue(r.S("i") ?? "", out var pr) || t.Item(r.S("i")) == null) return Fail("1");
            Gift g = new Gift { To = to.Id, From = p.Id, Item = r.S("i"), Msg = Num.UnB64(r.S("sm")) };
            if (r.Cmd != "2")
            {
                Relation rel = w.Rel(p.Id, r.I("di"), to.Id, r.I("tdi"));
                if (rel == null) return Fail("1");
                if (rel.Opt == "7" || r.Cmd == "10" && rel.Opt == "4") return Fail("2", to.Nick);
                if (w.Gifts.Any(x => x.State >= 10 && x.From == p.Id && x.To == to.Id && x.Param == r.S("di") + "|" + r.S("tdi"))) return Fail("3", to.Nick);
                g.State = r.Cmd == "10" ? 10 : 11;
                g.Param = r.S("di") + "|" + r.S("tdi");
                bool mine = rel.U == p.Id;
                rel.Opt = r.Cmd == "10" ? (mine ? "2" : "3") : (mine ? "5" : "6");
            }
            if (!p.Pay(pr.type == 1, pr.price)) return Fail("0");
            w.Gifts.Add(g);
            return new J { ["rm"] = "0", ["gm"] = p.Gm, ["rmb"] = p.Rmb };
        };
        s.On("g", "2", send);
        s.On("g", "10", send);
        s.On("g", "11", send);
        // g/3 {uuid, i} take a gift (the item joins the bag); courtship gifts move the relation on (6, reply 7 to the sender).
        s.On("g", "3", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            Gift g = w.Gifts.FirstOrDefault(x => x.Uuid == r.S("uuid") && x.To == p.Id);
            if (g == null || g.State != 1 && g.State < 10) return Fail("1");
            BagItem item = p.AddItem(t, g.Item);
            if (g.State >= 10)
            {
                if (RelOf(g) is Relation rel) rel.Opt = g.State == 10 ? "4" : "7";
                w.Gifts.Add(Answer(g, 7));
            }
            g.State = g.State >= 10 ? 6 : 2;
            return new J { ["rm"] = "0", ["i"] = item.I, ["idx"] = item.Idx, ["md"] = w.Money(p), ["upda"] = new J { ["cl"] = p.Leaf } };
        });
        // g/4 {uuid, in} thanks (a news line to the sender); g/5 refuse (8 back to a courting sender); g/6 {uuid} the
        // relation's stage (oc); g/7 ignore a request; g/8 read a 7/8 answer (it goes).
        s.On("g", "4", r =>
        {
            Gift g = w.Gifts.FirstOrDefault(x => x.Uuid == r.S("uuid") && x.To == r.User?.Id);
            if (g == null) return Fail("1");
            g.State = 3;
            if (w.User(g.From) is Player from) w.AddNews(from, r.User, 5, "10104", r.User.Nick);
            return J.Ok();
        });
        s.On("g", "5", r =>
        {
            Gift g = w.Gifts.FirstOrDefault(x => x.Uuid == r.S("uuid") && x.To == r.User?.Id);
            if (g == null) return Fail("1");
            if (g.State >= 10)
            {
                if (RelOf(g) is Relation rel) rel.Opt = g.State == 10 ? "1" : "4";
                w.Gifts.Add(Answer(g, 8));
            }
            g.State = 5;
            return J.Ok();
        });
        s.On("g", "6", r =>
        {
            Gift g = w.Gifts.FirstOrDefault(x => x.Uuid == r.S("uuid"));
            if (g == null) return Fail("1");
            return new J { ["rm"] = "0", ["oc"] = RelOf(g)?.Opt ?? "1" };
        });
        s.On("g", "7", r => w.Gifts.RemoveAll(x => x.Uuid == r.S("uuid") && x.To == r.User?.Id) > 0 ? J.Ok() : Fail("1"));
        s.On("g", "8", r => w.Gifts.RemoveAll(x => x.Uuid == r.S("uuid") && x.To == r.User?.Id && (x.State == 7 || x.State == 8)) > 0 ? J.Ok() : Fail("1"));

        // inter/1 the player's relations; inter/9 {tu} those with tu (the main dogs' at least).
        s.On("inter", "1", r => r.User == null ? Account.NoUser()
            : new J { ["rm"] = "0", ["d"] = w.Relations.Where(x => x.U == r.User.Id || x.Tu == r.User.Id).Select(x => w.RelData(x, r.User.Id)).ToList() });
        s.On("inter", "9", r =>
        {
            Player p = r.User, o = w.User(r.S("tu"));
            if (p == null) return Account.NoUser();
            if (o != null && o != p) w.Rel(p.Id, p.MainDog, o.Id, o.MainDog);
            return new J { ["rm"] = "0", ["d"] = w.Relations.Where(x => x.U == p.Id && x.Tu == o?.Id || x.Tu == p.Id && x.U == o?.Id).Select(x => w.RelData(x, p.Id)).ToList() };
        });
        // inter/2 {tu, di, tdi, o}: an interaction raises the relation by interactive_open_val.
        s.On("inter", "2", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            Relation rel = w.Rel(p.Id, r.I("di"), r.S("tu"), r.I("tdi"));
            if (rel == null) return J.Refuse();
            int[] vals = t.Ints("interactive_val", ',', "-50,-25,0,100,300,600,1000");
            rel.Val = Math.Min(vals[^1], rel.Val + Math.Max(1, Num.Int(t.Con("interactive_open_val", "20"))));
            return new J { ["rm"] = "0", ["im"] = rel.U == p.Id ? "1" : "0", ["v"] = rel.Val };
        });
        s.On("inter", "4", r => J.Ok());
        s.On("inter", "10", r => J.Ok());
        // inter/103 {tu, di, tdi} breed (a couple, opt 7; rt 2 not a couple, 6 a baby already): the mother's owner gets a baby.
        s.On("inter", "103", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            Relation rel = w.Rel(p.Id, r.I("di"), r.S("tu"), r.I("tdi"), false);
            if (rel == null || rel.Opt != "7") return new J { ["rm"] = "1", ["rt"] = "2" };
            if (w.Babies.Any(b => b.State == 1 && (b.Di == r.I("di") || b.Tdi == r.I("di")))) return new J { ["rm"] = "1", ["rt"] = "6" };
            rel.Xc++;
            if (Random.Shared.Next(100) >= rel.Rate) return new J { ["rm"] = "1", ["rt"] = "3", ["xc"] = rel.Xc };
            Dog a = p.Dog(r.I("di")), b2 = w.User(r.S("tu"))?.Dog(r.I("tdi"));
            if (a == null || b2 == null) return J.Refuse();
            bool aMother = a.Sex == "2";
            Baby baby = new Baby { U = aMother ? p.Id : r.S("tu"), Di = aMother ? a.Id : b2.Id, Tu = aMother ? r.S("tu") : p.Id, Tdi = aMother ? b2.Id : a.Id,
                Type = Random.Shared.Next(2) == 0 ? a.Type : b2.Type, Sex = Random.Shared.Next(2) == 0 ? "1" : "2", Name = (aMother ? a : b2).Name };
            w.Babies.Add(baby);
            // The couple's breeding state (IBaby) goes back to "not yet": nothing is asked while the mother carries.
            rel.Baby = 1;
            return new J { ["rm"] = "0", ["bb"] = rel.Baby };
        });
        // inter/104 {di[, tu, tdi]}: the born puppies of that dog not yet adopted; shown, their mother no longer waits.
        s.On("inter", "104", r =>
        {
            List<Baby> born = w.Babies.Where(b => b.State == 1 && b.Born && (b.Di == r.I("di") || b.Tdi == r.I("di"))).ToList();
            born.ForEach(b => b.Shown = true);
            return new J { ["rm"] = "0", ["bbd"] = born.Select(w.BabyData).ToList() };
        });
        // inter/106 {tu, di, tdi}: one bone raises the breeding rate by 10 (to 100).
        s.On("inter", "106", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            Relation rel = w.Rel(p.Id, r.I("di"), r.S("tu"), r.I("tdi"), false);
            if (rel == null || rel.Rate >= 100 || !p.Pay(true, 1)) return J.Refuse();
            rel.Rate = Math.Min(100, rel.Rate + 10);
            return new J { ["rm"] = "0", ["rate"] = rel.Rate, ["rmb"] = p.Rmb };
        });

        // d/17 {di}: one of the player's dogs, not his first (InfoUi's 10135), given away: the code another player adopts it by.
        s.On("d", "17", r =>
        {
            Player p = r.User;
            Dog d = p?.Dog(r.I("di"));
            if (d == null || d == p.Dogs[0]) return J.Refuse();
            d.Code ??= Random.Shared.Next(100000, 999999).ToString();
            return new J { ["rm"] = "0", ["sc"] = Num.B64(d.Code) };
        });
        // baby/3 {dc}: the dog given away by that code, and its owner (the page names the dog in "mn"); baby/4 {uuid}: adopt
        // a litter's puppy (a new dog) or, by its code, the given dog (it leaves its owner).
        (Player owner, Dog dog) Given(string code) =>
            w.Players.SelectMany(o => o.Dogs.Select(d => (o, d))).FirstOrDefault(x => code != null && x.d.Code == code);
        s.On("baby", "3", r =>
        {
            var (o, d) = Given(r.S("dc"));
            if (o == null) return J.Refuse();
            return new J { ["rm"] = "0", ["d"] = w.UserBase(o),
                ["bbd"] = w.BabyData(new Baby { Uuid = d.Code, U = o.Id, Di = d.Id, Type = d.Type, Sex = d.Sex, Name = d.Name }) };
        });
        s.On("baby", "4", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            var (o, given) = Given(r.S("uuid"));
            if (o != null && o != p)
            {
                o.Dogs.Remove(given);
                if (o.MainDog == given.Id) o.MainDog = o.Dogs[0].Id;
                given.Code = null;
                p.Dogs.Add(given);
                return new J { ["rm"] = "0", ["dd"] = w.DogData(p, given) };
            }
            Baby b = w.Babies.FirstOrDefault(x => x.State == 1 && x.Uuid == r.S("uuid"));
            if (b == null) return J.Refuse();
            b.State = 2;
            Dog d = w.NewDog(p, b.Type, b.Name, b.Sex);
            d.Parents.AddRange(new[] { b.U + "_" + b.Di, b.Tu + "_" + b.Tdi });
            return new J { ["rm"] = "0", ["dd"] = w.DogData(p, d) };
        });
        // baby/1 {i} a dog card from the bag becomes a dog; baby/7 {di} a dog is let go; baby/8 the dog cards.
        s.On("baby", "1", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            BagItem card = p.Bag.FirstOrDefault(b => b.I == r.S("i"));
            if (card == null) return J.Refuse();
            p.Bag.Remove(card);
            Dog d = w.NewDog(p, w.Rules.PetTypes.GetValueOrDefault(card.I, 1), t.Item(card.I)?.Name ?? "", "1");
            return new J { ["rm"] = "0", ["dd"] = w.DogData(p, d) };
        });
        s.On("baby", "7", r =>
        {
            Player p = r.User;
            Dog d = p?.Dog(r.I("di"));
            if (d == null || p.Dogs.Count < 2) return J.Refuse();
            p.Dogs.Remove(d);
            if (p.MainDog == d.Id) p.MainDog = p.Dogs[0].Id;
            return J.Ok();
        });
        s.On("baby", "8", r => r.User == null ? Account.NoUser() : new J { ["rm"] = "0", ["dcd"] = r.User.Bag.Where(b => (t.Item(b.I)?.Sub ?? 0) == Tables.SUB_PET)
            .Select(b => new J { ["i"] = b.I, ["e"] = b.Et ?? DateTime.Now.AddDays(30) }).ToList() });
    }
}
