// Stands in for the game server's money, experience and user properties: coins "c" and payment notice "am"
// (MoneyAction), experience "e" (ExpAction), power and rating "up" (UserPropAction), and payments "p" (PayAction):
// billing is unpaid here, no receipt ever checks out, so a payment is refused and nothing is credited.
namespace GameServer;

public static class Money
{
    public static J Balance(Player p) => new J { ["rm"] = "0", ["gm"] = p.Gm, ["rmb"] = p.Rmb };

    public static void Register(Server s)
    {
        World w = s.World;
        Tables t = w.Tables;

        // c/2 {v, n}: coins collected; c/3 {v}: the coin total the game counted (cache mode).
        s.On("c", "2", r => r.User == null ? Account.NoUser() : Balance(Add(r.User, r.I("v"))));
        s.On("c", "3", r =>
        {
            if (r.User == null) return Account.NoUser();
            r.User.Gm = Math.Max(0, r.I("v"));
            return Balance(r.User);
        });
        s.On("am", "1", r => r.User == null ? Account.NoUser() : Balance(r.User));

        // e/2 {v, di}: experience gained by dog di (0 = the owner); e/3: the total. Answers the level and total.
        Handler exp = r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            int di = r.I("di"), v = r.I("v");
            Dog d = di == 0 ? null : p.Dog(di);
            if (di != 0 && d == null) return J.Refuse();
            int total = r.Cmd == "3" ? v : (d?.Exp ?? p.Exp) + Math.Max(0, v);
            if (d != null) d.Exp = total; else p.Exp = total;
            return new J { ["rm"] = "0", ["lv"] = t.Level(total), ["v"] = total };
        };
        s.On("e", "2", exp);
        s.On("e", "3", exp);

        // up/1: the power as it grew (World.GrowPower).
        s.On("up", "1", r => r.User == null ? Account.NoUser() : new J { ["rm"] = "0", ["p"] = w.GrowPower(r.User) });
        // up/3: the player rated the game (star 3); up/5: asked to rate (star 2).
        s.On("up", "3", r =>
        {
            if (r.User == null) return Account.NoUser();
            r.User.Star = 3;
            return new J { ["rm"] = "0", ["md"] = w.Money(r.User) };
        });
        s.On("up", "5", r =>
        {
            if (r.User == null) return Account.NoUser();
            r.User.Star = 2;
            return J.Ok();
        });

        // p/...: receipts (p/1, gg, kr, ...) are refused as invalid (rs 3, the game drops the stored receipt);
        // order requests (p/4, p/5, ...) are refused (rs 4).
        s.On("p", "*", r =>
        {
            J no = J.Refuse();
            no["rs"] = r.Has("receipt") || r.Has("json_str") || r.Cmd == "1" || r.Cmd == "gg" || r.Cmd == "kr" ? "3" : "4";
            return no;
        });
    }

    public static Player Add(Player p, int coins)
    {
        p.Gm += Math.Max(0, coins);
        return p;
    }

    /// <summary>Coins the game collected and reports along with a request (MoneyManager.AddMoneyInMsg).</summary>
    public static void TakeReport(Req r)
    {
        if (r.User == null) return;
        if (r.S("s_c_d") == "1" && r.Has("sgm")) r.User.Gm = Math.Max(0, r.I("sgm"));
        else if (r.Has("gm")) Add(r.User, r.I("gm"));
    }
}
