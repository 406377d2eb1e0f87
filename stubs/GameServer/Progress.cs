// Stands in for the game server's progress side: tasks "at" (the reply parsers TaskManager.TaskDataRec and
// TaskCommit, rewards from lang/task) and the daily login reward "rwd" (RwdAction, rewards drawn from xml/rwd).
namespace GameServer;

public static class Progress
{
    /// <summary>Daily tasks done, from the game's "dc" text (",id:date:targetType:value,...", first field unused).</summary>
    public static void ReadDaily(Player p, string dc)
    {
        foreach (string entry in dc.Split(',').Skip(1))
        {
            string[] f = entry.Split(':');
            if (f.Length >= 2 && f[0].Length > 0) p.DailyDone[f[0]] = f[1];
        }
    }

    public static J TaskData(World w, Player p) => new J
    {
        ["c"] = p.TasksDone,
        ["dc"] = "," + string.Join(",", w.Tables.Tasks.Values.Where(a => a.GetValueOrDefault("type") == "9").Select(a =>
            a["id"] + ":" + p.DailyDone.GetValueOrDefault(a["id"], "") + ":" + a.GetValueOrDefault("tar_type", "0") + ":0")),
    };

    /// <summary>A reward row of xml/rwd given to p (type 1 coins, 2 bones, 3 exp, 4 an item); the item's bag entry, else null.</summary>
    public static BagItem Reward(Tables t, Player p, Dictionary<string, string> rwd)
    {
        string val = rwd.GetValueOrDefault("val") ?? "";
        switch (rwd.GetValueOrDefault("type"))
        {
            case "1": p.Gm += Num.Int(val); break;
            case "2": p.Rmb += Num.Int(val); break;
            case "3": p.Exp += Num.Int(val); break;
            case "4": if (t.Item(val) != null) return p.AddItem(t, val); break;
        }
        return null;
    }

    public static void Register(Server s)
    {
        World w = s.World;
        Tables t = w.Tables;

        s.On("at", "1", r => r.User == null ? Account.NoUser() : new J { ["rm"] = "0", ["td"] = TaskData(w, r.User) });

        // at/3 {i, di[, e, exp, s_c_d]}: a task done; its coins, bones, experience (owner and dog) and items.
        s.On("at", "3", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            string id = r.S("i");
            if (id == null || !t.Tasks.TryGetValue(id, out var task)) return J.Refuse();
            Dog d = p.Dog(r.I("di")) ?? p.Dog(p.MainDog);
            bool totals = r.S("s_c_d") == "1";
            if (d != null && r.Has("e")) d.Exp = totals ? r.I("e") : d.Exp + r.I("e");
            if (r.Has("exp")) p.Exp = totals ? r.I("exp") : p.Exp + r.I("exp");
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            List<string> done = p.TasksDone.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
            if (task.GetValueOrDefault("type") == "9")
            {
                if (p.DailyDone.GetValueOrDefault(id) == today) return J.Refuse();
                p.DailyDone[id] = today;
            }
            else
            {
                if (done.Contains(id)) return J.Refuse();
                done.Add(id);
                p.TasksDone = string.Join(",", done);
            }
            int exp = Num.Int(task.GetValueOrDefault("exp"));
            p.Gm += Num.Int(task.GetValueOrDefault("money"));
            p.Rmb += Num.Int(task.GetValueOrDefault("rmb"));
            p.Exp += exp;
            if (d != null) d.Exp += exp;
            List<J> items = new List<J>();
            foreach (string item in (task.GetValueOrDefault("item") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
                if (t.Item(item) != null && p.Bag.All(b => b.I != item))
                {
                    BagItem got = p.AddItem(t, item);
                    items.Add(new J { ["i"] = got.I, ["idx"] = got.Idx });
                }
            return new J { ["rm"] = "0", ["i"] = id, ["e"] = d?.Exp ?? 0, ["exp"] = p.Exp, ["bd"] = items, ["md"] = w.Money(p) };
        });

        // rwd/1: one of the day's reward chances; the reward is drawn by its rate (type 1 coins, 2 bones, 3 exp, 4 item).
        s.On("rwd", "1", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            if (p.RwdTimes <= 0 || t.Rewards.Count == 0) return J.Refuse();
            var rwd = Tables.Draw(t.Rewards, "rate", true);
            p.RwdTimes--;
            J reply = new J { ["rm"] = "0", ["r_i"] = rwd.GetValueOrDefault("id") };
            if (Reward(t, p, rwd) is BagItem got)
            {
                reply["i"] = got.I;
                reply["idx"] = got.Idx;
            }
            reply["md"] = w.Money(p);
            reply["exp"] = p.Exp;
            reply["lvl"] = t.Level(p.Exp);
            return reply;
        });
    }
}
