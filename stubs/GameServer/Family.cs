// Stands in for the game server's families (guilds): the list, creation and management "familylist"
// (FamilyListAction), members and applications "familypeople" (FamilyPeopleAction), post rights "familypost"
// (FamilyPostAction) and the family's message pages "familymsg" (FamilyMsgAction). Posts: 100 leader, 101-104
// officers, 105 member, 106 applicant. Upgrade prices are FUpgradeMgr's.
using System.Text.Json;

namespace GameServer;

public sealed class Family
{
    public int Id, Level = 1, Money, StoreLvl = 1, ShopLvl = 1, ImgVer;
    public string Name = "", LeaderId = "", Declare = "", Bulletin = "", StoreVals = "", ShopVals = "";
    public DateTime Expire = DateTime.Now.AddDays(30);
    /// <summary>user id → post, and what each gave.</summary>
    public Dictionary<string, int> Posts = new Dictionary<string, int>();
    public Dictionary<string, int> Gave = new Dictionary<string, int>();
    /// <summary>post → (name, rights bitmask).</summary>
    public Dictionary<int, (string name, int limit)> Rights = new Dictionary<int, (string, int)>
    {
        [100] = ("", 255), [101] = ("", 127), [102] = ("", 31), [103] = ("", 15), [104] = ("", 2), [105] = ("", 0),
    };
    public List<Note> Msgs = new List<Note>();
    public IEnumerable<string> Members => Posts.Where(kv => kv.Value <= 105).Select(kv => kv.Key);
}

public sealed partial class World
{
    public List<Family> Families = new List<Family>();
    private int nextFamily = 1;

    public Family FamilyOf(Player p) => p == null ? null : Families.FirstOrDefault(f => f.Posts.TryGetValue(p.Id, out int post) && post <= 105);
    public int FamilyPost(Player p) => FamilyOf(p) is Family f ? f.Posts[p.Id] : 0;
    public Family NewFamily() { Family f = new Family { Id = nextFamily++ }; Families.Add(f); return f; }
    /// <summary>The families by rank (level, then money): each family's place, and the rankings' family tab.</summary>
    public List<Family> FamilyRanking() => Families.OrderByDescending(x => x.Level).ThenByDescending(x => x.Money).ToList();
}

public static class Families
{
    // FUpgradeMgr: coins of the family's money to reach level n (family level, store level, shop level).
    private static readonly int[] LevelCost = { 0, 0, 5000, 10000, 15000, 20000 }, StoreCost = { 0, 0, 3000, 6000, 9000, 12000 };

    public static J Info(World w, Family f) => new J
    {
        ["id"] = f.Id, ["img_ver"] = f.ImgVer, ["name"] = Num.B64(f.Name), ["level"] = f.Level, ["money"] = f.Money, ["user_id"] = f.LeaderId,
        ["nick_name"] = Num.B64(w.User(f.LeaderId)?.Nick ?? ""), ["declaration"] = Num.B64(f.Declare), ["bulletin"] = Num.B64(f.Bulletin),
        ["num"] = f.Members.Count(), ["people_cnt"] = f.Members.Count(), ["pming"] = w.FamilyRanking().IndexOf(f) + 1,
        ["shop_lvl"] = f.ShopLvl, ["store_lvl"] = f.StoreLvl, ["store_vals"] = f.StoreVals, ["shop_vals"] = f.ShopVals, ["expire_time"] = f.Expire,
    };

    public static J Person(World w, Family f, string uid)
    {
        Player p = w.User(uid);
        return new J
        {
            ["id"] = f.Id, ["name"] = Num.B64(f.Name), ["contribution"] = f.Gave.GetValueOrDefault(uid), ["level"] = p == null ? 1 : w.Tables.Level(p.Exp),
            ["lineState"] = p?.LastLogin > DateTime.Now.AddMinutes(-10), ["user_id"] = uid, ["post"] = f.Posts.GetValueOrDefault(uid), ["nikename"] = Num.B64(p?.Nick ?? ""),
        };
    }

    public static void Register(Server s)
    {
        World w = s.World;
        Tables t = w.Tables;
        // The game's own names of the posts (FamilyPostMgr's defaults), for those the leader has not named.
        string[] postKeys = { "FAMILY_POST_LEADER", "FAMILY_POST_FU_LEADER", "FAMILY_POST_1_MEM", "FAMILY_POST_2_MEM", "FAMILY_POST_3_MEM", "FAMILY_POST_O_MEM" };
        List<Dictionary<string, string>> lang = Tables.Rows(t.Folder, "lang/cn.xml").ToList();
        string[] postNames = postKeys.Select(k => lang.FirstOrDefault(a => a.GetValueOrDefault("id") == k)?.GetValueOrDefault("content") ?? "").ToArray();
        string PostName(int post, string name) => name != "" ? name : postNames[post - 100];
        // The family the request names, with the asker's post in it (0 when he is not in it).
        (Family f, int post) Mine(Req r)
        {
            Family f = w.Families.FirstOrDefault(x => x.Id == r.I("id")) ?? w.FamilyOf(r.User);
            return (f, f != null && r.User != null && f.Posts.TryGetValue(r.User.Id, out int post) ? post : 0);
        }
        bool Can(Family f, int post, int right) => post == 100 || post > 0 && post < 106 && (f.Rights.GetValueOrDefault(post).limit & right) != 0;
        J Fail(string rt) => new J { ["rm"] = "1", ["ret_type"] = rt };

        // familylist/1 {idx} the idx-th page of 20 families, or {id} one family; /12 {name} families whose name has it.
        s.On("familylist", "1", r =>
        {
            List<Family> list = r.Has("id") && r.I("id") != 0 ? w.Families.Where(f => f.Id == r.I("id")).ToList()
                : w.Families.OrderBy(f => f.Id).Skip(Math.Max(0, r.I("idx")) * 20).Take(20).ToList();
            return new J { ["rm"] = "0", ["familyListData"] = list.Select(f => Info(w, f)).ToList() };
        });
        s.On("familylist", "12", r =>
        {
            string name = Num.UnB64(r.S("name"));
            return new J { ["rm"] = "0", ["familyListData"] = w.Families.Where(f => f.Name.Contains(name, StringComparison.OrdinalIgnoreCase)).Select(f => Info(w, f)).ToList() };
        });
        // familylist/2 {user_id, nick_name, name} create: a taken name is ret_type 2; one family a player; 5000 coins and
        // 100 bones taken (CreateFamilyUI's conditions).
        s.On("familylist", "2", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            string name = Num.UnB64(r.S("name")).Trim();
            if (name.Length == 0 || w.FamilyOf(p) != null) return Fail("1");
            if (w.Families.Any(f => f.Name == name)) return Fail("2");
            if (p.Gm < 5000 || p.AllRmb < 100) return Fail("1");
            p.Gm -= 5000;
            p.SubRmb(100);
            foreach (Family x in w.Families) x.Posts.Remove(p.Id);
            Family fam = w.NewFamily();
            fam.Name = name;
            fam.LeaderId = p.Id;
            fam.Posts[p.Id] = 100;
            return new J { ["rm"] = "0", ["familyListData"] = Info(w, fam), ["md"] = w.Money(p) };
        });
        // familylist/3 {id} dismiss (leader).
        s.On("familylist", "3", r =>
        {
            var (f, post) = Mine(r);
            if (f == null || post != 100) return Fail("1");
            w.Families.Remove(f);
            return J.Ok();
        });
        // /6 declaration, /7 bulletin, /16 rename, /13 store devices, /14 shop devices.
        foreach (var (cmd, right) in new[] { ("6", 8), ("7", 16), ("16", 255), ("13", 128), ("14", 128) })
        {
            string c = cmd;
            int need = right;
            s.On("familylist", c, r =>
            {
                var (f, post) = Mine(r);
                if (f == null || !Can(f, post, need) || need == 255 && post != 100) return Fail("1");
                switch (c)
                {
                    case "6": f.Declare = Num.UnB64(r.S("declaration")); break;
                    case "7": f.Bulletin = Num.UnB64(r.S("bulletin")); break;
                    case "16":
                        string name = Num.UnB64(r.S("name")).Trim();
                        if (name.Length == 0 || w.Families.Any(x => x != f && x.Name == name)) return Fail("2");
                        if (f.Money < 100) return Fail("1"); // FamilyModifyName: a new name costs 100 of the family's money
                        f.Money -= 100;
                        f.Name = name;
                        break;
                    case "13": f.StoreVals = r.S("store_vals") ?? ""; break;
                    case "14": f.ShopVals = r.S("shop_vals") ?? ""; break;
                }
                return J.Ok();
            });
        }
        // familylist/8 {id, money}: paid bones given to the family's money (FJuanXianUI takes them from rmbMoney).
        s.On("familylist", "8", r =>
        {
            var (f, post) = Mine(r);
            int money = r.I("money");
            if (f == null || post == 0 || post > 105 || money <= 0 || r.User.Rmb < money) return Fail("1");
            r.User.Rmb -= money;
            f.Money += money;
            f.Gave[r.User.Id] = f.Gave.GetValueOrDefault(r.User.Id) + money;
            return new J { ["rm"] = "0", ["familyListData"] = new J { ["money"] = f.Money, ["expire_time"] = f.Expire }, ["md"] = w.Money(r.User) };
        });
        // familylist/9 level, /10 store, /11 shop: one level up for its price in family money.
        foreach (string cmd in new[] { "9", "10", "11" })
        {
            string c = cmd;
            s.On("familylist", c, r =>
            {
                var (f, post) = Mine(r);
                if (f == null || !Can(f, post, 32)) return Fail("1");
                int lv = c == "9" ? f.Level : c == "10" ? f.StoreLvl : f.ShopLvl;
                int[] cost = c == "9" ? LevelCost : StoreCost;
                if (lv + 1 >= cost.Length || f.Money < cost[lv + 1]) return Fail("1");
                f.Money -= cost[lv + 1];
                if (c == "9") f.Level++; else if (c == "10") f.StoreLvl++; else f.ShopLvl++;
                return new J { ["rm"] = "0", ["familyListData"] = new J { ["money"] = f.Money } };
            });
        }
        // familylist/15 {id, t_user_id}: the leader hands over to a member (ret_type 7 when he is none).
        s.On("familylist", "15", r =>
        {
            var (f, post) = Mine(r);
            string to = r.S("t_user_id");
            if (f == null || post != 100) return Fail("1");
            if (to == r.User.Id || !f.Posts.TryGetValue(to ?? "", out int tp) || tp > 105) return Fail("7");
            f.Posts[to] = 100;
            f.Posts[r.User.Id] = 105;
            f.LeaderId = to;
            return new J { ["rm"] = "0", ["nick_name"] = Num.B64(w.User(to)?.Nick ?? "") };
        });

        // familypeople/1 {id, t_user_id} one member; /4 members; /7 applicants.
        s.On("familypeople", "1", r =>
        {
            var (f, _) = Mine(r);
            string uid = r.S("t_user_id") ?? r.User?.Id;
            if (f == null || uid == null || !f.Posts.ContainsKey(uid)) return Fail("1");
            return new J { ["rm"] = "0", ["familyPeopleData"] = Person(w, f, uid) };
        });
        Handler list(bool applicants) => r =>
        {
            var (f, post) = Mine(r);
            if (f == null || post == 0 || post > 105) return Fail("1");
            return new J { ["rm"] = "0", ["familyPeopleData"] = f.Posts.Where(kv => applicants ? kv.Value == 106 : kv.Value <= 105)
                .OrderBy(kv => kv.Value).Select(kv => Person(w, f, kv.Key)).ToList() };
        };
        s.On("familypeople", "4", list(false));
        s.On("familypeople", "7", list(true));
        // familypeople/2 {id}: apply to join.
        s.On("familypeople", "2", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            Family f = w.Families.FirstOrDefault(x => x.Id == r.I("id"));
            if (f == null || w.FamilyOf(p) != null || f.Members.Count() >= (f.Level + 2) * 10) return Fail("1");
            f.Posts[p.Id] = 106;
            return J.Ok();
        });
        // familypeople/5 {id, t_user_id} accept, /9 refuse an applicant; /6 put a member out; /8 {post} set a post.
        s.On("familypeople", "5", r =>
        {
            var (f, post) = Mine(r);
            string uid = r.S("t_user_id") ?? "";
            if (f == null || !Can(f, post, 2) || f.Posts.GetValueOrDefault(uid) != 106 || w.FamilyOf(w.User(uid)) != null) return Fail("1");
            f.Posts[uid] = 105;
            foreach (Family x in w.Families.Where(x => x != f)) x.Posts.Remove(uid);
            return J.Ok();
        });
        s.On("familypeople", "9", r =>
        {
            var (f, post) = Mine(r);
            string uid = r.S("t_user_id") ?? "";
            if (f == null || !Can(f, post, 2) || f.Posts.GetValueOrDefault(uid) != 106) return Fail("1");
            f.Posts.Remove(uid);
            return J.Ok();
        });
        s.On("familypeople", "6", r =>
        {
            var (f, post) = Mine(r);
            string uid = r.S("t_user_id") ?? "";
            if (f == null || !Can(f, post, 4) || !f.Posts.TryGetValue(uid, out int tp) || tp <= post) return Fail("1");
            f.Posts.Remove(uid);
            return J.Ok();
        });
        s.On("familypeople", "8", r =>
        {
            var (f, post) = Mine(r);
            string uid = r.S("t_user_id") ?? "";
            int to = r.I("post");
            if (f == null || !Can(f, post, 1) || !f.Posts.TryGetValue(uid, out int tp) || tp > 105 || tp <= post || to <= post || to < 101 || to > 105) return Fail("1");
            f.Posts[uid] = to;
            return J.Ok();
        });
        // familypeople/3 leave the family (a leader dismisses instead).
        s.On("familypeople", "3", r =>
        {
            var (f, post) = Mine(r);
            if (f == null || post == 0 || post == 100) return Fail("1");
            f.Posts.Remove(r.User.Id);
            return J.Ok();
        });

        // familypost/1 {id} the posts' names and rights; /4 {id, familyPostData: {"familyPostData": [...]}} (leader).
        s.On("familypost", "1", r =>
        {
            var (f, _) = Mine(r);
            if (f == null) return Fail("1");
            return new J { ["rm"] = "0", ["familyPostData"] = f.Rights.Select(kv => new J { ["post"] = kv.Key, ["post_name"] = Num.B64(PostName(kv.Key, kv.Value.name)), ["post_limit"] = kv.Value.limit }).ToList() };
        });
        s.On("familypost", "4", r =>
        {
            var (f, post) = Mine(r);
            if (f == null || post != 100 || !(r.Obj("familyPostData") is JsonElement root) || !root.TryGetProperty("familyPostData", out JsonElement rows) || rows.ValueKind != JsonValueKind.Array) return Fail("1");
            foreach (JsonElement row in rows.EnumerateArray())
            {
                int id = row.TryGetProperty("post", out JsonElement pe) ? Num.Int(Req.Text(pe)) : 0;
                if (id < 100 || id > 105) continue;
                string name = row.TryGetProperty("post_name", out JsonElement ne) ? Num.UnB64(Req.Text(ne)) : "";
                int limit = row.TryGetProperty("post_limit", out JsonElement le) ? Num.Int(Req.Text(le)) : 0;
                f.Rights[id] = (name, id == 100 ? 255 : limit);
            }
            return J.Ok();
        });

        // familymsg/2 {type, content} a message on the family's page type; /1 {type, g_c} the 20 before g_c (all
        // when empty), /4 {type, g_c} those after g_c. Rows: user_id, nick_name, g_c, content, img_ver, type.
        s.On("familymsg", "2", r =>
        {
            var (f, post) = Mine(r);
            if (f == null || post == 0 || post > 105) return Fail("1");
            Note n = w.NewNote(f.Id.ToString(), r.User.Id, r.S("type") ?? "1", "", Num.UnB64(r.S("content")));
            f.Msgs.Add(n);
            return J.Ok();
        });
        Handler msgs(bool older) => r =>
        {
            var (f, post) = Mine(r);
            if (f == null || post == 0 || post > 105) return Fail("1");
            DateTime at = Social.DateParse(r.S("g_c"));
            DateTime Ms(Note n) => n.At.AddTicks(-(n.At.Ticks % TimeSpan.TicksPerMillisecond));
            IEnumerable<Note> list = f.Msgs.Where(n => n.Kind == (r.S("type") ?? "1")).OrderByDescending(n => n.Id);
            // Older pages newest first; what came after g_c oldest first (FamilyMsgAction puts each in front).
            list = older ? (at == DateTime.MinValue ? list : list.Where(n => Ms(n) < at)).Take(20) : list.Where(n => Ms(n) > at).Reverse();
            List<Note> rows = list.ToList();
            // Marks to the millisecond, so that two messages of one second stay apart (the game sends them back as they came).
            string Mark(Note n) => n.At.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
            return new J { ["rm"] = "0", ["g_c"] = rows.Count > 0 ? Mark(rows[^1]) : r.S("g_c") ?? "", ["familyMsgData"] = rows.Select(n => new J
            {
                ["user_id"] = n.From, ["nick_name"] = Num.B64(w.User(n.From)?.Nick ?? ""), ["g_c"] = Mark(n), ["content"] = Num.B64(n.Text),
                ["img_ver"] = w.User(n.From)?.ImgVer ?? 0, ["type"] = "1",
            }).ToList() };
        };
        s.On("familymsg", "1", msgs(true));
        s.On("familymsg", "4", msgs(false));
    }
}
