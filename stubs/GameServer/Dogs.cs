// Stands in for the game server's dog side: adopt, care, sickness, sleep, sex and name, storage ("d", read by
// DogAction and StorageMgr) and the droppings of a house ("sh", sent by BaseDogScript and Shit).
using System.Text.Json;

namespace GameServer;

public static class Dogs
{
    public static void Register(Server s)
    {
        World w = s.World;
        Tables t = w.Tables;

        // d/1 adopt {t, s 1 boy 2 girl, name}: costs the type's price in coins (dog_prices of lang/adopt).
        s.On("d", "1", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            int type = r.I("t");
            if (type < 1 || type > t.DogPrices.Length || p.Gm < t.DogPrices[type - 1]) return J.Refuse();
            p.Gm -= t.DogPrices[type - 1];
            Dog d = w.NewDog(p, type, Num.UnB64(r.S("name")), r.S("s") == "1" ? "1" : "2");
            return new J { ["rm"] = "0", ["dd"] = w.DogData(p, d) };
        });

        // d/3 care {ui, di, up 0-3, hu|w|c|j, ...[, i, idx, n]}: the need's new value, and what is left of the item used.
        s.On("d", "3", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            Dog d = (w.User(r.S("ui")) ?? p).Dog(r.I("di"));
            if (d == null) return J.Ok();
            w.Decay(d, DateTime.Now);
            var max = Tables.DogMax(t.Level(d.Exp));
            switch (r.S("up"))
            {
                case "0": d.Hunger = Math.Clamp(r.I("hu"), 0, max.hunger); break;
                case "1": d.Water = Math.Clamp(r.I("w"), 0, max.water); break;
                case "2": d.Clean = Math.Clamp(r.I("c"), 0, max.clean); break;
                case "3": d.Joy = Math.Clamp(r.I("j"), 0, t.MaxProp(3)); break;
            }
            BagItem item = r.Has("i") ? p.Bag.FirstOrDefault(b => string.Equals(b.I, r.S("i"), StringComparison.OrdinalIgnoreCase) && b.Idx == r.S("idx")) : null;
            if (item != null)
            {
                item.N = r.I("n");
                if (item.N <= 0) p.Bag.Remove(item);
            }
            return J.Ok();
        });

        // d/9, d/11: the dog's health as the server keeps it; d/10 (sick sleep) heals sick_health_add a minute.
        Handler health = r =>
        {
            Player owner = w.User(r.S("ui")) ?? r.User;
            Dog d = owner?.Dog(r.I("di"));
            if (d == null) return J.Refuse();
            if (r.Cmd == "10")
            {
                DateTime now = DateTime.Now;
                int mins = d.SickSleep == null ? 1 : (int)(now - d.SickSleep.Value).TotalMinutes;
                if (mins > 0)
                {
                    d.Health = Math.Min(t.MaxProp(4), d.Health + mins * Num.Int(t.Con("sick_health_add", "2")));
                    d.SickSleep = now;
                }
                if (d.Health >= t.MaxProp(4)) d.SickSleep = null;
            }
            return new J { ["rm"] = "0", ["h"] = d.Health };
        };
        s.On("d", "9", health);
        s.On("d", "10", health);
        s.On("d", "11", health);

        // d/12 sleep or wake: the dog's needs now.
        s.On("d", "12", r =>
        {
            Dog d = (w.User(r.S("ui")) ?? r.User)?.Dog(r.I("di"));
            if (d == null) return J.Refuse();
            w.Decay(d, DateTime.Now);
            return new J { ["rm"] = "0", ["dd"] = new J { ["h"] = d.Health, ["w"] = d.Water, ["hu"] = d.Hunger, ["c"] = d.Clean } };
        });

        // d/15 sex {di, s}: the first change is free (first_sex 1), later ones cost 50 bones.
        s.On("d", "15", r =>
        {
            Dog d = r.User?.Dog(r.I("di"));
            if (d == null) return J.Refuse();
            if (d.FirstSex == 2 && !r.User.Pay(true, 50)) return J.Refuse();
            d.FirstSex = 2;
            d.Sex = r.S("s");
            return new J { ["rm"] = "0", ["md"] = w.Money(r.User) };
        });

        // d/16 name {di, name}.
        s.On("d", "16", r =>
        {
            Dog d = r.User?.Dog(r.I("di"));
            if (d == null) return J.Refuse();
            d.Name = Num.UnB64(r.S("name"));
            return J.Ok();
        });

        // d/19 {store: {"1": "di|di", "2": ..., "100": ..., "200": ...}}: where each dog lives now; answers all the dogs.
        s.On("d", "19", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            if (r.Obj("store") is JsonElement store)
                foreach (JsonProperty place in store.EnumerateObject())
                    foreach (string id in (Req.Text(place.Value) ?? "").Split('|', StringSplitOptions.RemoveEmptyEntries))
                        if (p.Dog(Num.Int(id)) is Dog d) d.Store = Num.Int(place.Name);
            return new J { ["rm"] = "0", ["dd"] = p.Dogs.Select(d => w.DogData(p, d)).ToList() };
        });

        // d/20 {store 100}: the dogs kept in that store, by dog id.
        s.On("d", "20", r =>
        {
            Player p = r.User;
            if (p == null) return Account.NoUser();
            J dogs = new J();
            foreach (Dog d in p.Dogs.Where(d => d.Store == r.I("store"))) dogs[d.Id.ToString()] = w.DogData(p, d);
            return new J { ["rm"] = "0", ["dd"] = dogs };
        });

        // sh/1 {u, uuid, px, pz}: a dropping in u's house; sh/5 {uuid, u}: that one is cleaned up.
        s.On("sh", "1", r =>
        {
            Player owner = w.User(r.S("u")) ?? r.User;
            if (owner == null) return Account.NoUser();
            owner.Poops.Add(new Poop { Uuid = r.S("uuid"), X = r.I("px"), Z = r.I("pz") });
            return J.Ok();
        });
        s.On("sh", "5", r =>
        {
            Player owner = w.User(r.S("u")) ?? r.User;
            if (owner == null) return Account.NoUser();
            return owner.Poops.RemoveAll(x => x.Uuid == r.S("uuid")) > 0 ? J.Ok() : J.Refuse();
        });
    }
}
