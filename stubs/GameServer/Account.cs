// Stands in for the game server's account side: handshake "h" (read by Native.HandShakeRet/ParseHandshake and
// MobileNative.VerCompare), login and registration "l" (LoginAction), user data "ud" (UserDataAction), the poll
// "pr" (PollerAction) and the offline cache upload "cache" (CacheAction).
using System.Text.Json;

namespace GameServer;

public static class Account
{
    /// <summary>The session has no signed-in player: the game's forced-logout code.</summary>
    public static J NoUser() => J.Rm("98");

    public static void Register(Server s)
    {
        World w = s.World;
        // The activities run in the seed's window; no sale runs: its window lies in the past.
        const string PastStart = "2014-01-01 00:00:00", PastEnd = "2014-01-02 00:00:00";

        s.On("h", "*", r => new J
        {
            ["rm"] = "0", ["ver"] = s.InnerVersion, ["da"] = Uri.EscapeDataString(s.BaseUrl),
            ["cookie"] = "sid=" + (r.Sid != null && w.Sessions.ContainsKey(r.Sid) ? r.Sid : w.NewSession(null)),
            ["use_cookie"] = "0", ["amozon_pay"] = "0", ["ignore_online"] = "0", ["cdn_server_url"] = Uri.EscapeDataString(s.BaseUrl),
            ["act_key"] = "", ["now_server_time"] = DateTime.Now, ["cur_root_ver"] = s.InnerVersion, ["weather"] = 0,
            ["act_view"] = 0, ["act_spring_view"] = 0, ["act_start_time"] = w.Rules.ActStart, ["act_end_time"] = w.Rules.ActEnd,
            ["act_spring_start_time"] = w.Rules.SpringStart, ["act_spring_end_time"] = w.Rules.SpringEnd, ["show_world_msg"] = 1,
            ["sale_start_time"] = PastStart, ["sale_end_time"] = PastEnd, ["isalert"] = w.Rules.AdImg == null ? "1" : "0",
            ["img_url"] = Uri.EscapeDataString(w.Rules.AdImg ?? ""), ["dapp"] = Num.B64(w.Rules.AdLink ?? ""), ["img_v"] = w.Rules.AdVer, ["ad_plat"] = 0,
        });

        // l/1: lt 1 signs in by device id (an unknown device gets a new guest account), lt 0 by account and password.
        s.On("l", "1", r =>
        {
            Player p;
            if (r.S("lt") == "1")
            {
                p = w.ByDevice(r.S("uqr"));
                if (p == null)
                {
                    if (string.IsNullOrEmpty(r.S("uqr"))) return J.Rm("lf");
                    p = w.NewPlayer();
                    p.Device = r.S("uqr");
                    w.Welcome(p);
                }
            }
            else
            {
                p = w.ByAccount(r.S("u"));
                if (p == null || p.Password != r.S("p")) return J.Rm("lf");
            }
            DateTime now = DateTime.Now;
            if (p.LastLogin?.Date != now.Date)
            {
                p.LoginDays = p.LastLogin?.Date == now.Date.AddDays(-1) ? p.LoginDays + 1 : 1;
                p.RwdTimes = w.Rules.DailyRewardTimes;
            }
            p.LastLogin = now;
            return new J
            {
                ["rm"] = "0", ["cookie"] = "sid=" + w.NewSession(p), ["ui"] = p.Id, ["login_rand"] = Random.Shared.Next(100000, 999999),
                ["t_r"] = p.RwdTimes, ["l_d"] = p.LoginDays,
            };
        });

        // l/2: regt 0 registers an account, 1 a device account; 2 and 3 bind an account name to the device's guest.
        s.On("l", "2", r =>
        {
            string regt = r.S("regt"), u = r.S("u");
            if (regt == "2" || regt == "3")
            {
                Player guest = r.User ?? w.ByDevice(r.S("uqr"));
                Player owner = w.ByAccount(u);
                if (guest == null || string.IsNullOrEmpty(u) || owner != null && owner != guest) return J.Rm("rf");
                guest.Account = u;
                guest.Password = r.S("p");
                return J.Rm("bs");
            }
            if (regt == "0" && (string.IsNullOrEmpty(u) || w.ByAccount(u) != null)) return J.Rm("rf");
            Player p = w.NewPlayer();
            if (regt == "0") { p.Account = u; p.Password = r.S("p"); }
            else
            {
                foreach (Player other in w.Players.Where(o => o.Device == r.S("uqr"))) other.Device = null;
                p.Device = r.S("uqr");
            }
            p.Nick = Num.UnB64(r.S("n"));
            p.Sex = r.S("us") == "2" ? "2" : "1";
            w.Welcome(p);
            return new J { ["rm"] = "0", ["i"] = p.Id, ["g"] = string.Join("_", w.Rules.NewItems), ["r"] = w.Rules.NewRmb };
        });

        s.On("ud", "*", r =>
        {
            Player p = r.User;
            if (p == null) return NoUser();
            DateTime now = DateTime.Now;
            List<J> dogs = p.Dogs.Where(d => d.Store != 100 && d.Store != 200).Select(d => w.DogData(p, d, w.Decay(d, now))).ToList();
            J money = w.Money(p);
            money["mv"] = 0;
            return new J
            {
                ["rm"] = "0", ["d"] = w.UserBase(p), ["upda"] = w.Upda(p), ["bbd"] = w.Babies.Where(b => b.U == p.Id && b.State == 1 && b.Born).Select(w.BabyData).ToList(), ["dcd"] = new List<J>(),
                ["dd"] = dogs, ["md"] = money, ["lt"] = now, ["bd"] = w.BagData(p), ["td"] = Progress.TaskData(w, p),
            };
        });

        s.On("pr", "1", r => r.User == null ? NoUser() : new J { ["rm"] = "0", ["cd"] = DateTime.Now });

        // cache/1: what the game kept while it counted locally (CacheMng.SyncData): money, exp, dog needs, bag
        // removals and places, finished tasks.
        s.On("cache", "1", r =>
        {
            Player p = r.User;
            if (p == null) return NoUser();
            J reply = J.Ok();
            JsonElement root;
            try { root = JsonDocument.Parse(Num.UnB64(r.S("cached"))).RootElement; }
            catch (JsonException) { return J.Refuse(); }
            if (Prop(root, "md", "gm") is string gm) p.Gm = Num.Int(gm);
            if (Prop(root, "upda", "exp") is string exp) p.Exp = Num.Int(exp);
            List<J> dogs = new List<J>();
            foreach (var (key, v) in Props(root, "dd"))
            {
                Dog d = p.Dog(Num.Int(key));
                if (d == null) continue;
                w.Decay(d, DateTime.Now);
                d.Exp = Num.Int(Prop(v, "e") ?? d.Exp.ToString());
                d.Hunger = Num.Int(Prop(v, "hu") ?? d.Hunger.ToString());
                d.Water = Num.Int(Prop(v, "w") ?? d.Water.ToString());
                d.Clean = Num.Int(Prop(v, "c") ?? d.Clean.ToString());
                d.Joy = Num.Int(Prop(v, "j") ?? d.Joy.ToString());
                dogs.Add(new J { ["di"] = d.Id, ["lv"] = w.Tables.Level(d.Exp), ["v"] = d.Exp });
            }
            foreach (var (key, _) in Props(root, "bd_del")) p.Bag.RemoveAll(b => b.Key == key);
            foreach (var (key, v) in Props(root, "bd_pos")) if (p.Item(key) is BagItem b) b.P = Req.Text(v) ?? "";
            if (Prop(root, "td", "c") is string done) p.TasksDone = done;
            if (Prop(root, "td", "dc") is string daily) Progress.ReadDaily(p, daily);
            List<J> added = new List<J>();
            foreach (var (_, keys) in Props(root, "td", "t_p_i"))
                if (keys.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement k in keys.EnumerateArray())
                    {
                        string key = Req.Text(k) ?? "";
                        int cut = key.LastIndexOf('_');
                        if (cut <= 0 || p.Item(key) != null) continue;
                        BagItem item = p.AddItem(w.Tables, key.Substring(0, cut));
                        item.Idx = key.Substring(cut + 1);
                        added.Add(new J { ["i"] = item.I, ["idx"] = item.Idx });
                    }
            reply["dd"] = dogs;
            reply["bd"] = added;
            return reply;
        });
    }

    private static string Prop(JsonElement e, params string[] path)
    {
        foreach (string k in path)
        {
            if (e.ValueKind != JsonValueKind.Object || !e.TryGetProperty(k, out e)) return null;
        }
        return Req.Text(e);
    }

    private static IEnumerable<(string, JsonElement)> Props(JsonElement e, params string[] path)
    {
        foreach (string k in path)
            if (e.ValueKind != JsonValueKind.Object || !e.TryGetProperty(k, out e)) yield break;
        if (e.ValueKind != JsonValueKind.Object) yield break;
        foreach (JsonProperty p in e.EnumerateObject()) yield return (p.Name, p.Value);
    }
}
