// Stands in for the game server's database: the players' accounts, user data, dogs, bag, money and friends, kept in
// memory and seeded from seed.json; and the blocks of user data ("d", "upda", "dd", "bd", "md") as the game's
// UserDataAction, BagMgr and ShopMgr read them. World and Player are partial: later module groups keep their own
// state (market, family, mail...) in their own files.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GameServer;

public sealed class Dog
{
    public int Id, Type = 1, Exp, Hunger, Water, Clean, Joy, Health, Store = 1, FirstSex = 1;
    public string Name = "", Sex = "1", Skin = "";
    /// <summary>The code it is given away by (d/17), until another player adopts it.</summary>
    public string Code;
    public DateTime Updated = DateTime.Now, Born = DateTime.Now;
    public DateTime? SickSleep;
    /// <summary>The keys ("user_dog") of its parents, for a puppy adopted from a litter.</summary>
    public List<string> Parents = new List<string>();
}

public sealed class BagItem
{
    public string I, Idx = "1", P = "";
    public int N = 1, Fi, Cm, St;
    public DateTime? Et, StAt;
    [JsonIgnore] public string Key => I + "_" + Idx;
}

public sealed class Poop
{
    public int X, Z;
}

public sealed partial class Player
{
    /// <summary>The account the game's login screen takes is an e-mail address (LoginUi checks Tool.IsEmail); a seeded
    /// player may carry a short account name beside it.</summary>
    public string Email;
    public string Id, Account, Password, Device, Nick = "", Sex = "1", Img = "", RealName = "", Birthday = "", Address = "", Sign = "", Constellation = "";
    public int Exp, Power = 100, MaxPower = 100, MaxMoney, Gm, Rmb, BindRmb, Leaf, Star = 1, Love, VipVal, RoomType = 1, MainDog, StoreLvl, RwdTimes, LoginDays, ImgVer;
    public DateTime? LastLogin, PowerAt;
    public List<string> Friends = new List<string>();
    public List<Dog> Dogs = new List<Dog>();
    public List<BagItem> Bag = new List<BagItem>();
    public List<Poop> Poops = new List<Poop>();
    /// <summary>Finished guide and special tasks (comma list) and daily tasks (id → date done).</summary>
    public string TasksDone = "";
    public Dictionary<string, string> DailyDone = new Dictionary<string, string>();

    public Dog Dog(int id) => Dogs.FirstOrDefault(d => d.Id == id);
    public BagItem Item(string id, string idx) => Bag.FirstOrDefault(b => b.I == id && b.Idx == idx);
    public BagItem Item(string key) => Bag.FirstOrDefault(b => b.Key == key);
    public int AllRmb => Rmb + BindRmb;

    /// <summary>Bought bones go first, then bound ones (UserData.SubRMBMoney).</summary>
    public void SubRmb(int val)
    {
        int fromRmb = Math.Min(val, Rmb);
        Rmb -= fromRmb;
        BindRmb = Math.Max(0, BindRmb - (val - fromRmb));
    }

    /// <summary>Takes n bones (SubRmb) or n coins; false, taking nothing, when the player has fewer.</summary>
    public bool Pay(bool bones, int n)
    {
        if (bones ? AllRmb < n : Gm < n) return false;
        if (bones) SubRmb(n); else Gm -= n;
        return true;
    }

    /// <summary>A new bag entry for this item with the next free index (BagMgr.GetNextMaxIdx).</summary>
    public BagItem AddItem(Tables t, string id)
    {
        ItemDef def = t.Item(id);
        int idx = Bag.Where(b => b.I == id).Select(b => Num.Int(b.Idx)).DefaultIfEmpty(0).Max() + 1;
        BagItem item = new BagItem { I = id, Idx = idx.ToString(), N = def != null && def.MaxVal > 0 ? def.MaxVal : 1 };
        if (def != null && def.MaxDay > 0) item.Et = DateTime.Now.AddDays(def.MaxDay);
        Bag.Add(item);
        return item;
    }
}

public sealed class Rules
{
    /// <summary>What a newly registered account starts with (shown by the game's registration screen).</summary>
    public int NewGm, NewRmb;
    public List<string> NewItems = new List<string>();
    /// <summary>Daily login reward chances (RwdUI) given on the first login of a day.</summary>
    public int DailyRewardTimes = 1;
    /// <summary>The dog type a pet item of the shop brings (s/4), and each dog type's standard skin (DogSkin's).</summary>
    public Dictionary<string, int> PetTypes = new Dictionary<string, int>();
    public Dictionary<int, string> Skins = new Dictionary<int, string>();
    /// <summary>What a chest (b/1 on the chest bag) may hold; one is drawn.</summary>
    public List<string> ChestItems = new List<string>();
    /// <summary>The game's own ad the handshake offers (a picture path on the download server, its version, the
    /// download link); no picture: no ad.</summary>
    public string AdImg, AdLink;
    public int AdVer = 1;
    /// <summary>The window of the activities (the handshake's act_start_time, act_end_time).</summary>
    public DateTime ActStart, ActEnd;
    /// <summary>The window of the spring event (the handshake's act_spring_start_time, act_spring_end_time).</summary>
    public DateTime SpringStart, SpringEnd;
    /// <summary>The energy a care robot holds.</summary>
    public int RobotEnergy = 1000;
}

/// <summary>A date of the seed: a plain date, or "now", "now+N", "now-N" with N in days ("d") or hours ("h"),
/// counted from the server's start.</summary>
public sealed class SeedDate : JsonConverter<DateTime>
{
    public override DateTime Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
    {
        string s = reader.GetString() ?? "";
        if (!s.StartsWith("now")) return DateTime.Parse(s, CultureInfo.InvariantCulture);
        double n = s.Length > 4 ? double.Parse(s[3..^1], CultureInfo.InvariantCulture) : 0;
        return s.EndsWith("h") ? DateTime.Now.AddHours(n) : DateTime.Now.AddDays(n);
    }

    public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options) => writer.WriteStringValue(Num.Date(value));
}

public sealed partial class World
{
    public Rules Rules = new Rules();
    public List<Player> Players = new List<Player>();
    [JsonIgnore] public readonly Dictionary<string, string> Sessions = new Dictionary<string, string>();
    [JsonIgnore] public Tables Tables;
    private int nextUser = 10001, nextDog = 1;

    private static readonly JsonSerializerOptions Opts = new JsonSerializerOptions
    {
        IncludeFields = true, PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true,
        Converters = { new SeedDate() },
    };

    public static World Load(string seedPath, Tables tables)
    {
        World w = seedPath != null && File.Exists(seedPath)
            ? JsonSerializer.Deserialize<World>(File.ReadAllText(seedPath), Opts) : new World();
        w.Tables = tables;
        foreach (Player p in w.Players)
        {
            w.nextUser = Math.Max(w.nextUser, Num.Int(p.Id) + 1);
            foreach (Dog d in p.Dogs) w.nextDog = Math.Max(w.nextDog, d.Id + 1);
            if (p.MainDog == 0 && p.Dogs.Count > 0) p.MainDog = p.Dogs[0].Id;
            p.PowerAt ??= DateTime.Now;
        }
        w.nextLot = w.Market.Select(l => l.Id + 1).Append(w.nextLot).Max();
        w.nextFamily = w.Families.Select(f => f.Id + 1).Append(w.nextFamily).Max();
        return w;
    }

    public Player User(string id) => id == null ? null : Players.FirstOrDefault(p => p.Id == id);
    public Player ByAccount(string account) => string.IsNullOrEmpty(account) ? null : Players.FirstOrDefault(p => p.Account == account || p.Email == account);
    public Player ByDevice(string device) => string.IsNullOrEmpty(device) ? null : Players.FirstOrDefault(p => p.Device == device);

    public Player NewPlayer()
    {
        Player p = new Player { Id = (nextUser++).ToString(), PowerAt = DateTime.Now };
        Players.Add(p);
        return p;
    }

    /// <summary>What a new account starts with: coins, bones, items, and the id of the main dog it has yet to adopt (the game
    /// keeps that dog, of type 0, from its first user data on: d/1 adopts it, and the first task and the cache name it).</summary>
    public void Welcome(Player p)
    {
        p.MainDog = nextDog++;
        p.Gm += Rules.NewGm;
        p.Rmb += Rules.NewRmb;
        foreach (string id in Rules.NewItems) p.AddItem(Tables, id);
    }

    public Dog NewDog(Player owner, int type, string name, string sex)
    {
        var max = Tables.DogMax(1);
        Dog d = new Dog { Id = owner.Dogs.Count == 0 && owner.MainDog != 0 ? owner.MainDog : nextDog++, Type = type, Name = name, Sex = sex, Hunger = max.hunger, Water = max.water, Clean = max.clean,
            Joy = Tables.MaxProp(3), Health = Tables.MaxProp(4), Skin = Rules.Skins.GetValueOrDefault(type, Rules.Skins.GetValueOrDefault(1, "")) };
        owner.Dogs.Add(d);
        if (owner.MainDog == 0) owner.MainDog = d.Id;
        return d;
    }

    /// <summary>The power grown one point each add_power_time minutes since PowerAt (the seed's or the account's start, then
    /// the last point grown), up to the maximum; a full power counts anew from now.</summary>
    public int GrowPower(Player p)
    {
        DateTime now = DateTime.Now;
        int step = Math.Max(1, Num.Int(Tables.Con("add_power_time", "5")));
        int pts = p.PowerAt == null ? 0 : (int)((now - p.PowerAt.Value).TotalMinutes / step);
        if (p.PowerAt == null || p.Power >= p.MaxPower) p.PowerAt = now;
        else if (pts > 0)
        {
            p.Power = Math.Min(p.MaxPower, p.Power + pts);
            p.PowerAt = p.PowerAt.Value.AddMinutes(pts * step);
        }
        return p.Power;
    }

    public string NewSession(Player p)
    {
        string sid = Guid.NewGuid().ToString("N");
        Sessions[sid] = p?.Id;
        return sid;
    }

    /// <summary>Needs fall one point per dog_sub_val_per_min minutes (by the dog's size step), as BaseDogScript
    /// counts them down while the game runs; health falls a point a step while a need is bad (GameData.GetNowState:
    /// under STATE_BAD_RATE of its maximum), and a dog under full health is sick (GameData.IsSick). Returns what
    /// each need lost.</summary>
    public (int hu, int w, int c, int j) Decay(Dog d, DateTime now)
    {
        float[] rates = Tables.Floats("dog_sub_val_per_min", "3,3,2,1.5,1.25,1");
        var max = Tables.DogMax(Tables.Level(d.Exp));
        float rate = max.scale < rates.Length ? rates[max.scale] : 1f;
        int pts = rate > 0 ? (int)((now - d.Updated).TotalMinutes / rate) : 0;
        if (pts <= 0) return (0, 0, 0, 0);
        // The first step after which a need is bad.
        int Bad(int v, int m) => Math.Max(1, v - (int)Math.Ceiling(m * 0.3f) + 1);
        int bad = Math.Min(Math.Min(Bad(d.Hunger, max.hunger), Bad(d.Water, max.water)), Math.Min(Bad(d.Clean, max.clean), Bad(d.Joy, Tables.MaxProp(3))));
        d.Health = Math.Max(0, d.Health - Math.Max(0, pts - bad + 1));
        var sub = (Math.Min(pts, d.Hunger), Math.Min(pts, d.Water), Math.Min(pts, d.Clean), Math.Min(pts, d.Joy));
        d.Hunger -= sub.Item1; d.Water -= sub.Item2; d.Clean -= sub.Item3; d.Joy -= sub.Item4;
        d.Updated = d.Updated.AddMinutes(pts * rate);
        return sub;
    }

    // ---- blocks of user data as the game reads them ----

    public J UserBase(Player p) => new J
    {
        ["i"] = p.Id, ["n"] = Num.B64(p.Nick), ["us"] = p.Sex, ["src"] = "", ["img"] = p.Img, ["iv"] = p.ImgVer, ["r"] = p.RoomType,
        ["rn"] = Num.B64(p.RealName), ["b"] = p.Birthday, ["a"] = Num.B64(p.Address), ["s"] = Num.B64(p.Sign), ["cn"] = Num.B64(p.Constellation),
    };

    public J Upda(Player p) => new J
    {
        ["data_json"] = new J { ["last_market_add_time"] = p.LastMarketAdd ?? DateTime.MinValue }, ["p_n"] = p.Plate > 0 ? p.Plate : Players.IndexOf(p) + 1, ["lvl"] = Tables.Level(p.Exp), ["exp"] = p.Exp, ["md"] = p.MainDog, ["mp"] = p.MaxPower,
        ["p"] = GrowPower(p), ["mm"] = p.MaxMoney, ["star"] = p.Star, ["love"] = p.Love, ["vipv"] = p.VipVal, ["viptl"] = 0, ["vipte"] = "",
        ["cl"] = p.Leaf, ["store_lvl"] = p.StoreLvl, ["family_id"] = FamilyOf(p)?.Id ?? 0, ["post"] = FamilyPost(p), ["ft"] = 0, ["beauty_cnt"] = p.BeautyCnt,
        ["hcm"] = p.RobotHours, ["cme"] = p.CareEnergy, ["mte"] = Rules.RobotEnergy, ["acdf"] = p.AutoCare, ["c_t"] = p.CareAllow,
        ["tr_ttl_ts"] = p.TreeWaterings, ["s_tr_t"] = p.ShakesToday, ["s_c_b_t"] = p.ShakesToday,
    };

    public J DogData(Player owner, Dog d, (int hu, int w, int c, int j) sub = default)
    {
        J j = new J
        {
            ["ui"] = owner.Id, ["di"] = d.Id, ["store"] = d.Store, ["name"] = Num.B64(d.Name), ["t"] = d.Type, ["lv"] = Tables.Level(d.Exp),
            ["s"] = d.Sex, ["skin"] = d.Skin, ["e"] = d.Exp, ["hu"] = d.Hunger, ["w"] = d.Water, ["c"] = d.Clean, ["j"] = d.Joy, ["h"] = d.Health,
            ["subhu"] = sub.hu, ["subw"] = sub.w, ["subc"] = sub.c, ["subj"] = sub.j, ["bt"] = BabyTime(d), ["g_c"] = d.Born,
            ["dog_data_json"] = new J { ["first_sex"] = d.FirstSex },
            // Its relations: its own key first (which the game skips), then its parents', each with its name.
            ["rela"] = string.Join(",", d.Parents.Prepend(owner.Id + "_" + d.Id)),
        };
        foreach (string k in d.Parents) j["rela_" + k] = Num.B64(DogOf(k)?.Name ?? "");
        return j;
    }

    /// <summary>A dog by its key ("user_dog").</summary>
    Dog DogOf(string key)
    {
        string[] k = key.Split('_');
        return k.Length == 2 && int.TryParse(k[1], out int di) ? User(k[0])?.Dog(di) : null;
    }

    /// <summary>Minutes until the puppy a mother carries (a baby not yet shown) is born, 0 once it is; 4321 with none.</summary>
    int BabyTime(Dog d)
    {
        Baby b = Babies.FirstOrDefault(x => x.State == 1 && !x.Shown && x.Di == d.Id);
        return b == null ? CARRY_MINUTES + 1 : Math.Max(0, CARRY_MINUTES - (int)(DateTime.Now - b.At).TotalMinutes);
    }

    public J ItemData(BagItem b)
    {
        J j = new J { ["i"] = b.I, ["idx"] = b.Idx, ["n"] = b.N, ["cm"] = b.Cm, ["p"] = b.P, ["fi"] = b.Fi };
        if (b.Et != null) j["et"] = b.Et.Value;
        if (b.St != 0 && b.StAt != null) { j["st"] = b.St; j["sp"] = (int)(DateTime.Now - b.StAt.Value).TotalSeconds; }
        return j;
    }

    public List<J> BagData(Player p) => p.Bag.Select(ItemData).ToList();

    public J Money(Player p) => new J { ["gm"] = p.Gm, ["rmb"] = p.Rmb, ["bind_rmb"] = p.BindRmb };
}
