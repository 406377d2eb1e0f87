// Stands in for the game server's events and side games: rankings "phb" (CPhbDataMgr), lotteries "loty"
// (LotteryMsgReceive, NActivityMgr; xml/lottery and the reward wheel of xml/rwd), achievements "ach" (AchieveManager),
// sign-in and recharge rewards "register"/"rechargeaward" (ActivityMgr; xml/lang/activity), the children's activity
// "childrenregister" and the Christmas tree and worship b/9-b/11 (ChildrenActivityMgr, BagMgr; xml/children_activity),
// the garden "farmmsg" (FarmMsgAction; xml/farm), mini-games "lg", park chests "chest" and the care robot "care".
// QQ's web calls "qq" are refused (no QQ platform here).
namespace GameServer;

public sealed class Cell
{
    public int Id, Stage;
    public bool Open;
    public string Plant = "";
    public DateTime Expire, Planted;
}

public sealed partial class Player
{
    public Dictionary<string, int> Ach = new Dictionary<string, int>();
    /// <summary>Sign-in days, last sign-in, reward ids taken ("register", "recharge", "children"), candies (in all and today), points.</summary>
    public int RegDays, Candy, CandyToday, Points, ChildDays, ChildAdded, ChestsToday, BonesCharged;
    public DateTime? RegAt, ChildAt;
    /// <summary>The care robot: until when it works, its energy, its automatic care.</summary>
    public DateTime? RobotUntil;
    public int CareEnergy;
    public bool AutoCare;
    /// <summary>The robot's hours left (upda hcm).</summary>
    public int RobotHours => RobotUntil > DateTime.Now ? (int)Math.Ceiling((RobotUntil.Value - DateTime.Now).TotalHours) : 0;
    public Dictionary<string, string> Taken = new Dictionary<string, string>();
    public List<Cell> Farm = new List<Cell>();
}

public static class Events
{
    public static void Register(Server s)
    {
        World w = s.World;
        Tables t = w.Tables;
        string Today() => DateTime.Now.ToString("yyyy-MM-dd");
        List<J> Items(Player p, string rewards)
        {
            List<J> got = new List<J>();
            foreach (string part in rewards.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = part.Split('_');
                if (t.Item(kv[0]) == null) continue;
                for (int n = Math.Max(1, kv.Length > 1 ? Num.Int(kv[1]) : 1); n > 0; n--)
                {
                    BagItem b = p.AddItem(t, kv[0]);
                    got.Add(new J { ["i"] = b.I, ["idx"] = b.Idx, ["n"] = b.N });
                }
            }
            return got;
        }

        // phb/<n> {p}: ranking n (CPhbUI's tabs: 0 level, 1 coins, 2 popularity, 3 love, 4 families), page p (from 0) of
        // 10: dphb rows {u, id, pn, o, n, fname, v}, mphb the asker's (a family's row: its head and money); 6 the beauty contest.
        s.On("phb", "*", r =>
        {
            Player me = r.User;
            int skip = Math.Max(0, r.I("p")) * 10;
            if (r.Cmd == "6")
            {
                List<Player> bty = w.Players.Where(x => x.BtyNum > 0).OrderByDescending(x => x.BtyTkt).ToList();
                J Row(Player x) => new J { ["uid"] = x.Id, ["n"] = Num.B64(x.Nick), ["o"] = bty.IndexOf(x) + 1, ["num"] = x.BtyNum, ["t"] = x.BtyTkt };
                J b = new J { ["rm"] = "0", ["dphb"] = bty.Skip(skip).Take(10).Select(Row).ToList() };
                if (me != null && me.BtyNum > 0) b["mphb"] = Row(me);
                return b;
            }
            if (r.Cmd == "4")
            {
                List<Family> fams = w.FamilyRanking();
                J F(Family f) => new J { ["u"] = f.LeaderId, ["id"] = f.Id, ["pn"] = w.User(f.LeaderId)?.Plate ?? 0, ["o"] = fams.IndexOf(f) + 1,
                    ["n"] = Num.B64(w.User(f.LeaderId)?.Nick ?? ""), ["fname"] = Num.B64(f.Name), ["v"] = f.Money };
                J fr = new J { ["rm"] = "0", ["dphb"] = fams.Skip(skip).Take(10).Select(F).ToList() };
                if (w.FamilyOf(me) is Family mine) fr["mphb"] = F(mine);
                return fr;
            }
            // The level tab ranks by experience and shows the level.
            Func<Player, int> val = r.Cmd switch { "1" => x => x.Gm, "2" => x => x.Popularity, "3" => x => x.Love, _ => x => x.Exp };
            List<Player> all = w.Players.OrderByDescending(val).ToList();
            J R(Player x) => new J { ["u"] = x.Id, ["id"] = x.Id, ["pn"] = x.Plate, ["o"] = all.IndexOf(x) + 1, ["n"] = Num.B64(x.Nick),
                ["fname"] = Num.B64(w.FamilyOf(x)?.Name ?? ""), ["v"] = r.Cmd is "1" or "2" or "3" ? val(x) : t.Level(x.Exp) };
            J reply = new J { ["rm"] = "0", ["dphb"] = all.Skip(skip).Take(10).Select(R).ToList() };
            if (me != null) reply["mphb"] = R(me);
            return reply;
        });

        // loty/1 {lt}: the reward wheel (lt 1 a free chance of the day, lt 2 five bones): lndex 1-based slot, md, bd.
        s.On("loty", "1", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            if (r.S("lt") == "2") { if (!p.Pay(true, 5)) return J.Refuse(); }
            else { if (p.RwdTimes <= 0) return J.Refuse(); p.RwdTimes--; }
            var rwd = Tables.Draw(t.Rewards, "rate");
            if (rwd == null) return J.Refuse();
            J reply = new J { ["rm"] = "0", ["lndex"] = t.Rewards.IndexOf(rwd) + 1 };
            if (Progress.Reward(t, p, rwd) is BagItem b) reply["bd"] = new J { ["i"] = b.I, ["idx"] = b.Idx };
            reply["md"] = w.Money(p);
            return reply;
        });
        // loty/2 the current day's items of xml/lottery ("a_b_c|"); loty/3 a 60-bone draw by prop: lndex, bd or dd (a pet).
        List<(DateTime from, DateTime to, List<Dictionary<string, string>> items)> days = Tables.Rows(t.Folder, "lottery.xml", "/*/*")
            .Select(d => (Social.DateParse(d.group.GetValueOrDefault("startTime")), Social.DateParse(d.group.GetValueOrDefault("endTime")), d.rows)).ToList();
        List<Dictionary<string, string>> Lottery() => days.FirstOrDefault(d => d.from <= DateTime.Now && DateTime.Now <= d.to).items ?? new List<Dictionary<string, string>>();
        s.On("loty", "2", r => new J { ["rm"] = "0", ["lottery_data"] = string.Join("_", Lottery().Select(a => a.GetValueOrDefault("item"))) + "|" });
        s.On("loty", "3", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            var items = Lottery();
            if (items.Count == 0 || !p.Pay(true, 60)) return J.Refuse();
            var won = Tables.Draw(items, "prop");
            string id = won.GetValueOrDefault("item");
            J reply = new J { ["rm"] = "0", ["lndex"] = items.IndexOf(won), ["md"] = w.Money(p) };
            if (t.Item(id)?.Sub == Tables.SUB_PET) reply["dd"] = w.DogData(p, w.NewDog(p, w.Rules.PetTypes.GetValueOrDefault(id, 1), t.Item(id).Name, "1"));
            else if (t.Item(id) != null) { BagItem b = p.AddItem(t, id); reply["bd"] = new J { ["i"] = b.I, ["idx"] = b.Idx }; }
            return reply;
        });

        // ach/1 {u}: u's achievement counters (1 visits made, 4 chests opened, 7 the coins held: "拥有金币" of
        // xml/lang/achieve_prop, the total MoneyManager reports; others as the game stored them); ach/2 {t, v}.
        s.On("ach", "1", r =>
        {
            Player p = w.User(r.S("u")) ?? r.User;
            if (p == null) return Account.NoUser();
            J ad = new J();
            foreach (var kv in p.Ach) ad[kv.Key] = kv.Value;
            ad["7"] = p.Gm;
            return new J { ["rm"] = "0", ["ad"] = ad };
        });
        s.On("ach", "2", r =>
        {
            if (r.User == null) return Account.NoUser();
            r.User.Ach[r.S("t") ?? "0"] = Math.Max(r.User.Ach.GetValueOrDefault(r.S("t") ?? "0"), r.I("v"));
            return J.Ok();
        });

        // register/1 state, /3 sign in (once a day), /2 {apply_award_id} an award of act 1 once its days are reached;
        // rechargeaward/1 state, /2 {apply_award_id} an award of act 2 once that many bones were bought.
        var acts = new Dictionary<string, List<Dictionary<string, string>>>();
        foreach (var (act, awards) in Tables.Rows(t.Folder, "lang/activity.xml", "/*/*")) acts[act.GetValueOrDefault("id") ?? ""] = awards;
        J RegData(Player p)
        {
            J d = new J { ["total_register_num"] = p.RegDays, ["received_award_id"] = p.Taken.GetValueOrDefault("register", "") };
            if (p.RegAt != null) d["last_reg_time"] = p.RegAt.Value;
            return new J { ["rm"] = "0", ["register_data"] = new J { ["data_json"] = d } };
        }
        J ChargeData(Player p) => new J { ["rm"] = "0", ["recharge_award_data"] = new J { ["data_json"] = new J { ["charged_bone_num"] = p.BonesCharged, ["received_award_id"] = p.Taken.GetValueOrDefault("recharge", "") } } };
        J Award(Player p, string act, string key, int have, string id, Func<Player, J> state)
        {
            var award = acts.GetValueOrDefault(act)?.FirstOrDefault(a => a.GetValueOrDefault("id") == id);
            List<string> taken = p.Taken.GetValueOrDefault(key, "").Split('_', StringSplitOptions.RemoveEmptyEntries).ToList();
            if (award == null || taken.Contains(id) || have < Num.Int(award.GetValueOrDefault("val"))) return J.Refuse();
            taken.Add(id);
            p.Taken[key] = "_" + string.Join("_", taken);
            J reply = state(p);
            reply["bd"] = Items(p, award.GetValueOrDefault("reward") ?? "");
            return reply;
        }
        s.On("register", "1", r => r.User == null ? Account.NoUser() : RegData(r.User));
        s.On("register", "3", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            if (p.RegAt?.Date == DateTime.Now.Date) return J.Refuse();
            p.RegDays++;
            p.RegAt = DateTime.Now;
            return RegData(p);
        });
        s.On("register", "2", r => r.User == null ? Account.NoUser() : Award(r.User, "1", "register", r.User.RegDays, r.S("apply_award_id"), RegData));
        s.On("rechargeaward", "1", r => r.User == null ? Account.NoUser() : ChargeData(r.User));
        s.On("rechargeaward", "2", r => r.User == null ? Account.NoUser() : Award(r.User, "2", "recharge", r.User.BonesCharged, r.S("apply_award_id"), ChargeData));

        // childrenregister: 1 state, 2 sign in (a candy a day), 3 make up a missed day (5 bones), 4 {reward_id,
        // reward_item_id} candies for a reward (groups 1-2), 5 {jifen_reward_id} points for a reward (group 3), 6 {di} a
        // candy found by a happy dog (at most 5 a day). b/9 shake the Christmas tree (a candy), b/10 harvest it (an item).
        var groups = new Dictionary<string, List<Dictionary<string, string>>>();
        foreach (var (g, items) in Tables.Rows(t.Folder, "children_activity.xml", "//group")) groups[g.GetValueOrDefault("id") ?? ""] = items;
        int LeftToday(Player p) => p.DailyDone.GetValueOrDefault("candy") == Today() ? Math.Max(0, 5 - p.CandyToday) : 5;
        void AddCandy(Player p, int n)
        {
            if (p.DailyDone.GetValueOrDefault("candy") != Today()) { p.DailyDone["candy"] = Today(); p.CandyToday = 0; }
            p.CandyToday += n;
            p.Candy += n;
        }
        J ChildData(Player p)
        {
            J d = new J { ["registered_days"] = p.ChildDays, ["added_register_num"] = p.ChildAdded, ["candy_num"] = p.Candy, ["today_num"] = LeftToday(p),
                ["last_fresh_time"] = DateTime.Now, ["jifen"] = p.Points, ["data_json"] = new J { ["user_id"] = p.Id } };
            if (p.ChildAt != null) d["last_reg_time"] = p.ChildAt.Value;
            return d;
        }
        J Child(Player p) => new J { ["rm"] = "0", ["children_register_data"] = ChildData(p) };
        s.On("childrenregister", "1", r => r.User == null ? Account.NoUser() : Child(r.User));
        s.On("childrenregister", "2", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            if (p.ChildAt?.Date == DateTime.Now.Date) { J no = Child(p); no["rm"] = "1"; return no; }
            p.ChildDays++; p.ChildAt = DateTime.Now; p.Candy++;
            return Child(p);
        });
        s.On("childrenregister", "3", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            if (!p.Pay(true, 5)) return J.Refuse();
            p.ChildDays++; p.ChildAdded++;
            J reply = Child(p); reply["md"] = w.Money(p); return reply;
        });
        s.On("childrenregister", "4", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            var item = groups.Where(g => g.Key != "3").SelectMany(g => g.Value).FirstOrDefault(a => a.GetValueOrDefault("id") == r.S("reward_id") && (a.GetValueOrDefault("reward") ?? "").StartsWith(r.S("reward_item_id") ?? "-"))
                ?? groups.Where(g => g.Key != "3").SelectMany(g => g.Value).FirstOrDefault(a => a.GetValueOrDefault("id") == r.S("reward_id"));
            int cost = Num.Int(item?.GetValueOrDefault("candy"));
            if (item == null || p.Candy < cost) return J.Refuse();
            p.Candy -= cost;
            J reply = Child(p); reply["bd"] = Items(p, item["reward"]); return reply;
        });
        s.On("childrenregister", "5", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            var item = groups.GetValueOrDefault("3")?.FirstOrDefault(a => a.GetValueOrDefault("id") == r.S("jifen_reward_id"));
            int cost = Num.Int(item?.GetValueOrDefault("points"));
            if (item == null || p.Points < cost) return J.Refuse();
            p.Points -= cost;
            J reply = Child(p); reply["bd"] = Items(p, item["reward"]); return reply;
        });
        s.On("childrenregister", "6", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            if (LeftToday(p) <= 0) return J.Refuse();
            AddCandy(p, 1);
            return Child(p);
        });
        s.On("b", "9", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            if (LeftToday(p) <= 0 || (w.User(r.S("t_user_id")) ?? p).Item(r.S("i"), r.S("idx")) == null) return J.Refuse();
            AddCandy(p, 1);
            return new J { ["rm"] = "0", ["candy_num"] = 1, ["children_register_data"] = ChildData(p) };
        });
        s.On("b", "10", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            if (p.DailyDone.GetValueOrDefault("tree") == Today() || p.Item(r.S("i"), r.S("idx")) == null || w.Rules.ChestItems.Count == 0) return J.Refuse();
            p.DailyDone["tree"] = Today();
            BagItem b = p.AddItem(t, w.Rules.ChestItems[Random.Shared.Next(w.Rules.ChestItems.Count)]);
            AddCandy(p, 1);
            return new J { ["rm"] = "0", ["bd"] = new J { ["i"] = b.I, ["idx"] = b.Idx, ["shake"] = 0 }, ["candy_num"] = 1 };
        });
        // b/11 {i, idx, gm, rmb, t_user_id} worship: the offering goes, an item of the chest list comes back.
        s.On("b", "11", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            int gm = Math.Max(0, r.I("gm")), rmb = Math.Max(0, r.I("rmb"));
            if ((w.User(r.S("t_user_id")) ?? p).Item(r.S("i"), r.S("idx")) == null || p.Gm < gm || p.AllRmb < rmb || p.Power < 8) return J.Refuse();
            p.Gm -= gm; p.SubRmb(rmb); p.Power -= 8;
            List<J> got = new List<J>();
            if (w.Rules.ChestItems.Count > 0 && (gm > 0 || rmb > 0))
            {
                BagItem b = p.AddItem(t, w.Rules.ChestItems[Random.Shared.Next(w.Rules.ChestItems.Count)]);
                got.Add(new J { ["i"] = b.I, ["idx"] = b.Idx });
            }
            return new J { ["rm"] = "0", ["bd"] = got, ["md"] = w.Money(p) };
        });

        // farmmsg {faru, fari, farit, idx, sjpower}: 1 the cells; 2 open a cell (xml/farm price; 30 days); 3 plant a seed
        // from the bag; 4 water, 5 fertilise, 6 fight insects (each a step of growth, sjpower power); 7 dig up; 8 harvest
        // (coins: twice the seed's shop price); 10 another 30 days for an opened cell (its price again).
        var cells = Tables.Rows(t.Folder, "farm.xml").ToDictionary(a => Num.Int(a.GetValueOrDefault("cell_id")), a => a);
        List<Cell> Farm(Player p)
        {
            if (p.Farm.Count == 0) foreach (var (id, a) in cells) p.Farm.Add(new Cell { Id = id, Open = Num.Int(a.GetValueOrDefault("price")) == 0, Expire = DateTime.Now.AddDays(30) });
            return p.Farm;
        }
        J CellData(Cell c) => new J { ["fari"] = c.Id, ["fars"] = c.Open, ["farexp"] = c.Expire, ["farit"] = c.Plant, ["farst"] = c.Stage,
            ["fardeath"] = c.Planted.AddDays(3), ["farope"] = "", ["fissh"] = false };
        bool PayCell(Player p, int id)
        {
            var a = cells.GetValueOrDefault(id);
            int price = Num.Int(a?.GetValueOrDefault("price"));
            return a != null && p.Pay(a.GetValueOrDefault("type") == "1", price);
        }
        s.On("farmmsg", "*", r =>
        {
            Player owner = w.User(r.S("faru")) ?? r.User, p = r.User;
            if (p == null || owner == null) return Account.NoUser();
            if (r.Cmd == "1") return new J { ["rm"] = "0", ["fard"] = Farm(owner).Select(CellData).ToList() };
            Cell c = Farm(owner).FirstOrDefault(x => x.Id == r.I("fari"));
            if (c == null) return J.Refuse();
            int power = Math.Max(0, r.I("sjpower"));
            switch (r.Cmd)
            {
                case "2":
                case "10":
                    if (owner != p || (r.Cmd == "2") == c.Open || t.Level(p.Exp) < Num.Int(cells[c.Id].GetValueOrDefault("lvl")) && r.Cmd == "2" || !PayCell(p, c.Id)) return J.Refuse();
                    c.Open = true;
                    c.Expire = (r.Cmd == "10" && c.Expire > DateTime.Now ? c.Expire : DateTime.Now).AddDays(30);
                    return new J { ["rm"] = "0", ["md"] = w.Money(p), ["farexp"] = c.Expire };
                case "3":
                    BagItem seed = p.Bag.FirstOrDefault(b => string.Equals(b.I, r.S("farit"), StringComparison.OrdinalIgnoreCase) && (!r.Has("idx") || b.Idx == r.S("idx")));
                    if (owner != p || !c.Open || c.Plant != "" || seed == null) return J.Refuse();
                    if (--seed.N <= 0) p.Bag.Remove(seed);
                    c.Plant = seed.I; c.Stage = 1; c.Planted = DateTime.Now;
                    return J.Ok();
                case "4": case "5": case "6": case "7":
                    if (c.Plant == "" || p.Power < power) return J.Refuse();
                    p.Power -= power;
                    if (r.Cmd == "7") { c.Plant = ""; c.Stage = 0; }
                    else c.Stage = Math.Min(4, c.Stage + 1);
                    if (r.Cmd == "5" || r.Cmd == "6") p.Exp += 1;
                    return new J { ["rm"] = "0", ["upda"] = w.Upda(p), ["md"] = w.Money(p) };
                case "8":
                    if (c.Plant == "" || c.Stage < 4 || p.Power < power) return J.Refuse();
                    p.Power -= power;
                    int coins = 2 * Math.Max(1, t.ShopItem(c.Plant)?.Price ?? 10);
                    p.Gm += coins;
                    c.Plant = ""; c.Stage = 0;
                    return new J { ["rm"] = "0", ["upda"] = w.Upda(p), ["md"] = w.Money(p), ["farm_msg_type"] = 1, ["fissh"] = true };
            }
            return J.Rm("404");
        });

        // lg/1 {game_type 3, score}: a bone per 10 frisbees caught; {game_type 4, bone, click}: 30 taps or more win the
        // stake, fewer lose it.
        s.On("lg", "1", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            if (r.S("game_type") == "3")
            {
                int b = Math.Max(0, r.I("score")) / 10;
                p.Rmb += b;
                return new J { ["rm"] = "0", ["rmb"] = p.Rmb, ["b"] = b };
            }
            int stake = r.I("bone");
            if (stake <= 0 || p.AllRmb < stake) return J.Refuse();
            bool win = r.I("click") >= 30;
            if (win) p.Rmb += stake; else p.SubRmb(stake);
            return new J { ["rm"] = "0", ["rmb"] = p.Rmb, ["win"] = win ? "1" : "0" };
        });

        // chest/1 {u, i}: a house's chest, once a day each, five a day for the opener, for use_power_chest power (rt 1
        // too little, as ChestsAction reads it); one opened today or past the five is refused with no rt (the box goes).
        int chestPower = Num.Int(t.Con("use_power_chest", "1"));
        s.On("chest", "1", r =>
        {
            Player p = r.User, owner = w.User(r.S("u"));
            if (p == null) return Account.NoUser();
            if (p.DailyDone.GetValueOrDefault("chests") != Today()) { p.DailyDone["chests"] = Today(); p.ChestsToday = 0; }
            if (owner == null || p.Taken.GetValueOrDefault("chest_" + owner.Id) == Today() || p.ChestsToday >= 5) return J.Refuse();
            if (w.GrowPower(p) < chestPower) return new J { ["rm"] = "1", ["rt"] = "1" };
            p.Power -= chestPower;
            p.ChestsToday++;
            p.Taken["chest_" + owner.Id] = Today();
            p.Ach["4"] = p.Ach.GetValueOrDefault("4") + 1;
            int roll = Random.Shared.Next(3);
            if (roll == 0 && w.Rules.ChestItems.Count > 0)
            {
                BagItem b = p.AddItem(t, w.Rules.ChestItems[Random.Shared.Next(w.Rules.ChestItems.Count)]);
                return new J { ["rm"] = "0", ["t"] = "1", ["v"] = "", ["cd"] = new J { [b.I] = b.Idx } };
            }
            if (roll == 1) { int g = 50 + 10 * Random.Shared.Next(10); p.Gm += g; return new J { ["rm"] = "0", ["t"] = "2", ["v"] = g }; }
            p.Rmb += 1;
            return new J { ["rm"] = "0", ["t"] = "3", ["v"] = 1 };
        });

        // care/1 {acdf} the robot's automatic care on/off; care/2 {n} n bones of energy (10 energy each, up to the robot's).
        s.On("care", "1", r =>
        {
            if (r.User == null) return Account.NoUser();
            r.User.AutoCare = r.I("acdf") == 1;
            return new J { ["rm"] = "0", ["cme"] = r.User.CareEnergy };
        });
        s.On("care", "2", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            int n = r.I("n");
            if (n <= 0 || p.CareEnergy + n * 10 > w.Rules.RobotEnergy || !p.Pay(true, n)) return J.Refuse();
            p.CareEnergy += n * 10;
            return new J { ["rm"] = "0", ["rmb"] = p.Rmb, ["cme"] = p.CareEnergy };
        });

        s.On("qq", "*", r => J.Refuse());
    }
}
